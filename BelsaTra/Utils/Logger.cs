using System;
using System.Diagnostics;

namespace BelsaTra.Utils
{
    // The program's log: every line goes to the trace listeners with its time and level.
    public class Logger
    {
        static readonly Logger theLogger = new Logger();

        public static Logger Instance()
        {
            return theLogger;
        }

        public void WriteLog(LogLevels level, string message)
        {
            Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] " + message);
        }
    }
}
