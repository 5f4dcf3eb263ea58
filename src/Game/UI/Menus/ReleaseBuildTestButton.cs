/*
 * Sends a test report through each reporting path when its button is clicked. The reports are a
 * log line stamped with the UTC time, a debug-severity GameAnalytics error event, a Crashlytics
 * custom exception and a Crashlytics non-fatal. Awake falls back to the HoverableButton on the
 * same object when none is assigned.
 */
using System;
using Assets.QuaneRio.UI;
using Assets.QuaneRio.UI.Buttons;
using GameAnalyticsSDK;
using UnityEngine;

namespace Assets.Game.UI.Menus
{
    class DummyException : Exception
    {
        public DummyException(string msg) : base(msg)
        {
        }
    }

    class ReleaseBuildTestButton : MonoBehaviour
    {
        [SerializeField]
        HoverableButton btn;

        private void Awake()
        {
            if(btn == null)
            {
                btn = GetComponent<HoverableButton>();
            }

            btn.onClick += OnButtonClicked;
        }

        void OnButtonClicked()
        {
            var now = System.DateTime.UtcNow;
            var dateStr = now.ToString();
            var msg = $"release test button clicked : {dateStr}";
            Debug.Log(msg);

            GameAnalytics.NewErrorEvent(GAErrorSeverity.GAErrorSeverityDebug, msg);

            try
            {
                // The exception is thrown and caught so that its StackTrace is filled in before it
                // is recorded.
                throw new DummyException(msg);
            }
            catch (Exception e)
            {
                Fabric.Crashlytics.Crashlytics.RecordCustomException("my exception", "thrown exception", e.StackTrace);
            }

            try
            {
                Fabric.Crashlytics.Crashlytics.ThrowNonFatal();
            }
            catch (AndroidJavaException e)
            {
                Debug.LogWarning("crashlytics is not initialized?");
                Debug.LogWarning(e.Message);
                Debug.LogWarning(e.StackTrace);
            }
        }
    }
}
