/*
 * Wraps a SecondTimer with a float cooldown in seconds, where ready means Elapsed >= cooltime. The
 * timer is advanced elsewhere, by the Clock that created it. This class only resets it, pre-fills
 * it, pauses it and reads it.
 */
using UnityEngine;

namespace Assets.QuaneRio.Heartbeat
{
    [System.Serializable]
    public class SecondCooltimer
    {       
        [SerializeField]
        SecondTimer timer;
        [SerializeField]
        [ShowOnly]
        float cooltime;
        
        public SecondCooltimer(SecondTimer timer, float cooltime)
        {
            this.timer = timer;
            this.cooltime = cooltime;
        }

        public SecondTimer Timer
        {
            get { return timer; }
        }

        public void ChangeCooltime( float cooltime )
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
            // Ticking by the full cooltime right after the reset makes Elapsed reach the value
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
            float offset = cooltime - timer.Elapsed;
            // The extra second keeps Elapsed above cooltime even if the float sum lands slightly
            // short. With cooltime 5 and Elapsed 3.2, 3.8 is added and Elapsed becomes 7.0.
            // TickCommon is used rather than Tick.
            float add = 1.0f;
            timer.TickCommon( offset + add );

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
                // Clamped to 1 once ready; for example, 1.5 of 6 seconds gives 0.25.
                if (timer.Elapsed >= cooltime)
                    return 1.0f;
                else
                    return timer.Elapsed / cooltime;
            }
        }

        #endregion

    }
}
