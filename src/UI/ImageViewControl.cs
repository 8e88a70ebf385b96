using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CadastralIndex.UI
{
    /// <summary>
    /// Shows one scanned sheet: a tool strip above a canvas that draws the image where ImageCalc
    /// places it. The wheel zooms at the cursor, a left click zooms in and a right click zooms out
    /// at that point, and a left drag selects an area, which is kept in image pixels.
    /// </summary>
    public class ImageViewControl : UserControl
    {
        public event EventHandler OnClose;
        public event EventHandler OnMaximize;
        public event EventHandler OnMinimize;

        private static readonly Color LightBack = Color.Gainsboro;
        private static readonly Color DarkBack = Color.FromArgb(32, 32, 32);
        private static readonly int[] ZoomPercentages = { 10, 25, 50, 75, 100, 150, 200, 300, 400 };

        private string _DocumentName;
        private bool _GoDark;

        internal readonly ViewCanvas Canvas = new ViewCanvas();
        internal readonly ImageCalc Calc;

        /// <summary>
        /// The selected area in image pixels; Rectangle.Empty when nothing is selected.
        /// </summary>
        internal Rectangle Selection = Rectangle.Empty;

        private MouseButtons PressedButton = MouseButtons.None;
        private Point DragStart;
        private bool Dragging;
        private bool ShowingScale;

        private readonly ToolStrip ToolBar = new ToolStrip();
        private readonly ToolStripLabel NameLabel = new ToolStripLabel();
        private readonly ToolStripComboBox ZoomBox = new ToolStripComboBox();
        private readonly ToolStripButton DarkButton;
        private readonly Pen SelectionPen = new Pen(Color.Red, 2) { DashStyle = DashStyle.Dash };

        public ImageViewControl()
        {
            // ImageCalc reads the canvas's client area, and its ZoomInToPoint sets the title of the
            // canvas's parent, which is this control.
            Calc = new ImageCalc(Canvas);
            Calc.OnScaleChanged += Calc_OnScaleChanged;

            Canvas.Dock = DockStyle.Fill;
            Canvas.Paint += Canvas_Paint;
            Canvas.MouseDown += Canvas_MouseDown;
            Canvas.MouseMove += Canvas_MouseMove;
            Canvas.MouseUp += Canvas_MouseUp;
            Canvas.MouseWheel += Canvas_MouseWheel;
            Canvas.MouseEnter += Canvas_MouseEnter;
            Canvas.Resize += Canvas_Resize;

            ToolBar.Dock = DockStyle.Top;
            ToolBar.GripStyle = ToolStripGripStyle.Hidden;
            NameLabel.Font = new Font(ToolBar.Font, FontStyle.Bold);
            ToolBar.Items.Add(NameLabel);
            ToolBar.Items.Add(new ToolStripSeparator());
            AddButton("Fit", "Fit the whole sheet in the window", FitButton_Click);
            AddButton("Rotate", "Rotate a quarter turn clockwise", RotateButton_Click);
            AddButton("Zoom to selection", "Fill the window with the selected area", ZoomToSelectionButton_Click);

            ZoomBox.AutoSize = false;
            ZoomBox.Width = 70;
            ZoomBox.ToolTipText = "Zoom";
            foreach (var percent in ZoomPercentages)
            {
                ZoomBox.Items.Add(percent + "%");
            }
            ZoomBox.SelectedIndexChanged += ZoomBox_SelectedIndexChanged;
            ToolBar.Items.Add(ZoomBox);

            DarkButton = AddButton("Go dark", "Dark background", (s, e) => GoDark = !GoDark);
            AddButton("Print", "Print the sheet or the selected area", PrintButton_Click);

            // Right-aligned items are laid out from the right edge, so close comes first.
            AddButton("\u2715", "Close", (s, e) => OnClose?.Invoke(this, EventArgs.Empty)).Alignment = ToolStripItemAlignment.Right;
            AddButton("\u25A1", "Maximize", (s, e) => OnMaximize?.Invoke(this, EventArgs.Empty)).Alignment = ToolStripItemAlignment.Right;
            AddButton("\u2014", "Minimize", (s, e) => OnMinimize?.Invoke(this, EventArgs.Empty)).Alignment = ToolStripItemAlignment.Right;

            // The tool strip is added last so it docks first, and the canvas fills what is left.
            Controls.Add(Canvas);
            Controls.Add(ToolBar);
        }

        private ToolStripButton AddButton(string text, string toolTip, EventHandler click)
        {
            var button = new ToolStripButton(text) { ToolTipText = toolTip };
            button.Click += click;
            ToolBar.Items.Add(button);
            return button;
        }

        /// <summary>
        /// The sheet shown. Setting it drops any selection and fits the new image.
        /// </summary>
        public Bitmap Image
        {
            get { return Calc.Image; }
            set
            {
                Selection = Rectangle.Empty;
                Calc.Image = value;
                Canvas.Invalidate();
            }
        }

        public string DocumentName
        {
            get { return _DocumentName; }
            set
            {
                _DocumentName = value;
                NameLabel.Text = value;
            }
        }

        /// <summary>
        /// Paints the background dark instead of light.
        /// </summary>
        public bool GoDark
        {
            get { return _GoDark; }
            set
            {
                _GoDark = value;
                DarkButton.Checked = value;
                Canvas.Invalidate();
            }
        }

        /// <summary>
        /// Fits the image to the canvas at the size the window is shown at.
        /// </summary>
        public void ConfirmSetup()
        {
            Calc.FitToAndCentreOnScreen();
            Canvas.Invalidate();
        }

        private void Calc_OnScaleChanged(object sender, ScaleEventArgs e)
        {
            // Showing the scale may select a matching item, which must not set the zoom again.
            ShowingScale = true;
            ZoomBox.SelectedIndex = -1;
            ZoomBox.Text = Math.Round(e.Scale * 100) + "%";
            ShowingScale = false;
        }

        private void ZoomBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ShowingScale && ZoomBox.SelectedIndex >= 0)
            {
                SetZoomPercent(ZoomPercentages[ZoomBox.SelectedIndex]);
            }
        }

        /// <summary>
        /// Sets the scale and centres the image; zero or less is ignored.
        /// </summary>
        private void SetZoomPercent(float percent)
        {
            if (Image != null && percent > 0)
            {
                Calc.SetZoom(percent / 100f);
                Canvas.Invalidate();
            }
        }

        private void FitButton_Click(object sender, EventArgs e)
        {
            Calc.FitToAndCentreOnScreen();
            Canvas.Invalidate();
        }

        /// <summary>
        /// Rotating turns the bitmap itself, so a selection no longer matches it and is dropped.
        /// </summary>
        private void RotateButton_Click(object sender, EventArgs e)
        {
            if (Image != null)
            {
                Selection = Rectangle.Empty;
                Calc.Rotate();
                Canvas.Invalidate();
            }
        }

        internal void ZoomToSelectionButton_Click(object sender, EventArgs e)
        {
            if (Image != null && !Selection.IsEmpty)
            {
                Calc.SetFitToSelection(Selection);
                Canvas.Invalidate();
            }
        }

        private void PrintButton_Click(object sender, EventArgs e)
        {
            if (Image == null)
            {
                return;
            }
            using (var printForm = new PrintForm())
            {
                printForm.Setup(Image, Selection);
                printForm.ShowDialog(FindForm());
            }
        }

        private void Canvas_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.Clear(GoDark ? DarkBack : LightBack);
            if (Image == null)
            {
                return;
            }
            e.Graphics.DrawImage(Image, Calc.MarginX, Calc.MarginY, Calc.ImageWidth, Calc.ImageHeight);
            if (!Selection.IsEmpty)
            {
                var scale = Calc.CurrentScale;
                e.Graphics.DrawRectangle(SelectionPen, Calc.MarginX + (int)(Selection.X * scale), Calc.MarginY + (int)(Selection.Y * scale),
                    (int)(Selection.Width * scale), (int)(Selection.Height * scale));
            }
        }

        /// <summary>
        /// The canvas takes the focus when the pointer comes over it, so the wheel reaches it.
        /// </summary>
        private void Canvas_MouseEnter(object sender, EventArgs e)
        {
            Canvas.Focus();
        }

        internal void Canvas_MouseDown(object sender, MouseEventArgs e)
        {
            Canvas.Focus();
            PressedButton = e.Button;
            DragStart = e.Location;
            Dragging = false;
        }

        /// <summary>
        /// A left press that moves beyond the system drag size becomes a selection, converted to
        /// image pixels as it goes.
        /// </summary>
        internal void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (Image == null || PressedButton != MouseButtons.Left)
            {
                return;
            }
            var dragSize = SystemInformation.DragSize;
            if (!Dragging && Math.Abs(e.X - DragStart.X) < dragSize.Width && Math.Abs(e.Y - DragStart.Y) < dragSize.Height)
            {
                return;
            }
            Dragging = true;
            int x1 = Calc.ConvertToPictureX(DragStart.X);
            int y1 = Calc.ConvertToPictureY(DragStart.Y);
            int x2 = Calc.ConvertToPictureX(e.X);
            int y2 = Calc.ConvertToPictureY(e.Y);
            Selection = Rectangle.FromLTRB(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2));
            // A drag wholly off the image clamps to a line, which selects nothing.
            if (Selection.Width == 0 || Selection.Height == 0)
            {
                Selection = Rectangle.Empty;
            }
            Canvas.Invalidate();
        }

        /// <summary>
        /// A left click zooms in and a right click zooms out at the pointer. Only a press that
        /// began on the canvas counts, and the end of a drag zooms nothing.
        /// </summary>
        internal void Canvas_MouseUp(object sender, MouseEventArgs e)
        {
            var pressed = PressedButton;
            PressedButton = MouseButtons.None;
            if (Image == null || e.Button != pressed)
            {
                return;
            }
            if (e.Button == MouseButtons.Left && !Dragging)
            {
                Calc.ZoomInToPoint(e.X, e.Y);
            }
            else if (e.Button == MouseButtons.Right)
            {
                Calc.ZoomOutToPoint(e.X, e.Y);
            }
            Dragging = false;
            Canvas.Invalidate();
        }

        internal void Canvas_MouseWheel(object sender, MouseEventArgs e)
        {
            if (Image != null)
            {
                Calc.MouseWheelZoom(e);
                Canvas.Invalidate();
            }
        }

        /// <summary>
        /// A resize keeps the scale and centres the image again.
        /// </summary>
        private void Canvas_Resize(object sender, EventArgs e)
        {
            if (Image != null)
            {
                Calc.SetZoom(-1);
                Canvas.Invalidate();
            }
        }

        /// <summary>
        /// The drawing surface: double-buffered, and selectable so it can hold the focus.
        /// </summary>
        internal class ViewCanvas : Control
        {
            public ViewCanvas()
            {
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer |
                    ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            }
        }
    }
}
