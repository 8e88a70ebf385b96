/*
 * Searches the engine's index for a reference in the district chosen in the drop-down, lists each
 * match with its district and sheet count, and opens the selected match on a background thread.
 * Each list row carries its Plan in Tag, which Open reads back.
 */
using ICS;
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace CadastralIndex.Panels
{
    /// <summary>
    /// The Search screen: a district and a plan reference, the plans found, and Open, which shows
    /// each sheet of the chosen plan in its own viewer window.
    /// </summary>
    public class SearchControl : FixedBasePanel
    {
        internal ComboBox DistrictBox;
        internal TextBox PlanBox;
        internal Button SearchBtn;
        internal ListView ResultsList;
        internal Button OpenBtn;
        internal Label MessageLbl;

        public SearchControl()
        {
            InitializeComponent();
            // The combo's indexes match LandDistrict's district numbers, so SelectedIndex goes
            // straight to Search; starting at 0 searches all districts.
            DistrictBox.Items.AddRange(LandDistrict.Districts);
            DistrictBox.SelectedIndex = 0;
            // Nothing can be searched until startup has read the library files.
            Enabled = false;
        }

        public void SetEnabled()
        {
            Enabled = true;
        }

        private void SearchBtn_Click(object sender, EventArgs e)
        {
            ResultsList.Items.Clear();
            // A blank reference is refused; other text is passed untrimmed, since Search removes
            // every space itself.
            if (PlanBox.Text.Trim().Length == 0)
            {
                MessageLbl.Text = "Type a plan reference to search for.";
                return;
            }
            var plans = Program.Engine.Search(DistrictBox.SelectedIndex, PlanBox.Text);
            foreach (var plan in plans)
            {
                ResultsList.Items.Add(new ListViewItem(new[] { LandDistrict.GetName(plan.District), plan.Reference, plan.Sheets.Count.ToString() }) { Tag = plan });
            }
            // With two matches this reads "2 found."
            MessageLbl.Text = plans.Count == 0 ? "No plan " + PlanBox.Text.Trim() + " found in " + DistrictBox.Text + "." : plans.Count + " found.";
        }

        /// <summary>
        /// A double-click on the list also runs this; with MultiSelect off at most one row is
        /// selected, and nothing happens when none is.
        /// </summary>
        private void OpenBtn_Click(object sender, EventArgs e)
        {
            if (ResultsList.SelectedItems.Count == 0)
            {
                return;
            }
            var plan = (Plan)ResultsList.SelectedItems[0].Tag;
            // Reading runs off the UI thread, so OpenPlan's events arrive from this worker thread.
            new Thread(() => ShowImages(Program.Engine.OpenPlan(plan))) { IsBackground = true }.Start();
        }

        private void InitializeComponent()
        {
            var districtLbl = new Label { Text = "District:", Location = new Point(10, 14), AutoSize = true };
            DistrictBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 10), Size = new Size(180, 24) };
            var planLbl = new Label { Text = "Plan:", Location = new Point(290, 14), AutoSize = true };
            PlanBox = new TextBox { Location = new Point(340, 10), Size = new Size(160, 24) };
            SearchBtn = new Button { Text = "Search", Location = new Point(510, 8), Size = new Size(90, 28) };
            SearchBtn.Click += SearchBtn_Click;
            ResultsList = new ListView
            {
                View = View.Details,
                FullRowSelect = true,
                MultiSelect = false,
                HideSelection = false,
                Location = new Point(10, 46),
                Size = new Size(Width - 20, Height - 96),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            };
            ResultsList.Columns.Add("District", 180);
            ResultsList.Columns.Add("Plan", 160);
            ResultsList.Columns.Add("Sheets", 80);
            ResultsList.DoubleClick += OpenBtn_Click;
            MessageLbl = new Label { Location = new Point(10, Height - 40), Size = new Size(Width - 120, 30), Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
            OpenBtn = new Button { Text = "Open", Location = new Point(Width - 100, Height - 42), Size = new Size(90, 28), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            OpenBtn.Click += OpenBtn_Click;
            Controls.AddRange(new Control[] { districtLbl, DistrictBox, planLbl, PlanBox, SearchBtn, ResultsList, MessageLbl, OpenBtn });
        }
    }
}
