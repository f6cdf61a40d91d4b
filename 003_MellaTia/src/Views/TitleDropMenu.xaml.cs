using MellaTia.Models;
using MellaTia.Models.Enums;
using MellaTia.Properties;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;

namespace MellaTia.Views
{
    /// <summary>
    /// Drop-down menu, that appears, when menu button in the titlebar is clicked..
    /// </summary>

    public partial class TitleDropMenu
    {
        /// <summary>
        /// Represents the state (dis/enabled) of the dropmenu.
        /// </summary>
        public static DependencyProperty MenuStateProperty =
            DependencyProperty.Register("State", typeof(MenuState), typeof(TitleDropMenu));

        /// <summary>
        /// Represents the chosen language.
        /// </summary>
        public static DependencyProperty ChosenLanguageProperty =
            DependencyProperty.Register("ChosenLanguage", typeof(Language), typeof(TitleDropMenu));

        /// <summary>
        /// Represents the chosen theme.
        /// </summary>
        public static DependencyProperty ThemeProperty =
            DependencyProperty.Register("ChosenTheme", typeof(Skin), typeof(TitleDropMenu));

        /// <summary>
        /// Represents the height of the dropmenu.
        /// </summary>
        public static DependencyProperty MenuHeightProperty =
            DependencyProperty.Register("MenuHeight", typeof(double), typeof(TitleDropMenu));

        /// <summary>
        /// Represents the background color of the titlebar.
        /// </summary>
        public static DependencyProperty TitleBarBackgroundProperty =
            DependencyProperty.Register("TitleBarBackground", typeof(Brush), typeof(TitleDropMenu));

        /// <summary>
        /// Represents the color of the dropmenu letters.
        /// </summary>
        public static DependencyProperty TextForegroundProperty =
            DependencyProperty.Register("TextForeground", typeof(Brush), typeof(TitleDropMenu));

        /// <summary>
        /// Represents the mouse-over background color of the titlebar.
        /// </summary>
        public static DependencyProperty HoverBackgroundProperty =
            DependencyProperty.Register("HoverBackground", typeof(Brush), typeof(TitleDropMenu));

        /// <summary>
        /// Represents the mouse-over letter color of the dropmenu.
        /// </summary>
        public static DependencyProperty HoverForegroundProperty =
            DependencyProperty.Register("HoverForeground", typeof(Brush), typeof(TitleDropMenu));

        /// <summary>
        /// Represents the border color of the titlebar background.
        /// </summary>
        public static readonly DependencyProperty YellowBorderProperty =
            DependencyProperty.Register("YellowBorder", typeof(Brush), typeof(TitleDropMenu));

        /// <summary>
        /// Creates the dropmenu.
        /// </summary>
        public TitleDropMenu()
        {
            // Builds the named labels before any property setter below writes to them, so
            // ChosenLanguage and Theme must not be assigned earlier.
            InitializeComponent();
        }

        /// <summary>
        /// Returns or sets the dropmenu state.
        /// </summary>
        public MenuState State
        {
            get => (MenuState)GetValue(MenuStateProperty);

            set => SetValue(MenuStateProperty, value);
        }

        /// <summary>
        /// Returns or sets whether the dropmenu is visible or not.
        /// </summary>
        public bool IsShown { get; set; }

        /// <summary>
        /// Returns or sets the selected language.
        /// </summary>
        public Language ChosenLanguage
        {
            get => (Language)GetValue(ChosenLanguageProperty);

            // Label texts come from the current resource culture rather than from value, so the
            // culture has to be switched before this setter runs or the old language stays on
            // screen.
            set
            {
                SetValue(ChosenLanguageProperty, value);

                BtnOrderManagement.Content = Properties.Resources.OrderManagement;
                BtnUpdate.Content = Properties.Resources.Update;
                BtnRemoteMaintenance.Content = Properties.Resources.RemoteMaintenance;
                BtnOptions.Content = Properties.Resources.Options;
            }
        }

        /// <summary>
        /// Returns or sets the selected theme.
        /// </summary>
        public Skin Theme
        {
            get => (Skin)GetValue(ThemeProperty);

            set
            {
                // Only Dark and Bright are handled; any other Skin value throws after the
                // dependency property has already been stored.
                SetValue(ThemeProperty, value);

                switch (value)
                {
                    case Skin.Dark:
                        TextForeground = new SolidColorBrush(LauncherColorsDark.TextColor);
                        TitleBarBackground = new SolidColorBrush(LauncherColorsDark.TitleBarBackground);
                        HoverBackground = new SolidColorBrush(LauncherColorsDark.TitleBarHoverBackground);
                        HoverForeground = new SolidColorBrush(LauncherColorsDark.TitleBarHoverForeground);
                        YellowBorder = new SolidColorBrush(LauncherColorsDark.YellowBorder);
                        break;

                    case Skin.Bright:
                        TextForeground = new SolidColorBrush(LauncherColorsBright.TextColor);
                        TitleBarBackground = new SolidColorBrush(LauncherColorsBright.TitleBarBackground);
                        HoverBackground = new SolidColorBrush(LauncherColorsBright.TitleBarHoverBackground);
                        HoverForeground = new SolidColorBrush(LauncherColorsBright.TitleBarHoverForeground);
                        YellowBorder = new SolidColorBrush(LauncherColorsBright.YellowBorder);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(value), value, null);
                }
            }
        }

        /// <summary>
        /// Returns or sets the titlebar background color.
        /// </summary>
        public Brush TitleBarBackground
        {
            get => (Brush)GetValue(TitleBarBackgroundProperty);

            set
            {
                // The XAML styles read these brushes through DynamicResource, so the resource
                // entry must be replaced as well; setting only the dependency property leaves the
                // menu's colours unchanged.
                SetValue(TitleBarBackgroundProperty, value);

                // Replacing resource with dynamic brush color
                Resources["TitleBarBackground"] = value;
            }
        }

        /// <summary>
        /// Returns or sets the dropmenu letter color.
        /// </summary>
        public Brush TextForeground
        {
            get => (Brush)GetValue(TextForegroundProperty);

            set
            {
                SetValue(TextForegroundProperty, value);

                // Replacing resource with dynamic brush color
                Resources["TextForeground"] = value;
            }
        }

        /// <summary>
        /// Returns or sets the mouse-over background color of the titlebar.
        /// </summary>
        public Brush HoverBackground
        {
            get => (Brush)GetValue(HoverBackgroundProperty);

            set
            {
                SetValue(HoverBackgroundProperty, value);

                // Replacing resource with dynamic brush color
                Resources["HoverBackground"] = value;
            }
        }

        /// <summary>
        /// Returns or sets the mouse-over letter color of the dropmenu.
        /// </summary>
        public Brush HoverForeground
        {
            get => (Brush)GetValue(HoverForegroundProperty);

            set
            {
                SetValue(HoverForegroundProperty, value);

                // Replacing resource with dynamic brush color
                Resources["HoverForeground"] = value;
            }
        }

        /// <summary>
        /// Returns or sets the border color of the titlebar background.
        /// </summary>
        public Brush YellowBorder
        {
            get => (Brush)GetValue(YellowBorderProperty);

            set
            {
                SetValue(YellowBorderProperty, value);

                // Replacing resource with dynamic brush color
                Resources["YellowBorder"] = value;
            }
        }

        /// <summary>
        /// Returns or sets height of the dropmenu.
        /// </summary>
        public double MenuHeight
        {
            get => (double)GetValue(MenuHeightProperty);

            set => SetValue(MenuHeightProperty, value);
        }

        /// <summary>
        /// Returns or sets the file path of the remote maintenance application.
        /// </summary>
        public string PathRemoteMaintenance { get; set; }

        /// <summary>
        /// Returns or sets the file path of the order management application.
        /// </summary>
        public string PathOrderManagement { get; set; }

        /// <summary>
        /// Returns or sets the file path of the update.
        /// </summary>
        public string PathUpdate { get; set; }

        /// <summary>
        /// Toggles the dropmenus state (opens: closes or closes: opens).
        /// </summary>
        /// <param name="titlebar">The titlebar, references the titlebar button to set icon margin accordingly. </param>
        public void Toggle(TitleBar titlebar)
        {
            // Get the Launcher as MainWindow.
            Launcher launcher = (Launcher)Application.Current.MainWindow;

            // if True - hide menu & shadow border, else show menu & shadow border
            if (IsShown)
            {
                // The two margins move the titlebar icon by four pixels, 6 to 2 at the bottom and
                // 4 to 8 at the top, so it sits lower while the menu is open.
                Hide();
                titlebar.MenuButtonImage.Margin = new Thickness(4, 4, 4, 6);
                launcher.HideShadowBorder();
            }
            else
            {
                Show();
                titlebar.MenuButtonImage.Margin = new Thickness(4, 8, 4, 2);
                launcher.ShowShadowBorder();
            }
        }

        /// <summary>
        /// Opens the dropmenu with animation in duration of 100ms.
        /// </summary>
        public void Show()
        {
            // make it visible
            DoubleAnimation anim = new DoubleAnimation
            {
                From = -MenuHeight * 0.85,
                To = 0,
                Duration = TimeSpan.FromMilliseconds(100)
            };

            // RenderTransform must already be the TranslateTransform created in OnApplyTemplate;
            // before that it is not a TranslateTransform and this call fails.
            RenderTransform.BeginAnimation(TranslateTransform.YProperty, anim);

            // IsShown flips at once, not when the 100 ms animation ends, so a quick second Toggle
            // reverses the motion mid-way.
            IsShown = true;
        }

        /// <summary>
        /// Closes the dropmenu with animation in duration of 100ms.
        /// </summary>
        public void Hide()
        {
            // No From is given, so the slide starts at the current offset and a half-finished
            // opening closes smoothly.
            DoubleAnimation anim = new DoubleAnimation
            {
                To = -MenuHeight,
                Duration = TimeSpan.FromMilliseconds(100)
            };

            RenderTransform.BeginAnimation(TranslateTransform.YProperty, anim);

            IsShown = false;
        }

        #region overridden Properties

        /// <summary>
        /// When the app is launched, this method sets specific properties like Height or Theme.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // ZIndex 10 keeps the menu above sibling content while it slides down over it.
            Panel.SetZIndex(this, 10);
            // Starts fully above its row so the menu is hidden at first; with MenuHeight 0 it
            // would sit visible at offset 0.
            RenderTransform = new TranslateTransform(0, -MenuHeight);
            (FindName("MenuRow") as RowDefinition).Height = new GridLength(MenuHeight, GridUnitType.Pixel);

            // Reassigning the properties to themselves runs their setters after the template
            // exists, which pushes the theme brushes into Resources; Theme throws if it was never
            // set to Dark or Bright.
            State = State;
            Theme = Theme;
        }
        #endregion

        #region EventHandler

        /// <summary>
        /// Opens the order management when clicked in the dropmenu.
        /// </summary>
        private void BtnOrderManagement_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a null path shows this message; an empty, invalid or unstartable path shows
            // why Process.Start failed.
            if (PathOrderManagement != null)
            {
                try
                {
                    // Starting the application
                    using (Process p = new Process())
                    {
                        // Disposing the Process object only releases the handle; the started
                        // application keeps running.
                        p.StartInfo.FileName = PathOrderManagement;
                        // Start the application
                        p.Start();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                MessageBox.Show(Properties.Resources.noOrderManagement);
            }

            // HideShadowBorder runs here and then again inside Toggle, because the menu is open
            // when clicked.
            Launcher launcher = (Launcher)Application.Current.MainWindow;
            launcher.HideShadowBorder();
            Toggle(launcher.TitleBar);
        }

        /// <summary>
        /// Opens the remote maintenance when clicked in the dropmenu.
        /// </summary>
        private void BtnRemoteMaintenance_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Same null check as order management, but this error text is fixed German and ignores
            // ChosenLanguage.
            if (PathRemoteMaintenance != null)
            {
                try
                {
                    // Starting the application
                    using (Process p = new Process())
                    {
                        p.StartInfo.FileName = PathRemoteMaintenance;
                        // Start the application
                        p.Start();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                MessageBox.Show("Fehler: Pfade nicht gesetzt!");
            }

            // Get the Launcher as MainWindow.
            Launcher launcher = (Launcher)Application.Current.MainWindow;
            launcher.HideShadowBorder();
            Toggle(launcher.TitleBar);
        }

        /// <summary>
        /// Opens the update application when clicked in the dropmenu.
        /// </summary>
        private void BtnUpdate_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A missing folder, a missing StatikUpdate.exe or a failed start shows why.
            if (PathUpdate != null)
            {
                // Saving the current path of the launcher
                string currentDir = Directory.GetCurrentDirectory();
                try
                {
                    // Saving update path
                    string updateDir = Path.GetDirectoryName(PathUpdate);
                    // The working directory is switched so the updater starts inside its own
                    // folder; it is restored afterwards, also when an exception occurs.
                    Directory.SetCurrentDirectory(updateDir);

                    // Starting the application
                    using (Process p = new Process())
                    {
                        p.StartInfo.FileName = PathUpdate;
                        // Start the application
                        p.Start();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    // Setting current path of the launcher
                    Directory.SetCurrentDirectory(currentDir);
                }
            }
            else
            {
                MessageBox.Show(Properties.Resources.noUpdate);
            }

            Launcher launcher = (Launcher)Application.Current.MainWindow;
            launcher.HideShadowBorder();
            Toggle(launcher.TitleBar);
        }

        /// <summary>
        /// Opens the options when clicked in the dropmenu.
        /// </summary>
        private void BtnOptions_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Closes the drop menu and then opens the side menu, so the options panel opens in its
            // place.
            Launcher launcher = (Launcher)Application.Current.MainWindow;
            State = State == MenuState.Visible ? MenuState.Hidden : MenuState.Visible;

            Toggle(launcher.TitleBar);
            launcher.SideMenu.Toggle();
        }
        #endregion
    }
}
