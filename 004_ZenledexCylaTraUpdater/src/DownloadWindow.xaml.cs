/*
 * Shows download progress bound to a DownloadWindowViewModel and places the window over the
 * launcher, using the launcher window's last saved position and size from its config file.
 */
using System.IO;
using System.Windows;

namespace Zenledex.CylaTraUpdater
{
    /// <summary>
    /// Interaction logic for DownloadWindow.xaml
    /// </summary>
    public partial class DownloadWindow : Window
    {
        public DownloadWindow(DownloadWindowViewModel viewModel)
        {
            InitializeComponent();

            DataContext = viewModel;
            OpenAtLauncherCenter();
        }

        private void OpenAtLauncherCenter()
        {
            // The launcher saves its LauncherConfig there as indented JSON before it starts the updater.
            var config = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Zenledex", "CylaTra"), "Config.cfg")));

            // Values stay doubles here; they are rounded to ints only to build the rectangle that
            // picks the screen.
            double top = (double)config["WindowTop"];
            double left = (double)config["WindowLeft"];
            double height = (double)config["WindowHeight"];
            double width = (double)config["WindowWidth"];

            // Screen.FromRectangle picks the monitor that holds most of the launcher window, so
            // the clamping below uses that monitor.
            System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromRectangle(new System.Drawing.Rectangle(System.Convert.ToInt32(left), System.Convert.ToInt32(top), System.Convert.ToInt32(width), System.Convert.ToInt32(height)));
            // Centers on the launcher: with left 100, width 800 and this window 400 wide, Left
            // becomes 100 + 400 − 200 = 300.
            this.Left = left + width / 2.0 - this.Width / 2.0;
            this.Top = top + height / 2.0 - this.Height / 2.0;

            // Prevent window from going over screen bounds
            System.Drawing.Rectangle screenBounds = screen.Bounds;
            // Each edge that touches or passes the screen border is pulled 20 units inside it; the
            // right and bottom checks run last, so they win when the screen is smaller than the
            // window.
            if (this.Left <= screenBounds.X)
            {
                this.Left = screenBounds.X + 20;
            }
            if (this.Top <= screenBounds.Y)
            {
                this.Top = screenBounds.Y + 20;
            }
            if (this.Left + this.Width >= screen.Bounds.X + screen.Bounds.Width)
            {
                this.Left = screen.Bounds.X + screen.Bounds.Width - this.Width - 20;
            }
            if (this.Top + this.Height >= screen.Bounds.Y + screen.Bounds.Height)
            {
                this.Top = screen.Bounds.Y + screen.Bounds.Height - this.Height - 20;
            }
        }

    }
}
