/*
 * Exercises the search engine end to end against library zips that TestData writes into fresh
 * folders. The tests cover four areas: startup scanning of the configured search locations, plan
 * search and opening, the recent-plans list, and update checks. Each test sets
 * Settings.SearchPaths, or the update location, before it creates a SearchEngine. Startup events
 * are subscribed before Start so that every status and the one completion are counted. UpdateTests
 * rewrites the settings file after each test, so later engines see no update location.
 */
using ICS;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CadastralIndex.Panels;
using Xunit;

namespace CadastralIndex.Tests
{
    public class StartupTests
    {
        [Fact]
        public void StartFindsExactlyTheDiscsInTheSearchLocation()
        {
            var folder = TestData.NewFolder();
            // The zip name picks the district and disc. The other startup test shows CB01 as
            // district 10 disc 1.
            TestData.MakeLibrary(folder, "CB01.zip", ("DP12345-1.png", Color.Red));
            TestData.MakeLibrary(folder, "OT02.zip", ("DP12345-1.png", Color.Blue));
            Settings.SearchPaths = folder;
            var engine = new SearchEngine();
            var statuses = new List<StartupStatusEventArgs>();
            int completes = 0;
            engine.OnStartupStatus += (s, e) => statuses.Add(e);
            engine.OnStartupComplete += (s, e) => completes++;

            engine.Start();

            var found = new List<string>();
            // Index 0 is skipped because Search uses district 0 to mean all districts. Names are
            // gathered district by district, so CB01 (district 10) comes before OT02 (district
            // 11).
            for (int d = 1; d < LandDistrict.Districts.Length; d++)
            {
                for (int disc = 1; disc <= LandDistrict.GetDiscCount(d); disc++)
                {
                    if (engine.IsFound(d, disc)) found.Add(LandDistrict.GetLibraryFileName(d, disc));
                }
            }
            Assert.Equal(new[] { "CB01.zip", "OT02.zip" }, found);
            // One status is raised for each district from 1 to 13, in that order.
            Assert.Equal(Enumerable.Range(1, 13), statuses.Select(s => s.District));
            // The last status carries the DoneDontTouch step, and completion fires exactly once.
            Assert.Equal(InitialStartupSteps.DoneDontTouch, statuses.Last().Step);
            Assert.Equal(1, completes);
        }

        [Fact]
        public void MissingFolderAndBrokenZipArePassedOver()
        {
            var folder = TestData.NewFolder();
            // A plain text file under a library name must be logged as unreadable while the scan
            // carries on.
            File.WriteAllText(Path.Combine(folder, "CB01.zip"), "not a zip");
            TestData.MakeLibrary(folder, "SL02.zip", ("SO1-1.png", Color.Red));
            // Locations are separated by semicolons. The first one doesn't exist and must be
            // logged and passed over rather than end the scan.
            Settings.SearchPaths = "/no/such/folder;" + folder;
            var engine = new SearchEngine();
            int completes = 0;
            engine.OnStartupComplete += (s, e) => completes++;

            engine.Start();

            // District 10 disc 1 is the broken CB01 file, and district 12 disc 2 is SL02.
            Assert.False(engine.IsFound(10, 1));
            Assert.True(engine.IsFound(12, 2));
            Assert.Equal(1, completes);
            // The log file is shared by all tests, so these checks look for text rather than count
            // lines.
            var log = File.ReadAllText(ICS.Environment.LogFile);
            Assert.Contains("Search location not found: /no/such/folder", log);
            Assert.Contains("Library file can't be read: " + Path.Combine(folder, "CB01.zip"), log);
        }

        [Fact]
        public void AddSearchLocationAddsOnlyTheFoldersNotListed()
        {
            Settings.SearchPaths = "/a;/b";
            // /a and /b keep their places and aren't added twice. The empty entry between the two
            // semicolons is dropped, and /c and /d are appended in the order given.
            new SearchEngine().AddSearchLocation("/b;/c;;/a;/d");
            Assert.Equal("/a;/b;/c;/d", Settings.SearchPaths);
        }

        [Fact]
        public void OptionsFormListTrimsQuotesAndDropsBlanksAndDuplicates()
        {
            var options = new OptionsControl();
            // Spaces and quotes are trimmed, so "/a" duplicates /a, and the blank last entry is
            // dropped. The two that remain come back as /a;/b, not in the order typed.
            options.SearchPathsOnForm = "/b; /a ;\"/a\"; ";
            Assert.Equal("/a;/b", options.SearchPathsOnForm);
        }
    }

    public class SearchAndOpenTests
    {
        /// <summary>
        /// Starts an engine over two libraries. The folder is handed back so a test can change the
        /// files after startup.
        /// </summary>
        private static SearchEngine StartWithLibraries(out string folder)
        {
            folder = TestData.NewFolder();
            // Sheet 2 is written before sheet 1, so the viewer order checked later shows that
            // sheets are opened by number, not by zip order.
            TestData.MakeLibrary(folder, "CB01.zip", ("DP12345-2.png", Color.Blue), ("DP12345-1.png", Color.Red));
            TestData.MakeLibrary(folder, "OT02.zip", ("DP12345-1.png", Color.Lime));
            Settings.SearchPaths = folder;
            var engine = new SearchEngine();
            engine.Start();
            return engine;
        }

        [Fact]
        public void OpenedPlanShowsEachSheetInAViewer()
        {
            var engine = StartWithLibraries(out _);
            // District 10, Canterbury according to the viewer titles, holds exactly one DP12345
            // plan.
            var plan = engine.Search(10, "DP12345").Single();

            var results = engine.OpenPlan(plan);
            new SearchControl().ShowImages(results);

            var viewers = Application.OpenForms.OfType<ViewForm>().ToList();
            Assert.Equal(new[] { "DP12345 Sheet 1 (Canterbury)", "DP12345 Sheet 2 (Canterbury)" }, viewers.Select(v => v.DocumentName));
            // Sheet 1 is red and sheet 2 is blue, so one pixel shows which zip entry each viewer
            // received.
            Assert.Equal(Color.Red.ToArgb(), viewers[0].Image.GetPixel(3, 3).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), viewers[1].Image.GetPixel(3, 3).ToArgb());
            viewers.ForEach(v => v.Close());
            // Opening a plan also puts "District: plan" at the head of the recent list.
            Assert.Equal("Canterbury: DP12345", Settings.RecentPlans[0]);
        }

        [Fact]
        public void SearchMatchesUpperCasedWithoutSpacesInTheChosenDistrict()
        {
            var engine = StartWithLibraries(out _);
            // " dp 123 45" is upper-cased and stripped of spaces to DP12345, and district 0
            // searches everywhere, finding plans in 10 and 11. DP1234 finds nothing, so a number
            // must match whole, not as a prefix.
            Assert.Equal(new[] { 10, 11 }, engine.Search(0, " dp 123 45").Select(p => p.District));
            Assert.Equal(11, engine.Search(11, "dp12345").Single().District);
            // District 12 has no library in this folder.
            Assert.Empty(engine.Search(12, "DP12345"));
            Assert.Empty(engine.Search(0, "DP1234"));
        }

        [Fact]
        public void UnreadableLibraryFileRaisesAnErrorAndOpensNothing()
        {
            var engine = StartWithLibraries(out string folder);
            var messages = new List<MessageEventArgs>();
            int completes = 0;
            engine.OnOpenImageMessage += (s, e) => messages.Add(e);
            engine.OnOpenImageComplete += (s, e) => completes++;
            // The zip is deleted after startup has found it, so the failure only shows when the
            // sheets are read.
            File.Delete(Path.Combine(folder, "CB01.zip"));

            var results = engine.OpenPlan(engine.Search(10, "DP12345").Single());

            // Nothing is opened, the last message is flagged as an error, and no completion event
            // fires.
            Assert.Empty(results);
            Assert.True(messages.Last().Error);
            Assert.Equal(0, completes);
        }

        [Fact]
        public void RecentPlansAreNewestFirstOnceEachAndAtMostTwenty()
        {
            for (int i = 0; i < 25; i++)
            {
                Settings.AddRecentPlan("Otago: P" + i);
            }
            // After 25 adds the list holds P24 down to P5. Re-adding P10 moves it to the front
            // instead of adding a copy, so there are still 20 entries and P10 appears once.
            Settings.AddRecentPlan("Otago: P10");
            var recent = Settings.RecentPlans;
            Assert.Equal(20, recent.Count);
            Assert.Equal(new[] { "Otago: P10", "Otago: P24", "Otago: P23" }, recent.Take(3));
            Assert.Single(recent, "Otago: P10");
        }
    }

    public class UpdateTests : IDisposable
    {
        /// <summary>
        /// The settings come only from this text once it is reloaded.
        /// </summary>
        private static void WriteSettings(string text)
        {
            Directory.CreateDirectory(ICS.Environment.DataFolder);
            File.WriteAllText(ICS.Environment.DataFolder + "Settings.txt", text);
            Settings.Load();
        }

        // Later tests start the program's engine, which must find no update location.
        public void Dispose()
        {
            // An empty file leaves no UpdateLocation set.
            WriteSettings("");
        }

        /// <summary>
        /// Points the update location at a folder, optionally writes version.txt and a matching
        /// installer there, runs one check and counts the OnUpdateAvailable events. A null
        /// versionText writes nothing, which is how the missing-location case is set up.
        /// </summary>
        private static SearchEngine CheckAt(string location, string versionText, out int raised)
        {
            WriteSettings("UpdateLocation=" + location);
            if (versionText != null)
            {
                File.WriteAllText(Path.Combine(location, "version.txt"), versionText);
                // The installer is named from the first line: "99.1\nSetup-99.1.msi\n" gives
                // Setup-99.1.msi.
                File.WriteAllText(Path.Combine(location, "Setup-" + versionText.Split('\n')[0] + ".msi"), "installer");
            }
            var engine = new SearchEngine();
            int count = 0;
            engine.OnUpdateAvailable += (s, e) => count++;
            engine.CheckForUpdates();
            raised = count;
            return engine;
        }

        [Fact]
        public void NewerVersionIsCopiedAndOffered()
        {
            // 99.1 is above the running version, so one offer is raised and the installer is
            // copied into the local updates folder.
            var engine = CheckAt(TestData.NewFolder(), "99.1\nSetup-99.1.msi\n", out int raised);
            Assert.Equal(1, raised);
            Assert.Equal("99.1", engine.UpdateDetails.UpdateToVersion);
            Assert.Equal(ICS.Environment.UpdatesFolder + "Setup-99.1.msi", engine.UpdateDetails.LocalMSIFile);
            Assert.Equal("installer", File.ReadAllText(engine.UpdateDetails.LocalMSIFile));
            Assert.False(engine.UpdateDetails.RunRequested);
        }

        [Theory]
        [InlineData("4.2.0", false)]
        [InlineData("4.1.9", false)]
        [InlineData("4.10", true)]
        public void VersionsAreComparedAsVersions(string newest, bool offered)
        {
            // The running version is 4.2.0. Compared as text, "4.10" would sort below "4.2.0", but
            // as a version its minor part 10 beats 2, so only 4.10 is offered. Equal and lower
            // versions raise nothing.
            Assert.Equal("4.2.0", Program.GetVersion());
            CheckAt(TestData.NewFolder(), newest + "\nSetup-" + newest + ".msi", out int raised);
            Assert.Equal(offered ? 1 : 0, raised);
        }

        [Fact]
        public void UnreadableLocationOffersNothing()
        {
            var engine = CheckAt("/no/such/updates", null, out int raised);
            Assert.Equal(0, raised);
            // An unreadable location raises nothing and leaves UpdateDetails null.
            Assert.Null(engine.UpdateDetails);
        }
    }
}
