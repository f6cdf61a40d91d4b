/*
 * Appends timestamped lines to a log file under the user's local application-data folder. Errors
 * are swallowed, so logging never interrupts the caller. The path is built on demand and creates
 * the folder if needed.
 */
using System;
using System.IO;
using System.Linq;

namespace ZENVEVIO_Installer
{
    static class Log
    {
        static string logPath = "";
        internal static string LogPath
        {
            get
            {
                // InitLogPath's result is returned without being stored in logPath, so every
                // access rebuilds the path and rechecks the folder.
                if (string.IsNullOrEmpty(logPath))
                {
                    return InitLogPath();
                }
                return logPath;
            }
        }

        private static string InitLogPath()
        {            
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            dir = Path.Combine(dir, "Zenledex", "Zenvevio");
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            dir = Path.Combine(dir, "S2KInstaller.log");
            return dir;
        }

        internal static void Write(string Message, LogLevel level = LogLevel.None)
        {
            try
            {
                DateTime t = DateTime.Now;
                // Fields are zero-padded; a time of 8:07:09.5 is written as 08:07:09:500 after the
                // date.
                string timestamp = string.Format("[{0}.{1:00}.{2:00} {3:00}:{4:00}:{5:00}:{6:000}]", t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second, t.Millisecond);

                using (FileStream fs = new FileStream(LogPath, FileMode.Append, FileAccess.Write))
                {
                    StreamWriter sw = new StreamWriter(fs);
                    // A level outside these three cases writes nothing.
                    switch (level)
                    {
                        case LogLevel.None:
                            sw.WriteLine(timestamp + " : " + Message);
                            break;
                        case LogLevel.Warning:
                            sw.WriteLine(timestamp + " [Warning] : " + Message);
                            break;
                        case LogLevel.Error:
                            sw.WriteLine(timestamp + " [Error] : " + Message);
                            break;
                    }
                    sw.Close();
                    fs.Close();
                }
            }
            catch (Exception)
            {
                //ignore
            }
        }
    }
}
