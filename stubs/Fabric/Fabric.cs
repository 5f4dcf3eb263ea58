// Stand-in for the Fabric SDK for Unity (Fabric.Crashlytics, Fabric.Answers): crash reporting and custom
// analytics events. Nothing is recorded or sent, and Crash / ThrowNonFatal do not crash the process.
using System.Collections.Generic;

namespace Fabric.Crashlytics
{
    public class Crashlytics
    {
        public static void Crash()
        {
        }

        public static void ThrowNonFatal()
        {
        }

        public static void Log(string message)
        {
        }

        public static void RecordCustomException(string name, string reason, string stackTraceString)
        {
        }
    }
}

namespace Fabric.Answers
{
    public class Answers
    {
        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
        {
        }
    }
}
