using System;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace CadastralIndex.UI
{
    public class PrintControl : UserControl
    {
        public event EventHandler OnSettingsChanged;
        public event EventHandler OnPrintDocument;
        public event EventHandler OnClose;
        public PrinterSettings pSettings = new PrinterSettings();
        public bool IsAreaSelected { get; set; }
        public bool IsColourImage { get; set; }
        public bool PrintSelected { get; set; }
    }
}
