using UnityEngine;

namespace Assets.QuaneRio.Extensions
{
    public static class TimeExtensions
    {
        /// <summary>
        /// Time.deltaTime, or the unscaled frame time while the game is paused (timeScale 0), so
        /// UI motion keeps going.
        /// </summary>
        public static float NotZeroDeltaTime
        {
            get
            {
                var dt = Time.deltaTime;
                return dt > 0f ? dt : Time.unscaledDeltaTime;
            }
        }
    }
}
