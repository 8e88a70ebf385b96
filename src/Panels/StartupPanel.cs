/*
 * Splash panel shown during start-up: a green panel with the product heading, the version, the
 * latest status message and a bar that tracks which district is loading. A change to Message
 * repaints at once, while SetStep only queues a repaint.
 */
using ICS;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CadastralIndex.Panels
{
    public partial class StartupPanel : BasePanel
    {
        private Image BackgroundLogo;

        public string Message
        {
            get => _Message;
            set
            {
                if (_Message != value)
                {
                    _Message = value;
                    Invalidate();
                    // Refresh paints synchronously, so the new text appears even while the UI
                    // thread is busy with start-up work.
                    Refresh();
                }
            }
        }

        private string _Message = "Starting...";

        private Pen ProgressPen;

        private Pen ProgressPenBack;

        private Font SmallFont;

        private Font HeadingFont;

        private StringFormat sformat = new StringFormat
        {
            LineAlignment = StringAlignment.Far,
            Alignment = StringAlignment.Near
        };

        private int CurrentStep = 1;

        /// <summary>
        /// There is one step for each district slot plus one: with 5 districts there are 6 steps,
        /// and the bar begins at 1/6.
        /// </summary>
        private float TotalSteps = LandDistrict.Districts.Length + 1;

        public StartupPanel()
        {
            var ff = FontManager.SquareFont;
            if (ff != null)
            {
                Font = new Font(ff, 12, FontStyle.Regular, GraphicsUnit.Pixel);
            }
            SmallFont = new Font(Font.FontFamily, 8, FontStyle.Regular);
            HeadingFont = new Font(Font.FontFamily, 16, FontStyle.Bold);
            ProgressPen = new Pen(Color.White, 5);
            ProgressPenBack = new Pen(Color.Green, 5);
            BackgroundLogo = ICS.Drawing.Image.SetImageOpacity(Properties.Resources.ics_logo, 0.2F);
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        public override void UpdateDetails()
        {
            if (InvokeRequired)
            {
                Invoke(new VoidDel(UpdateDetails));
                return;
            }
        }

        internal void SetStep(StartupStatusEventArgs e)
        {
            // District n maps to step n+1, so with 6 steps district 2 gives 3/6, which is half the
            // bar.
            CurrentStep = e.District + 1;
            Invalidate();
        }

        private void StartupPanel_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.Clear(Color.DarkGreen);
            e.Graphics.DrawImage(BackgroundLogo,
                            new RectangleF(ClientRectangle.Width - BackgroundLogo.Width + 10, 5,
                                                           BackgroundLogo.Width, BackgroundLogo.Height),
                                            new RectangleF(0, 0, BackgroundLogo.Width, BackgroundLogo.Height),
                                            GraphicsUnit.Pixel);
            e.Graphics.DrawRectangle(Pens.Black, 0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
            e.Graphics.DrawRectangle(Pens.White, 1, 1, ClientRectangle.Width - 3, ClientRectangle.Height - 3);
            var top = 50;
            e.Graphics.DrawString("SLG Cadastral Index", HeadingFont, Brushes.White, 10, top);
            top += HeadingFont.Height;
            e.Graphics.DrawString("Version " + Program.GetVersion(), SmallFont, Brushes.White, 10, top);
            var rr = new Rectangle(10, 10, ClientRectangle.Width - 20, ClientRectangle.Height - 40);
            // Far alignment places the message at the bottom of a box that ends 30 pixels above
            // the bottom, just over the bar.
            e.Graphics.DrawString(_Message, SmallFont, Brushes.White, rr, sformat);
            e.Graphics.DrawLine(ProgressPenBack, 10, ClientRectangle.Height - 20,
                ClientRectangle.Width - 10, ClientRectangle.Height - 20);
            // The bar starts at x=10 and its end point is (Width-10) scaled by the fraction. At
            // Width 675 and half progress it ends at 332.5, while the background line runs to 665.
            e.Graphics.DrawLine(ProgressPen,
                10, ClientRectangle.Height - 20,
                (ClientRectangle.Width - 10) * (CurrentStep / TotalSteps),
                ClientRectangle.Height - 20);
        }
    }
}
