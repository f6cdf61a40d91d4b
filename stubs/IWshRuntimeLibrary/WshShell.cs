// Stand-in for the Windows Script Host's COM library (IWshRuntimeLibrary), which is not on this
// machine. It holds the members the installer calls: WshShell.CreateShortcut, and WshShortcut's
// TargetPath, WorkingDirectory, IconLocation and Save. Save writes the shortcut as a text file at
// its path instead of a Windows shell link.
using System.IO;

namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    public class WshShortcut
    {
        internal WshShortcut(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }

        public string TargetPath { get; set; }

        public string WorkingDirectory { get; set; }

        public string IconLocation { get; set; }

        public void Save()
        {
            File.WriteAllText(FullName, string.Format("[Shortcut]\nTargetPath={0}\nWorkingDirectory={1}\nIconLocation={2}\n", TargetPath, WorkingDirectory, IconLocation));
        }
    }
}
