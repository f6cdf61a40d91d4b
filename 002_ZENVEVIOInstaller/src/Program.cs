using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ZENVEVIO_Installer
{
    static class Program
    {
        /// <summary>
        /// Starts the installer from its setup folder, the folder that holds EC, CE and Resources.
        /// The argument /launcheronly installs the launcher alone.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Errors of the window are recorded in the installer's log instead of ending it.
            Application.ThreadException += (sender, e) => Log.Write(e.Exception.ToString(), LogLevel.Error);

            Installer.IsLauncherOnly = args.Any(arg => arg.Equals("/launcheronly", StringComparison.OrdinalIgnoreCase));
            Installation window;
            try
            {
                window = new Installation(Path.GetDirectoryName(Application.ExecutablePath));
            }
            catch (Exception ex)
            {
                // Lang's message when the language files are missing, as in an unpacked zip.
                Log.Write(ex.Message, LogLevel.Error);
                MessageBox.Show(ex.Message, "ZENVEVIO Installation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Application.Run(window);
        }
    }
}
