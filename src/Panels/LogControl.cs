using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CadastralIndex.Panels
{
    /// <summary>
    /// The Program Log screen: the log file, read again each time the screen is shown.
    /// </summary>
    public class LogControl : FixedBasePanel
    {
        private TextBox LogText;

        public LogControl()
        {
            LogText = new TextBox
            {
                Dock = DockStyle.Fill,
                Multiline = true,
                ReadOnly = true,
                WordWrap = false,
                ScrollBars = ScrollBars.Both,
                BackColor = Color.White,
                Font = new Font(FontFamily.GenericMonospace, 9F)
            };
            Controls.Add(LogText);
        }

        /// <summary>
        /// Reads the whole log, sharing the file with a writer, and scrolls to its end.
        /// </summary>
        public void RefreshLog()
        {
            var file = ICS.Environment.LogFile;
            if (!File.Exists(file))
            {
                return;
            }
            using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                LogText.Text = reader.ReadToEnd();
            }
            LogText.SelectionStart = LogText.Text.Length;
            LogText.ScrollToCaret();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                RefreshLog();
            }
        }
    }
}
