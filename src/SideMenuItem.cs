/*
 * Holds one side-menu entry and draws it as a 48-pixel row; selecting the entry raises Clicked.
 */
using System;
using System.Drawing;

namespace CadastralIndex
{
    public class SideMenuItem
    {
        private bool _Selected;

        public bool Top = true;
        public string Text = "";
        internal bool Hover;
        public Bitmap Image;

        public event EventHandler Clicked;

        public bool Selected
        {
            get { return _Selected; }
            // Clicked fires only when Selected changes from false to true. Setting the same value,
            // or deselecting, raises nothing.
            set
            {
                if (value != _Selected)
                {
                    _Selected = value;
                    if (_Selected)
                    {
                        if (Clicked != null)
                        {
                            Clicked.Invoke(this, new EventArgs());
                        }
                    }
                }
            }
        }


        internal void Paint(Graphics graphics, int Width, int  y, bool MouseInside, Font font, SolidBrush hover, SolidBrush selected, StringFormat sformat)
        {
            // The selection fill takes precedence over hover. Hover needs both Hover and
            // MouseInside, and both fills leave a 2-pixel margin on each side.
            if (_Selected)
            {
                graphics.FillRectangle(selected, 2, y, Width - 4, 48);
            }
            else if ((Hover) && (MouseInside))
            {
                graphics.FillRectangle(hover, 2, y, Width - 4, 48);
            }

            // The 24-pixel icon sits 12 pixels in from the left and top, centred in the 48-pixel
            // row. A missing image draws a white square instead.
            var ImageRect = new Rectangle(12, 12 + y, 24, 24);

            if (Image == null)
            {
                graphics.FillRectangle(Brushes.White, ImageRect);
            }
            else
            {
                graphics.DrawImage(Image, ImageRect);
            }

            graphics.DrawString(Text, font, Brushes.White, new Rectangle(48, y, Width - 48, 48), sformat);

        }

    }
}
