using System;
using System.IO;

namespace ICS
{
    /// <summary>
    /// The program's data folder (under the user's application data), its Logs and Updates
    /// folders, and the log file that every part writes to.
    /// </summary>
    public static class Environment
    {
        private static readonly object LogLock = new object();

        /// <summary>
        /// Ends with a separator, like the folders below it.
        /// </summary>
        public static string DataFolder
        {
            get
            {
                return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                    "ICS", "CadastralIndex") + Path.DirectorySeparatorChar;
            }
        }

        public static string LogsFolder => MakeFolder("Logs");

        public static string UpdatesFolder => MakeFolder("Updates");

        public static string LogFile => LogsFolder + "CadastralIndex.log";

        private static string MakeFolder(string name)
        {
            var folder = DataFolder + name + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Appends one time-stamped line to the log file. Worker threads log too, so writes are
        /// locked.
        /// </summary>
        public static void LogMessage(string message)
        {
            lock (LogLock)
            {
                File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message + System.Environment.NewLine);
            }
        }
    }
}
