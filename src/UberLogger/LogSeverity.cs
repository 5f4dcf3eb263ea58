/*
 * Enumerates log severities: message, warning and error.
 */
namespace UberLogger
{
    public enum LogSeverity
    {
        Message,
        Warning,
        Error
    }
}
