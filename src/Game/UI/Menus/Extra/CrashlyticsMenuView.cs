/*
 * Developer panel that sends test data to the Fabric Crashlytics and Answers services and to
 * GameAnalytics. Each optional button, when assigned, calls one handler. The handlers force a
 * crash, record a non-fatal error, log a custom event with two attributes, or send a design event
 * with value 12.3 plus a warning-level error event.
 */
using System.Collections.Generic;
using Assets.QuaneRio.UI;
using Assets.Game.Players;
using Assets.Game.UI.Popups;
using Assets.Game.UI.Scenes;
using Fabric.Answers;
using Fabric.Crashlytics;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Game.UI.Menus.Extra
{
    class CrashlyticsMenuView : AbstractDevMenuView
    {
        public Button crashButton;
        public Button throwNonFatalButton;
        public Button eventButton;
        public Button gameAnalyticsButton;


        public override void Initialize(UIManager uimgr)
        {
            base.Initialize(uimgr);

            if (crashButton != null)
            {
                crashButton.onClick.AddListener(OnTestCrashlytics);
            }

            if (throwNonFatalButton != null)
            {
                throwNonFatalButton.onClick.AddListener(OnTestThrowNonFatal);
            }

            if (eventButton != null)
            {
                eventButton.onClick.AddListener(OnEvent);
            }

            if (gameAnalyticsButton != null)
            {
                gameAnalyticsButton.onClick.AddListener(OnGameAnalytics);
            }
        }

        private void OnGameAnalytics()
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("sample event", 12.3f);
            GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Warning, "this is warning");
        }

        public void OnTestCrashlytics()
        {
            // Deliberately terminates the app so that the crash reporting path can be checked.
            Crashlytics.Crash();
        }

        public void OnTestThrowNonFatal()
        {
            // Reports a non-fatal error without ending the session.
            Crashlytics.ThrowNonFatal();
        }

        private void OnEvent()
        {
            var name = "Devel Event";
            var attributes = new Dictionary<string, object>();
            attributes.Add("Media Type", "Image");
            attributes.Add("Length", 123);

            Answers.LogCustom(name, attributes);
        }
    }
}
