// Stand-in for the PrimeLog log library, which no registry serves: LogUtil.WriteLog appends one line
// (time, type, message) to a dated file in the Log folder beside the program.
using System;
using System.IO;

namespace PrimeLog
{
    public enum LogType { Error, Warn }

    public static class LogUtil
    {
        public static void WriteLog(LogType type, string message)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd") + ".log"), string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}\r\n", DateTime.Now, type, message));
        }
    }
}
