/*
 * Checks two shared ICS services: the timestamped log file and settings surviving a write followed
 * by Settings.Load. The assembly attribute turns off parallel runs, because tests across these
 * files share the static settings, the log file and the open forms.
 */
using System;
using System.Drawing;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CadastralIndex.Tests
{
    public class EnvironmentTests
    {
        [Fact]
        public void LogMessageAppendsATimeStampedLine()
        {
            var message = "log test " + Guid.NewGuid();
            ICS.Environment.LogMessage(message);
            // The GUID picks out this line from those written by other tests.
            var line = Array.Find(File.ReadAllLines(ICS.Environment.LogFile), l => l.EndsWith(message));
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d ", line);
            Assert.EndsWith(Path.DirectorySeparatorChar.ToString(), ICS.Environment.LogsFolder);
        }

        [Fact]
        public void SettingsWrittenAreReadBackAfterAReload()
        {
            ICS.Settings.SetViewWindowPosition(new Point(11, 22), new Size(333, 444));
            ICS.Settings.ViewWindowMaximized = true;
            // A value holding '=' must still come back whole after the reload.
            ICS.Settings.SearchPaths = "/a=b;/c";
            ICS.Settings.Load();
            Assert.Equal(new[] { 11, 22, 333, 444 }, new[] { ICS.Settings.ViewFormLeft, ICS.Settings.ViewFormTop, ICS.Settings.ViewFormWidth, ICS.Settings.ViewFormHeight });
            Assert.True(ICS.Settings.ViewWindowMaximized);
            Assert.Equal("/a=b;/c", ICS.Settings.SearchPaths);
        }
    }
}
