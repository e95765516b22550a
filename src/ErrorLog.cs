/*
 * Appends one line per call to the log file named by the LogFile setting, prefixed with local date
 * and time; a shared lock keeps lines from different threads whole.
 */
using System;
using System.Configuration;
using System.IO;

namespace Dorrinex.Tools.TrayNotification
{
    public class ErrorLog
    {
        private readonly object _lock = new object();
        private readonly string _logFile = Program.GetPath(ConfigurationManager.AppSettings["LogFile"]);

        public static ErrorLog Instance { get; } = new ErrorLog();

        public void WriteEntry(string text)
        {
            lock (_lock)
                File.AppendAllText(_logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + Environment.NewLine);
        }
    }
}
