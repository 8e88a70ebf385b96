namespace CadastralIndex.Panels
{
    partial class OptionsControl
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
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.RemoveBtn = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.AddBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.districtsDisplay1 = new CadastralIndex.Panels.DistrictsDisplayControl();
            this.AddNetworkBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // RemoveBtn
            // 
            this.RemoveBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RemoveBtn.Location = new System.Drawing.Point(602, 126);
            this.RemoveBtn.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
            this.RemoveBtn.Name = "RemoveBtn";
            this.RemoveBtn.Size = new System.Drawing.Size(97, 26);
            this.RemoveBtn.TabIndex = 9;
            this.RemoveBtn.Text = "Remove";
            this.RemoveBtn.UseVisualStyleBackColor = true;
            this.RemoveBtn.Click += new System.EventHandler(this.RemoveBtn_Click);
            // 
            // listBox1
            // 
            this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBox1.FormattingEnabled = true;
            this.listBox1.IntegralHeight = false;
            this.listBox1.Location = new System.Drawing.Point(9, 32);
            this.listBox1.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(690, 85);
            this.listBox1.Sorted = true;
            this.listBox1.TabIndex = 8;
            this.listBox1.DoubleClick += new System.EventHandler(this.ListBox1_DoubleClick);
            // 
            // AddBtn
            // 
            this.AddBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.AddBtn.Location = new System.Drawing.Point(518, 126);
            this.AddBtn.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
            this.AddBtn.Name = "AddBtn";
            this.AddBtn.Size = new System.Drawing.Size(77, 26);
            this.AddBtn.TabIndex = 7;
            this.AddBtn.Text = "Browse";
            this.AddBtn.UseVisualStyleBackColor = true;
            this.AddBtn.Click += new System.EventHandler(this.AddBtn_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 15);
            this.label1.Margin = new System.Windows.Forms.Padding(48, 0, 48, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(146, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Library File Search Locations:";
            // 
            // districtsDisplay1
            // 
            this.districtsDisplay1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.districtsDisplay1.BackColor = System.Drawing.Color.HotPink;
            this.districtsDisplay1.Location = new System.Drawing.Point(9, 162);
            this.districtsDisplay1.Margin = new System.Windows.Forms.Padding(768, 162, 768, 162);
            this.districtsDisplay1.Name = "districtsDisplay1";
            this.districtsDisplay1.Size = new System.Drawing.Size(690, 505);
            this.districtsDisplay1.TabIndex = 10;
            // 
            // AddNetworkBtn
            // 
            this.AddNetworkBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.AddNetworkBtn.Location = new System.Drawing.Point(368, 126);
            this.AddNetworkBtn.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
            this.AddNetworkBtn.Name = "AddNetworkBtn";
            this.AddNetworkBtn.Size = new System.Drawing.Size(138, 26);
            this.AddNetworkBtn.TabIndex = 32;
            this.AddNetworkBtn.Text = "Add Network Path";
            this.AddNetworkBtn.UseVisualStyleBackColor = true;
            this.AddNetworkBtn.Click += new System.EventHandler(this.AddNetwork_Click);
            // 
            // OptionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.Controls.Add(this.AddNetworkBtn);
            this.Controls.Add(this.districtsDisplay1);
            this.Controls.Add(this.RemoveBtn);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.AddBtn);
            this.Controls.Add(this.label1);
            this.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
            this.Name = "OptionsControl";
            this.Size = new System.Drawing.Size(711, 680);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button RemoveBtn;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button AddBtn;
        private System.Windows.Forms.Label label1;
        private DistrictsDisplayControl districtsDisplay1;
        private System.Windows.Forms.Button AddNetworkBtn;
    }
}
