using CadastralIndex.Properties;
using System.ComponentModel;
using System.Windows.Forms;

namespace CadastralIndex.Panels
{
    partial class InfoPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Without the square font all three are the control's own Font, not theirs to
                // dispose.
                if (HeadingFont != Font)
                {
                    HeadingFont.Dispose();
                    NormalFont.Dispose();
                    BoldFont.Dispose();
                }
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // InfoPanel
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Name = "InfoPanel";
            Size = new System.Drawing.Size(294, 345);
            Paint += new PaintEventHandler(InfoPanel_Paint);
            Font = new System.Drawing.Font("Microsoft Sans Serif", 
                11.25F, System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            ResumeLayout(false);
        }

        #endregion
    }
}
