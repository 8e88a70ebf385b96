/*
 * Shows progress while the image library opens. Normally this is a purple panel with a heading,
 * the latest message and a three-step bar; once ErrorFlag is set it becomes a red panel with the
 * message centred and a prompt to close. Each distinct Message moves the bar one step until it is
 * full, and Reset returns it to the start. A faded logo sits behind the text at the top right.
 */
using ICS;
using System.Drawing;
using System.Windows.Forms;

namespace CadastralIndex.Panels
{
    public partial class OpenImageStatusPanel : BasePanel
    {
        private Image BackgroundLogo;

        public string Message
        {
            get => _Message;
            set
            {
                // Setting the same text again neither advances the bar nor repaints, so repeated
                // messages do not move progress.
                if (_Message != value)
                {
                    _Message = value;
                    if (CurrentStep < TotalSteps)
                    {
                        CurrentStep++;
                    }

                    Invalidate();
                }
            }
        }

        public bool ErrorFlag { get; set; }

        /// <summary>
        /// This writes the field directly, so the reset message does not count as a step.
        /// </summary>
        public void Reset()
        {
            ErrorFlag = false;
            CurrentStep = 0;
            _Message = "Starting...";
            Invalidate();
        }

        private string _Message = "Starting...";

        private Pen ProgressPen;

        private Pen ProgressPenBack;

        private Font NormalFont;

        private Font HeadingFont;

        private Font BoldFont;

        private StringFormat sformat = new StringFormat
        {
            LineAlignment = StringAlignment.Far,
            Alignment = StringAlignment.Near
        };

        private StringFormat sformatc = new StringFormat
        {
            LineAlignment = StringAlignment.Center,
            Alignment = StringAlignment.Center
        };

        /// <summary>
        /// Kept as a float so that CurrentStep / TotalSteps divides as a fraction rather than as
        /// integers.
        /// </summary>
        private float TotalSteps = 3;
        private int CurrentStep;

        public OpenImageStatusPanel()
        {
            var ff = FontManager.SquareFont;
            if (ff != null)
            {
                // Set before the fonts below, which copy its family; with no square font they take
                // the family of the default Font.
                Font = new Font(ff, 12, FontStyle.Regular, GraphicsUnit.Pixel);
            }
            NormalFont = new Font(Font.FontFamily, 12, FontStyle.Regular);
            HeadingFont = new Font(Font.FontFamily, 16, FontStyle.Bold);
            BoldFont = new Font(Font.FontFamily, 12, FontStyle.Bold);
            ProgressPen = new Pen(Color.White, 5);
            ProgressPenBack = new Pen(Color.DimGray, 5);
            BackgroundLogo = ICS.Drawing.Image.SetImageOpacity(Properties.Resources.ics_logo, 0.2F);
            InitializeComponent();
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        public override void UpdateDetails()
        {
            // Only moves itself onto the UI thread; there is nothing else to refresh.
            if (InvokeRequired)
            {
                Invoke(new VoidDel(UpdateDetails));
                return;
            }
        }

        private void OpenImageStatusPanel_Paint(object sender, PaintEventArgs e)
        {
            var heading = "Opening Image Library...";
            if (ErrorFlag)
            {
                heading = "Error opening Image Library!";
                e.Graphics.Clear(Color.Red);
            }
            else
            {
                e.Graphics.Clear(Color.DarkMagenta);
            }

            // Placed 10 pixels past the right edge, so the right side of the logo is clipped.
            e.Graphics.DrawImage(BackgroundLogo,
                                new RectangleF(ClientRectangle.Width - BackgroundLogo.Width + 10, 5,
                                                               BackgroundLogo.Width, BackgroundLogo.Height),
                                                new RectangleF(0, 0, BackgroundLogo.Width, BackgroundLogo.Height),
                                                GraphicsUnit.Pixel);

            e.Graphics.DrawRectangle(Pens.Black, 0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
            e.Graphics.DrawRectangle(Pens.White, 1, 1, ClientRectangle.Width - 3, ClientRectangle.Height - 3);
            var top = 20;
            e.Graphics.DrawString(heading, HeadingFont, Brushes.White, 10, top);
            if (!ErrorFlag)
            {
                var rr = new Rectangle(10, 10, ClientRectangle.Width - 20, ClientRectangle.Height - 40);
                // Far line alignment puts the message at the bottom of a box that ends 30 pixels
                // above the panel's bottom, just over the bar at 20.
                e.Graphics.DrawString(_Message, Font, Brushes.White, rr, sformat);

                e.Graphics.DrawLine(ProgressPenBack, 10, ClientRectangle.Height - 20,
                    ClientRectangle.Width - 10, ClientRectangle.Height - 20);
                // The bar fills from x=10 toward Width-10. At Width 376, after one message it ends
                // near 10+356/3 ≈ 128.7, and after three it reaches 366.
                e.Graphics.DrawLine(ProgressPen,
                    10, ClientRectangle.Height - 20,
                     10 + (ClientRectangle.Width - 20) * (CurrentStep / TotalSteps),
                    ClientRectangle.Height - 20);
            }
            else
            {
                var rr = new Rectangle(10, 50, ClientRectangle.Width - 20, ClientRectangle.Height - 80);
                e.Graphics.DrawString(_Message, BoldFont, Brushes.White, rr, sformatc);
                rr = new Rectangle(10, 10, ClientRectangle.Width - 20, ClientRectangle.Height - 20);
                // Far alignment places the prompt 10 pixels above the bottom edge.
                e.Graphics.DrawString("Click here to close.", Font, Brushes.White, rr, sformat);
            }
        }
    }
}
