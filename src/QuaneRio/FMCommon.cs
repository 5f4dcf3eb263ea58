/*
 * Provides small value types: TriggerState, a one-way three-step state machine, plus plain int,
 * float and generic pairs. TriggerState only moves forward, from Wait to Trigger to Finish, and
 * each step method reports whether it applied.
 */
namespace Assets.QuaneRio
{
    /// <summary>
    /// Because this is a struct, each copy keeps its own state, so Fire or Finish on a copy leaves
    /// the original unchanged. A default-constructed value starts in Wait, as Wait is the first
    /// enum member.
    /// </summary>
    public struct TriggerState
    {
        public
        enum States
        {
            Wait,
            Trigger,
            Finish,
        }

        private States state;

        private TriggerState(States s)
        {
            this.state = s;
        }

        public States State
        {
            get { return state; }
        }

        public static TriggerState Create()
        {
            return new TriggerState(TriggerState.States.Wait);
        }

        /// <summary>
        /// Succeeds only from Wait. A second call, or a call after Finish, returns false and
        /// changes nothing.
        /// </summary>
        public bool Fire()
        {
            if (State != States.Wait) {
                return false;
            }

            this.state = States.Trigger;
            return true;
        }

        public bool IsTriggered
        {
            get { return state == States.Trigger; }
        }

        /// <summary>
        /// Succeeds only from Trigger, so Fire must succeed first. Once finished, the state can
        /// never return to Wait.
        /// </summary>
        public bool Finish()
        {
            if (state != States.Trigger) {
                return false;
            }

            this.state = States.Finish;
            return true;
        }
    }

    public struct IntTuple
    {
        public int first;
        public int second;

        public IntTuple(int first, int second)
        {
            this.first = first;
            this.second = second;
        }
    }

    public struct FloatTuple
    {
        public float first;
        public float second;

        public FloatTuple(float first, float second)
        {
            this.first = first;
            this.second = second;
        }
    }

    public struct Vector2D<T>
    {
        public T x;
        public T y;

        public Vector2D(T x, T y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
