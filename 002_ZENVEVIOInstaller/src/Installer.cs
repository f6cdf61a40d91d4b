/*
 * Runs an installation on a background thread. It copies every module's source tree into the
 * install folder, or into the launcher folder for the launcher module, and moves each file it
 * would overwrite into a time-stamped backup folder first. It then creates Start-menu and desktop
 * shortcuts, copies a support tool, writes registry values and appends a block to install.log.
 * Progress goes out through Installation.Communicate as a file total and a running count, along
 * with text and marker strings. The static path and option properties must be set before Install,
 * because the worker reads them as it runs. Cancel stops the copy loops, aborts the worker and
 * moves the backup contents back into place.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using IWshRuntimeLibrary;
using System.Threading;
using File = System.IO.File;

namespace ZENVEVIO_Installer
{
    internal class Installer
    {
        /// <summary>
        /// Folder holding the support executable and its icon, which are copied after the modules;
        /// it is only read on a full, not launcher-only, install.
        /// </summary>
        public static string ResourcesPath { get; set; }

        /// <summary>
        /// Target folders, set before Install. The module whose name matches the launcher literal
        /// goes into the second folder and every other module goes into the first.
        /// </summary>
        private static string _installPath, _launcherInstallPath;

        public static string InstallPath
        {
            get { return Installer._installPath; }
            set { Installer._installPath = value; }
        }

        public static string LauncherInstallPath
        {
            get { return Installer._launcherInstallPath; }
            set { Installer._launcherInstallPath = value; }
        }

        /// <summary>
        /// When true, the executable rename, the Update and support-tool shortcuts and the
        /// support-tool copy are skipped. Modules, module shortcuts, registry values and the log
        /// still run.
        /// </summary>
        public static bool IsLauncherOnly { get; set; }

        /// <summary>
        /// _t is kept so CancelInstallation can abort and join it, and so CreateDir can tell
        /// whether to send its no-admin marker. _cancel is polled by the copy loops, and _started
        /// both blocks a second run and gates the backup restore.
        /// </summary>
        private static Thread _t = null;
        private static bool _cancel = false, _started = false;

        public static bool Started { get { return _started; } }

        /// <summary>
        /// Null until a run starts; CreateBackupDir and CancelInstallation both check for null
        /// before touching the folder.
        /// </summary>
        private static string _backupPath = null;
        private static bool _finished = false;

        public static bool Finished { get { return _finished; } }
        
        private static bool _createLink = false, _createLinkDesktop = false, _startBasis = false, _onlineUpdate = false;

        /// <summary>
        /// _fileCount is the total from the counting pass and _filesReady the number handled so
        /// far; both go to Communicate, and a cancel counts _filesReady back down.
        /// </summary>
        private static int _fileCount, _filesReady;

        public static bool CreateLink
        {
            get { return _createLink; }
            set { _createLink = value; }
        }

        public static bool CreateLinkDesktop
        {
            get { return _createLinkDesktop; }
            set { _createLinkDesktop = value; }
        }

        public static bool StartBasis
        {
            get { return _startBasis; }
            set { _startBasis = value; }
        }

        public static bool OnlineUpdate
        {
            get { return _onlineUpdate; }
            set { _onlineUpdate = value; }
        }
        
        //*****************************************************************************

        public static void Install()
        {
            // Each call starts a new thread. If a run is already going, InstallModules returns at
            // once, so a repeated call has no effect beyond replacing _t.
            _t = new Thread(InstallModules);
            _t.Start();
        }

        public static void Cancel()
        {
            // Setting the flag first makes the loops stop at their next check. CancelInstallation
            // then aborts the worker anyway and restores the backup.
            _cancel = true;
            CancelInstallation();
        }

        private static void InstallModules(object o)
        {
            // Guards against two runs sharing the same static counters and backup folder.
            if (_started == true)
                return;

            // The backup folder is install/backup/yyyy-MM-dd_HH-mm; a run started at 14:05 gets a
            // name ending in _14-05. The folder itself is only created when the first file is
            // replaced.
            _backupPath = Path.Combine(_installPath, Path.Combine("backup", DateTime.Now.ToString("yyyy-MM-dd_HH-mm")));
            _fileCount = 0;
            _filesReady = 0;

            // From this point a cancel will try to restore backups.
            _started = true;

            bool errors = false;

            // CreateDir reports a failure with a message box instead of throwing, so the run goes
            // on even if the folder could not be made.
            if (!Directory.Exists(_installPath))
                CreateDir(_installPath);

            if (!Directory.Exists(_launcherInstallPath))
                CreateDir(_launcherInstallPath);

            // The first pass only counts files, so the progress total is known before any copying
            // starts. Modules with an empty install source are skipped in both passes.
            foreach (Modul modul in Modul.Modules)
            {
                // Returning here leaves _finished false, and no finish marker is sent.
                if (_cancel) return;

                string source = modul.GetInstallSource();

                if (source != string.Empty)
                    _fileCount += CountFiles(source);
            }
            Installation.Communicate(_fileCount, 0, "", "");

            foreach (Modul modul in Modul.Modules)
            {
                if (_cancel) return;

                string source = modul.GetInstallSource();

                if (source != string.Empty)
                {
                    // Per-module heading: the module name is filled into the modulInstall
                    // template.
                    Installation.Communicate(-1, -1, string.Format(Lang.L("modulInstall"), modul.Name), "");

                    try
                    {
                        // Top-level files go through Copy without a backup folder, so any file
                        // they replace is moved into _backupPath. The launcher's are backed up
                        // into LAUNCHER there, which a cancel merges back into the launcher
                        // folder. Subfolders below pass their own backup target.
                        foreach (string file in Directory.GetFiles(source))
                        {
                            if (_cancel) return;

                            // The module name is compared against the literal exactly, including
                            // case.
                            if (modul.Name == "CylaTra")
                                Copy(file, _launcherInstallPath, Path.Combine(_backupPath, "LAUNCHER"), false);
                            else
                                Copy(file, _installPath, "", false);

                            // The count goes up even when Copy skipped the file, such as Thumbs.db
                            // or an existing once file, so the running count reaches the total.
                            _filesReady++;
                            Installation.Communicate(_fileCount, _filesReady, "", "");
                        }
                        // CopyDir counts its own files, so _filesReady covers the whole tree.
                        foreach (string dir in Directory.GetDirectories(source))
                        {
                            if (_cancel) return;

                            if (modul.Name == "CylaTra")
                                CopyDir(dir, _launcherInstallPath, Path.Combine(_backupPath, "LAUNCHER"));
                            else
                                CopyDir(dir, _installPath, _backupPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception ends only this module's copy. Later modules still install,
                        // and the flag adds the error note to the final messages.
                        Installation.Communicate(-1, -1, string.Format("\t=> Error: {0}\r\n", ex.Message), "");
                        errors = true;
                    }
                }
            }
            Installation.Communicate(-1, -1, "\r\n##################################################\r\n", "");

            // Sent once, after all module copying and before the post-copy steps.
            Installation.Communicate(-1, -1, "***noReturn", "");

            if (!IsLauncherOnly)
            {
                if (Environment.OSVersion.Version.Major >= 6) //W7/SRV2008 oder höher
                {
                    GC.Collect();

                    // EXE Files umbenennen bzw. kopieren
                    if (File.Exists(Path.Combine(_installPath, "DEVICE32.EXE")))
                    {
                        // The existing executable is renamed to the first free numbered name. If
                        // _0 and _1 already exist, it becomes DEVICE32_ori_2.EXE.
                        string renFile = "DEVICE32_ori_{0}.EXE";
                        int renNum = 0;
                        while (File.Exists(Path.Combine(_installPath, string.Format(renFile, renNum))))
                            renNum++;

                        File.Move(Path.Combine(_installPath, "DEVICE32.EXE"), Path.Combine(_installPath, string.Format(renFile, renNum)));
                    }

                    if (File.Exists(Path.Combine(_installPath, "DEVICES.EXE")))
                    {
                        // Plain File.Copy without overwrite. The rename above has moved any old
                        // file off this name, so the target is free.
                        File.Copy(Path.Combine(_installPath, "DEVICES.EXE"), Path.Combine(_installPath, "DEVICE32.EXE"));
                    }
                }
            }

            // Links erstellen
            string linksPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Programs), "SYNEDOR 2000");
            // Start-menu and desktop folders for shortcuts; CreateShortcut creates each one when
            // it is first used.
            string linksPath2 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "SYNEDOR 2000");

            if (_createLink || _createLinkDesktop)
            {
                Installation.Communicate(-1, -1, Lang.L("linkCreate"), "");

                foreach (Modul modul in Modul.Modules)
                {
                    // Shortcuts are only made for modules that had an install source.
                    if (modul.GetInstallSource() == string.Empty) 
                        continue;

                    try
                    {
                        string exePath = Path.Combine(_installPath, modul.Exe);

                        // The desktop shortcut for modules goes into a SYNEDOR 2000 subfolder on the
                        // desktop. The launcher's shortcut goes straight onto the desktop.
                        string linkPath = linksPath2;

                        if (modul.Name == "CylaTra")
                        {
                            // For the launcher module, the target is looked up under a LAUNCHER
                            // subfolder of the install path. The File.Exists checks below skip the
                            // shortcut when nothing is there.
                            exePath = Path.Combine(_installPath, "LAUNCHER");
                            exePath = Path.Combine(exePath, modul.Exe);

                            linkPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                        }

                        // A missing target skips the shortcut without any message; only exceptions
                        // are reported.
                        if (_createLink && File.Exists(exePath)) CreateShortcut(linksPath, modul.Name, exePath);
                        if (_createLinkDesktop && File.Exists(exePath))
                            CreateShortcut(linkPath, modul.Name, exePath);
                    }
                    catch (Exception ex)
                    {
                        Installation.Communicate(-1, -1, string.Format(Lang.L("linkCreateFail"), modul.Name, ex.Message), "");
                    }
                }

                if (!IsLauncherOnly)
                {
                    try
                    {
                        // The Update shortcut is only made when StatikUpdate.exe exists, and its
                        // icon is only set when ZENLEDEX.ICO exists.
                        if (_createLink && File.Exists(Path.Combine(_installPath, "StatikUpdate.exe")))
                            CreateShortcut(linksPath, "Update", Path.Combine(_installPath, "StatikUpdate.exe"), Path.Combine(_installPath, "ZENLEDEX.ICO"));

                        if (_createLinkDesktop && File.Exists(Path.Combine(_installPath, "StatikUpdate.exe")))
                            CreateShortcut(linksPath2, "Update", Path.Combine(_installPath, "StatikUpdate.exe"), Path.Combine(_installPath, "ZENLEDEX.ICO"));
                    }
                    catch (Exception ex)
                    {
                        Installation.Communicate(-1, -1, string.Format(Lang.L("linkCreateFail"), "Update", ex.Message), "");
                    }
                }

                Installation.Communicate(-1, -1, "\r\n##################################################\r\n", "");
            }

            // Fernwartung
            int fwErrorCode = 0;
            // fwErrorCode records how far this step got and goes into the log. It stays 0 when
            // skipped or when the paths cannot be built, 1 means a copy failed, 2 means a shortcut
            // failed and 3 means success. The empty catch keeps any failure here from stopping the
            // run.
            if (!IsLauncherOnly)
            {
                try
                {
                    string pcvFile = Path.Combine(ResourcesPath, "Fernwartung.exe");
                    string pcvIcn = Path.Combine(ResourcesPath, "ZENLEDEX.ICO");

                    fwErrorCode = 1;

                    // With a blank backup folder, an existing copy in the install folder is moved
                    // into _backupPath first.
                    Copy(pcvFile, _installPath, "", false);
                    Copy(pcvIcn, _installPath, "", false);

                    fwErrorCode = 2;

                    if (_createLink && File.Exists(Path.Combine(_installPath, "Fernwartung.exe")))
                        CreateShortcut(linksPath, "Fernwartung", Path.Combine(_installPath, "Fernwartung.exe"), Path.Combine(_installPath, "ZENLEDEX.ICO"));

                    if (_createLinkDesktop && File.Exists(Path.Combine(_installPath, "Fernwartung.exe")))
                        CreateShortcut(linksPath2, "Fernwartung", Path.Combine(_installPath, "Fernwartung.exe"), Path.Combine(_installPath, "ZENLEDEX.ICO"));

                    fwErrorCode = 3;
                }
                catch
                {
                }
            }

            // Weiteres
            bool regST = false;
            try
            {
                // regST becomes true only if all four writes succeed, and the log line below
                // records it.
                Registry.SetValue("InstallationPath", _installPath);
                Registry.SetValue("InstallDate", DateTime.Now);
                Registry.SetValue("InstallCode", Modul.ConfigurationCode != null ? Modul.ConfigurationCode.Code : "-/-");
                Registry.SetValue("InstallVersion", Installation.SetupVersion);
                regST = true;
            }
            catch { }

            try
            {
                // The block is appended, so install.log gathers one block per run. Any failure
                // writing it is ignored.
                string logStr = "# Installation: {0}\r\n";
                string logAdder = string.Format(logStr, DateTime.Now.ToString("dd.MM.yyyy || HH:mm:ss"));
                logAdder += string.Format("# Inst.-Pfad: {0}\r\n", _installPath);
                logAdder += string.Format("# ConfigCode: {0}\r\n", (Modul.ConfigurationCode != null ? Modul.ConfigurationCode.Code : "-/-"));
                logAdder += string.Format("# Optionen: Start {0} | Desktop {1} | AVerw {2} | Reg {3}\r\n", _createLink, _createLinkDesktop, _startBasis, regST);
                logAdder += string.Format("# PCVisit: {0}\r\n", fwErrorCode);
                logAdder += string.Format("# Programme:\r\n{0}\r\n", Modul.GetInstallModules());
                logAdder += "\r\n##################################################\r\n\r\n";

                File.AppendAllText(Path.Combine(_installPath, "install.log"), logAdder);
            }
            catch { }

            Installation.Communicate(-1, -1, Lang.L("installFinish"), "");
            // The error note follows the finish text when at least one module's copy threw.
            if (errors)
                Installation.Communicate(-1, -1, Lang.L("installError"), "");

            Installation.Communicate(-1, -1, "***finish", "");
            // Only reached on a full run; a cancel or an abort leaves this false.
            _finished = true;
        }

        /// <summary>
        /// Recursive count of every file under path: 3 files plus a subfolder holding 2 gives 5.
        /// Thumbs.db and once files are counted too, which matches how the callers count them.
        /// </summary>
        private static int CountFiles(string path)
        {
            int fileCount = Directory.GetFiles(path).Length;

            foreach (string dir in Directory.GetDirectories(path))
                fileCount += CountFiles(dir);

            return fileCount;
        }

        /// <summary>
        /// Copies one file into targetDir, overwriting it. An existing target is first moved to
        /// backupDir, or to _backupPath when backupDir is blank, keeping its name. With once set,
        /// an existing target is left alone and nothing is backed up. Thumbs.db is never copied.
        /// </summary>
        private static void Copy(string file, string targetDir, string backupDir = "", bool once = false)
        {
            string fileName = Path.GetFileName(file);
            string newPath = Path.Combine(targetDir, fileName);

            if (fileName.Trim() == "Thumbs.db")
                return;

            if (once && File.Exists(newPath))
                return;


            if (File.Exists(newPath))
            {
                //backup
                CreateBackupDir();

                // Example: replacing install/a.dll with a blank backupDir moves it to
                // install/backup/<stamp>/a.dll.
                string backupTargetDir = Path.Combine(backupDir.Trim() == "" ? _backupPath : backupDir, fileName);

                if (backupDir.Trim() != "")
                    if (!Directory.Exists(backupDir))
                        CreateDir(backupDir);

                File.Move(newPath, backupTargetDir);
            }

            File.Copy(file, newPath, true);
            // Clears read-only and other attributes the source may carry, so the installed file
            // can be replaced or moved later.
            File.SetAttributes(newPath, FileAttributes.Normal);
        }



        /// <summary>
        /// Mirrors sourceDir as a subfolder of parentDir and backs up into the matching subfolder
        /// of backupPath, recursing into nested folders. A folder named once, in any case, is not
        /// created. Its contents go into parentDir itself, and everything below it only fills in
        /// files that are missing. Example: source/once/x.ini lands at target/x.ini only if no
        /// x.ini is there yet.
        /// </summary>
        private static void CopyDir(string sourceDir, string parentDir, string backupPath, bool once = false)
        {
            string dirName = Path.GetFileName(sourceDir);
            string newPath = Path.Combine(parentDir, dirName);
            string backupTarget = Path.Combine(backupPath, dirName);

            if (dirName.ToLower().Trim() == "once")
            {
                newPath = parentDir;
                once = true;
            }

            CreateDir(newPath);

            foreach (string fil in Directory.GetFiles(sourceDir))
            {
                // Each file is reported as it is handled, so progress moves within deep trees.
                Copy(fil, newPath, backupTarget, once);

                _filesReady++;
                Installation.Communicate(_fileCount, _filesReady, "", "");
            }
            foreach (string dir in Directory.GetDirectories(sourceDir))
            {
                CopyDir(dir, newPath, backupTarget, once);
            }
        }

        //-----------------------------------------------------------------------------

        private static void CreateBackupDir()
        {
            // Does nothing before a run has set _backupPath.
            if (_backupPath != null && !Directory.Exists(_backupPath))
                CreateDir(_backupPath);
        }

        /// <summary>
        /// Creates missing parents first by recursion. On failure it shows a message box instead of
        /// throwing. Once a worker thread exists, it also sends the *NOADMIN* marker, and the
        /// caller continues either way.
        /// </summary>
        private static void CreateDir(string path)
        {
            if (Directory.Exists(path))
                return;

            string parentPath = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(parentPath) && !Directory.Exists(parentPath))
                CreateDir(parentPath);

            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler beim Erstellen eines Ordners. Bitte wenden Sie sich an einen Systemadministrator.\n" + ex.Message, "Administratorrechte erforderlich");
                if (_t != null)
                    Installation.Communicate(0, 0, "*NOADMIN* NoAdminRights", "");
            }
        }

        /// <summary>
        /// Writes scName.lnk into scDir through the Windows Script Host COM object, using the
        /// target's folder as the working directory. The icon is only set when the icon file
        /// exists.
        /// </summary>
        private static void CreateShortcut(string scDir, string scName, string targetPath, string iconPath = null)
        {
            CreateDir(scDir);
            string scPath = System.IO.Path.Combine(scDir, string.Format("{0}.lnk", scName));

            WshShell shell = new WshShell();
            WshShortcut shortcut = (WshShortcut)shell.CreateShortcut(scPath);
            shortcut.TargetPath = targetPath;
            shortcut.WorkingDirectory = System.IO.Path.GetDirectoryName(targetPath);

            if (!string.IsNullOrEmpty(iconPath) && File.Exists(iconPath))
                shortcut.IconLocation = iconPath;

            shortcut.Save();
        }

        /// <summary>
        /// Aborts the worker thread and waits for it to end, then moves the backed-up entries back
        /// into the install path.
        /// The files at the top of the backup folder are moved back, each backed-up folder is merged
        /// back into its installed folder.
        /// </summary>
        private static void CancelInstallation()
        {
            // _t is null if Install was never called. Join waits so that no copy runs while the
            // backup is moved back.
            if (_t != null)
            {
                _t.Abort();
                _t.Join();
            }

            GC.Collect();

            //Zurückkopieren des Backups
            if (_installPath != null && _backupPath != null
                && _started == true && Directory.Exists(_backupPath))
            {
                // Restore only happens after a run has started and the backup folder exists. Each
                // backed-up file replaces the installed one. _filesReady drops by one per entry,
                // so a folder counts once however many files it holds.
                foreach (string fil in Directory.GetFiles(_backupPath))
                {
                    string filName = Path.GetFileName(fil);

                    string toPath = Path.Combine(_installPath, filName);

                    if (File.Exists(toPath))
                        File.Delete(toPath);

                    File.Move(fil, toPath);

                    _filesReady--;
                    Installation.Communicate(_fileCount, _filesReady, string.Format("gelöscht: {0}", filName), "");
                }
                foreach (string dir in Directory.GetDirectories(_backupPath))
                {
                    string dirName = Path.GetFileName(dir);

                    string toPath = Path.Combine(_installPath, dirName);
                    // A plain file with the folder's name is deleted first so the merge can create
                    // the folder.
                    if (File.Exists(toPath))
                        File.Delete(toPath);

                    // The backed-up files go back into the installed folder, over the ones the install put there.
                    Microsoft.VisualBasic.FileIO.FileSystem.MoveDirectory(dir, toPath, true);

                    _filesReady--;
                    Installation.Communicate(_fileCount, _filesReady, string.Format("gelöscht: {0}", dirName), "");
                }
            }
        }


        //*********************************************************************
        //CleanUp
        public static void ClearUp()
        {
            // Only forces a garbage collection; it changes no installer state.
            GC.Collect();
        }
        //*************************************
    }
}
