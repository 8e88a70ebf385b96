/*
 * Drives the print dialog and its preview layout. PrintForm.Setup takes a sheet and an optional
 * selected area, and the PrintControl radio buttons change the PrinterSettings it holds.
 * PrintPreviewCalc places the page outline, the margin box and the image inside the preview's
 * client area. Tests that read page sizes first require a valid printer. Pixel checks render the
 * preview control to a bitmap and sample the centre of the computed image rectangle.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CadastralIndex.Tests
{
    public class PrintTests
    {
        // Mono reads no page settings without a printer: these tests need a CUPS queue (none prints).
        private static void NeedPrinter()
        {
            Assert.True(new PrinterSettings().IsValid, "no printer: start cupsd with a default queue");
        }

        /// <summary>
        /// The control is drawn off screen and the pixel at the centre of r is sampled, so the
        /// check covers what the preview actually paints there.
        /// </summary>
        private static Color PixelAt(Control control, RectangleF r)
        {
            using (var shot = new Bitmap(control.Width, control.Height))
            {
                control.DrawToBitmap(shot, new Rectangle(Point.Empty, control.Size));
                return shot.GetPixel((int)(r.X + r.Width / 2), (int)(r.Y + r.Height / 2));
            }
        }

        [Fact]
        public void PreviewShowsTheSelectedAreaAndFollowsEachSetting()
        {
            NeedPrinter();
            // A blue 400x300 sheet with a red 120x60 block at (100, 50). Selecting exactly that
            // block makes the whole preview image red.
            var sheet = new Bitmap(400, 300);
            using (var g = Graphics.FromImage(sheet))
            {
                g.Clear(Color.Blue);
                g.FillRectangle(Brushes.Red, 100, 50, 120, 60);
            }
            using (var form = new PrintForm())
            {
                form.Setup(sheet, new Rectangle(100, 50, 120, 60));
                var settings = form.Controls.OfType<UI.PrintControl>().Single();
                var preview = form.Controls.OfType<UI.PrintPreviewControl>().Single();
                var calc = preview.Calc;

                // Only the selection is previewed, and the page starts out in portrait.
                Assert.Equal(new Size(120, 60), calc.Image.Size);
                Assert.Equal(Color.Red.ToArgb(), PixelAt(preview, calc.ImageRectangle).ToArgb());
                Assert.True(calc.PageOutline.Height > calc.PageOutline.Width);

                // Black and white must draw the red as a grey, with equal R, G and B, that isn't
                // black.
                settings.rbBlackWhite.Checked = true;
                var grey = PixelAt(preview, calc.ImageRectangle);
                Assert.True(grey.R == grey.G && grey.G == grey.B && grey.R > 0, grey.ToString());

                // Whole sheet plus landscape widens the outline and makes the preview image the
                // full sheet. The printer settings follow these choices, and colour stays off from
                // the earlier black-and-white choice.
                settings.rbWhole.Checked = true;
                settings.rbLandscape.Checked = true;
                Assert.Equal(sheet.Size, calc.Image.Size);
                Assert.True(calc.PageOutline.Width > calc.PageOutline.Height);
                Assert.Equal(PrintRange.AllPages, settings.pSettings.PrintRange);
                Assert.True(settings.pSettings.DefaultPageSettings.Landscape);
                Assert.False(settings.pSettings.DefaultPageSettings.Color);
            }
        }

        [Theory]
        [InlineData(false, 112, 12, 400, 500)]
        [InlineData(true, 12, 22, 600, 480)]
        public void PreviewCentresThePageAndFitsTheImageInsideTheMargins(bool landscape, int x, int y, int width, int height)
        {
            NeedPrinter();
            var settings = new PrinterSettings();
            settings.DefaultPageSettings.PaperSize = new PaperSize("Test", 800, 1000);
            settings.DefaultPageSettings.Landscape = landscape;
            settings.DefaultPageSettings.Margins = new Margins(100, 100, 100, 100);
            var calc = new PrintPreviewCalc();
            // 12 pixels come off each side: a 600x500 area at (12, 12).
            calc.SetClientArea(new Rectangle(0, 0, 624, 524));
            calc.Update(settings);
            calc.Image = new Bitmap(1000, 500);

            // Portrait 800x1000 scales by min(600/800, 500/1000) = 0.5 to 400x500, centred at x 12
            // + 100 = 112. Landscape 1000x800 scales by min(0.6, 0.625) = 0.6 to 600x480, centred
            // at y 12 + 10 = 22.
            Assert.Equal(new Rectangle(x, y, width, height), calc.PageOutline);
            // 100 of 800 across and 100 of 1000 down on each side, turned with the paper in landscape.
            int across = landscape ? 10 : 8, down = landscape ? 8 : 10;
            var margins = calc.PageMarginsRect;
            // In portrait, 400/8 = 50 and 500/10 = 50, so the margin box is (162, 62, 300, 400).
            Assert.Equal(new Rectangle(x + width / across, y + height / down, width * (across - 2) / across, height * (down - 2) / down), margins);
            // 1000x500 fills the box's width, keeps its shape and sits in the middle.
            var image = calc.ImageRectangle;
            // In portrait the 300-wide margin box gives a 300x150 image.
            Assert.Equal(new RectangleF(margins.X, image.Y, margins.Width, margins.Width / 2), image);
            // The image must sit centred vertically, give or take one pixel of rounding.
            Assert.InRange(image.Y - margins.Y - (margins.Bottom - image.Bottom), -1, 1);
        }

        [Theory]
        [InlineData(true, PixelFormat.Format32bppArgb)]
        [InlineData(false, PixelFormat.Format1bppIndexed)]
        public void SetupOffersSelectionAndColourOnlyWhenTheSheetHasThem(bool withArea, PixelFormat format)
        {
            // Each row pairs the area with the pixel format: a 32bpp sheet with an area, or a 1bpp
            // indexed sheet without one. One row therefore checks that both choices are offered
            // and the other that neither is.
            using (var form = new PrintForm())
            {
                // Without an area the selection is still asked for (no override); the whole sheet prints.
                form.Setup(new Bitmap(40, 30, format), withArea ? new Rectangle(5, 5, 10, 10) : Rectangle.Empty);
                var settings = form.Controls.OfType<UI.PrintControl>().Single();

                // With an area, the range is Selection and its button is enabled. Colour is
                // enabled and checked only for the 32bpp sheet.
                Assert.Equal(withArea ? PrintRange.Selection : PrintRange.AllPages, settings.pSettings.PrintRange);
                Assert.Equal(withArea, settings.PrintSelected);
                Assert.Equal(withArea, settings.rbSelection.Enabled);
                Assert.Equal(withArea, settings.rbColour.Enabled);
                Assert.Equal(withArea, settings.rbColour.Checked);
            }
        }
    }
}
