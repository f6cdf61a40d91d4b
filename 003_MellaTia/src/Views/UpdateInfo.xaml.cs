using MellaTia.Models.Enums;
using MellaTia.Properties;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;

namespace MellaTia.Views
{
    /// <summary>
    /// Interaction logic for UpdateInfo.xaml
    /// </summary>
    public partial class UpdateInfo
    {
        /// <summary>
        /// Read at construction, so the dialog must be created after the launcher is the
        /// application's MainWindow.
        /// </summary>
        private readonly Launcher main = (Launcher)Application.Current.MainWindow;

        /// <summary>
        /// Represents the chosen language.
        /// </summary>
        public static DependencyProperty ChosenLanguageProperty =
            DependencyProperty.Register("ChosenLanguage", typeof(Language), typeof(UpdateInfo));

        /// <summary>
        /// Stored with a "v" prefix, for example "1.2" becomes "v1.2", and shown only after Loaded.
        /// </summary>
        private readonly string currentVersion;
        private readonly string serverVersion;
        /// <summary>
        /// Stays false when the window is closed by the title bar, so closing that way counts as
        /// declining.
        /// </summary>
        private bool downloadUpdate;

        /// <summary>
        /// Returns or sets the selected language.
        /// </summary>
        public Language ChosenLanguage
        {
            get => (Language)GetValue(ChosenLanguageProperty);

            set
            {
                // Set the selected language.
                SetValue(ChosenLanguageProperty, value);

                // Update UI with selected language.
                TxtNewUpdateAvailable.Text = Properties.Resources.NewUpdateAvailable;
                TxtCurrentVersionHint.Text = Properties.Resources.CurrentVersion;
                TxtServerVersionHint.Text = Properties.Resources.ServerVersion;
                TxtWishToDownload.Text = Properties.Resources.WishToDownload;
                BtnAcceptUpdate.Content = Properties.Resources.BtnTxtAcceptDownload;
                BtnCloseUpdate.Content = Properties.Resources.BtnTxtClose;
                ChkBxDoNotShowAgain.Content = Properties.Resources.ChkBxDoNotCheckUpdate;
                TxtCheckBoxInfo.Text = Properties.Resources.TxtHintReactivate;
            }
        }

        /// <summary>
        /// Constructor of the update information dialog window.
        /// Defines chosen language, version numbers and checkbox value.
        /// </summary>
        /// <param name="currentVersion">Represents the current launcher version.</param>
        /// <param name="serverVersion">Represents the server launcher version.</param>
        public UpdateInfo(string currentVersion, string serverVersion)
        {
            // Must precede the ChosenLanguage assignment, whose setter writes to the named
            // controls.
            InitializeComponent();

            // Set the chosen language.
            ChosenLanguage = main.ChosenLanguage;

            // Set the launcher version values.
            this.currentVersion = "v" + currentVersion;
            this.serverVersion = "v" + serverVersion;

            // Do not show update information window again checkbox not set.
            // IsChecked is set after the handlers are attached; going from unchecked to false
            // raises no Unchecked, so the update setting is left alone.
            ChkBxDoNotShowAgain.IsChecked = false;

            // Open the update information window at the center of the launcher.
            OpenAtLauncherCenter();

            // Disables the launcher while the dialog is open; the two buttons turn it back on, and
            // so does closing the dialog any other way (title bar, Alt+F4).
            main.IsEnabled = false;
        }

        /// <summary>
        /// On update information window load sets the current launcher and server version at the window to inform user.
        /// </summary>
        private void UpdateWndControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Set the current launcher version text.
            TxtCurrentVersion.Text = currentVersion;
            TxtServerVersion.Text = serverVersion;
        }

        /// <summary>
        /// Accept download update button. Downloads the update.
        /// </summary>
        private void BtnAcceptUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Re-enables the launcher before Close so focus can return to it.
            main.IsEnabled = true;
            downloadUpdate = true;

            Close();
        }

        /// <summary>
        /// Close update information window button. Doesn't download the update.
        /// </summary>
        private void BtnCloseUpdate_Click(object sender, RoutedEventArgs e)
        {
            main.IsEnabled = true;
            downloadUpdate = false;

            Close();
        }

        /// <summary>
        /// Checkbox 'Do not show the update information window again' got checked.
        /// The launcher won't check the server for internet for updates.
        /// </summary>
        private void ChkBxDoNotShowAgain_Checked(object sender, RoutedEventArgs e)
        {
            // Uncheck the 'Automatically check for updates' checkbox at the sidemenu.
            main.SideMenu.SideMenuControl.BtnAutoUpdate.ChkBxMenuButton.IsChecked = false;

            // Don't check for update
            main.AppManager.CheckForUpdates = false;
        }

        /// <summary>
        /// Checkbox 'Do not show the update information window again' got unchecked.
        /// The launcher will check the server for internet for updates.
        /// </summary>
        private void ChkBxDoNotShowAgain_Unchecked(object sender, RoutedEventArgs e)
        {
            // Check the 'Automatically check for updates' checkbox at the sidemenu.
            main.SideMenu.SideMenuControl.BtnAutoUpdate.ChkBxMenuButton.IsChecked = true;

            // Check for update
            main.AppManager.CheckForUpdates = true;
        }

        /// <summary>
        /// Method to get the the result of the update information - window.
        /// </summary>
        /// <returns>True, if the update should be downloaded and else, if not.</returns>
        public bool DownloadUpdate()
        {
            // Return if the update should be downloaded.
            return downloadUpdate;
        }

        /// <summary>
        /// Method to set the position of the update information - window.
        /// The window should always be opened at the center of the launcher.
        /// </summary>
        private void OpenAtLauncherCenter()
        {
            // Get the launcher window values.
            Rectangle launcherBoundsRect = new Rectangle(Convert.ToInt32(main.Left), Convert.ToInt32(main.Top), Convert.ToInt32(main.ActualWidth), Convert.ToInt32(main.ActualHeight));

            // Get the monitor the launcher is shown on.
            System.Windows.Forms.Screen launcherScreen = System.Windows.Forms.Screen.FromRectangle(launcherBoundsRect);

            // Set position of the update information window.
            Left = main.Left + (main.ActualWidth / 2) - (Width / 2);
            Top = main.Top + (main.ActualHeight / 2) - (Height / 2);

            // Uses the screen's working area, without the taskbar, with a 20 px inset; the later
            // right and bottom checks win over the left and top ones.
            Rectangle workingArea = launcherScreen.WorkingArea;
            if (Left <= workingArea.X)
            {
                // The update information window is about to reach the left bound of the screen.
                Left = workingArea.X + 20;
            }

            if (Top <= workingArea.Y)
            {
                // The update information window is about to reach the upper bound of the screen.
                Top = workingArea.Y + 20;
            }

            if (Left + Width >= workingArea.X + workingArea.Width)
            {
                // The update information window is about to reach the right bound of the screen.
                Left = (workingArea.X + workingArea.Width) - Width - 20;
            }

            if (Top + Height >= workingArea.Y + workingArea.Height)
            {
                // The update information window is about to reach the bottom bound of the screen.
                Top = (workingArea.Y + workingArea.Height) - Height - 20;
            }
        }

        /// <summary>
        /// When the update information window is closed check if do not update again checkbox is checked.
        /// </summary>
        private void UpdateWndControl_Closed(object sender, EventArgs e)
        {
            main.IsEnabled = true;

            // Repeats the Checked handler so the setting holds even though the checkbox cannot
            // change after closing; unchecking is not undone here.
            if (ChkBxDoNotShowAgain.IsChecked == true)
            {
                // Uncheck the 'Automatically check for updates' checkbox at the sidemenu.
                main.SideMenu.SideMenuControl.BtnAutoUpdate.ChkBxMenuButton.IsChecked = false;

                // Don't check for update
                main.AppManager.CheckForUpdates = false;
            }
        }
    }
}
