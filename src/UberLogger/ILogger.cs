/*
 * Declares a log sink that receives one log info entry per call.
 */
namespace UberLogger
{
    public interface ILogger
    {
        void Log(LogInfo logInfo);
    }
}
