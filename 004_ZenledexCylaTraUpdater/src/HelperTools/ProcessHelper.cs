using System.Diagnostics;
using System.Threading;

namespace Zenledex.CylaTraUpdater.HelperTools
{
    /// <summary>
    /// This class provides some methods which use the ProcessName for various purposes
    /// </summary>
    public class ProcessHelper
    {
        #region PROPERTIES

        public string LauncherProcessName { get; set; }

        #endregion

        #region CTOR/DTOR

        public ProcessHelper(string processName)
        {
            LauncherProcessName = processName;
        }
        #endregion

        #region METHODS

        /// <summary>
        /// True when every launcher process has exited, or none was running.
        /// </summary>
        public bool KillLauncherProcess()
        {
            bool processExited = true;
            foreach (Process process in Process.GetProcessesByName(LauncherProcessName))
            {
                // Only asks the main window to close. A process that ignores this is not forced to
                // end.
                process.CloseMainWindow();
                // Waits up to 5 seconds per process. A single timeout keeps the result false.
                processExited &= process.WaitForExit(5000);
            }

            // This pause also runs when no launcher process was found.
            Thread.Sleep(500);

            return processExited;
        }

        public bool IsProcessRunning()
        {
            return Process.GetProcessesByName(LauncherProcessName).Length > 0;
        }
        #endregion
    }
}
