/*
 * Fills a list from the RecentPlans setting each time the panel becomes visible. On a double-click
 * it turns the chosen key back into a district index and a reference, looks the plan up in the
 * engine's current index and reads it on a background thread. The list holds only keys, so a plan
 * whose library file is no longer found gives a message instead.
 */
using ICS;
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace CadastralIndex.Panels
{
    /// <summary>
    /// The Recent Plans screen: the plans opened, newest first; a double-click opens one again.
    /// </summary>
    public class RecentControl : FixedBasePanel
    {
        internal ListBox RecentList;
        internal Label MessageLbl;

        public RecentControl()
        {
            var title = new Label { Text = "Recent Plans (double-click to open):", Location = new Point(10, 10), AutoSize = true };
            // Sized from the panel's size at construction; the anchors then stretch it with the
            // panel, leaving room for MessageLbl below.
            RecentList = new ListBox
            {
                IntegralHeight = false,
                Location = new Point(10, 34),
                Size = new Size(Width - 20, Height - 74),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            };
            RecentList.DoubleClick += RecentList_DoubleClick;
            MessageLbl = new Label { Location = new Point(10, Height - 34), Size = new Size(Width - 20, 24), Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
            Controls.AddRange(new Control[] { title, RecentList, MessageLbl });
        }

        public override void UpdateDetails()
        {
            // Cleared first so that showing the panel again does not add the entries twice.
            RecentList.Items.Clear();
            RecentList.Items.AddRange(Settings.RecentPlans.ToArray());
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                UpdateDetails();
            }
        }

        /// <summary>
        /// Finds the plan again by its "District: Reference" key, then opens it as Search does.
        /// </summary>
        private void RecentList_DoubleClick(object sender, EventArgs e)
        {
            var key = RecentList.SelectedItem as string;
            if (key == null)
            {
                return;
            }
            // "Canterbury: DP12345" splits into "Canterbury" and " DP12345"; IndexOf gives 10, and
            // Search's Normalise removes the leading space. An unknown name gives -1, which
            // matches no plan, so the message below is shown.
            var parts = key.Split(':');
            var plan = Program.Engine.Search(Array.IndexOf(LandDistrict.Districts, parts[0]), parts[1]).FirstOrDefault();
            if (plan == null)
            {
                MessageLbl.Text = key + " is not in the library files found.";
                return;
            }
            MessageLbl.Text = "";
            // OpenPlan raises its events from this worker thread; IsBackground lets the program
            // exit while a read is still running.
            new Thread(() => ShowImages(Program.Engine.OpenPlan(plan))) { IsBackground = true }.Start();
        }
    }
}
