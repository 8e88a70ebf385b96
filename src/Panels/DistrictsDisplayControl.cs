/*
 * Paints a coverage grid with one row for each land district from index 1 upward and one cell for
 * each disc in that district. A cell is green when the engine reports the disc as found and red
 * otherwise. Each district name is drawn over a dark translucent box at the top left of its row.
 * The title font is built from the square font when that is available, and otherwise the control's
 * own Font is used.
 */
using ICS;
using System.Windows.Forms;

namespace CadastralIndex.Panels
{
    public partial class DistrictsDisplayControl : UserControl
    {
        private System.Drawing.Font TitleFont;

        public DistrictsDisplayControl()
        {
            InitializeComponent();
            if (TitleFont == null)
            {
                var ff = FontManager.SquareFont;
                if (ff != null)
                {
                    TitleFont = new System.Drawing.Font(ff, 10, System.Drawing.FontStyle.Regular);
                }
            }
        }

        /// <summary>
        /// An alpha of 192 out of 255 lets the cells show faintly through the box behind each name.
        /// </summary>
        private System.Drawing.Brush TransparentBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(192, 64, 64, 64));

        private void DistrictsDisplay_Paint(object sender,
            System.Windows.Forms.PaintEventArgs e)
        {
            e.Graphics.Clear(System.Drawing.Color.DimGray);
            // Index 0 gets no row, so the height is shared among the other Length - 1 districts:
            // with 5 entries each row is Height/4, and district di starts at height*(di-1).
            var height = (float)Height/(LandDistrict.Districts.Length -1);
            for (int di = 1; di < LandDistrict.Districts.Length; di++)
            {
                int discCount = LandDistrict.GetDiscCount(di);

                var width = (float)Width/discCount;
                for (int dc = 0; dc < discCount; dc++)
                {
                    // Disc numbers passed to the engine are 1-based, while column dc is 0-based.
                    if (Program.Engine.IsFound(di, dc + 1))
                    {
                        e.Graphics.FillRectangle(System.Drawing.Brushes.Green,
                            width*dc, height*(di-1), width, height);
                    }
                    else
                    {
                        e.Graphics.FillRectangle(System.Drawing.Brushes.Red,
                            width * dc, height * (di - 1), width, height);
                    }
                    e.Graphics.DrawRectangle(System.Drawing.Pens.Black,
                            width * dc, height * (di - 1), width, height);
                }
                var s = LandDistrict.GetName(di);
                // The backing box is sized from the trimmed name, measured in the same font that
                // draws it.
                var s2 = e.Graphics.MeasureString(s.Trim(), TitleFont??Font);
                e.Graphics.FillRectangle(TransparentBrush,new System.Drawing.RectangleF(2, 2 +height*(di-1),s2.Width,s2.Height));
                e.Graphics.DrawString(LandDistrict.GetName(di),
                      TitleFont??Font, System.Drawing.Brushes.White, 2, 2 + height * (di - 1));
            }
        }
    }
}
