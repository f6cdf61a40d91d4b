/*
 * Three log severities, ordered from None through Warning to Error.
 */
namespace ZENVEVIO_Installer
{
    internal enum LogLevel
    {
        None,
        Warning,
        Error,
    }
}
