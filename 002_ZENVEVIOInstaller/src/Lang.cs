/*
 * Loads UI strings from lang.*.xml files into one Lang object per file, keyed by the root's id
 * attribute. One selected table is kept in a static field for L to look up. LoadLangSupport must
 * run before L returns real text; until then, and for unknown keys, L returns the key wrapped in
 * asterisks. Keys are stored and looked up in lower case, and de_de is selected automatically when
 * it loads.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace ZENVEVIO_Installer
{
    class Lang
    {
        /// <summary>
        /// Every loaded language by id; null until LoadLangSupport runs.
        /// </summary>
        public static Dictionary<string, Lang> Languages { get; private set; }

        /// <summary>
        /// The selected language's table. SelectLang points it at that Lang's own _list, so L reads
        /// that dictionary directly.
        /// </summary>
        private static Dictionary<string, string> list;

        public string Key { get; private set; }
        public string Display { get; private set; }

        private Dictionary<string, string> _list;

        public override string ToString()
        {
            return this.Display;
        }

        public static string L(string key)
        {
            // Example: L(" modulInstall ") looks up modulinstall, and literal \r\n sequences in
            // the stored text become real line breaks.
            key = key.Trim().ToLower();
            if (key == string.Empty)
                return "*** -/- ***";
            
            if (list != null && list.ContainsKey(key))
                return list[key].Replace("\\r\\n", Environment.NewLine);
            else
                return string.Format("*** {0} ***", key);
        }

        public static void SelectLang(string key)
        {
            // An unknown key or an unloaded list leaves the current selection unchanged.
            if (Languages == null || !Languages.ContainsKey(key))
                return;

            list = Languages[key]._list;
        }

        public static void SelectLang(Lang l)
        {
            if (l == null)
                return;

            SelectLang(l.Key);
        }

        public static void LoadLangSupport(string langDir = "")
        {
            // The default is Resources/lang under the current working directory, so the result
            // depends on where the program was started.
            if (langDir.Trim() == string.Empty)
                langDir = Path.Combine(Directory.GetCurrentDirectory(), Path.Combine("Resources", "lang"));
            try
            {
                Languages = new Dictionary<string, Lang>();

                foreach (string f in Directory.GetFiles(langDir, "lang.*.xml"))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(f);
                    XmlNode root = doc.DocumentElement;

                    // Files whose root lacks id or display are skipped without notice.
                    if (root.Attributes["id"] != null && root.Attributes["display"] != null)
                    {
                        Lang l = new Lang();
                        l.Key = root.Attributes["id"].Value;
                        l.Display = root.Attributes["display"].Value;

                        l._list = new Dictionary<string, string>();
                        foreach (XmlNode item in root.ChildNodes)
                        {
                            // A comment or text node has no attributes and is skipped.
                            if (item.Attributes?["key"] != null)
                            {
                                // A repeated key in one file, or a repeated language id, makes Add
                                // throw. The outer catch then ends loading with the unzip message.
                                l._list.Add(item.Attributes["key"].Value.ToLower(), item.InnerText);

                                // For the infoRTF entry, an .rtf file named after the language id
                                // in the same folder, such as de_de.rtf, replaces the XML text. If
                                // reading it fails, the XML text stays.
                                if (item.Attributes["key"].Value.ToLower().Equals("infoRTF".ToLower()))
                                {
                                    if (File.Exists(Path.Combine(langDir, string.Format("{0}.rtf", l.Key))))
                                    {
                                        try
                                        {
                                            l._list[item.Attributes["key"].Value.ToLower()] = File.ReadAllText(Path.Combine(langDir, string.Format("{0}.rtf", l.Key)));
                                        }
                                        catch { }
                                    }
                                }
                            }
                        }

                        Languages.Add(l.Key, l);

                        if (l.Key == "de_de")
                            SelectLang(l);
                    }
                }
            }
            catch 
            {
                // Any failure here, including a missing folder, surfaces as this message; the
                // original exception is not attached.
                throw new Exception(string.Format("Es scheint, Sie versuchen das Setup direkt aus dem ZIP-Archiv zu starten! Bitte ZIP-Archiv zuvor entpacken!\r\n\r\nIt seems, you try to install out of zip-file! Please unpack zip-file before installation!"));
            }
        }
    }
}
