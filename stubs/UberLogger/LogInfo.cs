// Stand-in for UberLogger (the logging plug-in whose ILogger and LogSeverity ship in src/UberLogger):
// the log record passed to ILogger.Log. No code reads its members, so it carries none.
namespace UberLogger
{
    public class LogInfo
    {
    }
}
