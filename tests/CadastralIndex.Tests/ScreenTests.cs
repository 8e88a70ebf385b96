/*
 * Tests the main window and its smaller screens through their Windows Forms controls. They cover
 * the side menu that picks which screen panel is visible, the header's update link when the offer
 * arrives on another thread, the log screen and the registration key form. Private handlers are
 * reached through reflection and called with made-up mouse and key events. MainForm tests show the
 * form and pump messages first so its controls are laid out.
 */
using ICS;
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CadastralIndex.Panels;
using CadastralIndex.UI;
using Xunit;

namespace CadastralIndex.Tests
{
    public class ScreenTests
    {
        /// <summary>
        /// The method is looked up on the given type, not on the target's runtime type. Invoking
        /// Control.OnMouseClick still runs the menu's own override through virtual dispatch.
        /// </summary>
        private static object Call(object target, Type type, string method, params object[] args)
        {
            return type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        private static void ClickAt(SideMenuControl menu, int y)
        {
            // x 10 falls inside the narrow 48-pixel menu.
            Call(menu, typeof(Control), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 10, y, 0));
        }

        [Fact]
        public void SelectingAMenuItemShowsOnlyItsScreen()
        {
            using (var form = new MainForm())
            {
                form.Show();
                Application.DoEvents();
                var menu = form.Controls.OfType<SideMenuControl>().Single();
                var screens = form.Controls.OfType<FixedBasePanel>().ToList();

                // Items are 48 pixels tall. y 72 is the middle of the second top item, and Height
                // - 3*48 + 24 is the middle of the third item up from the bottom.
                ClickAt(menu, 48 + 24);
                Assert.Equal(new[] { typeof(RecentControl) }, screens.Where(p => p.Visible).Select(p => p.GetType()));
                ClickAt(menu, menu.Height - 3 * 48 + 24);
                Assert.Equal(new[] { typeof(OptionsControl) }, screens.Where(p => p.Visible).Select(p => p.GetType()));
                // There are five screen panels, and each click leaves only one of them visible.
                Assert.Equal(5, screens.Count);
            }
        }

        [Fact]
        public void UpdateOfferedOnAWorkerThreadShowsInTheHeader()
        {
            var checks = Control.CheckForIllegalCrossThreadCalls;
            // This static flag is process-wide. It is turned on so that touching a control from
            // the wrong thread throws, and the finally block restores it.
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                using (var form = new MainForm())
                {
                    form.Show();
                    Application.DoEvents();
                    Exception error = null;
                    // The handler runs on a separate thread, and any exception there is kept and
                    // checked on the test thread.
                    var worker = new Thread(() =>
                    {
                        try { Call(form, typeof(MainForm), "Engine_OnUpdateAvailable", Program.Engine, EventArgs.Empty); }
                        catch (Exception X) { error = X; }
                    });
                    worker.Start();
                    // Messages are pumped until the worker ends, so any call it marshals to the
                    // form's thread can run.
                    while (worker.IsAlive)
                    {
                        Application.DoEvents();
                    }
                    Assert.Null(error);
                    Assert.True(form.Controls.OfType<HeaderControl>().Single().ShowUpdateLink);
                }
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = checks;
            }
        }

        [Fact]
        public void SideMenuSelectsOneItemAndLaysOutTopDownAndBottomUp()
        {
            var menu = new SideMenuControl { Width = 48, Height = 480 };
            var items = Enumerable.Range(0, 4).Select(i => new SideMenuItem { Text = "Item " + i }).ToArray();
            int clicks = 0;
            items[1].Clicked += (s, e) => clicks++;
            menu.AddTopMenuItem(items[0]);
            menu.AddTopMenuItem(items[1]);
            menu.AddBottomMenuItem(items[2]);
            menu.AddBottomMenuItem(items[3]);
            // Top items run down from 0 in 48-pixel steps. Bottom items run up from 480 - 48 =
            // 432, so the second bottom item sits at 384.
            Assert.Equal(new[] { 0, 48, 432, 384 }, items.Select(menu.ItemTop));

            items[0].Selected = true;
            // y 60 lies in item 1 (48 to 96). Two clicks select it and clear item 0, but Clicked
            // fires once: clicking the item already selected raises nothing.
            ClickAt(menu, 60);
            ClickAt(menu, 60);
            Assert.Equal(new[] { false, true, false, false }, items.Select(i => i.Selected));
            Assert.Equal(1, clicks);
            // y 440 lies in item 2 (432 to 480).
            ClickAt(menu, 440);
            Assert.Equal(new[] { false, false, true, false }, items.Select(i => i.Selected));

            // One toggle widens the menu, and a second brings it back to exactly 48.
            menu.ToggleMenuWidth();
            Assert.True(menu.Width > 48);
            menu.ToggleMenuWidth();
            Assert.Equal(48, menu.Width);
        }

        [Fact]
        public void LogScreenShowsLinesLoggedAfterItWasMade()
        {
            // The line is logged while the screen is hidden. Showing the screen must load text
            // that includes it.
            var log = new LogControl { Visible = false };
            var line = "logged later " + Guid.NewGuid();
            ICS.Environment.LogMessage(line);
            log.Visible = true;
            Assert.Contains(line, log.Controls.OfType<TextBox>().Single().Text);
        }

        [Fact]
        public void FullCodeIsRefusedAndTheCopyStaysADemo()
        {
            using (var key = new KeyForm())
            {
                key.Reg1.Text = "ABC";
                key.Reg2.Text = "DEF";
                key.Reg3.Text = "GHI";
                // The three boxes are joined into one key, which is refused. The copy stays a demo
                // without a corporate licence, and the info panel reports it as unregistered.
                Assert.False(Program.Engine.VerifyRegistrationKey(key.Reg1.Text + key.Reg2.Text + key.Reg3.Text));
            }
            Assert.True(SearchEngine.IsDemo);
            Assert.False(SearchEngine.IsCorpLicence);
            var info = new InfoPanel();
            info.UpdateDetails();
            Assert.Equal("Not Registered.", info.RegNameText);
        }

        [Fact]
        public void KeyFormUpperCasesLettersAndEnablesOkOnlyWithThreeFullBoxes()
        {
            using (var key = new KeyForm())
            {
                // The handler upper-cases the letter in the event args themselves.
                var press = new KeyPressEventArgs('q');
                Call(key, typeof(KeyForm), "Reg2_KeyPress", key.Reg2, press);
                Assert.Equal('Q', press.KeyChar);

                // OKBtn is a private field, read through reflection.
                var ok = (Button)typeof(KeyForm).GetField("OKBtn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(key);
                key.Reg1.Text = "ABC";
                key.Reg2.Text = "DEF";
                key.Reg3.Text = "GH";
                // OK stays off while the third box holds "GH". It turns on once that box has three
                // characters like the other two.
                Call(key, typeof(KeyForm), "Reg3_KeyUp", key.Reg3, new KeyEventArgs(Keys.H));
                Assert.False(ok.Enabled);
                key.Reg3.Text = "GHI";
                Call(key, typeof(KeyForm), "Reg3_KeyUp", key.Reg3, new KeyEventArgs(Keys.I));
                Assert.True(ok.Enabled);
            }
        }
    }
}
