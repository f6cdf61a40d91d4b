using System;
using System.Runtime.InteropServices;

namespace ZENVEVIO_Installer {
    public static class SpecialFoldersInterop {
        public const uint SHGFI_DISPLAYNAME = 0x000000200;
        public const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;

        [StructLayout(LayoutKind.Sequential)]
        public struct SHFILEINFO {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        [DllImport("shell32")]
        public static extern int SHGetFileInfo(string pszPath,
                        uint dwFileAttributes,
                        out SHFILEINFO psfi,
                        uint cbFileInfo,
                        uint flags);

        public static string GetDisplayName(string path) {
            SHFILEINFO fileInfo = new SHFILEINFO();
            // cbFileInfo must match the marshalled size of the struct, including the fixed 260-
            // and 80-character buffers.
            uint fileInfoSize = (uint)Marshal.SizeOf(typeof(SHFILEINFO));
            int success = SHGetFileInfo(path, FILE_ATTRIBUTE_NORMAL, out fileInfo, fileInfoSize, SHGFI_DISPLAYNAME);
            if(success != 0) {
                return fileInfo.szDisplayName;
            }
            return null;
        }

        /// <summary>
        /// Combines the parent folder with the shell display name of the last segment. If the shell
        /// call fails, for a folder that does not exist yet, the last segment is kept as it is.
        /// </summary>
        public static string GetDisplayFolder(string path) {
            string folder = System.IO.Path.GetDirectoryName(path);
            string endFolder = GetDisplayName(path) ?? System.IO.Path.GetFileName(path);

            return System.IO.Path.Combine(folder, endFolder);
        }
    }
}
