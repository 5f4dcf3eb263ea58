using System;
using Assets.Game.Players;
using UnityEngine;

namespace Assets.QuaneRio.Heartbeat
{
    public class GamePauser
    {
        public static GamePauser Instance;

        private SecondTimer timer;

        float prevTimeScale = 1;

        /// <summary>
        /// Each new instance replaces the static Instance, so the one built last is the one reached
        /// through it.
        /// </summary>
        public GamePauser(SecondTimer timer)
        {
            Instance = this;
            this.timer = timer;
        }

        public event Action OnPause;
        public event Action OnResume;

        /// <summary>
        /// means 정지
        /// </summary>
        public void Pause()
        {
            timer.Pause();
            // The scale is saved so Resume can restore it. Calling Pause twice in a row keeps
            // the scale saved by the first call.
            if (Time.timeScale != 0)
                prevTimeScale = Time.timeScale;
            Time.timeScale = 0;

            // Skill cooldowns are paused as well, because they may not follow Time.timeScale. This
            // step is skipped when no manager exists.
            var cd = CooltimeManager.Instance;
            if (cd != null) {
                cd.Pause();    
            }
            
            if (OnPause != null)
                OnPause();
        }

        /// <summary>
        /// means 재개
        /// </summary>
        public void Resume()
        {
            timer.Resume();

            // Restores the scale saved by the most recent Pause, which is 1 if Pause was never
            // called.
            Time.timeScale = prevTimeScale;
            
            var cd = CooltimeManager.Instance;
            if ( cd != null ) {
                cd.Resume();    
            }
            
            if (OnResume != null)
                OnResume();
        }
    }
}
