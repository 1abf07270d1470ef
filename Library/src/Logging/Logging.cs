/*
 * Debug and DocLog.Error only shape their arguments and pass them to Write, which appends one
 * timestamped line under a shared lock.
 */
using System;
using System.IO;

namespace Logging
{
    /// <summary>
    /// The program's log: one line an entry in ondoc_log.txt beside the program.
    /// </summary>
    public class Logging
    {
        private static readonly object sync = new object();

        public static void Debug(string message, string source, string id = "")
        {
            Write("DEBUG", message, source, id, "");
        }

        internal static void Write(string level, string message, string source, string id, string detail)
        {
            lock (sync)
            {
                // The file is opened and closed for each entry. For example, level DEBUG, source
                // Main, id 7 and message start give "<time> DEBUG Main [7] start"; a non-empty
                // detail adds ": detail".
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ondoc_log.txt"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + level + " " + source + " [" + id + "] " + message + (detail != "" ? ": " + detail : "") + Environment.NewLine);
            }
        }
    }

    public class DocLog
    {
        public static void Error(string message, string source, string dokumentid, string info, string detail)
        {
            // When info is not empty, it is added in parentheses to the message, and dokumentid
            // fills the brackets.
            Logging.Write("ERROR", message + (info != "" ? " (" + info + ")" : ""), source, dokumentid, detail);
        }
    }
}
