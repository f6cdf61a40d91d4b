using System;
using System.Windows;

namespace MellaTia.Views
{
    /// <summary>
    /// Shows the launcher's version; opened from the side menu's ©.
    /// </summary>
    public partial class InfoWnd : Window
    {
        public InfoWnd(string version)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            TxtVersion.Text = "Version " + version;
            TxtCopyright.Text = string.Format("© Zenledex GmbH {0}", DateTime.Now.Year);
        }
    }
}
