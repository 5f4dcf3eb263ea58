/*
 * Wraps a MillisecondTimer with an integer cooldown in milliseconds, where ready means Elapsed >=
 * cooltime. The timer itself is ticked elsewhere. This class only resets it, pre-fills it, pauses
 * it and reads it.
 */
using UnityEngine;

namespace Assets.QuaneRio.Heartbeat
{
    [System.Serializable]
    public class MillisecondCooltimer
    {       
        [SerializeField]
        MillisecondTimer timer;
        [SerializeField]
        [ShowOnly]
        int cooltime;
        
        public MillisecondCooltimer(MillisecondTimer timer, int cooltime)
        {
            this.timer = timer;
            this.cooltime = cooltime;
        }

        public MillisecondTimer Timer
        {
            get { return timer; }
        }

        public void ChangeCooltime( int cooltime )
        {
            this.cooltime = cooltime;
        }
 

        public void SetZero()
        {
            timer.Reset(true);
        }

        public void SetReady()
        {
            timer.Reset(true);
            // Ticking by the full cooltime right after the reset makes Elapsed match the value
            // CanFire compares against.
            timer.Tick(cooltime);
        }

        public bool CanFire()
        {
            if (timer.Elapsed >= cooltime)
                return true;

            return false;
        }

        public void Fill()
        {
            // 이미 차 있다면?
            if(CanFire())
            {
                return;
            }

            // 강제로 채운다.
            int offset = cooltime - timer.Elapsed;
            timer.TickCommon( offset );

            Debug.Assert( CanFire(), "쿨타임이 강제로 채웠지만 채워지지 않았다?" );
        }

        public void Resume()
        {
            timer.Resume();
        }

        public void Pause()
        {
            timer.Pause();
        }

        #region 쿨타임값 편하게 가져오기

        public float NormalizedValue
        {
            get
            {
                // Clamped to 1 once ready. The float casts avoid integer division, so 750 of 3000
                // gives 0.25 rather than 0.
                if (timer.Elapsed >= cooltime)
                    return 1.0f;
                else
                    return (float)timer.Elapsed / (float)cooltime;
            }
        }

        #endregion

    }
}
