using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace CadastralIndex.UI
{
    /// <summary>
    /// Shows how the sheet will sit on the printed page: the white paper, its margin box and the
    /// image fitted inside, laid out by a PrintPreviewCalc.
    /// </summary>
    public class PrintPreviewControl : UserControl
    {
        internal PrintPreviewCalc Calc = new PrintPreviewCalc();

        private Bitmap Source;
        private Rectangle Area;
        private Bitmap Cropped;
        private bool Colour;
        private Pen MarginPen = new Pen(Color.Silver) { DashStyle = DashStyle.Dash };

        public PrintPreviewControl()
        {
            BackColor = Color.DimGray;
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        /// <summary>
        /// Keeps the sheet and its selected area (Rectangle.Empty for none). Which of them prints
        /// comes later with the settings, so overrideSelected needs nothing here.
        /// </summary>
        public void Setup(Bitmap bitmap, Rectangle area, bool overrideSelected)
        {
            Source = bitmap;
            Area = area;
            Cropped = null;
        }

        /// <summary>
        /// Lays the page out again from the settings: the selected area when Selection is chosen,
        /// else the whole sheet.
        /// </summary>
        public void UpdatePreview(PrinterSettings settings, Rectangle area)
        {
            // Without a printer the page settings can't be read, so there is nothing to lay out.
            if (Source == null || !settings.IsValid)
            {
                return;
            }
            Bitmap image = Source;
            if (settings.PrintRange == PrintRange.Selection && area.Width > 0)
            {
                // The crop is kept, so other setting changes don't cut it again.
                if (Cropped == null || area != Area)
                {
                    Area = area;
                    Cropped = ImageCalc.CropImage(Source, area);
                }
                image = Cropped;
            }
            // Setting Image makes a grey copy, so it is set only when the image changes.
            if (Calc.Image != image)
            {
                Calc.Image = image;
            }
            Colour = settings.DefaultPageSettings.Color;
            Calc.Update(settings);
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Calc.SetClientArea(ClientRectangle);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            if (Calc.PageOutline.IsEmpty)
            {
                return;
            }
            e.Graphics.FillRectangle(Brushes.White, Calc.PageOutline);
            e.Graphics.DrawRectangle(MarginPen, Calc.PageMarginsRect);
            if (Calc.Image != null)
            {
                e.Graphics.DrawImage(Colour ? Calc.Image : Calc.BWImage, Calc.ImageRectangle);
            }
        }
    }
}
