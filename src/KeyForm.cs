/*
 * Collects a nine-character registration code as three three-character groups, upper-casing each
 * typed key and moving focus on as the first two boxes fill. OK is enabled only while every group
 * holds three characters. Clicking it joins the groups in order and passes them to
 * Program.Engine.VerifyRegistrationKey. A match hides the form with DialogResult.OK; a mismatch
 * shows a message and leaves it open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CadastralIndex
{
    public class KeyForm : Form
    {
        public KeyForm()
        {
            InitializeComponent();
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            // The length check repeats EnableOK's rule, so a click with a short group does nothing
            // at all.
            if (Reg1.Text.Length == 3 && Reg2.Text.Length == 3 && Reg3.Text.Length == 3)
            {
                if (Program.Engine.VerifyRegistrationKey(Reg1.Text + Reg2.Text + Reg3.Text))
                {
                    DialogResult = DialogResult.OK;
                    this.Hide();
                    return;
                }
                else
                {
                    MessageBox.Show(this, "Invalid Registration Code.");
                }
            }
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Hide();
        }

        private void Reg1_KeyUp(object sender, KeyEventArgs e)
        {
            // MaxLength is 3, so "> 2" means the box is full; Reg3 has no next box to jump to.
            if (Reg1.Text.Length > 2) Reg2.Focus();
            EnableOK();
        }

        private void Reg2_KeyUp(object sender, KeyEventArgs e)
        {
            if (Reg2.Text.Length > 2) Reg3.Focus();
            EnableOK();
        }

        private void Reg1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Replacing KeyChar makes the box insert the upper-case letter, so "a" is stored as
            // "A".
            e.KeyChar = char.ToUpper(e.KeyChar);
        }

        private void Reg2_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.KeyChar = char.ToUpper(e.KeyChar);
        }

        private void Reg3_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.KeyChar = char.ToUpper(e.KeyChar);
        }

        private void Reg3_KeyUp(object sender, KeyEventArgs e)
        {
            EnableOK();
        }

        private void EnableOK()
        {
            // Runs on every KeyUp, so deleting a character disables OK again.
            OKBtn.Enabled = Reg1.Text.Length == 3 && Reg2.Text.Length == 3 && Reg3.Text.Length == 3;
        }

        #region Windows Form Designer generated code

        private IContainer components;
        private Button OKBtn;
        private Button CancelBtn;
        private Label SecCodeLbl;
        private Label RegCodeLbl;
        internal TextBox SecCode;
        internal TextBox Reg1;
        internal TextBox Reg2;
        internal TextBox Reg3;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(KeyForm));
            OKBtn = new Button();
            CancelBtn = new Button();
            SecCodeLbl = new Label();
            SecCode = new TextBox();
            Reg1 = new TextBox();
            RegCodeLbl = new Label();
            Reg2 = new TextBox();
            Reg3 = new TextBox();
            this.SuspendLayout();
            // 
            // OKBtn
            // 
            OKBtn.Enabled = false;
            OKBtn.Location = new Point(212, 116);
            OKBtn.Margin = new Padding(53, 21, 53, 21);
            OKBtn.Name = "OKBtn";
            OKBtn.Size = new Size(146, 28);
            OKBtn.TabIndex = 2;
            OKBtn.Text = "OK";
            OKBtn.UseVisualStyleBackColor = true;
            OKBtn.Click += OKBtn_Click;
            // 
            // CancelBtn
            // 
            CancelBtn.DialogResult = DialogResult.Cancel;
            CancelBtn.Location = new Point(377, 116);
            CancelBtn.Margin = new Padding(53, 21, 53, 21);
            CancelBtn.Name = "CancelBtn";
            CancelBtn.Size = new Size(146, 28);
            CancelBtn.TabIndex = 20;
            CancelBtn.Text = "Cancel";
            CancelBtn.UseVisualStyleBackColor = true;
            CancelBtn.Click += CancelBtn_Click;
            // 
            // SecCodeLbl
            // 
            SecCodeLbl.AutoSize = true;
            SecCodeLbl.Location = new Point(10, 19);
            SecCodeLbl.Margin = new Padding(32, 0, 32, 0);
            SecCodeLbl.Name = "SecCodeLbl";
            SecCodeLbl.Size = new Size(101, 18);
            SecCodeLbl.TabIndex = 21;
            SecCodeLbl.Text = "Security Code";
            // 
            // SecCode
            // 
            SecCode.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            SecCode.Location = new Point(163, 12);
            SecCode.Margin = new Padding(32, 16, 32, 16);
            SecCode.Name = "SecCode";
            SecCode.ReadOnly = true;
            SecCode.Size = new Size(360, 29);
            SecCode.TabIndex = 22;
            SecCode.TextAlign = HorizontalAlignment.Center;
            // 
            // Reg1
            // 
            Reg1.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            Reg1.Location = new Point(163, 50);
            Reg1.Margin = new Padding(32, 16, 32, 16);
            Reg1.MaxLength = 3;
            Reg1.Name = "Reg1";
            Reg1.Size = new Size(116, 29);
            Reg1.TabIndex = 25;
            Reg1.TextAlign = HorizontalAlignment.Center;
            Reg1.KeyPress += Reg1_KeyPress;
            Reg1.KeyUp += Reg1_KeyUp;
            // 
            // RegCodeLbl
            // 
            RegCodeLbl.AutoSize = true;
            RegCodeLbl.Location = new Point(10, 57);
            RegCodeLbl.Margin = new Padding(32, 0, 32, 0);
            RegCodeLbl.Name = "RegCodeLbl";
            RegCodeLbl.Size = new Size(127, 18);
            RegCodeLbl.TabIndex = 24;
            RegCodeLbl.Text = "Registration Code";
            // 
            // Reg2
            // 
            Reg2.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            Reg2.Location = new Point(285, 50);
            Reg2.Margin = new Padding(32, 16, 32, 16);
            Reg2.MaxLength = 3;
            Reg2.Name = "Reg2";
            Reg2.Size = new Size(116, 29);
            Reg2.TabIndex = 26;
            Reg2.TextAlign = HorizontalAlignment.Center;
            Reg2.KeyPress += Reg2_KeyPress;
            Reg2.KeyUp += Reg2_KeyUp;
            // 
            // Reg3
            // 
            Reg3.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            Reg3.Location = new Point(407, 50);
            Reg3.Margin = new Padding(32, 16, 32, 16);
            Reg3.MaxLength = 3;
            Reg3.Name = "Reg3";
            Reg3.Size = new Size(116, 29);
            Reg3.TabIndex = 27;
            Reg3.TextAlign = HorizontalAlignment.Center;
            Reg3.KeyPress += Reg3_KeyPress;
            Reg3.KeyUp += Reg3_KeyUp;
            // 
            // KeyForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(534, 161);
            this.Controls.Add(Reg3);
            this.Controls.Add(Reg2);
            this.Controls.Add(Reg1);
            this.Controls.Add(RegCodeLbl);
            this.Controls.Add(SecCode);
            this.Controls.Add(SecCodeLbl);
            this.Controls.Add(CancelBtn);
            this.Controls.Add(OKBtn);
            this.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Margin = new Padding(53, 21, 53, 21);
            this.Name = "KeyForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Registration";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
