using System;
using System.Drawing;
using System.Windows.Forms;

namespace CadastralIndex.UI
{
    public class ImageViewControl : UserControl
    {
        public event EventHandler OnClose;
        public event EventHandler OnMaximize;
        public event EventHandler OnMinimize;
        public Bitmap Image { get; set; }
        public string DocumentName { get; set; }
        public bool GoDark { get; set; }
        public void ConfirmSetup() { }
    }
}
