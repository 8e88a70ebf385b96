/*
 * Tests the image viewer: ViewForm, its ImageViewControl and the ImageCalc that maps canvas pixels
 * to image pixels through a scale and two margins. Mouse handlers are called directly with made-up
 * events. Most checks convert a canvas point back to image pixels to show that a zoom kept the
 * point under the pointer. The last test checks that a closed viewer's position and size carry
 * over to the next sheet shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CadastralIndex.Panels;
using CadastralIndex.UI;
using ICS;
using Xunit;

namespace CadastralIndex.Tests
{
    public class ViewerTests
    {
        /// <summary>
        /// delta is the wheel amount, 120 per notch.
        /// </summary>
        private static MouseEventArgs Mouse(MouseButtons button, int x, int y, int delta = 0)
        {
            return new MouseEventArgs(button, 1, x, y, delta);
        }

        /// <summary>
        /// An ImageCalc on an 800x600 canvas showing a 1600x800 image: scale 0.5, margins 0 and 100.
        /// The canvas has a parent because ZoomInToPoint writes to its title.
        /// </summary>
        private static ImageCalc NewCalc()
        {
            var canvas = new Control { Size = new Size(800, 600) };
            new Control().Controls.Add(canvas);
            return new ImageCalc(canvas) { Image = new Bitmap(1600, 800) };
        }

        private static int[] Layout(ImageCalc calc)
        {
            // Margin X, margin Y, then the drawn width and height, all in canvas pixels.
            return new[] { calc.MarginX, calc.MarginY, calc.ImageWidth, calc.ImageHeight };
        }

        [Fact]
        public void ViewFormFitsTheSheetZoomsAtAClickAndSelectsInImagePixels()
        {
            using (var form = new ViewForm { Image = new Bitmap(1200, 800), Size = new Size(800, 600), DocumentName = "DP1 Sheet 1" })
            {
                form.Show();
                Application.DoEvents();
                var view = form.Controls.OfType<ImageViewControl>().Single();
                var calc = view.Calc;
                var client = view.Canvas.ClientSize;

                // The fit scale is the smaller of the two ratios, and the image is centred within
                // one pixel of rounding.
                float fit = Math.Min(client.Width / 1200f, client.Height / 800f);
                Assert.Equal(fit, calc.CurrentScale, 3);
                Assert.InRange(calc.MarginX - (client.Width - calc.ImageWidth) / 2, -1, 1);
                Assert.InRange(calc.MarginY - (client.Height - calc.ImageHeight) / 2, -1, 1);

                // A left click zooms in and keeps the image point under the pointer.
                int picX = calc.ConvertToPictureX(300), picY = calc.ConvertToPictureY(200);
                // Down and up at the same point count as a click, which zooms in by 1.5.
                view.Canvas_MouseDown(null, Mouse(MouseButtons.Left, 300, 200));
                view.Canvas_MouseUp(null, Mouse(MouseButtons.Left, 300, 200));
                Assert.Equal(fit * 1.5f, calc.CurrentScale, 3);
                Assert.InRange(calc.ConvertToPictureX(300) - picX, -1, 1);
                Assert.InRange(calc.ConvertToPictureY(200) - picY, -1, 1);

                // A drag selects in image pixels, and its end zooms nothing.
                view.Canvas_MouseDown(null, Mouse(MouseButtons.Left, 260, 180));
                // The drag runs up and to the left. The stored selection is normalised, so its
                // left and top come from the end point.
                view.Canvas_MouseMove(null, Mouse(MouseButtons.Left, 200, 150));
                view.Canvas_MouseMove(null, Mouse(MouseButtons.Left, 100, 100));
                view.Canvas_MouseUp(null, Mouse(MouseButtons.Left, 100, 100));
                var expected = Rectangle.FromLTRB(calc.ConvertToPictureX(100), calc.ConvertToPictureY(100), calc.ConvertToPictureX(260), calc.ConvertToPictureY(180));
                Assert.Equal(expected, view.Selection);
                Assert.Equal(fit * 1.5f, calc.CurrentScale, 3);

                // Zoom to selection puts the selection's corner at the canvas origin.
                view.ZoomToSelectionButton_Click(null, EventArgs.Empty);
                // The new scale fits the selection to the client area using the smaller ratio.
                Assert.Equal(Math.Min((float)client.Width / expected.Width, (float)client.Height / expected.Height), calc.CurrentScale, 3);
                Assert.InRange(calc.ConvertToPictureX(0) - expected.Left, -1, 1);
                Assert.InRange(calc.ConvertToPictureY(0) - expected.Top, -1, 1);
                form.Close();
            }
        }

        [Fact]
        public void ImageCalcFitsCentresFitsToASelectionAndRotateSwapsTheSides()
        {
            var calc = NewCalc();
            Assert.Equal(0.5f, calc.CurrentScale);
            Assert.Equal(new[] { 0, 100, 800, 400 }, Layout(calc));

            // SetZoom centres at the new scale, and -1 keeps the scale.
            calc.SetZoom(1f);
            // At scale 1 the image is 1600x800, centred at margins (800 - 1600)/2 = -400 and (600
            // - 800)/2 = -100. Passing -1 leaves everything as it was.
            calc.SetZoom(-1);
            Assert.Equal(new[] { -400, -100, 1600, 800 }, Layout(calc));

            // The selection's top-left goes to the origin at the scale that fits it.
            calc.SetFitToSelection(new Rectangle(400, 200, 400, 200));
            // The 400x200 selection fits at min(800/400, 600/200) = 2. Its corner (400, 200) times
            // 2 gives margins -800 and -400.
            Assert.Equal(2f, calc.CurrentScale);
            Assert.Equal(new[] { -800, -400, 3200, 1600 }, Layout(calc));

            // Rotating swaps the image to 800x1600 and refits it. min(800/800, 600/1600) = 0.375
            // gives 300x600, centred at x (800 - 300)/2 = 250.
            calc.Rotate();
            Assert.Equal(new Size(800, 1600), calc.Image.Size);
            Assert.Equal(0.375f, calc.CurrentScale);
            Assert.Equal(new[] { 250, 0, 300, 600 }, Layout(calc));
        }

        [Fact]
        public void ImageCalcZoomsKeepTheImagePointUnderTheCursor()
        {
            var calc = NewCalc();
            var steps = new Action[]
            {
                () => calc.MouseWheelZoom(Mouse(MouseButtons.None, 200, 300, 120)),
                () => calc.ZoomInToPoint(200, 300),
                () => calc.ZoomOutToPoint(200, 300),
                () => calc.MouseWheelZoom(Mouse(MouseButtons.None, 200, 300, -120)),
            };
            var scales = new List<float>();
            foreach (var step in steps)
            {
                step();
                scales.Add(calc.CurrentScale);
                // (200, 300) is image point (400, 400) at the fitted scale.
                Assert.Equal(400, calc.ConvertToPictureX(200));
                Assert.Equal(400, calc.ConvertToPictureY(300));
            }
            // Each step multiplies or divides by 1.5: 0.5 to 0.75 to 1.125, then back to 0.75 and
            // 0.5.
            Assert.Equal(new[] { 0.75f, 1.125f, 0.75f, 0.5f }, scales);
        }

        [Fact]
        public void AClosedViewersPlaceAndSizeComeBackForTheNextSheet()
        {
            // The window isn't maximised, so its plain location and size are what come back.
            Settings.ViewWindowMaximized = false;
            var first = new ViewForm { Image = new Bitmap(120, 80), Size = new Size(640, 480), DesktopLocation = new Point(130, 110) };
            first.Show();
            Application.DoEvents();
            first.Close();

            var png = new MemoryStream();
            new Bitmap(120, 80).Save(png, ImageFormat.Png);
            // The stream is rewound so the viewer reads the PNG from its start.
            png.Position = 0;
            var sheet = new PlanSheet { District = 10, Plan = "DP1", Number = 1 };
            // The window opened for this sheet must take the closed viewer's place and size.
            new BasePanel().ShowImages(new List<ImageSearchResult> { new ImageSearchResult { ImageStream = png, Sheet = sheet } });
            Application.DoEvents();

            var next = Application.OpenForms.OfType<ViewForm>().Single();
            Assert.Equal(new Point(130, 110), next.DesktopLocation);
            Assert.Equal(new Size(640, 480), next.Size);
            next.Close();
        }
    }
}
