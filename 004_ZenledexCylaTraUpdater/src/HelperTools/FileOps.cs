/*
 * Creates uniquely named scratch directories under the system temp path and copies whole directory
 * trees.
 */
using System.IO;

namespace Zenledex.CylaTraUpdater.HelperTools
{
    public static class FileOps
    {
        public static string GetTemporaryDirectory()
        {
            string tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(tempDirectory);
            return tempDirectory;
        }

        /// <summary>
        /// Recurses into each subdirectory before copying the files at this level;
        /// CreateSubdirectory reuses an existing folder, and overwrite decides whether an existing
        /// file is replaced or makes CopyTo throw.
        /// </summary>
        public static void CopyFilesRecursively(DirectoryInfo source, DirectoryInfo target, bool overwrite)
        {
            foreach (DirectoryInfo dir in source.GetDirectories())
            {
                CopyFilesRecursively(dir, target.CreateSubdirectory(dir.Name), overwrite);
            }
            foreach (FileInfo file in source.GetFiles())
            {
                file.CopyTo(Path.Combine(target.FullName, file.Name), overwrite);

            }
        }
    }
}
