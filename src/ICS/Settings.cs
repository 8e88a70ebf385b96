using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace ICS
{
    /// <summary>
    /// The program's settings: one key=value line each in Settings.txt in the data folder, read
    /// once and written again on each change.
    /// </summary>
    public static class Settings
    {
        private const int MaxRecentPlans = 20;

        private static readonly object SettingsLock = new object();

        private static Dictionary<string, string> Values;

        private static string SettingsFile => Environment.DataFolder + "Settings.txt";

        internal static void Load()
        {
            lock (SettingsLock)
            {
                Values = new Dictionary<string, string>();
                if (File.Exists(SettingsFile))
                {
                    foreach (var line in File.ReadAllLines(SettingsFile))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0)
                        {
                            Values[line.Substring(0, i)] = line.Substring(i + 1);
                        }
                    }
                }
            }
        }

        private static string Get(string key)
        {
            lock (SettingsLock)
            {
                if (Values == null)
                {
                    Load();
                }
                return Values.TryGetValue(key, out string value) ? value : "";
            }
        }

        /// <summary>
        /// Stores the values and writes the file once.
        /// </summary>
        private static void Set(params (string Key, string Value)[] values)
        {
            lock (SettingsLock)
            {
                if (Values == null)
                {
                    Load();
                }
                foreach (var value in values)
                {
                    Values[value.Key] = value.Value;
                }
                Directory.CreateDirectory(Environment.DataFolder);
                File.WriteAllLines(SettingsFile, Values.Select(kv => kv.Key + "=" + kv.Value));
            }
        }

        private static int GetInt(string key)
        {
            int.TryParse(Get(key), out int value);
            return value;
        }

        public static int ViewFormLeft => GetInt("ViewFormLeft");

        public static int ViewFormTop => GetInt("ViewFormTop");

        public static int ViewFormWidth => GetInt("ViewFormWidth");

        public static int ViewFormHeight => GetInt("ViewFormHeight");

        public static bool ViewWindowMaximized
        {
            get => Get("ViewWindowMaximized") == bool.TrueString;
            set => Set(("ViewWindowMaximized", value.ToString()));
        }

        public static void SetViewWindowPosition(Point location, Size size)
        {
            Set(("ViewFormLeft", location.X.ToString()), ("ViewFormTop", location.Y.ToString()),
                ("ViewFormWidth", size.Width.ToString()), ("ViewFormHeight", size.Height.ToString()));
        }

        /// <summary>
        /// The folders searched for library files, separated by ';'.
        /// </summary>
        public static string SearchPaths
        {
            get => Get("SearchPaths");
            set => Set(("SearchPaths", value));
        }

        /// <summary>
        /// A folder or URL holding version.txt; empty means no update check.
        /// </summary>
        public static string UpdateLocation => Get("UpdateLocation");

        /// <summary>
        /// The plans opened, newest first.
        /// </summary>
        public static List<string> RecentPlans => Get("RecentPlans").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();

        /// <summary>
        /// Moves the plan to the head of the recent list, keeping it once and at most
        /// MaxRecentPlans long.
        /// </summary>
        public static void AddRecentPlan(string plan)
        {
            var plans = RecentPlans;
            plans.Remove(plan);
            plans.Insert(0, plan);
            Set(("RecentPlans", string.Join(";", plans.Take(MaxRecentPlans))));
        }
    }
}
