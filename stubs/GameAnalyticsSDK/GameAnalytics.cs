// Stand-in for the GameAnalytics Unity SDK (GameAnalyticsSDK): the event calls the game makes. Nothing
// is recorded or sent.
namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity
    {
        Warning = 3,
        Error = 4,
        // Named by the game's release-build test button; the SDK's top-level enum has no such member.
        GAErrorSeverityDebug = 1,
    }

    public enum GAProgressionStatus
    {
        Undefined = 0,
        Start = 1,
        Complete = 2,
        Fail = 3,
    }

    public enum GAResourceFlowType
    {
        Source = 1,
        Sink = 2,
    }

    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
        }

        public static void NewErrorEvent(GAErrorSeverity severity, string message)
        {
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
        }
    }
}
