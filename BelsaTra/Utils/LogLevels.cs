/*
 * Log severity levels; logERROR and logFATAL are aliases sharing existing values.
 */
namespace BelsaTra.Utils
{
    public enum LogLevels
    {
        TRACE,
        DEBUG,
        logINFO,
        WARNING,
        ERROR,
        CRITICAL,
        LEVEL_FATAL,
        logERROR = ERROR,
        logFATAL = LEVEL_FATAL
    }
}
