using System;
using System.Diagnostics;

namespace Common
{
    /// <summary>
    /// Writes the library's log lines to the trace listeners.
    /// </summary>
    public static class Log
    {
        public static void Write(string message)
        {
            Trace.WriteLine($"{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss.fff} {message}");
        }

        public static void Write(Exception exception)
        {
            Write(exception.ToString());
        }
    }
}
