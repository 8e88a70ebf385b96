/*
 * Edits the library search locations in a list box and exchanges them with the engine as one
 * semicolon-joined string. The buttons start disabled. UpdateDetails loads the list and enables
 * editing only when the copy is neither a corporate licence nor a demo. A corporate licence hides
 * the list and buttons and lets the district grid fill the panel. Each edit is written back
 * through the engine.
 */
using ICS;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CadastralIndex.Panels
{
    public partial class OptionsControl : FixedBasePanel
    {
        public OptionsControl()
        {
            InitializeComponent();
            AddBtn.Enabled = false;
            RemoveBtn.Enabled = false;
            AddNetworkBtn.Enabled = false;
        }

        private void AddBtn_Click(object sender, EventArgs e)
        {
            var dlg = new FolderBrowserDialog();
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // ListBox.Contains compares the exact text, so a path that differs only in case or
                // quoting is still added.
                if (!listBox1.Items.Contains(dlg.SelectedPath))
                {
                    listBox1.Items.Add(dlg.SelectedPath);
                }
            }
            dlg.Dispose();
            // Passes the whole joined list, and does so even when the dialog was cancelled.
            Program.Engine.AddSearchLocation(SearchPathsOnForm);
        }

        private void RemoveBtn_Click(object sender, EventArgs e)
        {
            if (listBox1.SelectedItem != null)
            {
                listBox1.Items.Remove(listBox1.SelectedItem);
                // The full list replaces the stored search paths, which is how a removal reaches
                // the settings.
                Program.Engine.SearchPathsInSettingsFile = SearchPathsOnForm;
            }
        }

        public override void UpdateDetails()
        {
            SearchPathsOnForm = Program.Engine.SearchPathsInSettingsFile;
            districtsDisplay1.Invalidate();
            if (!SearchEngine.IsCorpLicence && !SearchEngine.IsDemo)
            {
                AddBtn.Enabled = true;
                RemoveBtn.Enabled = true;
                AddNetworkBtn.Enabled = true;
            }
            if (SearchEngine.IsCorpLicence)
            {
                districtsDisplay1.Top = 13;
                // Keeps a 13-pixel margin at the top and bottom once the list and buttons above
                // are hidden.
                districtsDisplay1.Height = ClientRectangle.Height - districtsDisplay1.Top - 13;
                listBox1.Visible = false;
                AddBtn.Visible = false;
                RemoveBtn.Visible = false;
                AddNetworkBtn.Visible = false;
            }
        }

        private void ListBox1_DoubleClick(object sender, EventArgs e)
        {
            if (SearchEngine.IsCorpLicence)
            {
                return;
            }
            if (listBox1.SelectedItem != null)
            {
                // The replacement goes into the list box, and the whole list back to the
                // settings, as removal does.
                var d = new FolderBrowserDialog { SelectedPath = (string)listBox1.SelectedItem };
                if (d.ShowDialog(this) == DialogResult.OK)
                {
                    listBox1.Items.Remove(listBox1.SelectedItem);
                    listBox1.Items.Add(d.SelectedPath);
                    listBox1.SelectedItem = d.SelectedPath;
                    Program.Engine.SearchPathsInSettingsFile = SearchPathsOnForm;
                }
                d.Dispose();
            }
        }

        public string SearchPathsOnForm
        {
            get
            {
                // Each item is trimmed of whitespace and then of quotes, blanks are dropped and
                // repeats are kept once, so "C:\a", " C:\a " and "" yield just C:\a. Because the
                // list box is sorted, the result is in alphabetical order.
                var s = new List<String>();
                foreach (String si in listBox1.Items)
                {
                    String ss = si.Trim().Trim('\"');
                    if (ss.Length > 0)
                    {
                        if (!s.Contains(ss))
                        {
                            s.Add(ss);
                        }
                    }
                }
                return String.Join(";", s);
            }
            set
            {
                listBox1.Items.Clear();
                if (value == "")
                {
                    return;
                }
                // Empty segments, such as the one in "a;;b", are dropped, but entries are added
                // untrimmed and duplicates are kept.
                String[] dirs = value.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (String s in dirs)
                {
                    listBox1.Items.Add(s);
                }
            }
        }

        private void AddNetwork_Click(object sender, EventArgs e)
        {
            // InputBox returns an empty string on Cancel, which the length check skips.
            var repl = Microsoft.VisualBasic.Interaction.InputBox("Path", "Add Network Path");
            if (repl.Length > 0)
            {
                listBox1.Items.Add(repl);
                // The raw text goes into the list, while the engine gets it with quotes and then
                // surrounding whitespace removed.
                Program.Engine.AddSearchLocation(repl.Trim('"').Trim());
            }
        }
    }
}
