using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading;

namespace ICS
{
    /// <summary>
    /// Finds the plan library files in the search locations, keeps an index of the plans they
    /// hold, answers searches, reads a plan's sheets and looks for a newer version.
    /// </summary>
    public class SearchEngine
    {
        private static readonly string[] ImageExtensions = { ".png", ".jpg", ".tif", ".bmp" };

        public event StartupStatusEventHandler OnStartupStatus;
        public event MessageEventHandler OnStartupMessage;
        public event EventHandler OnStartupComplete;
        public event EventHandler OnOpenImageStart;
        public event MessageEventHandler OnOpenImageMessage;
        public event EventHandler OnOpenImageComplete;
        public event EventHandler OnUpdateAvailable;
        public event SizeEventHandler OnSizeChanged;

        /// <summary>
        /// A copy stays a demo until the maker's key check accepts its registration key.
        /// </summary>
        public static bool IsDemo { get; private set; } = true;

        public static bool IsCorpLicence { get; private set; }

        public Registration RegisteredDetails { get; private set; } = new Registration();

        public UpdateInfo UpdateDetails { get; private set; }

        /// <summary>
        /// Plans by reference, one per district that holds the reference.
        /// </summary>
        private Dictionary<string, List<Plan>> Plans = new Dictionary<string, List<Plan>>();

        private HashSet<string> FoundDiscs = new HashSet<string>();

        /// <summary>
        /// Scans the search locations on the calling thread, then looks for an update on a worker
        /// thread.
        /// </summary>
        public void Start()
        {
            Scan();
            new Thread(CheckForUpdates) { IsBackground = true }.Start();
        }

        public void LogMessage(string message)
        {
            Environment.LogMessage(message);
        }

        public void UpdateUISize(Rectangle rectangle)
        {
            OnSizeChanged?.Invoke(this, new SizeEventArgs(rectangle));
        }

        public bool IsFound(int district, int disc)
        {
            return FoundDiscs.Contains(district + ":" + disc);
        }

        public bool VerifyRegistrationKey(string key)
        {
            if (!LicenceKeyCheck.Verify(key))
            {
                LogMessage("Registration code refused.");
                return false;
            }
            IsDemo = false;
            return true;
        }

        /// <summary>
        /// Setting it saves the list and scans again.
        /// </summary>
        public string SearchPathsInSettingsFile
        {
            get => Settings.SearchPaths;
            set
            {
                Settings.SearchPaths = value;
                Scan();
            }
        }

        /// <summary>
        /// Adds each folder of a ';'-separated list that is not listed yet, then saves and scans
        /// again.
        /// </summary>
        public void AddSearchLocation(string paths)
        {
            var list = SplitPaths(SearchPathsInSettingsFile);
            foreach (var path in SplitPaths(paths))
            {
                if (!list.Contains(path))
                {
                    list.Add(path);
                }
            }
            SearchPathsInSettingsFile = string.Join(";", list);
        }

        private static List<string> SplitPaths(string paths)
        {
            return paths.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>
        /// Looks for every disc of every district and reads the entries of those found into a new
        /// index. A missing folder or an unreadable library file is logged and passed over.
        /// </summary>
        private void Scan()
        {
            var folders = SplitPaths(SearchPathsInSettingsFile);
            foreach (var folder in folders.Where(f => !Directory.Exists(f)))
            {
                LogMessage("Search location not found: " + folder);
            }
            var plans = new Dictionary<string, List<Plan>>();
            var found = new HashSet<string>();
            for (int district = 1; district < LandDistrict.Districts.Length; district++)
            {
                OnStartupStatus?.Invoke(this, new StartupStatusEventArgs(InitialStartupSteps.FindingLibraryFiles, district));
                OnStartupMessage?.Invoke(this, new MessageEventArgs("Looking for " + LandDistrict.GetName(district) + " library files..."));
                for (int disc = 1; disc <= LandDistrict.GetDiscCount(district); disc++)
                {
                    var name = LandDistrict.GetLibraryFileName(district, disc);
                    var file = folders.Select(f => Path.Combine(f, name)).FirstOrDefault(File.Exists);
                    if (file == null)
                    {
                        LogMessage("Library file missing: " + name);
                        continue;
                    }
                    try
                    {
                        ReadIndex(file, district, plans);
                        found.Add(district + ":" + disc);
                        LogMessage("Library file found: " + file);
                    }
                    catch (Exception X)
                    {
                        LogMessage("Library file can't be read: " + file + " " + X.Message);
                    }
                }
            }
            // Sorted once all discs are read, as one plan's sheets may lie on several.
            foreach (var plan in plans.Values.SelectMany(list => list))
            {
                plan.Sheets.Sort((a, b) => a.Number.CompareTo(b.Number));
            }
            Plans = plans;
            FoundDiscs = found;
            OnStartupStatus?.Invoke(this, new StartupStatusEventArgs(InitialStartupSteps.DoneDontTouch, LandDistrict.Districts.Length));
            OnStartupComplete?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds each sheet entry, named plan-sheet.ext, to the plans of that district.
        /// </summary>
        private static void ReadIndex(string file, int district, Dictionary<string, List<Plan>> plans)
        {
            var sheets = new List<PlanSheet>();
            using (var zip = ZipFile.OpenRead(file))
            {
                foreach (var entry in zip.Entries)
                {
                    var name = Path.GetFileNameWithoutExtension(entry.Name);
                    int dash = name.LastIndexOf('-');
                    if (dash > 0 && ImageExtensions.Contains(Path.GetExtension(entry.Name).ToLowerInvariant()) &&
                        int.TryParse(name.Substring(dash + 1), out int number))
                    {
                        sheets.Add(new PlanSheet { District = district, Plan = Normalise(name.Substring(0, dash)), Number = number, LibraryFile = file, EntryName = entry.FullName });
                    }
                }
            }
            foreach (var sheet in sheets)
            {
                if (!plans.TryGetValue(sheet.Plan, out List<Plan> list))
                {
                    plans[sheet.Plan] = list = new List<Plan>();
                }
                var plan = list.FirstOrDefault(p => p.District == district);
                if (plan == null)
                {
                    list.Add(plan = new Plan { District = district, Reference = sheet.Plan });
                }
                plan.Sheets.Add(sheet);
            }
        }

        private static string Normalise(string reference)
        {
            return reference.ToUpperInvariant().Replace(" ", "");
        }

        /// <summary>
        /// The plans with this reference, upper-cased and without spaces, in one district or in
        /// all (district 0).
        /// </summary>
        public List<Plan> Search(int district, string reference)
        {
            if (!Plans.TryGetValue(Normalise(reference), out List<Plan> list))
            {
                return new List<Plan>();
            }
            return list.Where(p => district == 0 || p.District == district).OrderBy(p => p.District).ToList();
        }

        /// <summary>
        /// Reads every sheet of the plan into memory, raising the open-image events as it goes.
        /// When a library file can't be read it raises an error message, no complete, and returns
        /// no sheets. Runs on a worker thread.
        /// </summary>
        public List<ImageSearchResult> OpenPlan(Plan plan)
        {
            OnOpenImageStart?.Invoke(this, EventArgs.Empty);
            var results = new List<ImageSearchResult>();
            foreach (var sheet in plan.Sheets)
            {
                OnOpenImageMessage?.Invoke(this, new MessageEventArgs("Reading " + sheet.Name + "..."));
                try
                {
                    using (var zip = ZipFile.OpenRead(sheet.LibraryFile))
                    using (var stream = zip.GetEntry(sheet.EntryName).Open())
                    {
                        var image = new MemoryStream();
                        stream.CopyTo(image);
                        image.Position = 0;
                        results.Add(new ImageSearchResult { ImageStream = image, Sheet = sheet });
                    }
                }
                catch (Exception X)
                {
                    LogMessage("Can't open " + sheet.Name + " from " + sheet.LibraryFile + ": " + X.Message);
                    OnOpenImageMessage?.Invoke(this, new MessageEventArgs("Can't read the library file " + Path.GetFileName(sheet.LibraryFile) + ".", true));
                    return new List<ImageSearchResult>();
                }
            }
            LogMessage("Opened " + plan.Key);
            Settings.AddRecentPlan(plan.Key);
            OnOpenImageMessage?.Invoke(this, new MessageEventArgs("Showing " + plan.Reference + "..."));
            OnOpenImageComplete?.Invoke(this, EventArgs.Empty);
            return results;
        }

        /// <summary>
        /// Reads version.txt at the update location (line 1 the newest version, line 2 the
        /// installer's file name); when that version is newer, copies the installer into the
        /// Updates folder and raises OnUpdateAvailable.
        /// </summary>
        internal void CheckForUpdates()
        {
            var location = Settings.UpdateLocation;
            if (location == "")
            {
                return;
            }
            try
            {
                bool web = location.StartsWith("http://") || location.StartsWith("https://");
                using (var client = new WebClient())
                {
                    var text = web ? client.DownloadString(location.TrimEnd('/') + "/version.txt") : File.ReadAllText(Path.Combine(location, "version.txt"));
                    var lines = text.Split('\n').Select(l => l.Trim()).ToArray();
                    if (CompareVersions(lines[0], CadastralIndex.Program.GetVersion()) <= 0)
                    {
                        LogMessage("No newer version at " + location + " than " + CadastralIndex.Program.GetVersion());
                        return;
                    }
                    var installer = Environment.UpdatesFolder + lines[1];
                    if (web)
                    {
                        client.DownloadFile(location.TrimEnd('/') + "/" + lines[1], installer);
                    }
                    else
                    {
                        File.Copy(Path.Combine(location, lines[1]), installer, true);
                    }
                    LogMessage("Version " + lines[0] + " downloaded to " + installer);
                    UpdateDetails = new UpdateInfo { UpdateToVersion = lines[0], LocalMSIFile = installer };
                }
            }
            catch (Exception X)
            {
                LogMessage("Can't check for updates at " + location + ": " + X.Message);
                return;
            }
            OnUpdateAvailable?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Compares as versions, with missing parts as 0, so 1.10 is newer than 1.9 and 1.2
        /// equals 1.2.0.
        /// </summary>
        private static int CompareVersions(string a, string b)
        {
            Version va = new Version(a), vb = new Version(b);
            return new Version(va.Major, va.Minor, Math.Max(va.Build, 0), Math.Max(va.Revision, 0))
                .CompareTo(new Version(vb.Major, vb.Minor, Math.Max(vb.Build, 0), Math.Max(vb.Revision, 0)));
        }
    }

    public class Registration
    {
        public string Name = "";
        public string Number = "";
    }

    public class UpdateInfo
    {
        public bool RunRequested;
        public string UpdateToVersion;
        public string LocalMSIFile;
    }
}
