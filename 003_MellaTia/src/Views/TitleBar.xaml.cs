/*
 * Code-behind for the launcher's title bar: it holds colours, language, theme, window state and
 * menu visibility as dependency properties, starts external programs, and sends minimize,
 * maximize, close and menu commands to the main window. Setting ChosenTheme assigns the four
 * brushes through their setters, which copy each brush into the control's resources, and then
 * re-assigns State so the caption-button icons are reloaded for that theme. Most setters do work
 * beyond SetValue, and values applied by bindings or styles go straight to SetValue and skip it.
 * The mouse handlers cast Application.Current.MainWindow to Launcher, so that window type must be
 * the main window.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MellaTia.Models.Enums;
using MellaTia.Models;

namespace MellaTia.Views
{
    public partial class TitleBar
    {
        /// <summary>
        /// Registered without metadata, so each property starts at its type's default value: null
        /// for the brushes, and the zero value for the enums and WindowState.
        /// </summary>
        public static DependencyProperty TitleBarBackgroundProperty = DependencyProperty.Register("TitleBarBackground", typeof(Brush), typeof(TitleBar));
        public static DependencyProperty TextForegroundProperty = DependencyProperty.Register("TextForeground", typeof(Brush), typeof(TitleBar));
        public static DependencyProperty HoverBackgroundProperty = DependencyProperty.Register("HoverBackground", typeof(Brush), typeof(TitleBar));
        public static DependencyProperty HoverForegroundProperty = DependencyProperty.Register("HoverForeground", typeof(Brush), typeof(TitleBar));
        public static DependencyProperty ChosenLanguageProperty = DependencyProperty.Register("ChosenLanguage", typeof(Language), typeof(TitleBar));
        /// <summary>
        /// Registered under the name ChosenTheme to match its wrapper property, although the field
        /// is named ThemeProperty.
        /// </summary>
        public static DependencyProperty ThemeProperty = DependencyProperty.Register("ChosenTheme", typeof(Skin), typeof(TitleBar));
        public static DependencyProperty StateProperty = DependencyProperty.Register("State", typeof(WindowState), typeof(TitleBar));
        /// <summary>
        /// The only property with a change callback, so its effect also applies when the value
        /// arrives through a binding.
        /// </summary>
        public static DependencyProperty MenuPanelStateProperty = DependencyProperty.Register("MenuPanelState", typeof(MenuState), typeof(TitleBar), new PropertyMetadata(OnMenuPanelStateChanged));

        /// <summary>
        /// Written and read only inside BtnMax_MouseUp, where it is refreshed from the window
        /// before each use.
        /// </summary>
        private bool isMaximized;
        

        public TitleBar()
        {
            InitializeComponent();
            // A Z index of 11 draws the title bar above sibling panel children with lower indices,
            // such as overlapping content.
            Panel.SetZIndex(this, 11);
        }

        public string PathRemoteMaintenance
        {
            get;
            set;
        }

        public string PathOrderManagement
        {
            get;
            set;
        }

        public string PathUpdate
        {
            get;
            set;
        }

        /// <summary>
        /// WPF calls this only when the value actually changes, so the visibilities at startup come
        /// from the markup until the first change. MenuPanel and MenuButton are always swapped
        /// together, so exactly one of them is shown.
        /// </summary>
        private static void OnMenuPanelStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TitleBar titlebar = (TitleBar) d;

            switch (titlebar.MenuPanelState)
            {
                case MenuState.Hidden:
                    titlebar.MenuPanel.Visibility = Visibility.Collapsed;
                    titlebar.MenuButton.Visibility = Visibility.Visible;
                    break;
                case MenuState.Visible:
                    titlebar.MenuPanel.Visibility = Visibility.Visible;
                    titlebar.MenuButton.Visibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Background brush of TitleBar
        /// </summary>
        public Brush TitleBarBackground
        {
            get { return (Brush)GetValue(TitleBarBackgroundProperty); }
            set
            {
                SetValue(TitleBarBackgroundProperty, value);
                // Copies the brush into the control's own resource dictionary under the same key,
                // so resource lookups inside the title bar pick up the new colour.
                Resources["TitleBarBackground"] = value;
            }
        }

        /// <summary>
        /// Foreground brush of Header Text
        /// </summary>
        public Brush TextForeground
        {
            get { return (Brush)GetValue(TextForegroundProperty); }
            set
            {
                SetValue(TextForegroundProperty, value);
                Resources["TextForeground"] = value;
            }
        }

        /// <summary>
        /// Brush of the Hover Button Background
        /// </summary>
        public Brush HoverBackground
        {
            get { return (Brush)GetValue(HoverBackgroundProperty); }
            set
            {
                SetValue(HoverBackgroundProperty, value);
                Resources["HoverBackground"] = value;
            }
        }

        /// <summary>
        /// Brush of Foreground of the Hover Button
        /// </summary>
        public Brush HoverForeground
        {
            get { return (Brush)GetValue(HoverForegroundProperty); }
            set
            {
                SetValue(HoverForegroundProperty, value);
                Resources["HoverForeground"] = value;
            }
        }
        
        /// <summary>
        /// Dependency property of choosen language to update the menu button texts
        /// </summary>
        public Language ChosenLanguage
        {
            get { return (Language)GetValue(ChosenLanguageProperty); }
            set
            {
                // The Language value itself is not read here: the texts come from
                // Properties.Resources as it resolves at this moment, so the UI culture must
                // already be switched before this setter runs.
                SetValue(ChosenLanguageProperty, value);
                BtnOrderManagement.Content = Properties.Resources.OrderManagement;
                BtnUpdate.Content = Properties.Resources.Update;
                BtnRemoteMaintenance.Content = Properties.Resources.RemoteMaintenance;
                BtnOptions.Content = Properties.Resources.Options;
            }
        }

        /// <summary>
        /// Dependeny property of choosen theme to change background color
        /// </summary>
        public Skin ChosenTheme
        {
            get { return (Skin)GetValue(ThemeProperty); }
            set
            {
                SetValue(ThemeProperty, value);

                // Each known skin sets all four brushes through their setters so the resource
                // copies update too. Any other value throws ArgumentOutOfRangeException after
                // SetValue has already stored it.
                switch (value)
                {
                    case Skin.Dark:
                        TextForeground = new SolidColorBrush(LauncherColorsDark.TextColor);
                        TitleBarBackground = new SolidColorBrush(LauncherColorsDark.TitleBarBackground);
                        HoverBackground = new SolidColorBrush(LauncherColorsDark.TitleBarHoverBackground);
                        HoverForeground = new SolidColorBrush(LauncherColorsDark.TitleBarHoverForeground);
                        break;
                    case Skin.Bright:
                        TextForeground = new SolidColorBrush(LauncherColorsBright.TextColor);
                        TitleBarBackground = new SolidColorBrush(LauncherColorsBright.TitleBarBackground);
                        HoverBackground = new SolidColorBrush(LauncherColorsBright.TitleBarHoverBackground);
                        HoverForeground = new SolidColorBrush(LauncherColorsBright.TitleBarHoverForeground);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(value), value, null);
                }

                // Assigning State to itself reruns the State setter so the caption icons match the
                // new theme; SetValue with an unchanged value raises no change, but the setter's
                // icon logic still runs.
                State = State;
            }
        }

        /// <summary>
        /// Dependency property woh know if the Windows is maximized or normal
        /// </summary>
        public WindowState State
        {
            get { return (WindowState)GetValue(StateProperty); }
            set
            {
                SetValue(StateProperty, value);

                // The three normal icons are loaded first; a maximized window then overwrites only
                // the maximize icon. For example, Bright and Maximized give the bright minimize
                // and close icons plus the bright double-square icon. An unknown theme leaves all
                // icons as they were.
                switch (ChosenTheme)
                {
                    case Skin.Dark:
                        BtnMinImg.Source = new BitmapImage(new Uri("/Icons/Dark/Main/top_strich_dark.png", UriKind.Relative));
                        BtnMaxImg.Source = new BitmapImage(new Uri("/Icons/Dark/Main/top_quadrat_dark.png", UriKind.Relative));
                        BtnCloseImg.Source = new BitmapImage(new Uri("/Icons/Dark/Main/top_kreuz_dark.png", UriKind.Relative));
                        break;
                    case Skin.Bright:
                        BtnMinImg.Source =  new BitmapImage(new Uri("/Icons/Bright/Main/top_strich_bright.png", UriKind.Relative));
                        BtnMaxImg.Source = new BitmapImage(new Uri("/Icons/Bright/Main/top_quadrat_bright.png", UriKind.Relative));
                        BtnCloseImg.Source = new BitmapImage(new Uri("/Icons/Bright/Main/top_kreuz_bright.png", UriKind.Relative));
                        break;
                    default:
                        break;
                }

                // The double square shows that the maximize button will restore the window,
                // matching what BtnMax_MouseUp does when the window is maximized.
                if (value == WindowState.Maximized)
                {
                    switch (ChosenTheme)
                    {
                        case Skin.Dark:
                            BtnMaxImg.Source = new BitmapImage(new Uri("/Icons/Dark/Main/top_doppel-quadrat_dark.png", UriKind.Relative));
                            break;
                        case Skin.Bright:
                            BtnMaxImg.Source = new BitmapImage(new Uri("/Icons/Bright/Main/top_doppel-quadrat_bright.png", UriKind.Relative));
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Dependeny property if the Title Bar Menu is shown or not
        /// </summary>
        public MenuState MenuPanelState
        {
            get { return (MenuState)GetValue(MenuPanelStateProperty); }
            set
            {
                SetValue(MenuPanelStateProperty, value);
            }
        }

        /// <summary>
        /// An empty path makes Process.Start throw, and the catch below shows that message; only
        /// null shows the localized not-configured text.
        /// </summary>
        private void BtnOrderManagement_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (PathOrderManagement != null)
            {
                // Disposing the Process object only releases the handle; the started program keeps
                // running.
                // A program that is missing or cannot be started shows why instead of ending the
                // launcher.
                try
                {
                    using (var proc = new Process())
                    {
                        proc.StartInfo.FileName = PathOrderManagement;
                        proc.Start();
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
        }

        /// <summary>
        /// Same launch pattern as order management, but a null path shows a fixed message text
        /// instead of a localized resource.
        /// </summary>
        private void BtnRemoteMaintenance_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (PathRemoteMaintenance != null)
            {
                try
                {
                    using (var proc = new Process())
                    {
                        proc.StartInfo.FileName = PathRemoteMaintenance;
                        proc.Start();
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
        }

        private void BtnUpdate_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A null path shows a message; an empty, invalid or unstartable path shows why.
            if (PathUpdate != null)
            {
                // The current directory is switched to the updater's folder before starting
                // it, then restored to the value saved here, also when the start fails.
                string currentDir = Directory.GetCurrentDirectory();
                try
                {
                    string parentDir = Directory.GetParent(PathUpdate).FullName;

                    // A process started without an explicit WorkingDirectory inherits the current
                    // directory, so this makes the updater run from its own folder.
                    Directory.SetCurrentDirectory(parentDir);
                    using (var proc = new Process())
                    {
                        proc.StartInfo.FileName = PathUpdate;
                        proc.Start();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    Directory.SetCurrentDirectory(currentDir);
                }
            }
            else
            {
                MessageBox.Show(Properties.Resources.noUpdate);
            }
        }

        /// <summary>
        /// The side menu is toggled first; an open info window is then closed and hit testing is
        /// turned back on for ShadowBorder and SideMenu, so the launcher accepts clicks again.
        /// </summary>
        private void BtnOptions_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Launcher launcher = (Launcher)Application.Current.MainWindow;

            launcher.SideMenu.Toggle();

            if (launcher.InfoWnd != null)
            {
                launcher.InfoWnd.Close();
                launcher.ShadowBorder.IsHitTestVisible = true;
                launcher.SideMenu.IsHitTestVisible = true;
            }
        }

        /// <summary>
        /// Minimizes the main window rather than the title bar's own parent, so it acts on whatever
        /// window is the application's main window.
        /// </summary>
        private void BtnMin_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Launcher launcher = (Launcher)Application.Current.MainWindow;

            launcher.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Reads the live window state instead of the State property, so the toggle stays correct
        /// even when State has not been updated.
        /// </summary>
        private void BtnMax_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Launcher launcher = (Launcher)Application.Current.MainWindow;

            isMaximized = launcher.WindowState == WindowState.Maximized;

            if (isMaximized)
            {
                launcher.WindowState = WindowState.Normal;
            }
            else
            {
                launcher.WindowState = WindowState.Maximized;
            }
        }

        private void BtnClose_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Launcher launcher = (Launcher)Application.Current.MainWindow;

            launcher.Close();
        }

        /// <summary>
        /// Uses the theme's hover brush, which is null until a theme or HoverBackground has been
        /// set.
        /// </summary>
        private void BtnMin_MouseEnter(object sender, MouseEventArgs e)
        {
            BtnMin.Background = HoverBackground;
        }

        private void BtnMax_MouseEnter(object sender, MouseEventArgs e)
        {
            BtnMax.Background = HoverBackground;
        }

        private void BtnClose_MouseEnter(object sender, MouseEventArgs e)
        {
            BtnClose.Background = HoverBackground;
        }

        /// <summary>
        /// Each leave creates a new transparent brush, which clears the hover colour whatever brush
        /// was set on enter.
        /// </summary>
        private void BtnMin_MouseLeave(object sender, MouseEventArgs e)
        {
            BtnMin.Background = new SolidColorBrush(Colors.Transparent);
        }

        private void BtnMax_MouseLeave(object sender, MouseEventArgs e)
        {
            BtnMax.Background = new SolidColorBrush(Colors.Transparent);
        }

        private void BtnClose_MouseLeave(object sender, MouseEventArgs e)
        {
            BtnClose.Background = new SolidColorBrush(Colors.Transparent);
        }
        
        /// <summary>
        /// Same hover handling as the caption buttons, applied to the button that opens the
        /// drop-down menu.
        /// </summary>
        private void MenuButton_MouseEnter(object sender, MouseEventArgs e)
        {
            MenuButton.Background = HoverBackground;
        }

        /// <summary>
        /// An open side menu is closed before the drop-down menu is toggled, so both menus are not
        /// open at the same time. The title bar passes itself to Toggle.
        /// </summary>
        private void MenuButton_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Launcher launcher = (Launcher) Application.Current.MainWindow;

            if (launcher.SideMenu.IsShown)
            {
                launcher.SideMenu.Toggle();
            }

            launcher.TitleDropMenu.Toggle(this);
        }

        /// <summary>
        /// Restores the transparent background set before hovering, matching the caption buttons'
        /// leave handlers.
        /// </summary>
        private void MenuButton_MouseLeave(object sender, MouseEventArgs e)
        {
            MenuButton.Background = new SolidColorBrush(Colors.Transparent);
        }
    }
}
