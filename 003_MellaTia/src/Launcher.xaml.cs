/*
 * Builds the launcher's frameless WPF window, which serves as its own DataContext and raises
 * PropertyChanged for the grid size and the canvas offsets. The constructor lets AppManager read
 * the configuration and fill the canvases, then restores the window's size and position from
 * LauncherConfig when a width was saved. The Skin, ChosenLanguage and IconSize setters pass their
 * value on to the title bar, the menus, the splitter and every app button. Language texts are
 * applied only once the window has loaded. ResizeLauncher derives the canvas sizes from the
 * buttons' anchor points, and SaveConfig writes everything back when the side menu changes
 * preferences and on close.
 */
using MellaTia.Config;
using MellaTia.Models;
using MellaTia.Models.Enums;
using MellaTia.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Language = MellaTia.Models.Enums.Language;

namespace MellaTia
{
    /// <summary>
    /// The launcher's main window: the installed programs on AppCanvas, the others on NICanvas
    /// below the Splitter, the title bar with its drop menu, and the side menu. Its settings come
    /// from Config.cfg through AppManager and go back there on close.
    /// </summary>
    public partial class Launcher : Window, INotifyPropertyChanged
    {
        /// <summary>Narrower than this, the title bar shows the compact drop menu.</summary>
        private const double CompactMenuWidth = 640;

        private Skin skin;
        private Language chosenLanguage;
        private IconSize iconSize = IconSize.Medium;
        /// <summary>
        /// Starts at Medium's grid size of 120, to match the default iconSize.
        /// </summary>
        private double gridSize = GridSizeOf(IconSize.Medium);
        private double canvasXTranslate;
        private double niCanvasXTranslate;
        private bool areAllAppsInstalled;

        public event PropertyChangedEventHandler PropertyChanged;

        public Launcher()
        {
            InitializeComponent();
            // Bindings resolve against the window's own properties, which is why GridSize and the
            // two offsets raise PropertyChanged.
            DataContext = this;
            Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // Reads Config.cfg, or ApplicationInfo.json on a first start, and fills both canvases.
            AppManager = new AppManager(this);

            LauncherConfig config = AppManager.LauncherConfig;
            // Takes the values that ChosenLanguage and Skin hold at this point.
            WindowPrefs = new WindowPreferences
            {
                Language = ChosenLanguage,
                Theme = Skin
            };
            // A width of 0 means no window was saved, and the window keeps its XAML size;
            // otherwise the saved values are copied in before Load, SizeToFit and MoveIntoView
            // run.
            if (config.WindowWidth > 0)
            {
                WindowPrefs.Top = config.WindowTop;
                WindowPrefs.Left = config.WindowLeft;
                WindowPrefs.Height = config.WindowHeight;
                WindowPrefs.Width = config.WindowWidth;
                WindowPrefs.CanvasXTranslate = config.CanvasXTranslate;
                WindowPrefs.NICanvasXTranslate = config.NICanvasXTranslate;
                WindowPrefs.State = config.State;
                WindowPrefs.Load();
                WindowPrefs.SizeToFit();
                WindowPrefs.MoveIntoView();
            }
            SideMenu.BtnWinOpen.ChkBxMenuButton.IsChecked = config.ChkRun;
            // The hide option is checked when the second canvas is not shown.
            SideMenu.BtnHide.ChkBxMenuButton.IsChecked = !IsNICanvasShown;
            // The splitter's arrow turns to 90 degrees when the second canvas is shown and back to
            // 0 when it is hidden, as in ToggleNICanvas and HideNICanvas.
            Splitter.rotateTransform.Angle = IsNICanvasShown ? 90 : 0;
        }

        public AppManager AppManager { get; private set; }

        public WindowPreferences WindowPrefs { get; private set; }

        public List<AppButton> AppList { get; set; }

        public string Version { get; private set; }

        public UpdateInfo UpdateInfo { get; set; }

        public InfoWnd InfoWnd { get; set; }

        public NILinkViewer LinkViewer { get; set; }

        public bool IsNICanvasShown { get; set; }

        public bool IsShadowShown { get; private set; }

        public bool IsRegistryFound { get; set; }

        public bool AreAllAppsInstalled
        {
            get => areAllAppsInstalled;
            set
            {
                // With every program installed there is nothing to hide: no splitter, and the hide
                // option stays checked and disabled.
                areAllAppsInstalled = value;
                // The side menu's hide button and the splitter both follow this flag.
                SideMenu.BtnHide.AreAllAppsInstalled = value;
                Splitter.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public double GridSize
        {
            get => gridSize;
            // Every one of these setters raises PropertyChanged, so bound elements follow the new
            // value.
            set { gridSize = value; OnPropertyChanged(nameof(GridSize)); }
        }

        public double CanvasXTranslate
        {
            get => canvasXTranslate;
            set { canvasXTranslate = value; OnPropertyChanged(nameof(CanvasXTranslate)); }
        }

        public double NICanvasXTranslate
        {
            get => niCanvasXTranslate;
            set { niCanvasXTranslate = value; OnPropertyChanged(nameof(NICanvasXTranslate)); }
        }

        /// <summary>
        /// Switches the culture of Properties.Resources; every control reads its texts again once
        /// the window is loaded.
        /// </summary>
        public Language ChosenLanguage
        {
            get => chosenLanguage;
            set
            {
                chosenLanguage = value;
                // Deutsch maps to de-DE, and every other language to en-GB.
                CultureInfo culture = new CultureInfo(value == Models.Enums.Language.Deutsch ? "de-DE" : "en-GB");
                // Setting both the thread's UI culture and Resources.Culture makes resource
                // lookups return the new language.
                Thread.CurrentThread.CurrentUICulture = culture;
                Properties.Resources.Culture = culture;
                // Before the window has loaded, Launcher_Loaded applies the texts instead.
                if (IsLoaded)
                    ApplyLanguage();
            }
        }

        public Skin Skin
        {
            get => skin;
            set
            {
                // Stored first, then the skin is applied to the whole application, then to this
                // window's brushes, then to each control.
                skin = value;
                ((App)Application.Current).ChangeSkin(value);
                bool dark = value == Skin.Dark;
                Resources["CanvasBackground"] = new SolidColorBrush(dark ? LauncherColorsDark.CanvasBack : LauncherColorsBright.CanvasBack);
                Resources["Shadow"] = new SolidColorBrush(dark ? LauncherColorsDark.Shadow : LauncherColorsBright.Shadow);
                TitleBar.ChosenTheme = value;
                // The skin name is used as is for the folder and in lower case for the file; for
                // Skin.Dark this gives /Icons/Dark/Main/top_menu_dark.png.
                TitleBar.MenuButtonImage.Source = new BitmapImage(new Uri(string.Format("/Icons/{0}/Main/top_menu_{1}.png", value, value.ToString().ToLower()), UriKind.Relative));
                TitleDropMenu.Theme = value;
                SideMenu.Skin = value;
                foreach (MenuButton button in MenuButtons)
                    button.Skin = value;
                foreach (MenuButtonWithSub button in MenuButtonsWithSub)
                    button.Skin = value;
                Splitter.SplitterBorderBrush = new SolidColorBrush(dark ? LauncherColorsDark.TextColor : LauncherColorsBright.TextColor);
                Splitter.TxtBxMoreApps.Foreground = Splitter.SplitterBorderBrush;
                // AppList can still be null before the buttons exist, and ?. then skips this step.
                AppList?.ForEach(app => app.Skin = value);
            }
        }

        /// <summary>
        /// GridSize follows the icon size, and the buttons keep their places on the new grid.
        /// </summary>
        public IconSize IconSize
        {
            get => iconSize;
            set
            {
                iconSize = value;
                // The old grid size is kept so the positions can be scaled to the new one.
                double oldGridSize = GridSize;
                GridSize = GridSizeOf(value);
                AppList?.ForEach(app =>
                {
                    // Example: going from Medium (120) to Large (180) moves anchor (240,120) to
                    // (360,180), which is the same grid cell.
                    app.AnchorPoint = new Point(app.AnchorPoint.X / oldGridSize * GridSize, app.AnchorPoint.Y / oldGridSize * GridSize);
                    Canvas.SetLeft(app, app.AnchorPoint.X);
                    Canvas.SetTop(app, app.AnchorPoint.Y);
                    app.IconSize = value;
                });
            }
        }

        /// <summary>
        /// A new array on each read, holding the side menu's three plain buttons; the next line
        /// holds its four buttons with submenus.
        /// </summary>
        private IEnumerable<MenuButton> MenuButtons => new[] { SideMenu.BtnWinOpen, SideMenu.BtnHide, SideMenu.BtnAutoUpdate };

        private IEnumerable<MenuButtonWithSub> MenuButtonsWithSub => new[] { SideMenu.BtnLanguage, SideMenu.BtnTheme, SideMenu.BtnIconSize, SideMenu.BtnResetOrder };

        /// <summary>
        /// Medium and any other unlisted value give 120.
        /// </summary>
        private static double GridSizeOf(IconSize size)
        {
            switch (size)
            {
                case IconSize.Small: return 90;
                case IconSize.Large: return 180;
                case IconSize.Large4K: return 240;
                default: return 120;
            }
        }

        /// <summary>
        /// Sizes both canvases to their buttons, the NICanvas area to its shown state, and the
        /// window's height to all of it.
        /// </summary>
        public void ResizeLauncher()
        {
            if (AppList == null)
                return;

            // The largest coordinate among the canvas's buttons plus one grid cell. With GridSize
            // 120 and X anchors 0, 120 and 240 this gives 360; an empty canvas gives -120 + 120 =
            // 0.
            double Extent(Canvas canvas, Func<Point, double> axis) =>
                AppList.Where(app => app.Parent == canvas).Select(app => axis(app.AnchorPoint)).DefaultIfEmpty(-GridSize).Max() + GridSize;

            AppCanvas.Width = Extent(AppCanvas, point => point.X);
            AppCanvas.Height = Extent(AppCanvas, point => point.Y);
            NICanvas.Width = Extent(NICanvas, point => point.X);
            NICanvas.Height = Extent(NICanvas, point => point.Y);
            // The hidden area takes no height, but NICanvas keeps its size for when it is shown
            // again.
            NICanvasBorder.Height = IsNICanvasShown ? NICanvas.Height : 0;

            // The window's height is recalculated only in the Normal state, so a maximized window
            // keeps its size.
            if (WindowState == WindowState.Normal)
            {
                // The splitter and its margins count only while it is visible, and it is collapsed
                // when every program is installed.
                double splitterHeight = Splitter.Visibility == Visibility.Visible ? Splitter.Height + Splitter.Margin.Top + Splitter.Margin.Bottom : 0;
                Height = TitleBar.Height + AppCanvas.Height + splitterHeight + NICanvasBorder.Height;
            }
        }

        public void ToggleNICanvas()
        {
            // Unlike HideNICanvas, this does not update the side menu's hide option.
            IsNICanvasShown = !IsNICanvasShown;
            NICanvasBorder.Height = IsNICanvasShown ? NICanvas.Height : 0;
            Splitter.rotateTransform.Angle = IsNICanvasShown ? 90 : 0;
        }

        public void HideNICanvas()
        {
            IsNICanvasShown = false;
            NICanvasBorder.Height = 0;
            Splitter.rotateTransform.Angle = 0;
        }

        public void ShowShadowBorder()
        {
            ShadowBorder.Visibility = Visibility.Visible;
            // IsShadowShown follows the border, so other code can check it without looking at
            // Visibility.
            IsShadowShown = true;
        }

        public void HideShadowBorder()
        {
            ShadowBorder.Visibility = Visibility.Collapsed;
            IsShadowShown = false;
        }

        /// <summary>
        /// Called when the side menu has changed WindowPrefs' language or theme: saves them.
        /// </summary>
        public void OnWindowPrefsChanged()
        {
            SaveConfig();
        }

        /// <summary>
        /// Writes the arrangement (each button's AnchorPoint into its S2KAppData), the window, the
        /// language, skin, icon size and options to Config.cfg.
        /// </summary>
        private void SaveConfig()
        {
            LauncherConfig config = AppManager.LauncherConfig;
            foreach (AppButton app in AppList)
            {
                // Buttons are matched to entries by Identifier, and a button without a matching
                // entry saves no position.
                S2KAppData appData = config.S2KAppData.FirstOrDefault(data => data.Identifier == app.Identifier);
                if (appData != null)
                    appData.AnchorPoint = app.AnchorPoint;
            }

            // Save runs before its values are copied into the config.
            WindowPrefs.Save();
            config.WindowTop = WindowPrefs.Top;
            config.WindowLeft = WindowPrefs.Left;
            config.WindowHeight = WindowPrefs.Height;
            config.WindowWidth = WindowPrefs.Width;
            config.State = WindowPrefs.State;
            config.CanvasXTranslate = WindowPrefs.CanvasXTranslate;
            config.NICanvasXTranslate = WindowPrefs.NICanvasXTranslate;
            config.Language = WindowPrefs.Language;
            config.Skin = WindowPrefs.Theme;
            config.IconSize = IconSize;
            config.GridSize = GridSize;
            config.ChkAutoUpdate = AppManager.CheckForUpdates;
            config.AppInstalledCount = AppManager.AppsInstalledCount;
            config.AreUninstalledAppsShown = IsNICanvasShown;
            config.NICanvasHeight = NICanvas.Height;
            // Everything above is written at once to the file at AppManager.CfgPath.
            ConfigSerializer.Save(AppManager.CfgPath, config);
        }

        /// <summary>
        /// The menu buttons with a popup can only read their texts once they are in the window.
        /// </summary>
        private void ApplyLanguage()
        {
            TitleBar.ChosenLanguage = ChosenLanguage;
            TitleDropMenu.ChosenLanguage = ChosenLanguage;
            SideMenu.ChosenLanguage = ChosenLanguage;
            foreach (MenuButton button in MenuButtons)
                button.ChosenLanguage = ChosenLanguage;
            foreach (MenuButtonWithSub button in MenuButtonsWithSub)
                button.ChosenLanguage = ChosenLanguage;
            // The splitter's text is read directly from the resources in the culture that
            // ChosenLanguage set.
            Splitter.TxtBxMoreApps.Text = Properties.Resources.MoreApps;
            AppList?.ForEach(app => app.ChosenLanguage = ChosenLanguage);
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private void Launcher_Loaded(object sender, RoutedEventArgs e)
        {
            // The first language pass, since the ChosenLanguage setter skips it until the window
            // has loaded.
            ApplyLanguage();
            TitleBar.State = WindowState;

            // Checks for updates only when that option is on, and only after the window has
            // loaded.
            if (AppManager.CheckForUpdates)
                AppManager.CheckUpdate();
        }

        private void Launcher_Closing(object sender, CancelEventArgs e)
        {
            // Saves on every close, and never cancels the close.
            SaveConfig();
        }

        private void Launcher_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Below 640 pixels of width, the title bar switches to the compact drop menu.
            TitleBar.MenuPanelState = ActualWidth < CompactMenuWidth ? MenuState.Hidden : MenuState.Visible;
        }

        private void Launcher_StateChanged(object sender, EventArgs e)
        {
            TitleBar.State = WindowState;
        }

        /// <summary>
        /// The window has no frame: it is moved by the title bar's free space.
        /// </summary>
        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a press on the title bar's Grid itself starts a drag, not a press on a control
            // inside it.
            if (e.OriginalSource is Grid)
                DragMove();
        }
    }
}
