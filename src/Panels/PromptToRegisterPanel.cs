/*
 * Lays out a fixed white notice and a Register button; the panel does no registering itself and
 * only passes the click on through its own event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CadastralIndex.Panels
{
    /// <summary>
    /// Shown over the screens while the copy is a demo; its button asks MainForm to register.
    /// </summary>
    public class PromptToRegisterPanel : BasePanel
    {
        public event EventHandler OnRegister;

        public PromptToRegisterPanel()
        {
            var message = new Label
            {
                Text = "This copy of Cadastral Index is not registered.",
                ForeColor = Color.White,
                Location = new Point(20, 20),
                Size = new Size(360, 100)
            };
            var registerBtn = new Button
            {
                Text = "Register",
                BackColor = SystemColors.Control,
                Location = new Point(140, 140),
                Size = new Size(120, 32)
            };
            // Handlers receive the panel as sender, not the button, and nothing is raised when no
            // handler is attached.
            registerBtn.Click += (s, e) => OnRegister?.Invoke(this, EventArgs.Empty);
            Controls.Add(message);
            Controls.Add(registerBtn);
        }
    }
}
