using System;
using System.Drawing;
using System.Windows.Forms;

namespace CadastralIndex
{
    class ImageCalc
    {
        private Control Parent { get; set; }

        public ImageCalc(Control parent)
        {
            Parent = parent;
        }

        private Bitmap _Image;
        public Bitmap Image
        {
            get { return _Image; }
            set
            {
                _Image = value;
                if (_Image != null && Parent != null)
                {
                    FitToAndCentreOnScreen();
                }
            }
        }

        public int MarginX;
        public int MarginY;
        public int ImageWidth;
        public int ImageHeight;

        public void FitToAndCentreOnScreen()
        {
            if (Image == null)
            {
                return;
            }
            //work out the size and the margins
            var width = (float)Parent.ClientRectangle.Width;
            var height = (float)Parent.ClientRectangle.Height;
            var widthScale = width / Image.Width;
            var heightScale = height / Image.Height;
            // The smaller ratio makes the whole image fit. Example: an 800x600 client and a
            // 1600x800 image give 0.5, so the image is 800x400 with margins 0 and 100.
            CurrentScale = Math.Min(widthScale, heightScale);
            ImageWidth = (int)(Image.Width * CurrentScale);
            ImageHeight = (int)(Image.Height * CurrentScale);
            MarginX = (int)((width - ImageWidth) / 2);
            MarginY = (int)((height - ImageHeight) / 2);
        }

        private void CentreOnScreen()
        {
            var width = (float)Parent.ClientRectangle.Width;
            var height = (float)Parent.ClientRectangle.Height;
            // Only the margins change and the scale is kept. Each margin is half the leftover
            // client space, and goes negative when the zoomed image is larger than the client
            // area.
            MarginX = (int)((width - (Image.Width * CurrentScale)) / 2);
            MarginY = (int)((height - (Image.Height * CurrentScale)) / 2);
        }

        private float _CurrentScale = 1;

        internal float CurrentScale
        {
            get { return _CurrentScale; }
            set
            {
                _CurrentScale = value;
                // This setter reads Image, so it must not run while Image is null. Every scale
                // change also resizes ImageWidth/ImageHeight and raises OnScaleChanged.
                ImageWidth = (int)(Image.Width * CurrentScale);
                ImageHeight = (int)(Image.Height * CurrentScale);
                OnScaleChanged?.Invoke(this, new ScaleEventArgs(CurrentScale));
            }
        }

        internal void MouseWheelZoom(MouseEventArgs e)
        {
            //convert the point to get the x and y in the source as well - as we want the zoom to centre on the point you are cursoring over
            var picX = ConvertToPictureX(e.X);
            var picY = ConvertToPictureY(e.Y);

            if (e.Delta > 0)
            {
                CurrentScale *= 1.5f;
            }
            else
            {
                CurrentScale /= 1.5f;
            }

            //now that we have the new scale move the picture relative to your cursor so that zoom occurs there
            MarginX = e.X - (int)(picX * CurrentScale);
            MarginY = e.Y - (int)(picY * CurrentScale);
        }

        public int ConvertToPictureX(int x)
        {
            //remember the buffer graphics may not start at the left because of the control borders
            //deduce the margin
            x = (int)Math.Ceiling((x - MarginX - Parent.ClientRectangle.Left) / CurrentScale);
            if (x < 0)
            {
                return 0;
            }
            if (x > Image.Width)
            {
                return Image.Width;
            }
            return x;

        }
        public int ConvertToPictureY(int y)
        {
            y = (int)Math.Ceiling((y - MarginY - Parent.ClientRectangle.Top) / CurrentScale);
            if (y < 0)
            {
                return 0;
            }
            if (y > Image.Height)
            {
                return Image.Height;
            }
            return y;
        }

        public event ScaleEventHandler OnScaleChanged;
        internal void SetZoom(float scale)
        {
            // A value of -1 or less keeps the current scale and only recentres.
            if (scale > -1)
            {
                CurrentScale = scale;
            }
            CentreOnScreen();
        }

        internal void SetFitToSelection(Rectangle r)
        {
            //work out the size and the margins
            var width = (float)Parent.ClientRectangle.Width;
            var height = (float)Parent.ClientRectangle.Height;
            // The rectangle is in image pixels. If its width is zero, widthScale becomes infinite
            // and height alone decides the scale.
            var widthScale = width / r.Width;
            var heightScale = height / r.Height;

            CurrentScale = Math.Min(widthScale, heightScale);
            // The selection's top-left goes to the client origin rather than being centred.
            MarginX = -(int)(r.Left * CurrentScale);
            MarginY = -(int)(r.Top * CurrentScale);
        }

        internal void ZoomInToPoint(int x, int y)
        {
            //convert the point to get the x and y in the source as well - as we want the zoom to centre on the point you are cursoring over
            var picX = ConvertToPictureX(x);
            var picY = ConvertToPictureY(y);

            CurrentScale *= 1.5f;

            //now that we have the new scale move the picture relative to your cursor so that zoom occurs there
            MarginX = x - (int)(picX * CurrentScale);
            MarginY = y - (int)(picY * CurrentScale);
            // This requires Parent to have its own parent.
            Parent.Parent.Text = $"Clicked at {picX},{picY}";

        }
        internal void ZoomOutToPoint(int x, int y)
        {
            //convert the point to get the x and y in the source as well - as we want the zoom to centre on the point you are cursoring over
            var picX = ConvertToPictureX(x);
            var picY = ConvertToPictureY(y);

            CurrentScale /= 1.5f;

            MarginX = x - (int)(picX * CurrentScale);
            MarginY = y - (int)(picY * CurrentScale);

        }

        internal void Rotate()
        {
            // The bitmap is rotated in place, which swaps its width and height, so it must be
            // fitted again.
            Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
            FitToAndCentreOnScreen();
        }

        public static Bitmap CropImage(Bitmap image, Rectangle PrintArea)
        {
            if (PrintArea.Width > 0)
            {
                //crop the image
                var t = new Bitmap(image, PrintArea.Size);

                using (Graphics g = Graphics.FromImage(t))
                {
                    g.DrawImage(image,
                        new RectangleF(0, 0, PrintArea.Width, PrintArea.Height),
                        new RectangleF(PrintArea.Left, PrintArea.Top, PrintArea.Width, PrintArea.Height),
                        GraphicsUnit.Pixel);
                }
                return t;
            }
            // This returns the same instance, not a copy. Only the cropped bitmap is new and owned
            // by the caller.
            return image;
        }
    }
}
