/*
 * Defines a generic timer base and three concrete timers whose elapsed value is an int, a float or
 * a Fixed32. AbstractTimer holds the elapsed value, a running flag and the last amount added. It
 * hands zeroing and adding to an ITimerValueModifier, since C# generics give T no + operator. Each
 * concrete constructor installs the matching modifier. Tick adds only while running, TickCommon
 * always adds, and both record the amount in LastTick.
 */
using System;
using Assets.QuaneRio.FixedPoint;
using UnityEngine;

namespace Assets.QuaneRio.Heartbeat
{
    /// <summary>
    /// Each modifier sets the value to zero on reset and adds the duration on tick.
    /// </summary>
    class IntegerTimerValueModifier : ITimerValueModifier<int>
    {
        #region ITimerValueModifier 멤버

        public void ResetValue(ref int current)
        {
            current = 0;
        }

        public void TickValue( int duration, ref int current)
        {
            current += duration;
        }

        #endregion
    }

    class FloatTimerValueModifier : ITimerValueModifier<float>
    {
        #region ITimerValueModifier<float> 멤버

        public void ResetValue(ref float current)
        {
            current = 0;
        }

        public void TickValue(float duration, ref float current)
        {
            current += duration;
        }

        #endregion
    }

    class Fixed32TimerValueModifier : ITimerValueModifier<Fixed32>
    {
        #region ITimerValueModifier<Fixed32> 멤버

        public void ResetValue(ref Fixed32 current)
        {
            current = Fixed32.Zero;
        }

        public void TickValue(Fixed32 duration, ref Fixed32 current)
        {
            current += duration;
        }

        #endregion
    }


    [System.Serializable]
    public abstract class AbstractTimer<T> : ITimer<T>
    {        
        /// <summary>
        /// Not serialized and not set by the base constructor, so the concrete constructors must
        /// assign it before Reset or any tick.
        /// </summary>
        protected ITimerValueModifier<T> modifier;
        
        [SerializeField]
        protected T current;
        [SerializeField]
        protected bool running;
        
        private IClock clock;


        /// <summary>
        /// Holds the duration of the most recent add. Reset leaves it unchanged, and paused Ticks
        /// do not touch it.
        /// </summary>
        [SerializeField]
        protected T lastTick = default(T);

        public AbstractTimer( IClock clk, bool running )
        {
            this.clock = clk;
            this.running = running;
        }

        #region ITimer 멤버

        public T Elapsed
        {
            get { return current; }
        }

        public bool Running
        {
            get { return running; }
        }

        public T LastTick
        {
            get { return lastTick; }
        }

        public void Resume()
        {
            running = true;
        }

        public void Pause()
        {
            running = false;
        }

        public bool HasClock()
        {
            return clock != null;
        }

        public void Reset()
        {
            Reset( false );
        }
        /// <summary>
        /// Zeroes Elapsed and sets the running flag in one call; the parameterless overload leaves
        /// the timer paused.
        /// </summary>
        public void Reset( bool running )
        {
            this.running = running;
            
            modifier.ResetValue(ref current);
        }

        public void TickCommon( T duration )
        {
            // Adds even while paused. The cooltimers' Fill relies on this to top up a stopped
            // timer.
            lastTick = duration;

            modifier.TickValue( duration, ref current );
        }
        public void Tick( T duration )
        {
            // Ticks that arrive while paused are dropped, not saved for later.
            if (running == false)
                return;
            
            TickCommon( duration);
        }
        #endregion
    }

    [System.Serializable]
    public class Fixed32Timer : AbstractTimer<Fixed32>
    {
        /// <summary>
        /// A shared static step of one tenth. Turns counts how many of these fit in Elapsed.
        /// </summary>
        public static Fixed32 TurnInterval = new Fixed32(0.1);

        /// <summary>
        /// The timer starts paused unless running is passed as true.
        /// </summary>
        public Fixed32Timer(IClock clock,bool running = false):base(clock,running)
        {
            modifier = new Fixed32TimerValueModifier();
        }


        public int Turns
        {
            get
            {
                return (int)(Elapsed / TurnInterval);
            }
        }
    }

    [System.Serializable]
    public class IntegerTimer : AbstractTimer<int>
    {
        public IntegerTimer(IClock clock,bool running = false):base(clock,running)
        {                        
            modifier = new IntegerTimerValueModifier();
        }
    }

    [System.Serializable]
    public class FloatTimer : AbstractTimer<float>
    {
        public FloatTimer( IClock clock, bool running = false ) : base( clock, running )
        {
            modifier = new FloatTimerValueModifier();            
        }
    }
}
