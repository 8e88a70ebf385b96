using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace CadastralIndex.UI
{
    public class PrintPreviewControl : UserControl
    {
        public void Setup(Bitmap bitmap, Rectangle area, bool overrideSelected) { }
        public void UpdatePreview(PrinterSettings settings, Rectangle area) { }
    }
}
