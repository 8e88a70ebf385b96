/*
 * Lays out and paints a column of menu rows and tracks which row is hovered and which is selected.
 * Each item joins either the top list or the bottom list, and its Top flag tells ItemTop which
 * list and direction to use. Painting, hover tests and clicks all find rows through ItemTop, so
 * they agree on where each row is. The width switches between 48 and 220 pixels, and each item
 * paints itself from that width, its top and the shared brushes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CadastralIndex.UI
{
    /// <summary>
    /// The side menu: a column of 48-pixel rows, icons only until ToggleMenuWidth widens it to
    /// show the item texts. Top items run from the top down, bottom items from the bottom up.
    /// </summary>
    public class SideMenuControl : UserControl
    {
        private const int RowHeight = 48;
        private const int NarrowWidth = 48;
        private const int WideWidth = 220;

        private readonly List<SideMenuItem> TopItems = new List<SideMenuItem>();
        private readonly List<SideMenuItem> BottomItems = new List<SideMenuItem>();
        private bool MouseInside;

        private SolidBrush HoverBrush = new SolidBrush(Color.FromArgb(70, 70, 70));
        private SolidBrush SelectedBrush = new SolidBrush(Color.SeaGreen);
        private StringFormat sformat = new StringFormat
        {
            LineAlignment = StringAlignment.Center,
            Alignment = StringAlignment.Near
        };

        public SideMenuControl()
        {
            var ff = FontManager.SquareFont;
            // When no square font is available, the control keeps its inherited font.
            if (ff != null)
            {
                Font = new Font(ff, 14, FontStyle.Regular, GraphicsUnit.Pixel);
            }
            BackColor = Color.FromArgb(40, 40, 40);
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        public void AddTopMenuItem(SideMenuItem item)
        {
            item.Top = true;
            TopItems.Add(item);
            Invalidate();
        }

        public void AddBottomMenuItem(SideMenuItem item)
        {
            item.Top = false;
            BottomItems.Add(item);
            Invalidate();
        }

        public void ToggleMenuWidth()
        {
            // Only a width of exactly 48 widens to 220; any other width, including 220, goes back
            // to 48.
            Width = (Width == NarrowWidth) ? WideWidth : NarrowWidth;
        }

        public void CloseMenu()
        {
            Width = NarrowWidth;
        }

        /// <summary>
        /// The top of the item's row: the first bottom item added is the lowest.
        /// </summary>
        internal int ItemTop(SideMenuItem item)
        {
            if (item.Top)
            {
                // The top item at index 0 starts at y 0, and the one at index 2 starts at y 96.
                return TopItems.IndexOf(item) * RowHeight;
            }
            // With a client height of 400, bottom item 0 starts at y 352 and bottom item 1 at y
            // 304.
            return ClientRectangle.Height - (BottomItems.IndexOf(item) + 1) * RowHeight;
        }

        private SideMenuItem ItemAt(int y)
        {
            // Top items are checked first, so where a short column makes top and bottom rows
            // overlap, the top item wins. A y outside every row gives null.
            return TopItems.Concat(BottomItems).FirstOrDefault(item => y >= ItemTop(item) && y < ItemTop(item) + RowHeight);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            foreach (var item in TopItems.Concat(BottomItems))
            {
                item.Paint(e.Graphics, Width, ItemTop(item), MouseInside, Font, HoverBrush, SelectedBrush, sformat);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            MouseInside = true;
            var over = ItemAt(e.Y);
            foreach (var item in TopItems.Concat(BottomItems))
            {
                // After each move, exactly one item has Hover set, or none when the pointer is
                // past every row.
                item.Hover = (item == over);
            }
            Invalidate();
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // The hover flags stay set here; each item receives MouseInside when it is painted.
            MouseInside = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Deselects the others before selecting the clicked item, whose Clicked then switches the
        /// screen.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            var clicked = ItemAt(e.Y);
            if (clicked == null)
            {
                // A click outside every row leaves the current selection unchanged.
                return;
            }
            foreach (var item in TopItems.Concat(BottomItems).Where(item => item != clicked))
            {
                item.Selected = false;
            }
            clicked.Selected = true;
            Invalidate();
        }
    }
}
