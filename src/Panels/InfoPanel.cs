using ICS;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CadastralIndex.Panels
{
    public partial class InfoPanel : FixedBasePanel
    {
        /// <summary>
        /// Raised by the register link handler so that the owner can start registration.
        /// </summary>
        public event EventHandler OnRegister;

        private Image LogoImage;

        private Font HeadingFont;

        private Font NormalFont;

        private Font BoldFont;

        public string VersionText { get; private set; }

        public string CopyrightText { get; private set; }

        public bool RegisterLinkVisible { get; private set; }

        /// <summary>
        /// This default stays in place in demo mode, where UpdateDetails leaves both registration
        /// texts unchanged.
        /// </summary>
        public string RegNameText { get; private set; } = "Not Registered.";

        public string RegNumText { get; private set; } = "-";

        /// <summary>
        /// Centre alignment makes the x passed to DrawString the middle of each text block, with
        /// the text hanging down from y.
        /// </summary>
        private System.Drawing.StringFormat sformatc = new System.Drawing.StringFormat
        {
            LineAlignment = System.Drawing.StringAlignment.Near,
            Alignment = System.Drawing.StringAlignment.Center
        };

        public InfoPanel()
        {
            // This must run first, because the fallback branch below reuses the Font it assigns.
            InitializeComponent();
            var ff = FontManager.SquareFont;
            if (ff != null)
            {
                // Pixel units fix these sizes regardless of screen DPI, unlike the point-sized
                // fallback Font.
                HeadingFont = new System.Drawing.Font(ff, 20F, System.Drawing.FontStyle.Bold,
                    System.Drawing.GraphicsUnit.Pixel);
                NormalFont = new System.Drawing.Font(ff, 12F, System.Drawing.FontStyle.Regular,
                    System.Drawing.GraphicsUnit.Pixel);
                BoldFont = new System.Drawing.Font(ff, 14F, System.Drawing.FontStyle.Bold,
                    System.Drawing.GraphicsUnit.Pixel);
            }
            else
            {
                HeadingFont = Font;
                NormalFont = Font;
                BoldFont = Font;
            }
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            LogoImage = Properties.Resources.ics_logo;
        }

        public override void UpdateDetails()
        {
            var v = Program.GetVersion();
            // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, which gives "64 bit" or
            // "32 bit".
            VersionText = $@"Version {v} ({IntPtr.Size * 8} bit)";
            CopyrightText = $@"Copyright (C) 2003-{DateTime.Now.Year} Northwind Software Ltd";
            if (!ICS.SearchEngine.IsDemo)
            {
                RegisterLinkVisible = false;
                RegNameText = Program.Engine.RegisteredDetails.Name;
                // Corporate licences are labelled "Licence Number" and all others "Registration
                // Number".
                RegNumText = (ICS.SearchEngine.IsCorpLicence ? "Licence" : "Registration") + " Number " +
                    Program.Engine.RegisteredDetails.Number;
            }
        }

        private void RegisterLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OnRegister?.Invoke(this, new EventArgs());
        }

        private void InfoPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            e.Graphics.Clear(System.Drawing.Color.White);
            // Integer division centres the logo horizontally; it is drawn at its own pixel size, 5
            // pixels from the top.
            e.Graphics.DrawImage(LogoImage,new System.Drawing.RectangleF(
                (ClientRectangle.Width - LogoImage.Width)/2,5,LogoImage.Width,LogoImage.Height),
                new System.Drawing.RectangleF(0,0,LogoImage.Width,LogoImage.Height),
                System.Drawing.GraphicsUnit.Pixel);
            // Each block starts below the previous one: y moves down by the font height times the
            // block's line count plus one. For example, the three-line contact block advances four
            // NormalFont heights, which leaves a blank line.
            float y = LogoImage.Height+10;
            float x = ClientRectangle.Width/2;
            e.Graphics.DrawString("Sample Land Guild",
                HeadingFont, System.Drawing.Brushes.Black, x, y, sformatc);
            y += HeadingFont.Height;
            e.Graphics.DrawString("PO Box 100, Sampletown 0000.\r\nPhone 00 000 0000\r\nwww.guild.example, email: office@guild.example",
                NormalFont, System.Drawing.Brushes.Black, x, y, sformatc);
            y += NormalFont.Height*4;
            e.Graphics.DrawString("Pre 300,000 Plan Index",
                HeadingFont, System.Drawing.Brushes.Black, x, y, sformatc);
            y += HeadingFont.Height;
            e.Graphics.DrawString("Version " + Program.GetVersion(),
                BoldFont, System.Drawing.Brushes.Black, x, y, sformatc);
            y += BoldFont.Height*2;
            e.Graphics.DrawString(RegNameText +
                "\r\n" + RegNumText + ".",
                BoldFont, System.Drawing.Brushes.Black, x, y, sformatc);
            y += BoldFont.Height*3;
            e.Graphics.DrawString($"Copyright (C) 2003-{DateTime.Now.Year} Northwind Software Ltd" +
                "\r\nAll Rights Reserved.",
                NormalFont, System.Drawing.Brushes.Black, x, y, sformatc);
            y += NormalFont.Height * 3;
            e.Graphics.DrawString(
                "For technical support:\r\nemail support@vendor.example or Phone 00 000 0001.",
                BoldFont, System.Drawing.Brushes.Black, x, y, sformatc);
            y += BoldFont.Height * 3;
            e.Graphics.DrawString(
               "Data sourced from Land Information New Zealand.\r\nCrown Copyright Reserved.\r\n" + $"Images may have been reimaged for Landonline,\r\nincluding where the old plan has been amended.",
               NormalFont, System.Drawing.Brushes.Black, x, y, sformatc);
        }
    }
}
