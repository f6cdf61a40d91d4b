/*
 * Builds the installer's window. The constructor loads the languages, selects one, and takes the
 * install path from the registry or from the setup's drive. Modul loads the modules for the
 * current path and reports through the static BuildFinished event, which fills the grid on the UI
 * thread. The Install button copies the options into Installer's static properties and starts it.
 * Installer then reports through the static Communicate, which reaches the window through _window.
 * _installing and _noReturn decide whether Cancel or closing the window cancels the install,
 * closes the window, or is refused.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace ZENVEVIO_Installer
{
    /// <summary>
    /// The installer's main window: the languages, the media's modules with their editions, the
    /// install path, the customer's config code and the options. It starts Installer and shows
    /// what Installer communicates from its worker thread.
    /// </summary>
    public partial class Installation : Form
    {
        /// <summary>
        /// Static, so Installer's worker thread can reach the window without a reference to it; it
        /// is set in the constructor and cleared in FormClosed.
        /// </summary>
        private static Installation _window;

        /// <summary>
        /// The media folders beside the installer (EC, CE, Resources, Icon) and the install path (local).
        /// </summary>
        private readonly Dictionary<string, string> _paths;
        /// <summary>
        /// The full install path; _path only shows a display form of it, so the box's text is read
        /// back only after the user edits it.
        /// </summary>
        private string _installPath;
        /// <summary>
        /// _installing runs from the Install click until finish or cancel; _noReturn is never
        /// reset, and while installing it makes closing the window refused.
        /// </summary>
        private bool _installing, _noReturn;

        public static string SetupVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public Installation(string setupPath)
        {
            InitializeComponent();
            // Set as soon as the controls exist, so Communicate can find the window.
            _window = this;

            string resources = Path.Combine(setupPath, "Resources");
            // "Icon" points at the same folder as "Resources"; LoadModules adds the "local" entry
            // later.
            _paths = new Dictionary<string, string>
            {
                { "EC", Path.Combine(setupPath, "EC") },
                { "CE", Path.Combine(setupPath, "CE") },
                { "Resources", resources },
                { "Icon", resources },
            };

            // Setting SelectedItem raises SelectedIndexChanged, so the chosen language and its
            // texts are already applied in the constructor.
            Lang.LoadLangSupport(Path.Combine(resources, "lang"));
            foreach (Lang lang in Lang.Languages.Values)
                _langBox.Items.Add(lang);
            // Prefers de_de when that language was loaded, otherwise the first one in the list.
            _langBox.SelectedItem = Lang.Languages.ContainsKey("de_de") ? Lang.Languages["de_de"] : _langBox.Items[0];

            // The last install's path, else a folder on the setup's drive.
            _installPath = Registry.GetValue("InstallationPath") ?? Path.Combine(Path.GetPathRoot(Path.GetFullPath(setupPath)), "STATIK");
            _path.Text = SpecialFoldersInterop.GetDisplayFolder(_installPath);
            // The event is static, so FormClosed removes this handler again.
            Modul.BuildFinished += Modul_BuildFinished;
        }

        /// <summary>
        /// Called by Installer from its worker thread: total and done drive the progress bar (a
        /// negative value leaves it), message goes to the log box unless it is one of the signals
        /// ***noReturn, ***finish or *NOADMIN*. Without an open window nothing is shown.
        /// </summary>
        public static void Communicate(int total, int done, string message, string detail)
        {
            // Read once into a local, so the checks and the call below see the same object even if
            // FormClosed clears the field in between.
            Installation window = _window;
            // BeginInvoke needs a window handle, so messages sent before the window is shown or
            // after it closes are dropped.
            if (window == null || window.IsDisposed || !window.IsHandleCreated)
                return;
            try
            {
                // BeginInvoke queues ShowProgress on the UI thread and returns at once, so the
                // worker thread never waits for the UI.
                window.BeginInvoke((Action)(() => window.ShowProgress(total, done, message, detail)));
            }
            catch (InvalidOperationException)
            {
                // The window closed meanwhile.
            }
        }

        private void ShowProgress(int total, int done, string message, string detail)
        {
            // Example: total 0 and done 0 give Maximum 1 and Value 0; done 15 of total 10 is
            // clamped to Value 10.
            if (total >= 0 && done >= 0)
            {
                _progress.Maximum = Math.Max(total, 1);
                _progress.Value = Math.Max(0, Math.Min(done, _progress.Maximum));
            }

            // The two control signals must match exactly, while *NOADMIN* is matched as a prefix.
            if (message == "***noReturn")
            {
                // What follows has no rollback.
                _noReturn = true;
                _cancel.Enabled = false;
            }
            else if (message == "***finish")
            {
                Finish();
            }
            else if (message.StartsWith("*NOADMIN*"))
            {
                // The signal is not shown itself; the localized text replaces it and the install
                // is cancelled.
                AppendLog(Lang.L("noAdmin"));
                CancelInstall();
            }
            else if (message != string.Empty)
            {
                // An empty message logs nothing, but its detail is still appended below.
                AppendLog(message);
            }

            if (!string.IsNullOrEmpty(detail))
                AppendLog(detail);
        }

        private void AppendLog(string text)
        {
            // Adds a line break only when one is missing, so no blank lines build up.
            _log.AppendText(text.EndsWith(Environment.NewLine) ? text : text + Environment.NewLine);
        }

        /// <summary>
        /// After the install, what StartBasis and OnlineUpdate ask for is started if present.
        /// </summary>
        private void Finish()
        {
            // With _installing cleared, both the Cancel button and closing the window just close
            // it.
            _installing = false;
            _cancel.Enabled = true;
            _cancel.Text = Lang.L("close");

            // These flags were copied into Installer by _install_Click; each program is looked for
            // in the install path.
            if (Installer.StartBasis)
                StartProgram(Path.Combine(Installer.InstallPath, "DATENH.EXE"));
            if (Installer.OnlineUpdate)
                StartProgram(Path.Combine(Installer.InstallPath, "StatikUpdate.exe"));
        }

        private void StartProgram(string path)
        {
            // A program that is not present is skipped without any message.
            if (!File.Exists(path))
                return;
            try
            {
                // The working directory is set to the program's own folder.
                Process.Start(new ProcessStartInfo(path) { WorkingDirectory = Path.GetDirectoryName(path) });
            }
            catch (Exception ex)
            {
                // A failed start is written to the log file and to the log box, and the install
                // counts as finished anyway.
                Log.Write(string.Format("{0}: {1}", path, ex.Message), LogLevel.Error);
                AppendLog(string.Format(Lang.L("startFail"), Path.GetFileName(path), ex.Message));
            }
        }

        /// <summary>
        /// Reached from the Cancel button, from the *NOADMIN* signal and from closing the window.
        /// </summary>
        private void CancelInstall()
        {
            Installer.Cancel();
            _installing = false;
            AppendLog(Lang.L("installCancelled"));
            _cancel.Text = Lang.L("close");
        }

        private void LoadModules()
        {
            // Refreshed before every load, so Modul sees the current install path as "local".
            _paths["local"] = _installPath;
            Modul.LoadModules(_paths, Installer.IsLauncherOnly);
        }

        /// <summary>
        /// Raised on the thread that loads the modules.
        /// </summary>
        private void Modul_BuildFinished()
        {
            // Same handle check as in Communicate; BeginInvoke moves FillGrid onto the UI thread.
            if (!IsDisposed && IsHandleCreated)
                BeginInvoke((Action)FillGrid);
        }

        private void FillGrid()
        {
            // Clearing DataSource first makes the grid bind again even when Modul.Modules is the
            // same list object.
            _grid.DataSource = null;
            _grid.DataSource = Modul.Modules;
            UpdateSelection();
        }

        private void UpdateSelection()
        {
            // Each "all" box is checked only when Modul reports that every module is selected for
            // that package.
            _allCD.Checked = Modul.IsAllSelected("CD");
            _allCE.Checked = Modul.IsAllSelected("CE");
            _allHDD.Checked = Modul.IsAllSelected("HDD");
            // Repaints the cells so they show selections that changed inside Modul.
            _grid.Refresh();
        }

        /// <summary>
        /// Runs on every language switch, including the first one from the constructor.
        /// </summary>
        private void ApplyTexts()
        {
            Text = Lang.L("title");
            string info = Lang.L("infoRTF");
            // A text that starts with an RTF header is loaded as RTF; anything else is loaded as
            // plain text.
            if (info.StartsWith(@"{\rtf"))
                _info.Rtf = info;
            else
                _info.Text = info;

            _allCD.Text = Lang.L("allCD");
            _allCE.Text = Lang.L("allCE");
            _allHDD.Text = Lang.L("allHDD");
            _colName.HeaderText = Lang.L("colModule");
            _colCD.HeaderText = Lang.L("colCD");
            _colCE.HeaderText = Lang.L("colCE");
            _colHDD.HeaderText = Lang.L("colHDD");
            _pathLabel.Text = Lang.L("installPath");
            _browse.Text = Lang.L("browse");
            _codeLabel.Text = Lang.L("configCode");
            _codeApply.Text = Lang.L("applyCode");
            _createLink.Text = Lang.L("createLink");
            _createLinkDesktop.Text = Lang.L("createLinkDesktop");
            _startBasis.Text = Lang.L("startBasis");
            _onlineUpdate.Text = Lang.L("onlineUpdate");
            _support.Text = Lang.L("support");
            _install.Text = Lang.L("install");
            // The button reads "close" after the install has finished or was cancelled, and
            // "cancel" otherwise.
            _cancel.Text = Lang.L(Installer.Finished || (Installer.Started && !_installing) ? "close" : "cancel");
        }

        #region Events
        private void Installation_Load(object sender, EventArgs e)
        {
            // Loading waits for Load, because the window handle exists by then, which
            // Modul_BuildFinished needs to pass its check.
            LoadModules();
        }

        private void _langBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Lang.SelectLang(_langBox.SelectedItem as Lang);
            ApplyTexts();
        }

        private void _grid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The cell has switched its edition already (TextAndCheckBoxCell.OnClick).
            UpdateSelection();
        }

        private void SelectAll_Click(object sender, EventArgs e)
        {
            CheckBox box = (CheckBox)sender;
            string package = (string)box.Tag;
            // The box's Tag holds the package (CD, CE or HDD), and by the time Click fires its
            // Checked value has already toggled.
            Modul.SetPackage(package, box.Checked, package == "CD");
            UpdateSelection();
        }

        private void _path_Validated(object sender, EventArgs e)
        {
            // Validated fires every time focus leaves the box; Modified limits reloading to real
            // edits and is reset so the next focus change does not reload.
            if (!_path.Modified)
                return;
            _path.Modified = false;
            // The typed text is used as it stands, apart from trimming, and not the display form.
            _installPath = _path.Text.Trim();
            LoadModules();
        }

        private void _browse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = _installPath })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                _installPath = dialog.SelectedPath;
                _path.Text = SpecialFoldersInterop.GetDisplayFolder(_installPath);
                LoadModules();
            }
        }

        private void _codeApply_Click(object sender, EventArgs e)
        {
            // The text box already upper-cases its input, and the code is trimmed before it is
            // checked.
            ConfigCode code = ConfigCode.ValidateCode(_code.Text.Trim());
            if (!code.Valid)
            {
                MessageBox.Show(this, Lang.L("codeInvalid"), Lang.L("error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Modul.InstallationCode(code);
            UpdateSelection();
        }

        private void _install_Click(object sender, EventArgs e)
        {
            // Clicks that come before any modules have loaded are ignored.
            if (Modul.Modules == null)
                return;
            // Each warning has to be confirmed with OK; Cancel stops the install before anything
            // is set.
            if (Modul.NewPasswordsNeeded && MessageBox.Show(this, Lang.L("newPasswords"), Lang.L("warning"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                return;
            if (Modul.OverrideNewerVersionCheck && MessageBox.Show(this, Lang.L("olderVersion"), Lang.L("warning"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                return;
            if (Modul.CountInstallModules() == 0)
            {
                MessageBox.Show(this, Lang.L("noModules"), Lang.L("error"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // These must be set before Install; Finish later reads StartBasis and OnlineUpdate
            // back from Installer.
            Installer.InstallPath = _installPath;
            Installer.LauncherInstallPath = Path.Combine(_installPath, "LAUNCHER");
            Installer.ResourcesPath = _paths["Resources"];
            Installer.CreateLink = _createLink.Checked;
            Installer.CreateLinkDesktop = _createLinkDesktop.Checked;
            Installer.StartBasis = _startBasis.Checked;
            Installer.OnlineUpdate = _onlineUpdate.Checked;

            _installing = true;
            // While the install runs, only Cancel, the log and the progress bar stay enabled.
            foreach (Control control in Controls)
                control.Enabled = control == _cancel || control == _log || control == _progress;
            Installer.Install();
        }

        private void _cancel_Click(object sender, EventArgs e)
        {
            // One button for both jobs: it cancels while an install runs and closes the window
            // otherwise.
            if (_installing)
                CancelInstall();
            else
                Close();
        }

        private void _support_Click(object sender, EventArgs e)
        {
            using (Support support = new Support(_paths))
                support.ShowDialog(this);
        }

        /// <summary>
        /// After ***noReturn, closing is refused until ***finish clears _installing; when no
        /// install is running, the window closes normally.
        /// </summary>
        private void Installation_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing during the install cancels it, as long as it can still be put back.
            if (_installing && !_noReturn)
                CancelInstall();
            else if (_installing)
                e.Cancel = true;
        }

        private void Installation_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Once _window is null, Communicate ignores any further messages.
            Modul.BuildFinished -= Modul_BuildFinished;
            _window = null;
        }
        #endregion
    }
}
