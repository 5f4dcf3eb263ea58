using UnityEngine;

namespace Assets.QuaneRio.UI.Devices
{
	/// <summary>
	/// Turns a button into a one-shot long-press event; Tick has to run every frame.
	/// </summary>
	public class LongPressButton
	{
		public delegate void LongPressHandler ();
		public event LongPressHandler OnFire;	

		readonly IDeviceButton button;
		bool working;
		float pressElapsed;
		readonly float threshold = 1;

		public LongPressButton(float threshold, IDeviceButton button)
		{
			this.threshold = threshold;
			this.button = button;
		}

		float GetCurrentTime()
		{
			return Time.unscaledTime;
		}

        /// <summary>
        /// A press records the unscaled time, so a timeScale of 0 does not stop the count. For
        /// example, with threshold 1, press at 10.0 and keep holding: at 11.0 OnFire runs once and
        /// working clears, so it does not repeat until the next press. Releasing early also clears
        /// working.
        /// </summary>
        public void Tick()
        {
            if (button.IsDown())
            {
                working = true;
                pressElapsed = GetCurrentTime();
            }
            if (button.IsHold())
            {
                if (working && (GetCurrentTime() - pressElapsed >= threshold))
                {
                    if (OnFire != null)
                    {
                        OnFire();
                    }
                    working = false;
                }
            }
            else
            {
                working = false;
            }
        }
	}
}
