/*
 * Saves a LauncherConfig to a file as indented JSON and reads it back with Newtonsoft.Json. Both
 * methods catch every exception and log only its message as a warning, so a failed save reports
 * nothing to the caller.
 */
using Newtonsoft.Json;
using MellaTia.Service;
using System;
using System.IO;

namespace MellaTia.Config
{
    public static class ConfigSerializer
    {
        public static void Save(string filePath, LauncherConfig prefs)
        {
            try
            {
                using (StreamWriter stream = new StreamWriter(filePath))
                    stream.Write(JsonConvert.SerializeObject(prefs, Formatting.Indented));
            }
            catch (Exception e)
            {
                Log.Write(e.Message, LogLevel.Warning);
            }
        }

        public static LauncherConfig Read(string filePath)
        {
            try
            {
                return JsonConvert.DeserializeObject(File.ReadAllText(filePath), typeof(LauncherConfig)) as LauncherConfig;
            }
            catch (Exception e)
            {
                Log.Write(e.Message, LogLevel.Warning);

                // Callers must handle null, which covers a missing, unreadable or malformed file.
                return null;
            }
        }
    }
}
