namespace CadastralIndex.Panels
{
    partial class OpenImageStatusPanel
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
                BoldFont.Dispose();
                HeadingFont.Dispose();
                NormalFont.Dispose();
                ProgressPen.Dispose();
                ProgressPenBack.Dispose();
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
            this.SuspendLayout();
            // 
            // OpenImageStatusPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
            this.Name = "OpenImageStatusPanel";
            this.Size = new System.Drawing.Size(376, 163);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OpenImageStatusPanel_Paint);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
