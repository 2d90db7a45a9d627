using System;
using System.Collections.Generic;
using System.IO;

namespace LogServices
{
    public enum eloglevel { info, error, Error, FatalError, Sublog }
    public enum elogprofile { primary }
    public enum elogwhere { file }
    public enum elogquotaformat { kbytes }
    public enum elogperiod { none }
    public enum elognameformat { NameDate }
    public enum elogheaderlevel { Level1 }

    /// <summary>
    /// The program's log. Lines are kept in memory until the log file is known (Init and
    /// LogPath), then appended to it as "yyyy/MM/dd-HH.mm.ss:level:message", the form the log
    /// viewer splits. A file that grows past LogSizeMax is renamed aside and a new one begun.
    /// </summary>
    public class Log
    {
        static readonly object s_Lock = new object();
        static readonly List<string> s_Pending = new List<string>();
        static readonly Queue<string> s_UserActions = new Queue<string>();
        static bool s_Initialized = false;

        public static string LogPath { get; set; }
        public static string LogName { get; set; }
        public static elogprofile Profile { get; set; }
        public static string ProcessName { get; set; }
        public static eloglevel LogLevel { get; set; }
        public static elogwhere LogWhere { get; set; }
        public static elogquotaformat LogQuotaFormat { get; set; }
        public static int LogSizeMax { get; set; }
        public static elogperiod LogPeriod { get; set; }
        public static elognameformat LogNameFormat { get; set; }

        public void Init()
        {
            lock (s_Lock)
            {
                s_Initialized = true;
            }
        }

        public static void LogThis(string message)
        {
            LogThis(message, eloglevel.info);
        }

        public static void LogThis(string message, eloglevel level)
        {
            if (level < LogLevel)
                return;
            Write(DateTime.Now.ToString("yyyy'/'MM'/'dd'-'HH'.'mm'.'ss") + ":" + level.ToString() + ":" + message);
        }

        public static void LogHeader(string header, elogheaderlevel level)
        {
            Write(new string('=', 60));
            LogThis(header, eloglevel.info);
            Write(new string('=', 60));
        }

        /// <summary>
        /// Remembers a user action; the last 30 are kept for error reports.
        /// </summary>
        public static void AddTraceAction(string action)
        {
            lock (s_Lock)
            {
                s_UserActions.Enqueue(DateTime.Now.ToString("HH:mm:ss") + " " + action);
                while (s_UserActions.Count > 30)
                    s_UserActions.Dequeue();
            }
        }

        public static IEnumerable<string> Last30UserActions
        {
            get
            {
                lock (s_Lock)
                {
                    return s_UserActions.ToArray();
                }
            }
        }

        /// <summary>
        /// Writes out the lines held back until the log file was known.
        /// </summary>
        public static void Flush()
        {
            Write(null);
        }

        static void Write(string line)
        {
            lock (s_Lock)
            {
                if (line != null)
                    s_Pending.Add(line);
                if (!s_Initialized || string.IsNullOrEmpty(LogPath) || s_Pending.Count == 0)
                    return;
                try
                {
                    FileInfo fi = new FileInfo(LogPath);
                    if (LogSizeMax > 0 && fi.Exists && fi.Length > LogSizeMax * 1024L)
                    {
                        File.Move(LogPath, Path.Combine(fi.DirectoryName, Path.GetFileNameWithoutExtension(fi.Name) + "_" + DateTime.Now.ToString("HHmmss") + fi.Extension));
                    }
                    File.AppendAllLines(LogPath, s_Pending);
                    s_Pending.Clear();
                }
                catch (Exception)
                {
                    // The lines stay pending and are written with the next one.
                }
            }
        }
    }
}
