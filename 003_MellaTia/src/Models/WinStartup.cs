/*
 * Adds or removes the launcher's value under the current user's Run key, the Windows list of
 * programs started at logon. Enabling writes the executable path only if no CylaTra value exists;
 * disabling deletes it and ignores its absence.
 */
using Microsoft.Win32;

namespace MellaTia.Models
{
    static class WinStartup
    {
        static public void WriteRegistry(bool runOnWinStart)
        {

            string sKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(sKey, true);

            if (runOnWinStart)
            {
                if (rk.GetValue("CylaTra") == null)
                {

                    rk.Close();
                    rk = Registry.CurrentUser.OpenSubKey(sKey, true);
                    // Quotes keep a path with spaces as one command.
                    rk.SetValue("CylaTra", "\"" + System.Windows.Forms.Application.ExecutablePath + "\"");
                    rk.Close();

                }
                else
                {
                    rk.Close();
                }
            }
            else
            {
                rk.Close();
                rk = Registry.CurrentUser.OpenSubKey(sKey, true);
                rk.DeleteValue("CylaTra", false);
                rk.Close();
            }
        }
    }
}
