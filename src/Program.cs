/*
 * Starts the application: installs error handlers, logs the version and path, and runs MainForm on
 * the shared SearchEngine until the window closes. After the message loop ends, if the engine's
 * update details request it, Main launches the downloaded MSI through msiexec and returns, leaving
 * the installer running as the program exits.
 */
using System;
using System.Windows.Forms;
using ICS;

namespace CadastralIndex
{
    public static class Program
    {
        /// <summary>
        /// Created once and shared through Program.Engine with the forms that subscribe to its
        /// events.
        /// </summary>
        public static SearchEngine Engine = new SearchEngine();

        [STAThread]
        static void Main()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Application.ThreadException += Application_ThreadException;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);


            ICS.Environment.LogMessage("Starting Cadastral Index Version " + GetVersion());
            ICS.Environment.LogMessage("Running From " + System.Reflection.Assembly.GetExecutingAssembly().Location);
            
            try
            {
                // Blocks until MainForm closes. An exception that escapes construction or the loop
                // is logged, and the update check below still runs.
                Application.Run(new MainForm());
            }
            catch(Exception X)
            {
                ICS.Environment.LogMessage("Error Creating MainForm: " + X.Message + " " + X.StackTrace);
            }
            if( (Engine.UpdateDetails != null) && Engine.UpdateDetails.RunRequested)
            {
                // LogsFolder is joined by plain concatenation, so it needs a trailing separator;
                // version 2.1 gives LogsFolder + "Upgrade-2.1.log".
                string LogFile = ICS.Environment.LogsFolder + "Upgrade-" + Engine.UpdateDetails.UpdateToVersion + ".log";
                // ok run the msi file please, but only if restart requested
                try
                {
                    // Any old log with the same name is removed first; a failure to delete it is
                    // ignored.
                    if (System.IO.File.Exists(LogFile))
                    {
                        System.IO.File.Delete(LogFile);
                    }
                }
                catch
                {
                    // cant delete the file :(
                }

                try
                {
                    // The /i switch installs the package, /qn runs it with no UI and /norestart
                    // stops the installer from rebooting; the process is not waited for.
                    var Arguments = " /i \"" + Engine.UpdateDetails.LocalMSIFile + "\"  /log \"" + LogFile + "\" /norestart /qn";
                    System.Diagnostics.Process proc = new System.Diagnostics.Process();
                    var startInfo = new System.Diagnostics.ProcessStartInfo("msiexec.exe", Arguments);
                    startInfo.WorkingDirectory = ICS.Environment.UpdatesFolder;
                    // The runas verb asks for elevation on Windows major version 6 and later.
                    startInfo.Verb = (System.Environment.OSVersion.Version.Major >= 6) ? "runas" : ""; // need elevation in vista and later
                    startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
                    startInfo.CreateNoWindow = true;
                    proc.StartInfo = startInfo;
                    proc.Start();
                }
                catch (Exception X)
                {
                    ICS.Environment.LogMessage("Can't start the installer: " + X.Message);
                }
            }
        }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Exceptions on the UI thread are shown here, and the message loop continues.
            MessageBox.Show(e.Exception.Message + "\r\n\r\n" + e.Exception.StackTrace + "\r\n\r\n", "Opps! An unhandled Error occured.", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = (Exception)e.ExceptionObject;
            MessageBox.Show(ex.Message + "\r\n\r\n" + ex.StackTrace + "\r\n\r\n", "Opps! An unhandled Error occured.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        public static string GetVersion()
        {
            var V = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            if (V.EndsWith(".0")) V = V.Substring(0, V.Length - 2);
            return V;
        }
    }
}
