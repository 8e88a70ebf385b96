/*
 * Draws the main window's title strip and turns clicks on it into actions. Three flags choose
 * which parts appear, and each setter repaints. OnPaint and OnMouseClick use the same fixed
 * rectangles, so what is drawn and what can be clicked line up. The title is read from the hosting
 * form on every paint, and a click on the update link marks the update to run and closes that
 * form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CadastralIndex.UI
{
    /// <summary>
    /// The main window's title bar: menu bars on the left, the form's title, the update link and
    /// the minimize button on the right.
    /// </summary>
    public class HeaderControl : UserControl
    {
        public event EventHandler OnToggleMenu;

        private bool _ShowMenuBars;
        private bool _ShowMinimizeButton;
        private bool _ShowUpdateLink;

        private Font TitleFont;
        private Font LinkFont;
        private Pen WhitePen = new Pen(Color.White, 3);
        private StringFormat sformat = new StringFormat
        {
            LineAlignment = StringAlignment.Center,
            Alignment = StringAlignment.Near
        };
        private StringFormat sformatr = new StringFormat
        {
            LineAlignment = StringAlignment.Center,
            Alignment = StringAlignment.Far
        };

        public HeaderControl()
        {
            var ff = FontManager.SquareFont;
            // Both fonts are sized in pixels, and they fall back to the control's own font family
            // when FontManager.SquareFont is null.
            TitleFont = new Font(ff ?? Font.FontFamily, 18, FontStyle.Regular, GraphicsUnit.Pixel);
            LinkFont = new Font(ff ?? Font.FontFamily, 14, FontStyle.Underline, GraphicsUnit.Pixel);
            BackColor = Color.DarkGreen;
            // UserPaint with double buffering lets OnPaint clear and redraw the whole strip in one
            // pass without flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        public bool ShowMenuBars
        {
            get => _ShowMenuBars;
            set { _ShowMenuBars = value; Invalidate(); }
        }

        public bool ShowMinimizeButton
        {
            get => _ShowMinimizeButton;
            set { _ShowMinimizeButton = value; Invalidate(); }
        }

        public bool ShowUpdateLink
        {
            get => _ShowUpdateLink;
            set { _ShowUpdateLink = value; Invalidate(); }
        }

        /// <summary>
        /// The hit rectangles span the full height. With Width 800 the minimize box runs from x 752
        /// to 800 and the link box from x 452 to 742, which leaves a 10-pixel gap between them.
        /// </summary>
        private Rectangle MenuBarsRect => new Rectangle(0, 0, 48, Height);

        private Rectangle MinimizeRect => new Rectangle(Width - 48, 0, 48, Height);

        private Rectangle UpdateLinkRect => new Rectangle(Width - 348, 0, 290, Height);

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The title is the form's text, which the form sets after it is shown.
            var form = FindForm();
            // If the control has no form when its handle is created, no handler is attached, so a
            // title change shows only on the next repaint.
            if (form != null)
            {
                form.TextChanged += (s, ev) => Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            if (ShowMenuBars)
            {
                // These are three bars 8 pixels apart, centred vertically and drawn from x 12 to
                // 36 inside the 48-pixel menu box.
                for (int i = -1; i <= 1; i++)
                {
                    e.Graphics.DrawLine(WhitePen, 12, Height / 2 + i * 8, 36, Height / 2 + i * 8);
                }
            }
            // The title starts at x 56, just past the menu box, and is drawn even when the bars
            // are hidden.
            e.Graphics.DrawString(FindForm()?.Text ?? "", TitleFont, Brushes.White, new Rectangle(56, 0, Width - 56, Height), sformat);
            if (ShowUpdateLink)
            {
                e.Graphics.DrawString("Version " + Program.Engine.UpdateDetails?.UpdateToVersion + " is ready: click to install",
                    LinkFont, Brushes.Yellow, UpdateLinkRect, sformatr);
            }
            if (ShowMinimizeButton)
            {
                e.Graphics.DrawLine(WhitePen, Width - 36, Height / 2 + 8, Width - 12, Height / 2 + 8);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // The checks run in this order, and each area counts only while its part is shown.
            if (ShowMenuBars && MenuBarsRect.Contains(e.Location))
            {
                OnToggleMenu?.Invoke(this, EventArgs.Empty);
            }
            else if (ShowMinimizeButton && MinimizeRect.Contains(e.Location))
            {
                FindForm().WindowState = FormWindowState.Minimized;
            }
            else if (ShowUpdateLink && UpdateLinkRect.Contains(e.Location))
            {
                // Program.Main runs the installer once the main form has closed.
                Program.Engine.UpdateDetails.RunRequested = true;
                FindForm().Close();
            }
        }
    }
}
