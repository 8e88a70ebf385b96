using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace CadastralIndex.UI
{
    /// <summary>
    /// The print settings column of PrintForm: printer, paper size, orientation, range and colour,
    /// with Print and Close buttons. Every choice is written into pSettings at once.
    /// </summary>
    public class PrintControl : UserControl
    {
        public event EventHandler OnSettingsChanged;
        public event EventHandler OnPrintDocument;
        public event EventHandler OnClose;

        /// <summary>
        /// The settings PrintForm previews and prints with.
        /// </summary>
        public PrinterSettings pSettings = new PrinterSettings();

        internal ComboBox cbPrinter = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        internal ComboBox cbPaper = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "PaperName" };
        internal RadioButton rbPortrait = new RadioButton { Text = "Portrait", Checked = true };
        internal RadioButton rbLandscape = new RadioButton { Text = "Landscape" };
        internal RadioButton rbSelection = new RadioButton { Text = "Selection", Enabled = false };
        internal RadioButton rbWhole = new RadioButton { Text = "Whole sheet", Checked = true };
        internal RadioButton rbColour = new RadioButton { Text = "Colour", Enabled = false };
        internal RadioButton rbBlackWhite = new RadioButton { Text = "Black and white", Checked = true };
        internal Button btnPrint = new Button { Text = "Print", Enabled = false };
        private Button btnClose = new Button { Text = "Close" };

        private bool _IsAreaSelected;
        private bool _IsColourImage;

        public PrintControl()
        {
            // The size comes first: the bottom anchors of the buttons are measured from it.
            Size = new Size(322, 412);
            AddRow("Printer", cbPrinter, 12);
            AddRow("Paper size", cbPaper, 76);
            AddGroup("Orientation", 144, rbPortrait, rbLandscape);
            AddGroup("Print", 212, rbSelection, rbWhole);
            AddGroup("Colour", 280, rbColour, rbBlackWhite);
            btnPrint.SetBounds(12, 360, 144, 40);
            btnClose.SetBounds(166, 360, 144, 40);
            btnPrint.Anchor = btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnPrint.Click += (s, e) => OnPrintDocument?.Invoke(this, EventArgs.Empty);
            btnClose.Click += (s, e) => OnClose?.Invoke(this, EventArgs.Empty);
            Controls.Add(btnPrint);
            Controls.Add(btnClose);

            foreach (string name in PrinterSettings.InstalledPrinters)
            {
                cbPrinter.Items.Add(name);
            }
            cbPrinter.SelectedIndexChanged += Printer_Changed;
            cbPaper.SelectedIndexChanged += (s, e) => ApplySettings();
            // Selecting the default printer loads its paper sizes.
            cbPrinter.SelectedItem = pSettings.PrinterName;
        }

        /// <summary>
        /// Offers Selection only when the viewer has an area selected.
        /// </summary>
        public bool IsAreaSelected
        {
            get { return _IsAreaSelected; }
            set
            {
                _IsAreaSelected = value;
                rbSelection.Enabled = value;
                if (!value)
                {
                    rbWhole.Checked = true;
                }
            }
        }

        /// <summary>
        /// Offers colour only for a colour sheet, and starts it in colour.
        /// </summary>
        public bool IsColourImage
        {
            get { return _IsColourImage; }
            set
            {
                _IsColourImage = value;
                rbColour.Enabled = value;
                (value ? rbColour : rbBlackWhite).Checked = true;
            }
        }

        /// <summary>
        /// Chooses Selection, or the whole sheet when no area is selected.
        /// </summary>
        public bool PrintSelected
        {
            get { return rbSelection.Checked; }
            set { (value && IsAreaSelected ? rbSelection : rbWhole).Checked = true; }
        }

        private void AddRow(string text, ComboBox box, int top)
        {
            Controls.Add(new Label { Text = text, AutoSize = true, Location = new Point(12, top) });
            box.SetBounds(12, top + 26, 298, 28);
            Controls.Add(box);
        }

        private void AddGroup(string text, int top, RadioButton first, RadioButton second)
        {
            var group = new GroupBox { Text = text, Bounds = new Rectangle(12, top, 298, 60) };
            first.AutoSize = second.AutoSize = true;
            first.Location = new Point(12, 26);
            second.Location = new Point(140, 26);
            // Only the button turning on acts, so each change is passed on once.
            first.CheckedChanged += (s, e) => { if (first.Checked) ApplySettings(); };
            second.CheckedChanged += (s, e) => { if (second.Checked) ApplySettings(); };
            group.Controls.Add(first);
            group.Controls.Add(second);
            Controls.Add(group);
        }

        /// <summary>
        /// A new printer brings its own paper sizes and resets the paper to its default.
        /// </summary>
        private void Printer_Changed(object sender, EventArgs e)
        {
            pSettings.PrinterName = (string)cbPrinter.SelectedItem;
            btnPrint.Enabled = pSettings.IsValid;
            cbPaper.Items.Clear();
            if (pSettings.IsValid)
            {
                string current = pSettings.DefaultPageSettings.PaperSize.PaperName;
                foreach (PaperSize paper in pSettings.PaperSizes)
                {
                    // CUPS lists a "Custom" size of 0x0, which has no page to lay out.
                    if (paper.Width > 0 && paper.Height > 0)
                    {
                        cbPaper.Items.Add(paper);
                        if (paper.PaperName == current)
                        {
                            cbPaper.SelectedItem = paper;
                        }
                    }
                }
            }
            ApplySettings();
        }

        /// <summary>
        /// Writes the choices into pSettings and raises OnSettingsChanged.
        /// </summary>
        private void ApplySettings()
        {
            if (cbPaper.SelectedItem is PaperSize paper)
            {
                pSettings.DefaultPageSettings.PaperSize = paper;
            }
            pSettings.DefaultPageSettings.Landscape = rbLandscape.Checked;
            pSettings.DefaultPageSettings.Color = rbColour.Checked;
            pSettings.PrintRange = rbSelection.Checked ? PrintRange.Selection : PrintRange.AllPages;
            OnSettingsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
