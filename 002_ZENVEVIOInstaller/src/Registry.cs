using Microsoft.Win32;

namespace ZENVEVIO_Installer {
    class Registry {
        /// <summary>
        /// Writes under HKCU, creating the key path if needed. Returns false on any failure instead
        /// of throwing.
        /// </summary>
        public static bool SetValue(string key, object value) {

            using(RegistryKey rk = Open(@"SOFTWARE\Zenledex GmbH\Statik", null, true)) {
                if(rk != null) {
                    try {
                        rk.SetValue(key, value);
                        return true;
                    } catch { }
                }
            }
            return false;
        }
        /// <summary>
        /// Returns null if the key or value is missing. A value that is not a string will throw on
        /// the cast.
        /// </summary>
        public static string GetValue(string key) {
            using(RegistryKey rk = Open(@"SOFTWARE\Zenledex GmbH\Statik", null)) {
                if(rk != null) {
                    object result = rk.GetValue(key, null);
                    if(result != null) {
                        return (string)result;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Walks the path one segment at a time through recursion, opening keys or creating them
        /// when create is set. Any exception, or a missing key on the way, yields null. Intermediate
        /// keys are disposed once the next one is open.
        /// </summary>
        private static RegistryKey Open(string path, RegistryKey start = null, bool create = false) {
            if(start == null) start = Microsoft.Win32.Registry.CurrentUser;
            if(string.IsNullOrEmpty(path)) return null;
            RegistryKey result = null;
            try {
                path = path.Trim(new char[] { '\\' }).Trim();
                string[] s = path.Split(new char[] { '\\', }, 2);
                if(create) {
                    result = start.CreateSubKey(s[0]);
                }
                else {
                    result = start.OpenSubKey(s[0]);
                }
                if(s.Length >= 2 && result != null) {
                    using(RegistryKey parent = result)
                        result = Open(s[1], parent, create);
                }
            } catch { result = null; }
            return result;
        }
    }
}
