/*
 * Appends timestamped lines to a log file kept in a fixed subfolder of the user's local
 * application data. Write finds the file through LogPath, opens it in append mode on every call
 * and formats the line by level. Any exception is swallowed, so logging never throws to the
 * caller.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace MellaTia.Service
{
    static class Log
    {
        #region LogMethodes
        static string logPath = "";
        internal static string LogPath
        {
            get
            {
                // While logPath is empty, each access re-runs InitLogPath, including its folder
                // check.
                if (string.IsNullOrEmpty(logPath))
                {
                    return InitLogPath();
                }

                return logPath;
            }
        }

        static string InitLogPath()
        {
            // Creates the folder chain when it is missing; the file itself appears on the first
            // append.
            string filePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            filePath = Path.Combine(filePath, "Zenledex", "CylaTra");
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            filePath = Path.Combine(filePath, "Launcher.log");

            return filePath;
        }

        /// <summary>
        /// Line number, member name and file path are filled in automatically at each call site
        /// unless the caller passes them explicitly.
        /// </summary>
        internal static void Write(string Message, LogLevel level = LogLevel.None, [CallerLineNumber] int linenumber = 0, [CallerMemberName] string Caller = null, [CallerFilePath] string CallerFilePath = null)
        {
            try
            {
                DateTime now = DateTime.Now;
                // A bracketed year, then zero-padded two-digit month, day, hour, minute and
                // second, and three-digit milliseconds.
                string formatedDate = string.Format("[{0}.{1:00}.{2:00} {3:00}:{4:00}:{5:00}:{6:000}]", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, now.Millisecond);

                using (FileStream fileStream = new FileStream(LogPath, FileMode.Append, FileAccess.Write))
                {
                    StreamWriter writer = new StreamWriter(fileStream);
                    {
                        // None writes the stamp and message only, and Warning and Error add the
                        // caller, file and line. Any other level writes nothing, but the file is
                        // still opened.
                        switch (level)
                        {
                            case LogLevel.None:
                                writer.WriteLine(formatedDate + " : " + Message);
                                break;
                            case LogLevel.Warning:
                                writer.WriteLine($"{formatedDate} [Warning] : {Message} | In method {Caller} from {CallerFilePath} at line {linenumber}");
                                break;
                            case LogLevel.Error:
                                writer.WriteLine($"{formatedDate} [Error] : {Message} | In method {Caller} from {CallerFilePath} at line {linenumber}");
                                break;
                            default:
                                break;
                        }

                        writer.Close();
                        fileStream.Close();
                    }
                }
            }
            catch (Exception) { }
        }
        #endregion LogMethodes
    }
}
