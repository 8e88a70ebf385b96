using System.Drawing;
using System.Drawing.Imaging;

namespace ICS.Drawing
{
    public static class Image
    {
        /// <summary>
        /// Returns a new copy of the image drawn at the given opacity, 0 clear to 1 solid.
        /// </summary>
        public static System.Drawing.Image SetImageOpacity(System.Drawing.Image image, float opacity)
        {
            var bmp = new Bitmap(image.Width, image.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                var attributes = new ImageAttributes();
                attributes.SetColorMatrix(new ColorMatrix { Matrix33 = opacity });
                g.DrawImage(image, new Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, image.Width, image.Height,
                    GraphicsUnit.Pixel, attributes);
            }
            return bmp;
        }
    }
}
