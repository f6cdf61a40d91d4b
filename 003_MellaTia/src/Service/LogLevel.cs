/*
 * Severity levels for log entries, numbered 0 to 2 by rising seriousness.
 */
namespace MellaTia.Service
{
    enum LogLevel
    {
        None = 0,
        Warning = 1,
        Error = 2
    }
}
