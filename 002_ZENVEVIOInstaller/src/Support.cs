/*
 * Shows a support dialog whose labels come from Lang lookups and whose manual and
 * remote-maintenance buttons stay disabled unless their target files exist. The constructor checks
 * files under the "EC" and "Resources" entries of the caller's path map. The click handlers
 * rebuild the same paths and start them through the shell, showing an error box on any failure.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace ZENVEVIO_Installer
{
    public partial class Support : Form
    {
        /// <summary>
        /// Path map from the caller; the handlers read its "EC" and "Resources" keys again on each
        /// click.
        /// </summary>
        private Dictionary<string, string> _paths;

        public Support(Dictionary<string, string> _paths)
        {
            InitializeComponent();
            _instManual.Text = Lang.L("installationManual");
            _fernwartung.Text = Lang.L("remoteDesktop");
            _telephone.Text = Lang.L("telephone");
            _version.Text = String.Format("Version {0}", Installation.SetupVersion);
            // The designer text carries a {0} placeholder, which is filled here with the current
            // year.
            _copyright.Text = String.Format(_copyright.Text, DateTime.Now.Year);
            this._paths = _paths;

            #region Check Links

            // If the key or directory is missing, the button keeps its designer state, which is
            // disabled.
            if (_paths.ContainsKey("Resources") && Directory.Exists(_paths["Resources"]))
            {
                _fernwartung.Enabled = File.Exists(Path.Combine(_paths["Resources"], "Fernwartung.exe"));
            }

            if (_paths.ContainsKey("EC") && Directory.Exists(_paths["EC"]))
            {
                String path = Path.Combine(_paths["EC"], Lang.L("manual"));
                _instManual.Enabled = File.Exists(path);
            }

            #endregion
        }

        #region Buttons
        private void _instManual_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception, including a missing "EC" key, ends in the message box below.
                System.Diagnostics.Process.Start(Path.Combine(_paths["EC"], Lang.L("manual")));
            }
            catch
            {
                MessageBox.Show("Fehler beim Öffnen des Handbuches!", Lang.L("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void _fernwartung_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(Path.Combine(_paths["Resources"], "Fernwartung.exe"));
            }
            catch
            {
                MessageBox.Show("Fehler beim Starten der Fernwartung!", Lang.L("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void _website_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://zenledex.example");
            }
            catch
            {
                MessageBox.Show("Fehler beim Öffnen der Website!", Lang.L("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
