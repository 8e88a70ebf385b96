/*
 * Hosts the main borderless window: a header, a side menu and a stack of full-size content panels,
 * of which SetupScreen shows one at a time. The constructor subscribes to the shared
 * Program.Engine events. MainForm_Shown then lays out the panels, shows the search panel and only
 * after that calls Engine.Start, so every handler is attached before the engine starts. Each
 * engine handler re-invokes itself on the UI thread when called from another thread. It then
 * updates the startup or image-opening status panels, the update link or the register prompt. When
 * startup completes, search is enabled, each panel refreshes its details, and the register prompt
 * is shown or hidden.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ICS;
using CadastralIndex.Panels;

namespace CadastralIndex
{
    public class MainForm : Form
    {
        /// <summary>
        /// Holds only the switchable content panels. The header, side menu, status panels and
        /// register prompt are left out, so SetupScreen never hides them and startup completion
        /// never calls UpdateDetails on them.
        /// </summary>
        private List<FixedBasePanel> MyControls;

        public MainForm()
        {
            ICS.Environment.LogMessage("Starting MainForm!");
            InitializeComponent();
            
            // These are attached here, before MainForm_Shown calls Engine.Start, so the engine's
            // events find their handlers in place.
            Program.Engine.OnStartupStatus += Engine_OnStartupStatus;
            Program.Engine.OnStartupMessage += Engine_OnStartupMessage;
            Program.Engine.OnStartupComplete += Engine_OnStartupComplete;

            Program.Engine.OnOpenImageStart += Engine_OnOpenImageStart;
            Program.Engine.OnOpenImageMessage += Engine_OnOpenImageMessage;
            Program.Engine.OnOpenImageComplete += Engine_OnOpenImageComplete;
            Program.Engine.OnUpdateAvailable += Engine_OnUpdateAvailable;

            // Built after InitializeComponent so the designer fields are already set; SetupScreen
            // returns early until this list exists.
            MyControls = new List<FixedBasePanel>() {
                 searchControl1 
                    , recentControl1
                    , optionsControl2
                    , logControl1
                    , infoPanel1
            };

            promptToRegisterPanel1.OnRegister += Register;

            ICS.Environment.LogMessage("Started MainForm!");
        }

        // we handle all scaling ourselves
        protected override bool ScaleChildren
        {
            get
            {
                // Returning false stops WinForms from scaling the child controls along with the
                // form.
                return false;
            }
        }

        /// <summary>
        /// Opens the key dialog modally. If SearchEngine.IsDemo is false afterwards, the program
        /// restarts. Otherwise the prompt stays visible and is raised above the panels.
        /// </summary>
        private void Register(object sender, EventArgs e)
        {
            // try to register

            using (var F = new KeyForm())
            {
                F.ShowDialog(this);
            }

            if(!SearchEngine.IsDemo)
            {
                // it worked, restart the program
                Application.Restart();
            }
            promptToRegisterPanel1.Visible = SearchEngine.IsDemo;
            if(SearchEngine.IsDemo)
            { 
                promptToRegisterPanel1.BringToFront();
            }
        }
        /// <summary>
        /// Raised off the UI thread by the update check, so like the other engine handlers it
        /// marshals to the UI thread before touching the header.
        /// </summary>
        void Engine_OnUpdateAvailable(object sender, EventArgs e)
        {
            // Invoke blocks the raising thread until the UI thread has run this handler again,
            // where InvokeRequired is false.
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler(Engine_OnUpdateAvailable), sender, e);
                return;
            }
            headerControl1.ShowUpdateLink = true;
        }

        void Engine_OnOpenImageMessage(object sender, MessageEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MessageEventHandler(Engine_OnOpenImageMessage), sender, e);
                return;
            }
            openImageStatusPanel1.Message = e.Message;
            // The error flag is only ever set here, never cleared, so a later non-error message
            // still leaves the panel flagged.
            if (e.Error)
            {
                openImageStatusPanel1.ErrorFlag = true;
            }
        }

        void Engine_OnOpenImageComplete(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler(Engine_OnOpenImageComplete), sender, e);
                return;
            }
            openImageStatusPanel1.Visible = false;
        }

        void Engine_OnOpenImageStart(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler(Engine_OnOpenImageStart), sender, e);
                return;
            }
            // Reset runs before the panel becomes visible, and BringToFront then puts it above the
            // content panels.
            openImageStatusPanel1.Reset();
            openImageStatusPanel1.Visible = true;
            openImageStatusPanel1.BringToFront();
        }

        /// <summary>
        /// Runs once startup has finished. It enables search, lets each non-null content panel
        /// refresh through UpdateDetails, hides the startup panel and shows the register prompt
        /// only in demo mode.
        /// </summary>
        void Engine_OnStartupComplete(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler(Engine_OnStartupComplete), sender, e);
                return;
            }
            searchControl1.SetEnabled();

            foreach(FixedBasePanel P in MyControls)
            {
                if(P != null)
                {
                    P.UpdateDetails();
                }
            }

            startupStatusPanel.Visible = false;

            promptToRegisterPanel1.Visible = SearchEngine.IsDemo;
        }

        void Engine_OnStartupStatus(object sender, StartupStatusEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new StartupStatusEventHandler(Engine_OnStartupStatus), sender, e);
                return;
            }
            // The panel is re-shown for any step except DoneDontTouch, so a late final status does
            // not bring back a panel that OnStartupComplete already hid.
            if(!startupStatusPanel.Visible && e.Step != InitialStartupSteps.DoneDontTouch)
            {
                // Refresh repaints the panel and the form at once instead of waiting for queued
                // paint messages.
                startupStatusPanel.Visible = true;
                startupStatusPanel.BringToFront();
                startupStatusPanel.Refresh();
                Refresh();
            }

            // SetStep runs for every status, including DoneDontTouch, even when the panel stays
            // hidden.
            startupStatusPanel.SetStep(e);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams handleParam = base.CreateParams;
                // Adds the drop shadow to the base class styles. The form has no border, and this
                // shadow is its only edge.
                handleParam.ClassStyle |= 0x00020000; //CS_DROPSHADOW
                return handleParam;
            }
        }

        delegate void StringDel(string Message);

        void Engine_OnProgress(string Message)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new StringDel(Engine_OnProgress), Message);
                return;
            }
            Application.DoEvents();
        }

        void Engine_OnStartupMessage(object sender, MessageEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MessageEventHandler(Engine_OnStartupMessage), sender, e);
                return;
            }
            startupStatusPanel.Message = e.Message;
        }

        private void HeaderControl1_OnToggleMenu(object sender, EventArgs e)
        {
            // Bringing the menu to the front lets the widened menu draw over the content panels
            // rather than under them.
            sideMenuControl1.BringToFront();
            sideMenuControl1.ToggleMenuWidth();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            SideMenuItem MI;
            // Selected is set in the initializer before Clicked has any handler, so no SetupScreen
            // runs here; MainForm_Shown shows the search panel itself.
            MI = new SideMenuItem() { Selected = true, Text = "Search", Image = CadastralIndex.Properties.Resources.scroll };
            MI.Clicked += (s, ev) => { SetupScreen(searchControl1); };
            sideMenuControl1.AddTopMenuItem(MI);

            MI = new SideMenuItem() { Selected = false, Text = "Recent Plans", Image = CadastralIndex.Properties.Resources.history };
            MI.Clicked += (s, ev) => { SetupScreen(recentControl1); };
            sideMenuControl1.AddTopMenuItem(MI);

            MI = new SideMenuItem() { Text = "Exit", Image = CadastralIndex.Properties.Resources.exit };
            // Closing the main form ends Application.Run in Program.Main, which then launches any
            // requested installer.
            MI.Clicked += (snd, ev) => { Close(); };
            sideMenuControl1.AddBottomMenuItem(MI);

            MI = new SideMenuItem() { Text = "Program Log", Image =  CadastralIndex.Properties.Resources.Medical };
            MI.Clicked += (s, ev) => { SetupScreen(logControl1); };
            sideMenuControl1.AddBottomMenuItem(MI);

            MI = new SideMenuItem() { Text = "Options", Image = CadastralIndex.Properties.Resources.Cog };
            MI.Clicked += (s, ev) => { SetupScreen(optionsControl2); };
            sideMenuControl1.AddBottomMenuItem(MI);

            MI = new SideMenuItem() { Text = "Program Information", Image = CadastralIndex.Properties.Resources.info };
            MI.Clicked += (s, ev) => { SetupScreen(infoPanel1); };
            sideMenuControl1.AddBottomMenuItem(MI);

        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            headerControl1.BringToFront();

            // The content area starts to the right of the 48-pixel side menu and below the header.
            // At the designer size (818x645, header bottom 52), this gives x 54, y 58, width 758
            // and height 581.
            Program.Engine.UpdateUISize(new Rectangle(54, headerControl1.Bottom + 6, ClientRectangle.Width - 48 - 12, ClientRectangle.Height - headerControl1.Bottom - 12));
            sideMenuControl1.BringToFront();

            // The status panels are raised last among these, so they sit above the side menu and
            // the content panels.
            startupStatusPanel.BringToFront();
            openImageStatusPanel1.BringToFront();

            SetupScreen(searchControl1);


            Program.Engine.Start();
            logControl1.RefreshLog();

            Text = "ICS Cadastral Index Version " + Program.GetVersion();

        }

        /// <summary>
        /// A click on the panel dismisses it, for example after an error message.
        /// </summary>
        private void OpenImageStatusPanel1_Click(object sender, EventArgs e)
        {
            openImageStatusPanel1.Visible = false;
        }

        private void MainForm_Resize(object sender, EventArgs e)
        {
            // When passed null, SetupScreen changes no panel's visibility; the call only collapses
            // the side menu and re-raises the register prompt.
            SetupScreen(null);
        }

        public void SetupScreen(FixedBasePanel switchto = null)
        {
            // Guards against calls made before the constructor has filled MyControls.
            if (MyControls == null)
            {
                return;
            }
            try
            {
                SuspendLayout();
                foreach(FixedBasePanel P in MyControls)
                {
                    if(P != null)
                    {
                        // Only the panel equal to switchto becomes visible. A switchto that is not
                        // in the list hides every panel.
                        if(switchto != null)
                        {
                            P.Visible = (switchto == P);
                        }
                    }
                }
                
            }
            catch (Exception X)
            {
                // The error is logged and swallowed, so the menu is still closed and layout is
                // still resumed below.
                Program.Engine.LogMessage("Error on Resize! " + X.Message);
            }
            sideMenuControl1.CloseMenu();
            ResumeLayout();

            // Keeps the prompt above the content panels whenever it is shown in demo mode.
            if (SearchEngine.IsDemo && promptToRegisterPanel1.Visible)
            { 
                promptToRegisterPanel1.BringToFront();
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private CadastralIndex.UI.SideMenuControl sideMenuControl1;
        private CadastralIndex.UI.HeaderControl headerControl1;
        private CadastralIndex.Panels.SearchControl searchControl1;
        private CadastralIndex.Panels.RecentControl recentControl1;
        private CadastralIndex.Panels.LogControl logControl1;
        private CadastralIndex.Panels.StartupPanel startupStatusPanel;
        private CadastralIndex.Panels.OpenImageStatusPanel openImageStatusPanel1;
        private CadastralIndex.Panels.PromptToRegisterPanel promptToRegisterPanel1;
        private CadastralIndex.Panels.InfoPanel infoPanel1;
        private CadastralIndex.Panels.OptionsControl optionsControl2;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            openImageStatusPanel1 = new CadastralIndex.Panels.OpenImageStatusPanel();
            startupStatusPanel = new CadastralIndex.Panels.StartupPanel();
            recentControl1 = new CadastralIndex.Panels.RecentControl();
            sideMenuControl1 = new CadastralIndex.UI.SideMenuControl();
            headerControl1 = new CadastralIndex.UI.HeaderControl();
            promptToRegisterPanel1 = new CadastralIndex.Panels.PromptToRegisterPanel();
            logControl1 = new CadastralIndex.Panels.LogControl();
            searchControl1 = new CadastralIndex.Panels.SearchControl();
            infoPanel1 = new CadastralIndex.Panels.InfoPanel();
            optionsControl2 = new CadastralIndex.Panels.OptionsControl();
            SuspendLayout();
            // 
            // openImageStatusPanel1
            // 
            openImageStatusPanel1.ErrorFlag = false;
            openImageStatusPanel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            openImageStatusPanel1.Location = new System.Drawing.Point(234, 244);
            openImageStatusPanel1.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
            openImageStatusPanel1.Message = "Starting...";
            openImageStatusPanel1.Name = "openImageStatusPanel1";
            openImageStatusPanel1.Size = new System.Drawing.Size(351, 156);
            openImageStatusPanel1.TabIndex = 8;
            openImageStatusPanel1.Visible = false;
            openImageStatusPanel1.Click += OpenImageStatusPanel1_Click;
            // 
            // startupStatusPanel
            // 
            startupStatusPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            startupStatusPanel.Location = new System.Drawing.Point(234, 226);
            startupStatusPanel.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
            startupStatusPanel.Message = "Starting...";
            startupStatusPanel.Name = "startupStatusPanel";
            startupStatusPanel.Size = new System.Drawing.Size(351, 193);
            startupStatusPanel.TabIndex = 7;
            // 
            // recentControl1
            // 
            recentControl1.BackColor = System.Drawing.SystemColors.Control;
            recentControl1.Location = new System.Drawing.Point(119, 119);
            recentControl1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            recentControl1.Name = "recentControl1";
            recentControl1.Size = new System.Drawing.Size(668, 496);
            recentControl1.TabIndex = 3;
            // 
            // sideMenuControl1
            // 
            sideMenuControl1.Dock = System.Windows.Forms.DockStyle.Left;
            sideMenuControl1.Location = new System.Drawing.Point(2, 52);
            sideMenuControl1.Name = "sideMenuControl1";
            sideMenuControl1.Size = new System.Drawing.Size(48, 591);
            sideMenuControl1.TabIndex = 0;
            // 
            // headerControl1
            // 
            headerControl1.Dock = System.Windows.Forms.DockStyle.Top;
            headerControl1.Location = new System.Drawing.Point(2, 2);
            headerControl1.Name = "headerControl1";
            headerControl1.ShowMenuBars = true;
            headerControl1.ShowMinimizeButton = true;
            headerControl1.ShowUpdateLink = false;
            headerControl1.Size = new System.Drawing.Size(814, 50);
            headerControl1.TabIndex = 1;
            headerControl1.OnToggleMenu += HeaderControl1_OnToggleMenu;
            // 
            // promptToRegisterPanel1
            // 
            promptToRegisterPanel1.AutoScroll = true;
            promptToRegisterPanel1.BackColor = System.Drawing.Color.DarkMagenta;
            promptToRegisterPanel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            promptToRegisterPanel1.Location = new System.Drawing.Point(239, 248);
            promptToRegisterPanel1.MaximumSize = new System.Drawing.Size(400, 200);
            promptToRegisterPanel1.MinimumSize = new System.Drawing.Size(400, 200);
            promptToRegisterPanel1.Name = "promptToRegisterPanel1";
            promptToRegisterPanel1.Size = new System.Drawing.Size(400, 200);
            promptToRegisterPanel1.TabIndex = 9;
            promptToRegisterPanel1.Visible = false;
            // 
            // logControl1
            // 
            logControl1.BackColor = System.Drawing.SystemColors.Control;
            logControl1.Location = new System.Drawing.Point(77, 73);
            logControl1.Name = "logControl1";
            logControl1.Size = new System.Drawing.Size(584, 402);
            logControl1.TabIndex = 6;
            // 
            // searchControl1
            // 
            searchControl1.BackColor = System.Drawing.SystemColors.Control;
            searchControl1.Location = new System.Drawing.Point(43, 56);
            searchControl1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            searchControl1.Name = "searchControl1";
            searchControl1.Size = new System.Drawing.Size(670, 488);
            searchControl1.TabIndex = 2;
            // 
            // infoPanel1
            // 
            infoPanel1.AutoScroll = true;
            infoPanel1.AutoScrollMinSize = new System.Drawing.Size(390, 470);
            infoPanel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            infoPanel1.Location = new System.Drawing.Point(43, 56);
            infoPanel1.Name = "infoPanel1";
            infoPanel1.Size = new System.Drawing.Size(670, 488);
            infoPanel1.TabIndex = 10;
            // 
            // optionsControl2
            // 
            optionsControl2.AutoScroll = true;
            optionsControl2.BackColor = System.Drawing.SystemColors.Control;
            optionsControl2.Location = new System.Drawing.Point(101, 80);
            optionsControl2.Margin = new System.Windows.Forms.Padding(48, 22, 48, 22);
            optionsControl2.Name = "optionsControl2";
            optionsControl2.SearchPathsOnForm = "";
            optionsControl2.Size = new System.Drawing.Size(564, 541);
            optionsControl2.TabIndex = 11;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            BackColor = System.Drawing.Color.Green;
            ClientSize = new System.Drawing.Size(818, 645);
            Controls.Add(optionsControl2);
            Controls.Add(openImageStatusPanel1);
            Controls.Add(startupStatusPanel);
            Controls.Add(recentControl1);
            Controls.Add(sideMenuControl1);
            Controls.Add(headerControl1);
            Controls.Add(promptToRegisterPanel1);
            Controls.Add(logControl1);
            Controls.Add(searchControl1);
            Controls.Add(infoPanel1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "MainForm";
            Padding = new System.Windows.Forms.Padding(2);
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Load += MainForm_Load;
            Shown += MainForm_Shown;
            Resize += MainForm_Resize;
            ResumeLayout(false);
        }

        #endregion
    }
}
