/*
 * Builds, on a background thread, the list of installable modules from a module table and shares
 * it through static state with the rest of the installer. The table comes from an XML config file
 * or from a built-in copy. For each module it records up to three versions: the CE media
 * (VersionCE), the EC media (held as VersionCD) and the local installation (VersionHDD). Ordinary
 * modules get their version by sampling bytes of their DLL, while CylaTra uses its executable's
 * file version. A finished build applies any stored configuration code through
 * InstallationCodeSelect; InstallationCode applies one at once when no build is running. Callers
 * then adjust selections with SetPackage and read the outcome through GetInstallSource,
 * GetInstallModules and CountInstallModules once BuildFinished fires.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace ZENVEVIO_Installer {
    /// <summary>
    /// Each instance is one module with its per-source versions; the static members hold the shared
    /// module list and the selection state that every instance works against.
    /// </summary>
    class Modul {
        public delegate void OnBuildFinished();
        /// <summary>
        /// Raised at the end of every build on the worker thread that ran it, not on the thread
        /// that called LoadModules.
        /// </summary>
        public static event OnBuildFinished BuildFinished;

        private string _name;
        private string _exe;
        private string _description;
        private Image _icon;

        /// <summary>
        /// A source with no media holds the shared disabled placeholder named "-" rather than null.
        /// </summary>
        private Version _versionCD;
        private Version _versionCE;
        private Version _versionHDD;

        private static string _installCode;
        private static ConfigCode _cc;
        /// <summary>
        /// True while a build is running, so InstallationCode leaves selection to the end of the
        /// build instead of working on a half-built list.
        /// </summary>
        private static bool _inProgress = false;
        /// <summary>
        /// Guards LoadModules against a second concurrent build; a call made while it is set is
        /// dropped, not queued.
        /// </summary>
        private static bool threadStartNow = false;

        private static List<Modul> _modules = null;
        /// <summary>
        /// Last package passed to SetPackage; the next build reads it to preselect versions.
        /// </summary>
        private static string _selectedPackage;
        /// <summary>
        /// Module table keyed by Dir, loaded on the first build and reused by later builds.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> ModulData = null;

        /// <summary>
        /// Copied from the configuration code whenever one is applied.
        /// </summary>
        public static int Kundennummer { get; private set; }
        public static ConfigCode ConfigurationCode {
            get {
                return _cc;
            }
        }

        public string Name {
            get {
                return _name;
            }
            set {
                _name = value;
            }
        }
        public string Exe {
            get {
                return _exe;
            }
            set {
                _exe = value;
            }
        }
        public string Description {
            get {
                return _description;
            }
            set {
                _description = value;
            }
        }
        public Version VersionCD {
            get {
                return _versionCD;
            }
            set {
                _versionCD = value;
            }
        }
        public Version VersionCE {
            get {
                return _versionCE;
            }
            set {
                _versionCE = value;
            }
        }
        public Version VersionHDD {
            get {
                return _versionHDD;
            }
            set {
                _versionHDD = value;
            }
        }
        public Image Icon {
            get {
                return _icon;
            }
            set {
                _icon = value;
            }
        }

        /// <summary>
        /// A fresh 16x16 bitmap on every read: the system warning icon scaled down when this module
        /// needs a new password or would replace a newer installed version, otherwise a blank image
        /// of the same size.
        /// </summary>
        public Image PWCheck {
            get {
                if(NeedNewPW() || OverrideNewerVersion()) {
                    return new Bitmap(SystemIcons.Warning.ToBitmap(), new Size(16, 16));
                }
                return new Bitmap(16, 16);
            }
        }

        public static List<Modul> Modules {
            get {
                return _modules;
            }
        }
        /// <summary>
        /// True as soon as any listed module needs a new password; false before the first build.
        /// </summary>
        public static bool NewPasswordsNeeded {
            get {
                if(_modules == null) return false;
                foreach(Modul m in _modules) {
                    if(m.NeedNewPW()) return true;
                }
                return false;
            }
        }
        /// <summary>
        /// True as soon as any listed module would replace a newer installed version.
        /// </summary>
        public static bool OverrideNewerVersionCheck {
            get {
                if(_modules == null) return false;
                foreach(Modul m in _modules) {
                    if(m.OverrideNewerVersion()) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Applies only when an installed version exists (name neither null nor "-") and is not
        /// itself chosen. It then compares the password part of whichever of the CD and CE versions
        /// is selected with the installed one, and any difference means a new password is needed.
        /// </summary>
        public bool NeedNewPW() {
            if(_versionHDD == null) return false;
            if(_versionHDD.Selected) return false;
            if(_versionHDD.Name == null) return false;
            if(_versionHDD.Name == "-") return false;
            if(_versionCD != null) {
                if(_versionCD.Selected) {
                    if(_versionCD.VersionPW != _versionHDD.VersionPW) {
                        return true;
                    }
                }
            }
            if(_versionCE != null) {
                if(_versionCE.Selected) {
                    if(_versionCE.VersionPW != _versionHDD.VersionPW) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Only the EC (CD) version is compared, as numbers parsed from the names; a name that does
        /// not parse counts as 0. For example, an installed name parsing to a larger number than
        /// the selected CD name returns true.
        /// </summary>
        public bool OverrideNewerVersion() {
            if(_versionHDD == null) return false;
            if(_versionHDD.Selected) return false;
            if(_versionHDD.Name == null) return false;
            if(_versionHDD.Name == "-") return false;
            if(_versionCD != null) {
                if(_versionCD.Selected) {
                    double vCD, vHDD;
                    double.TryParse(_versionCD.Name, out vCD);
                    double.TryParse(_versionHDD.Name, out vHDD);
                    return (vCD < vHDD);
                }
            }
            return false;
        }
        
        #region Pinsel
        /// <summary>
        /// Wired to each found version's SelectedChanged event. When the sender becomes selected,
        /// the module's other two versions are cleared, so at most one stays chosen; a deselect
        /// changes nothing.
        /// </summary>
        private void V_SelectedChanged(Version sender) {
            if(sender.Selected) {
                if(_versionCD != null) {
                    if(_versionCD != sender) {
                        _versionCD.Selected = false;
                    }
                }
                if(_versionCE != null) {
                    if(_versionCE != sender) {
                        _versionCE.Selected = false;
                    }
                }
                if(_versionHDD != null) {
                    if(_versionHDD != sender) {
                        _versionHDD.Selected = false;
                    }
                }
            }
        }
        #endregion

        public override string ToString() {
            return Name;
        }

        /// <summary>
        /// Runs the whole build on a new thread and returns at once. A call made while a build is
        /// running does nothing. The paths keys read are "CE", "EC", "local" and "Icon"; any
        /// missing key just leaves that source on the placeholder.
        /// </summary>
        public static void LoadModules(Dictionary<string, string> paths, bool isLauncherOnly) {
            if(!threadStartNow) {
                threadStartNow = true;
                Thread thread = new Thread(() => {
                    if(ModulData == null) Configuration();
                    _inProgress = true;
                    _modules = new List<Modul>();
                    // One placeholder object is shared by every slot of every module without
                    // media, so it is never wired to a module's handler.
                    Version vX = new Version() {
                        Name = "-",
                        Selected = false,
                        Disabled = true
                    };
                    foreach(KeyValuePair<string, Dictionary<string, string>> program in ModulData) {
                        Modul m = new Modul();
                        Dictionary<string, string> values = program.Value;

                        m.Name = values["Name"];
                        m.VersionCE = vX;
                        m.VersionCD = vX;
                        m.VersionHDD = vX;
                        // Find .EXE
                        m._exe = string.Format("{0}.EXE", values["DLL"]);

                        // Find installer for classical version
                        if(paths.ContainsKey("CE")) {
                            string pathCE = paths["CE"];
                            // Media files sit in the module's Dir subfolder, e.g. Dir "STABWERK"
                            // with DLL "ESW" gives pathEC\STABWERK\ESW.dll under the EC root.
                            string file = Path.Combine(Path.Combine(pathCE, values["Dir"]), string.Format("{0}.dll", values["DLL"]));

                            // Only the root folder is checked. A missing DLL makes
                            // GetDllInformation return without filling in the name, but the new
                            // Version still replaces the placeholder.
                            if(Directory.Exists(pathCE)) {
                                Version vCE = new Version();
                                vCE.Path = file;
                                if(m.Name != "CylaTra") {
                                    GetDllInformation(file, vCE);
                                }
                                else if(File.Exists(Path.ChangeExtension(file, "exe"))) {
                                    // The last part of the file version is dropped; a version
                                    // without a dot, or none at all, is kept as it is.
                                    string dummy = FileVersionInfo.GetVersionInfo(Path.ChangeExtension(file, "exe")).FileVersion ?? string.Empty;
                                    int index = dummy.LastIndexOf('.');
                                    if(index > 0) dummy = dummy.Substring(0, index);
                                    vCE.Name = vCE.VersionPW = dummy;
                                }
                                vCE.SelectedChanged += m.V_SelectedChanged;
                                m.VersionCE = vCE;
                            }
                        }

                        // Find idstaller for eurocode version
                        if(paths.ContainsKey("EC")) {
                            string pathEC = paths["EC"];
                            string file = Path.Combine(Path.Combine(pathEC, values["Dir"]), string.Format("{0}.dll", values["DLL"]));

                            if(Directory.Exists(pathEC)) {
                                Version vCD = new Version();
                                vCD.Path = file;
                                if(m.Name != "CylaTra") {
                                    GetDllInformation(file, vCD);
                                }
                                else if(File.Exists(Path.ChangeExtension(file, "exe"))) {
                                    // The last part of the file version is dropped; a version
                                    // without a dot, or none at all, is kept as it is.
                                    string dummy = FileVersionInfo.GetVersionInfo(Path.ChangeExtension(file, "exe")).FileVersion ?? string.Empty;
                                    int index = dummy.LastIndexOf('.');
                                    if(index > 0) dummy = dummy.Substring(0, index);
                                    vCD.Name = vCD.VersionPW = dummy;
                                }
                                vCD.SelectedChanged += m.V_SelectedChanged;
                                m.VersionCD = vCD;
                            }
                        }

                        // Find installation
                        if(paths.ContainsKey("local")) {
                            string pathLocal = paths["local"];
                            string path = pathLocal;
                            // Local files sit directly in the install folder, without the Dir
                            // subfolder.
                            string file = Path.Combine(path, string.Format("{0}.dll", values["DLL"]));

                            if(Directory.Exists(pathLocal)) {
                                Version vHDD = new Version();
                                vHDD.Path = file;
                                if(m.Name != "CylaTra") {
                                    GetDllInformation(file, vHDD);
                                }
                                else {
                                    // A local launcher lives in the LAUNCHER subfolder. If it is
                                    // absent, the name stays "-", and NeedNewPW treats "-" as not
                                    // installed.
                                    string file2 = Path.Combine(Path.Combine(path, "LAUNCHER"), m._exe);
                                    if(File.Exists(file2)) {
                                        string dummy = FileVersionInfo.GetVersionInfo(file2).FileVersion ?? string.Empty;
                                        int index = dummy.LastIndexOf('.');
                                        if(index > 0) dummy = dummy.Substring(0, index);
                                        vHDD.Name = vHDD.VersionPW = dummy;
                                    }
                                }
                                vHDD.SelectedChanged += m.V_SelectedChanged;
                                m.VersionHDD = vHDD;
                            }
                        }

                        // Get pre-selected packages; the disabled placeholder is never selected.
                        if(_selectedPackage == "CD" && !m._versionCD.Disabled) {
                            m._versionCD.Selected = true;
                        }
                        else if(_selectedPackage == "CE" && !m._versionCE.Disabled) {
                            m._versionCE.Selected = true;
                        }
                        else if(_selectedPackage == "HDD" && !m._versionHDD.Disabled) {
                            m._versionHDD.Selected = true;
                        }

                        // When the installed version equals the one on the EC media, the CD choice
                        // is dropped, since there is nothing newer to install.
                        if(m.VersionCD != null && m.VersionHDD != null)
                            if(m.VersionHDD.Name == m.VersionCD.Name)
                                m.VersionCD.Selected = false;
                        
                        // In launcher-only mode the Eurocode edition is forced on, when EC media
                        // was found.
                        if(isLauncherOnly && !m.VersionCD.Disabled) m.VersionCD.Selected = true;

                        if(paths.ContainsKey("Icon")) {
                            // Find icon
                            string icon = Path.Combine(
                                    paths["Icon"], Path.Combine("png16", string.Format("{0}.png", values["Icon"]))
                            );
                            if(File.Exists(icon)) {
                                m._icon = new Bitmap(icon);
                            }
                        }

                        // A module is listed only when the folder of its Eurocode source exists.
                        // The placeholder has no Path, so a module without EC media is left out.
                        if(m.VersionCD.Path != null && Directory.Exists(Directory.GetParent(m.VersionCD.Path).ToString()))
                        {
                            _modules.Add(m);
                        }
                    }

                    // Finished
                    _inProgress = false;
                    // Runs after _inProgress is cleared, so a stored configuration code overrides
                    // the preselection made above. threadStartNow is cleared before the event, so
                    // a handler can start another build.
                    InstallationCodeSelect();
                    threadStartNow = false;
                    if(BuildFinished != null) BuildFinished();
                });
                thread.Start();
            }
        }

        /// <summary>
        /// Fills ModulData with one name/Dir/DLL/Icon map per Programm element, keyed by Dir.
        /// </summary>
        private static void Configuration() {
            ModulData = new Dictionary<string, Dictionary<string, string>>();
            Dictionary<string, string> modulData = new Dictionary<string, string>();
            string name, dir, dll, icon;

            string configPath = Path.Combine(Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]), Path.Combine("Resources", "InstallConfig.xml"));
            // Built-in table used when InstallConfig.xml beside the executable is missing or
            // cannot be read; a readable file replaces it completely. The ID attribute is never
            // read.
            string pfadDat = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Installation><Programm Name=\"1-Träger-Kranbrücke\" ID=\" 1\" Dir=\"EINKBRUK\" DLL=\"EINKBRUK\" Icon=\"EINKBRUK\" /><Programm Name=\"2-Träger-Kranbrücke\" ID=\" 2\" Dir=\"KRANBRUK\" DLL=\"KRANBRUK\" Icon=\"KRANBRUK\" /><Programm Name=\"Anschlüsse\" ID=\" 3\" Dir=\"ANSCHLUS\" DLL=\"ANSCHLUS\" Icon=\"ANSCHLUS\" /><Programm Name=\"Bemessung\" ID=\" 4\" Dir=\"BEMESS\" DLL=\"BEMESS\" Icon=\"BEMESS\" /><Programm Name=\"Dachverband\" ID=\" 5\" Dir=\"DACHVERB\" DLL=\"DACHVERB\" Icon=\"DACHVERB\" /><Programm Name=\"Durchlaufträger\" ID=\" 6\" Dir=\"DLT2\" DLL=\"DLT2\" Icon=\"DLT2\" /><Programm Name=\"Durchlaufträger Massiv\" ID=\" 7\" Dir=\"DLT\" DLL=\"DLT\" Icon=\"DLT\" /><Programm Name=\"Ebenes Stabwerk\" ID=\" 8\" Dir=\"STABWERK\" DLL=\"ESW\" Icon=\"STABWERK\" /><Programm Name=\"El. geb. Balken\" ID=\" 9\" Dir=\"ELBALKEN\" DLL=\"ELBALKEN\" Icon=\"ELBALKEN\" /><Programm Name=\"Fundamente\" ID=\"10\" Dir=\"FUNDA\" DLL=\"FUNDA\" Icon=\"FUNDA\" /><Programm Name=\"Giebelwand\" ID=\"11\" Dir=\"GIEBELW\" DLL=\"GIEBW\" Icon=\"GIEBELW\" /><Programm Name=\"Hallenrahmen\" ID=\"12\" Dir=\"HALLENRA\" DLL=\"HALLENRA\" Icon=\"HALLENRA\" /><Programm Name=\"Köcherfundamente\" ID=\"13\" Dir=\"FUNDA1\" DLL=\"FUNDA1\" Icon=\"FUNDA1\" /><Programm Name=\"Kon. Rahmenstiele\" ID=\"14\" Dir=\"KON\" DLL=\"KON\" Icon=\"KON\" /><Programm Name=\"Kopfplatte\" ID=\"15\" Dir=\"KOPFPLAT\" DLL=\"KOPFPL\" Icon=\"KOPFPLAT\" /><Programm Name=\"Kranbahn\" ID=\"16\" Dir=\"KRANBAHN\" DLL=\"KRANBAHN\" Icon=\"KRANBAHN\" /><Programm Name=\"Pfetten\" ID=\"17\" Dir=\"PFETTEN\" DLL=\"PFETTEN\" Icon=\"PFETTEN\" /><Programm Name=\"Pultdachrahmen\" ID=\"18\" Dir=\"PULTDACH\" DLL=\"PULTDACH\" Icon=\"PULTDACH\" /><Programm Name=\"Rahmenecknachweise\" ID=\"19\" Dir=\"RAHMENEC\" DLL=\"RAHMENEC\" Icon=\"RAHMENEC\" /><Programm Name=\"Schubfeld\" ID=\"20\" Dir=\"SCHUBFELD\" DLL=\"SCHUBFELD\" Icon=\"SCHUBFELD\" /><Programm Name=\"Stabilitätsnachweise\" ID=\"21\" Dir=\"STABNACH\" DLL=\"STABNACH\" Icon=\"STABNACH\" /><Programm Name=\"Trapezbleche\" ID=\"22\" Dir=\"TRAPEZBL\" DLL=\"TRAPEZBL\" Icon=\"TRAPEZBL\" /><Programm Name=\"Unsym. I-Profile\" ID=\"23\" Dir=\"UNSYM-I\" DLL=\"UNSYMMI\" Icon=\"UNSYM-I\" /><Programm Name=\"Wandverband\" ID=\"24\" Dir=\"WANDVERB\" DLL=\"WANDVERB\" Icon=\"WANDVERB\" /><Programm Name=\"Auftragsverwaltung\" ID=\"00\" Dir=\"BASIS\" DLL=\"DATENH\" Icon=\"BASIS\" /></Installation>";
            if(File.Exists(configPath)) {
                try {
                    pfadDat = File.ReadAllText(configPath);
                } catch { }
            }

            XmlDocument doc = new XmlDocument();
            // Leaves external DTDs and entities unresolved while loading.
            doc.XmlResolver = null;
            doc.LoadXml(pfadDat);
            // Elements other than Programm are skipped, and each Programm element must carry Name,
            // Dir, DLL and Icon attributes, or reading them throws.
            foreach(XmlNode xChildNode in doc.DocumentElement.ChildNodes) {
                if(xChildNode.Name != "Programm") continue;
                
                name = xChildNode.Attributes["Name"].Value;
                dir = xChildNode.Attributes["Dir"].Value;
                dll = xChildNode.Attributes["DLL"].Value;
                icon = xChildNode.Attributes["Icon"].Value;

                modulData.Add("Name", name);
                modulData.Add("Dir", dir);
                modulData.Add("DLL", dll);
                modulData.Add("Icon", icon);

                // A repeated Dir keeps its first entry. A new map is made for each element because
                // the stored one is kept by reference.
                if(!ModulData.ContainsKey(dir)) ModulData.Add(dir, modulData);
                modulData = new Dictionary<string, string>();
            }
        }
        #region Check & Set
        /// <summary>
        /// Sets or clears one source on every listed module and remembers the package for the next
        /// build. Nothing is recorded if no build has finished yet, and an unknown package changes
        /// nothing.
        /// </summary>
        public static void SetPackage(string pkg, bool set = true, bool onlyNewerVersion = false) {
            if(_modules == null) return;
            foreach(Modul m in _modules) {
                switch(pkg.ToUpper()) {
                    case "CD":
                        _selectedPackage = "CD";
                        if(m._versionCD != null) m._versionCD.Selected = set;
                        if(onlyNewerVersion) {
                            // Modules with this name keep their CD choice even when it matches the
                            // installed version.
                            if(m._name != "Verwaltungs-Tools") {
                                if(m._versionCD != null && m._versionHDD != null) {
                                    if(m._versionCD.Name == m._versionHDD.Name) {
                                        m._versionCD.Selected = false;
                                    }
                                }
                            }
                        }
                        // With nothing installed, these two modules always get the CD version,
                        // even when set is false.
                        if(m.Name == "Auftragsverwaltung") {
                            if(m.VersionHDD.Name == "-") {
                                m._versionCD.Selected = true;
                            }
                        }
                        if(m.Name == "CylaTra") {
                            if(m.VersionHDD.Name == "-") {
                                m._versionCD.Selected = true;
                            }
                        }
                        break;
                    case "CE":
                        _selectedPackage = "CE";
                        // Unlike CD and HDD, the CE choice skips the disabled placeholder.
                        if(m._versionCE != null && !m._versionCE.Disabled) m._versionCE.Selected = set;
                        break;
                    case "HDD":
                        _selectedPackage = "HDD";
                        if(m._versionHDD != null) m._versionHDD.Selected = set;
                        break;
                }
            }
        }

        /// <summary>
        /// The DATENH module is ignored. An unknown package leaves b true, so it returns true, as
        /// does an empty list; before any build it returns false.
        /// </summary>
        public static bool IsAllSelected(string pkg) {
            if(_modules == null) return false;
            foreach(Modul m in _modules) {
                if(m._exe.ToLower() == "datenh.exe") continue;
                bool b = true;
                switch(pkg.ToUpper()) {
                    case "CD":
                        b = (m._versionCD != null && m._versionCD.Selected);
                        break;
                    case "CE":
                        b = (m._versionCE != null && m._versionCE.Selected);
                        break;
                    case "HDD":
                        b = (m._versionHDD != null && m._versionHDD.Selected);
                        break;
                }
                if(!b)
                    return false;
            }
            return true;
        }
        #endregion
        #region Output
        /// <summary>
        /// Folder of the selected CD media, or else of the CE media; empty when neither is
        /// selected, for example when only the installed version is chosen.
        /// </summary>
        public string GetInstallSource() {
            string result = string.Empty;
            if(_versionCD != null && _versionCD.Selected) {
                result = _versionCD.Path;
            }
            else if(_versionCE != null && _versionCE.Selected) {
                result = _versionCE.Path;
            }
            if(result == string.Empty) return result;
            result = Path.GetDirectoryName(result);
            return string.Format("{0}", result);
        }

        /// <summary>
        /// One tab-indented line per module with a chosen version, CD taking precedence over CE and
        /// then HDD, e.g. "\tPfetten (12.34 CD)\r\n".
        /// </summary>
        public static string GetInstallModules() {
            string result = string.Empty;
            if(_modules == null) return result;
            foreach(Modul m in _modules) {
                string installSource;
                if(m._versionCD != null && m._versionCD.Selected) {
                    installSource = string.Format("{0} CD", m._versionCD.Name);
                }
                else if(m._versionCE != null && m._versionCE.Selected) {
                    installSource = string.Format("{0} CE", m._versionCE.Name);
                }
                else if(m._versionHDD != null && m._versionHDD.Selected) {
                    installSource = string.Format("{0} HDD", m._versionHDD.Name);
                }
                else continue;

                result += string.Format("\t{0} ({1})\r\n", m.Name, installSource);
            }
            return result;
        }

        /// <summary>
        /// Counts only modules with a CD or CE choice; a module chosen on HDD alone adds nothing.
        /// Needs the module list to be built.
        /// </summary>
        public static int CountInstallModules() {
            int count = 0;
            foreach(Modul m in _modules) {
                if(m._versionCD != null && m._versionCD.Selected) {
                    count++;
                }
                else if(m._versionCE != null && m._versionCE.Selected) {
                    count++;
                }
                else if(m._versionHDD != null && m._versionHDD.Selected) {
                }
                else continue;
            }
            return count;
        }
        #endregion

        #region InstallCode
        /// <summary>
        /// Invalid codes are ignored. A valid one is stored and applied now, or by the running
        /// build once it finishes.
        /// </summary>
        public static void InstallationCode(ConfigCode cc) {
            if(!cc.Valid) return;
            _cc = cc;
            if(!_inProgress)
                InstallationCodeSelect();
        }

        /// <summary>
        /// Clears every choice and then rebuilds the selection from the code's two program blocks.
        /// </summary>
        private static void InstallationCodeSelect() {
            if(Modules == null) return;
            if(_cc == null) return;
            if(!_cc.Valid) return;

            // Block one maps to list positions 0 to 11, block two to 12 to 23, so the mapping
            // follows the order of the listed modules.
            int[] ModulCodes = new int[] { _cc.ProgBlock1, _cc.ProgBlock2 };
            Kundennummer = _cc.Kundennummer;

            foreach(Modul m in Modules) {
                m.VersionCD.Selected = false;
                m.VersionCE.Selected = false;
                m.VersionHDD.Selected = false;
            }

            int counter1 = 0;
            int counter2 = 0;
            int index = 0;
            foreach(int block in ModulCodes) {
                counter1++;
                bool[] codes = CalculateCode(block);
                // Each block gives 24 flags, two per module (z / 2). counter2 alternates 0 and 1:
                // it reaches 2 at the end of block one and is reset at the first check of block
                // two.
                for(int z = 0; z < codes.Length; z++, counter2++) {
                    bool active = codes[z];
                    int module = z / 2;
                    if(counter2 > 1) counter2 = 0;

                    index = module + ((counter1 - 1) * 12);
                    // A set flag at an even z clears the module, and at an odd z selects its
                    // Eurocode version. For example, z = 3 in block two selects the CD version of
                    // Modules[13].
                    if(active) {
                        switch(counter2) {
                            case 0: // Nichts
                                Modules[index].VersionCD.Selected = false;
                                Modules[index].VersionCE.Selected = false;
                                Modules[index].VersionHDD.Selected = false;
                                break;
                            case 1: // Eurocode
                                Modules[index].VersionCD.Selected = true;
                                break;
                            case 2: // Classical
                                Modules[index].VersionCE.Selected = true;
                                break;
                        }
                    }
                }
            }
            // The module named Auftragsverwaltung, unless kept as installed, follows the others:
            // CE when every module has CE selected, otherwise CD.
            foreach(Modul m in _modules) {
                if(m._name == "Auftragsverwaltung" && !m._versionHDD.Selected) {
                    if(IsAllSelected("CE")) {
                        m._versionCE.Selected = true;
                    }
                    else {
                        m._versionCD.Selected = true;
                    }
                }
            }
            _installCode = string.Empty;
        }

        /// <summary>
        /// Splits value greedily over the table from the largest entry down, taking each entry at
        /// most once and flagging it. For example, value 3: only 2 and then 1 fit, leaving n at 0.
        /// After the final reverse, result[2] and result[1] are true; in InstallationCodeSelect, z
        /// = 1 then selects CD on the first module and z = 2 clears the second.
        /// </summary>
        private static bool[] CalculateCode(int value) {
            int[] zv = new int[] { 0, 1, 2, 4, 6, 12, 18, 36, 54, 108, 162, 324, 486, 972, 1458, 2916, 4374, 8748, 13122, 26244, 39366, 78732, 118098, 236196 };
            Array.Reverse(zv);
            bool[] result = new bool[zv.Length];
            try {
                int n = value;
                for(int i = 0; i < zv.Length; i++) {
                    int v = zv[i];
                    // The zero entry never sets a flag, which avoids a division by zero.
                    int r = ((v == 0) ? 0 : (int)(n / v));
                    if(r >= 1) {
                        result[i] = true;
                        n -= v;
                    }
                }
            } catch { }
            // Restores the table's original order, so result[k] matches the k-th entry as written.
            Array.Reverse(result);
            return result;
        }
        #endregion
        #region DLL-Load
        /// <summary>
        /// Reads everything from pos to the end as text, encodes it back and takes the first byte.
        /// It returns the first decimal digit of that byte's value, e.g. byte 65 gives '6'.
        /// </summary>
        private static char GetPosition(StreamReader stream, int pos) {
            stream.BaseStream.Seek(pos, SeekOrigin.Begin);
            byte b = stream.CurrentEncoding.GetBytes(stream.ReadToEnd())[0];
            return b.ToString()[0];
        }

        /// <summary>
        /// Builds a version from digits taken at fixed fractions of the file length. For a
        /// 1200-byte file, offsets 400, 480, 1080 and 1000 form the name and 600, 750, 240 and 900
        /// form VersionPW. Files under 30 bytes are left unread.
        /// </summary>
        private static void GetDllInformation(string dllPath, Version v) {
            if(!File.Exists(dllPath)) return;
            StreamReader reader = new StreamReader(dllPath);
            int length = (int)reader.BaseStream.Length;
            if(length < 30) return;
            string result = "";
            int mitte = (int)(length / 3);
            result += GetPosition(reader, mitte);
            mitte = (int)(2 * length / 5);
            result += GetPosition(reader, mitte);
            mitte = (int)(9 * length / 10);
            result += GetPosition(reader, mitte);
            mitte = (int)(5 * length / 6);
            result += GetPosition(reader, mitte);
            string result2 = "";
            mitte = (int)(1 * length / 2);
            result2 += GetPosition(reader, mitte);
            mitte = (int)(5 * length / 8);
            result2 += GetPosition(reader, mitte);
            mitte = (int)(1 * length / 5);
            result2 += GetPosition(reader, mitte);
            mitte = (int)(3 * length / 4);
            result2 += GetPosition(reader, mitte);
            reader.Close();

            // The four name digits are split two and two, e.g. "1234" becomes "12.34".
            v.Name = string.Format("{0}.{1}", result.Substring(0, 2), result.Substring(2, 2));
            v.VersionPW = result2;
            return;
        }
        #endregion
    }
}
