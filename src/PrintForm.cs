using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace CadastralIndex
{
    public delegate void ScaleEventHandler(object sender, ScaleEventArgs e);

    public class ScaleEventArgs : EventArgs
    {
        public float Scale { get; private set; }

        public ScaleEventArgs(float scale)
        {
            Scale = scale;
        }
    }

    public class PrintForm : Form
    {

        /// <summary>
        /// Stores the image and area to print, then primes the print controls. A rect with Width
        /// &gt; 0 counts as a selection, and Rectangle.Empty means the whole image. SourceImage
        /// stays null until this runs, so it must be called before printing.
        /// </summary>
        internal void Setup(Bitmap bitmap, Rectangle rect, bool overrideSelected = false)
        {
            SourceImage = bitmap;
            this.PrintArea = rect;

            printControl1.IsAreaSelected = rect.Width > 0;
            // The chosen print range lives on the same pSettings object later handed to the
            // PrintDocument, and PrintPage reads it back from there.
            printControl1.pSettings.PrintRange = rect.Width > 0 ? PrintRange.Selection : PrintRange.AllPages;

            printPreviewControl1.Setup(bitmap, rect, overrideSelected);

            //Is black and white?
            printControl1.IsColourImage = bitmap.PixelFormat != PixelFormat.Format1bppIndexed;
            // The selection is printed unless the caller overrides it and there is no area to fall
            // back on.
            printControl1.PrintSelected = !overrideSelected || rect.Width > 0;
            // This runs last because the preview reads the pSettings values set just above.
            printPreviewControl1.UpdatePreview(printControl1.pSettings, PrintArea);
        }

        public PrintForm()
        {
            InitializeComponent();

            printControl1.OnSettingsChanged += PrintControl1_OnSettingsChanged;
            printControl1.OnPrintDocument += PrintControl1_OnPrintDocument;
            printControl1.OnClose += PrintControl1_OnClose;
        }

        private Bitmap SourceImage;
        private Rectangle PrintArea = Rectangle.Empty;
        private PrintDocument printDocument1 = new PrintDocument();

        /// <summary>
        /// Returning false stops the form's scaling from rescaling the docked child controls.
        /// </summary>
        protected override bool ScaleChildren { get { return false; } }

        /// <summary>
        /// Draws the whole job on one page: crop to the selection if asked, then fit and centre in
        /// the printable area (the margin bounds where that is empty).
        /// </summary>
        void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            Bitmap printImage = SourceImage;

            // Cropping needs both a stored area and Selection as the chosen range; otherwise the
            // full source image prints.
            if (PrintArea.Width > 0 && e.PageSettings.PrinterSettings.PrintRange == PrintRange.Selection)
            {
                printImage = new Bitmap(PrintArea.Width, PrintArea.Height);
                using (Graphics g = Graphics.FromImage(printImage))
                {

                    g.DrawImage(SourceImage, new Rectangle(0, 0, PrintArea.Width, PrintArea.Height), PrintArea, GraphicsUnit.Pixel);
                }
            }

            Rectangle destRect = new Rectangle((int)e.PageSettings.PrintableArea.Left,
                                               (int)e.PageSettings.PrintableArea.Top,
                                               (int)e.PageSettings.PrintableArea.Width,
                                               (int)e.PageSettings.PrintableArea.Height);

            // In landscape the printable box is swapped so its long side runs across the page.
            if (e.PageSettings.Landscape)
            {
                destRect = new Rectangle((int)e.PageSettings.PrintableArea.Top,
                                        (int)e.PageSettings.PrintableArea.Left,
                                        (int)e.PageSettings.PrintableArea.Height,
                                        (int)e.PageSettings.PrintableArea.Width);
            }

            // Mono reports PrintableArea as empty; the margin bounds, already turned for
            // landscape, stand in.
            if (e.PageSettings.PrintableArea.IsEmpty)
            {
                destRect = e.MarginBounds;
            }

            //Scale it up or down to fit the printable area
            double widthScale = (double)destRect.Width / printImage.Width;
            double heightScale = (double)destRect.Height / printImage.Height;
            // The smaller ratio fits both sides. Example: a 2000x1000 image in an 800x1050 box
            // gives 0.4 and 1.05, so 0.4 is used, drawn 800x400 and offset (1050-400)/2 = 325
            // down.
            float scale = (float)Math.Min(widthScale, heightScale);
            float w = printImage.Width * scale;
            float h = printImage.Height * scale;
            //Centre up
            float x = destRect.Left + (int)((destRect.Width - w) / 2f);
            // Only the centring offsets are truncated to whole units; width and height stay
            // fractional.
            float y = destRect.Top + (int)((destRect.Height - h) / 2f);

            // The whole image goes straight into the box: Mono's overload with a source rectangle
            // draws it about 1.39 times too large on a printer.
            e.Graphics.DrawImage(printImage, new RectangleF(x, y, w, h));
            if (printImage != SourceImage) printImage.Dispose();
            e.HasMorePages = false;
        }

        void PrintDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            ((PrintDocument)sender).OriginAtMargins = false;
        }

        /// <summary>
        /// updates the preview when a setting changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintControl1_OnSettingsChanged(object sender, EventArgs e)
        {
            printPreviewControl1.UpdatePreview(printControl1.pSettings, PrintArea);
            printPreviewControl1.Invalidate();
        }

        /// <summary>
        /// Prints synchronously with the control's current settings. If Print throws, the lines
        /// after it are skipped and the form stays open.
        /// </summary>
        private void PrintControl1_OnPrintDocument(object sender, EventArgs e)
        {
            using (PrintDocument pd = new PrintDocument())
            {
                pd.BeginPrint += PrintDocument_BeginPrint;
                pd.PrintPage += PrintDocument_PrintPage;
                pd.PrinterSettings = printControl1.pSettings;
                // Mono's PrintDocument keeps its own page settings; these carry the chosen paper,
                // orientation and colour, and lead PrintPage back to pSettings.
                pd.DefaultPageSettings = printControl1.pSettings.DefaultPageSettings;
                pd.Print();
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void PrintControl1_OnClose(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #region Windows Form Designer generated code

        private IContainer components;
        private UI.PrintControl printControl1;
        private UI.PrintPreviewControl printPreviewControl1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PrintForm));
            printPreviewControl1 = new UI.PrintPreviewControl();
            printControl1 = new UI.PrintControl();
            this.SuspendLayout();
            // 
            // printPreviewControl1
            // 
            printPreviewControl1.Dock = DockStyle.Fill;
            printPreviewControl1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            printPreviewControl1.Location = new Point(324, 2);
            printPreviewControl1.Name = "printPreviewControl1";
            printPreviewControl1.Size = new Size(454, 522);
            printPreviewControl1.TabIndex = 1;
            // 
            // printControl1
            // 
            printControl1.BackColor = SystemColors.Control;
            printControl1.Dock = DockStyle.Left;
            printControl1.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            printControl1.ForeColor = Color.Black;
            printControl1.IsAreaSelected = false;
            printControl1.Location = new Point(2, 2);
            printControl1.Name = "printControl1";
            printControl1.Size = new Size(322, 522);
            printControl1.TabIndex = 0;
            // 
            // PrintForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.Green;
            this.ClientSize = new Size(780, 526);
            this.ControlBox = false;
            this.Controls.Add(printPreviewControl1);
            this.Controls.Add(printControl1);
            this.Font = new Font("Microsoft Sans Serif", 12F);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "PrintForm";
            this.Padding = new Padding(2);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Print";
            this.ResumeLayout(false);
        }

        #endregion
    }
    /// <summary>
    /// Lays out the preview in control pixels: page outline, margin box and fitted image. Paper
    /// sizes are in hundredths of an inch.
    /// </summary>
    internal class PrintPreviewCalc
    {
        private Rectangle _ClientRectangle = Rectangle.Empty;
        public Rectangle PageOutline = Rectangle.Empty;
        private RectangleF PageMargins = Rectangle.Empty;

        /// <summary>
        /// A grey copy rebuilt each time a non-null Image is set.
        /// </summary>
        public Bitmap BWImage;

        /// <summary>
        /// This is the calculated position of the page margins.
        /// </summary>
        public Rectangle PageMarginsRect { get; private set; } = Rectangle.Empty;

        /// <summary>
        /// This is the calculated position of the image
        /// </summary>
        public RectangleF ImageRectangle { get; private set; } = Rectangle.Empty;

        private PaperSize PaperSize { get; set; }

        private Bitmap _Image;
        public Bitmap Image
        {
            get { return _Image; }
            set
            {
                _Image = value;

                // Setting null keeps the previous BWImage and ImageRectangle.
                if (_Image != null)
                {
                    BWImage?.Dispose();
                    BWImage = MakeGrayscale(value);
                    Recalculate();
                }
            }
        }

        private bool Landscape;

        /// <summary>
        /// Sets the client area to display
        /// </summary>
        /// <param name="r"></param>
        public void SetClientArea(Rectangle r)
        {
            _ClientRectangle = r;
            // Leaves a 12-pixel border on every side, e.g. a 200-wide area becomes 176.
            _ClientRectangle.Inflate(-12, -12);
            Recalculate();
        }

        /// <summary>
        /// Updates the preview
        /// </summary>
        /// <param name="printerSettings"></param>
        public void Update(PrinterSettings printerSettings)
        {
            // Values come from DefaultPageSettings, not from any one document's page settings.
            Landscape = printerSettings.DefaultPageSettings.Landscape;
            PaperSize = printerSettings.DefaultPageSettings.PaperSize;
            PageMargins = printerSettings.DefaultPageSettings.PrintableArea;
            // Mono reports PrintableArea as empty; the margin bounds (the paper less its
            // margins, upright like PrintableArea) stand in.
            if (PageMargins.IsEmpty)
            {
                Margins m = printerSettings.DefaultPageSettings.Margins;
                PageMargins = RectangleF.FromLTRB(m.Left, m.Top, PaperSize.Width - m.Right, PaperSize.Height - m.Bottom);
            }
            Recalculate();
        }

        /// <summary>
        /// Sets the paper size
        /// </summary>
        public void SetPaperSize(PaperSize paperSize)
        {
            PaperSize = paperSize;
            Recalculate();
        }

        /// <summary>
        /// Recalculates 
        /// </summary>
        private void Recalculate()
        {


            // Nothing is laid out until both a client area and a paper size exist. Every setter
            // calls this, so the order of calls doesn't matter.
            if (_ClientRectangle.Width > 0 && PaperSize != null)
            {
                //Work out the paper outline
                Size pageSize = new Size(PaperSize.Width, PaperSize.Height);
                RectangleF margins = PageMargins;

                // In landscape the upright margins turn with the paper, as PrintPage turns them.
                if (Landscape) pageSize = new Size(PaperSize.Height, PaperSize.Width);
                if (Landscape) margins = new RectangleF(PageMargins.Top, PageMargins.Left, PageMargins.Height, PageMargins.Width);
                SizeF paper = pageSize;

                pageSize = ExpandToBound(pageSize, _ClientRectangle.Size, out double scale);

                // The outline is centred in the client area. The margin box is then PrintableArea
                // as a fraction of the paper as it lies. Example: left 25 on 850-wide paper in a
                // 400-pixel outline sits 11 pixels in.
                PageOutline = new Rectangle(
                    _ClientRectangle.Left + (_ClientRectangle.Width - pageSize.Width) / 2,
                    _ClientRectangle.Top + (_ClientRectangle.Height - pageSize.Height) / 2, pageSize.Width, pageSize.Height);

                //Work out the margins
                PageMarginsRect = new Rectangle((int)(PageOutline.Left +
                    (PageOutline.Width * (margins.Left / paper.Width))), (int)(PageOutline.Top + (PageOutline.Height *
                    (margins.Top / paper.Height))), (int)(PageOutline.Width *
                    ((margins.Right - margins.Left) / paper.Width)), (int)(PageOutline.Height *
                    ((margins.Bottom - margins.Top) / paper.Height)));


                if (Image != null)
                {
                    //Work out the image position
                    float frameWidth = PageMarginsRect.Width;
                    float frameHeight = PageMarginsRect.Height;

                    //Scale so that it'll fit
                    float ratiow = frameWidth / Image.Width;
                    float ratioh = frameHeight / Image.Height;
                    // Example: a 1000x800 image in a 380x500 margin box gives ratios 0.38 and
                    // 0.625, so it is drawn 380x304 and offset 98 down.
                    float ratio = Math.Min(ratiow, ratioh);
                    int w = (int)(Image.Width * ratio);
                    int h = (int)(Image.Height * ratio);

                    //Align it and centre it
                    int x = PageMarginsRect.Left + (int)((frameWidth - w) / 2);
                    int y = PageMarginsRect.Top + (int)((frameHeight - h) / 2);

                    ImageRectangle = new RectangleF(x, y, w, h);
                }
            }
        }

        /// <summary>
        /// Expands an image to a bounding box
        /// </summary>
        /// <param name="image">Size of the image</param>
        /// <param name="boundingBox">Size of the bounding box</param>
        /// <param name="scale">scale</param>
        /// <returns></returns>
        private static Size ExpandToBound(Size image, Size boundingBox, out double scale)
        {
            double scaleW = 0;
            double scaleH = 0;
            // A zero dimension leaves its scale at 0, so the minimum is 0 and the result is 0x0.
            if (image.Width > 0) { scaleW = (double)boundingBox.Width / image.Width; }
            if (image.Height > 0) { scaleH = (double)boundingBox.Height / image.Height; }

            scale = Math.Min(scaleW, scaleH);
            return new Size((int)(scale * image.Width), (int)(scale * image.Height));
        }

        /// <summary>
        /// Makes a grayscale copy of the image.
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public static Bitmap MakeGrayscale(Bitmap original)
        {
            //create a blank bitmap the same size as original
            Bitmap newBitmap = new Bitmap(original.Width, original.Height);

            //get a graphics object from the new image
            using (Graphics g = Graphics.FromImage(newBitmap))
            {
                //create the grayscale ColorMatrix
                var colorMatrix = new ColorMatrix(new float[][]
                   {
                        new float[]{.3f, .3f, .3f, 0, 0},
                        new float[]{.59f, .59f, .59f, 0, 0},
                        new float[]{.11f, .11f, .11f, 0, 0},
                        new float[]{0, 0, 0, 1, 0},
                        new float[]{0, 0, 0, 0, 1}
                   });

                //create some image attributes
                var attributes = new ImageAttributes();

                //set the color matrix attribute
                attributes.SetColorMatrix(colorMatrix);

                //draw the original image on the new image
                //using the grayscale color matrix
                g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height),
                    0, 0, original.Width, original.Height, GraphicsUnit.Pixel, attributes);
                attributes.Dispose();
            }

            // Each pixel becomes 0.3R + 0.59G + 0.11B in all three channels, with alpha kept. Pure
            // red 255 gives 76.5. The bitmap is new and belongs to the caller.
            return newBitmap;
        }
    }
}
