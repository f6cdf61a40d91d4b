/*
 * Configures log4net from an XML configuration embedded in the assembly; App calls this before it
 * writes its first log entry.
 */
using System.IO;
using System.Reflection;
using log4net.Config;

namespace Zenledex.CylaTraUpdater.HelperTools
{
    public static class Logging
    {
        public static void InitializeLogger()
        {
            using (Stream logConfigStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Zenledex.CylaTraUpdater.Resources.logger.config"))
            {
                XmlConfigurator.Configure(logConfigStream);
            }
        }
    }
}
