/*
 * Borderless window that shows one image in an ImageViewControl, which raises close, maximize and
 * minimize events that this form acts on. Image and DocumentName pass straight through to that
 * control. On close, the form stores in Settings whether it was maximized, along with its normal
 * bounds. When shown, it maximizes again if the stored flag says so.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ICS;

namespace CadastralIndex
{
    public class ViewForm : Form
    {
        public ViewForm()
        {
            InitializeComponent();
            imageViewControl1.OnClose += ImageViewControl1_OnClose;
            imageViewControl1.OnMaximize += ImageViewControl1_OnMaximize;
            imageViewControl1.OnMinimize += ImageViewControl1_OnMinimize;
        }

        private void ImageViewControl1_OnMinimize(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Acts as a toggle: a maximized window goes back to normal, and any other state is
        /// maximized.
        /// </summary>
        private void ImageViewControl1_OnMaximize(object sender, EventArgs e)
        {
            if(WindowState == FormWindowState.Maximized)
            {
                WindowState = FormWindowState.Normal;
                return;
            }
            WindowState = FormWindowState.Maximized;
        }

        private void ImageViewControl1_OnClose(object sender, EventArgs e)
        {
            Close();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams handleParam = base.CreateParams;
                // Adds the drop-shadow class style; since the form has no border, the shadow is
                // its visible edge.
                handleParam.ClassStyle |= 0x00020000; //CS_DROPSHADOW
                return handleParam;
            }
        }

        public Bitmap Image
        {
            get
            {
                return imageViewControl1.Image;
            }
            set
            {
                imageViewControl1.Image = value;
            }
        }

        public string DocumentName
        {
            get
            {
                return imageViewControl1.DocumentName;
            }
            set
            {
                imageViewControl1.DocumentName = value;
                // The name also becomes the form's title text.
                Text = value;
            }
        }

        private void ViewForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The flag is read before the state is changed below, so it records the state the user
            // left the window in.
            Settings.ViewWindowMaximized = (WindowState == FormWindowState.Maximized);
            // if maximized, restore it before changing setting, or it sets wront thing :(
            if(WindowState != FormWindowState.Normal)
            {
                WindowState = FormWindowState.Normal;
            }
            if(WindowState == FormWindowState.Normal)
            { 
                // The bounds are saved only in the normal state, so DesktopLocation and Size are
                // the restored bounds, not the maximized ones.
                Settings.SetViewWindowPosition(DesktopLocation, Size);
            }
        }

        private void ViewForm_Shown(object sender, EventArgs e)
        {
            // ConfirmSetup runs before any maximize, and the stored state is applied only once the
            // form is shown.
            imageViewControl1.ConfirmSetup();
            if (Settings.ViewWindowMaximized)
            { 
                WindowState = FormWindowState.Maximized;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private CadastralIndex.UI.ImageViewControl imageViewControl1;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewForm));
            imageViewControl1 = new CadastralIndex.UI.ImageViewControl();
            SuspendLayout();
            // 
            // imageViewControl1
            // 
            imageViewControl1.Cursor = System.Windows.Forms.Cursors.Default;
            imageViewControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            imageViewControl1.DocumentName = null;
            imageViewControl1.GoDark = false;
            imageViewControl1.Image = null;
            imageViewControl1.Location = new System.Drawing.Point(4, 4);
            imageViewControl1.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
            imageViewControl1.Name = "imageViewControl1";
            imageViewControl1.Size = new System.Drawing.Size(1281, 781);
            imageViewControl1.TabIndex = 5;
            // 
            // ViewForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            BackColor = System.Drawing.Color.Green;
            ClientSize = new System.Drawing.Size(1289, 789);
            Controls.Add(imageViewControl1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
            Name = "ViewForm";
            Padding = new System.Windows.Forms.Padding(4);
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "View";
            FormClosing += ViewForm_FormClosing;
            Shown += ViewForm_Shown;
            ResumeLayout(false);
        }

        #endregion
    }
}
