/*
 * Slide-in options panel for the launcher. It shows or hides itself by animating the X offset of a
 * TranslateTransform. When the skin changes it recolours itself and swaps its icons, and when the
 * language changes it reloads every label text. OnApplyTemplate has to run first: it builds the
 * list of sub-menu buttons, sets the hidden starting offset and the column width, and replays the
 * current State and Skin. Resize and scroll handlers then make each sub-menu popup open upward or
 * downward depending on where its button sits. The Launcher main window is reached through
 * Application.Current.MainWindow for its shadow border and the info window.
 */
using MellaTia.Models;
using MellaTia.Models.Enums;
using MellaTia.Properties;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Language = MellaTia.Models.Enums.Language;

namespace MellaTia.Views
{
    /// <summary>
    /// Logika interakcji dla klasy SideManu.xaml
    /// </summary>
    public partial class SideMenu : UserControl
    {
        /// <summary>
        /// Buttons whose popups need their placement adjusted; filled in OnApplyTemplate and read
        /// by the resize and scroll handlers.
        /// </summary>
        List<MenuButtonWithSub> buttonsWithSub;

        #region Properties
        /// <summary>
        /// Whether the menu is slid in; Show and Hide set it, and Toggle reads it to pick the
        /// direction.
        /// </summary>
        public bool IsShown { get; set; }

        public static DependencyProperty MenuStateProperty = DependencyProperty.Register("State", typeof(MenuState), typeof(SideMenu));
        public MenuState State
        {
            get => (MenuState)GetValue(MenuStateProperty);
            set => SetValue(MenuStateProperty, value);
        }

        public static DependencyProperty LeftBackgroundProperty = DependencyProperty.Register("LeftBackground", typeof(Brush), typeof(SideMenu));
        public Brush LeftBackground
        {
            get => (Brush)GetValue(LeftBackgroundProperty);
            // Each brush setter also writes the brush into Resources under the same key, so
            // resource lookups inside this control pick up the new colour; this happens only when
            // the brush is assigned through the CLR setter.
            set { SetValue(LeftBackgroundProperty, value); Resources["LeftBackground"] = value; }
        }

        public static DependencyProperty RightBackgroundProperty = DependencyProperty.Register("RightBackground", typeof(SolidColorBrush), typeof(SideMenu));
        public SolidColorBrush RightBackground
        {
            get => (SolidColorBrush)GetValue(RightBackgroundProperty);
            set { SetValue(RightBackgroundProperty, value); Resources["RightBackground"] = value; }
        }

        public static readonly DependencyProperty YellowBorderProperty = DependencyProperty.Register("YellowBorder", typeof(Brush), typeof(SideMenu));
        public Brush YellowBorder
        {
            get => (Brush)GetValue(YellowBorderProperty);
            set { SetValue(YellowBorderProperty, value); Resources["YellowBorder"] = value; }
        }

        public static readonly DependencyProperty TextColorProperty = DependencyProperty.Register("TextColor", typeof(Brush), typeof(SideMenu));
        public Brush TextColor
        {
            get => (Brush)GetValue(TextColorProperty);
            set { SetValue(TextColorProperty, value); Resources["TextColor"] = value; }
        }

        public static DependencyProperty ThemeProperty = DependencyProperty.Register("Theme", typeof(Skin), typeof(SideMenu));
        public Skin Skin
        {
            get => (Skin)GetValue(ThemeProperty);
            set
            {
                // Besides storing the value, the setter picks the palette for the four brushes and
                // the icon paths for the close image and the seven menu buttons.
                SetValue(ThemeProperty, value);
                switch (value)
                {
                    case Skin.Dark:
                        RightBackground = new SolidColorBrush(LauncherColorsDark.SideMenuRigthBack);
                        LeftBackground = new SolidColorBrush(LauncherColorsDark.SideMenuLeftBack);
                        TextColor = new SolidColorBrush(LauncherColorsDark.TextColor);
                        YellowBorder = new SolidColorBrush(LauncherColorsDark.YellowBorder);
                        this.BtnCloseSideMenuImg.Source = new BitmapImage(new Uri("/Icons/Dark/SideMenu/Kreispfeil_32_darkmode.png", UriKind.Relative));
                        this.BtnWinOpen.IconPath = "/Icons/Dark/SideMenu/Seitenmenue_Win_dark.png";
                        this.BtnHide.IconPath = "/Icons/Dark/SideMenu/Seitenmenue_Hide_dark.png";
                        this.BtnLanguage.IconPath = "/Icons/Dark/SideMenu/Seitenmenue_Language_dark.png";
                        this.BtnTheme.IconPath = "/Icons/Dark/SideMenu/Seitenmenue_Themes_dark.png";
                        this.BtnIconSize.IconPath = "/Icons/Dark/SideMenu/Seitenmenue_IconSize_dark.png";
                        this.BtnResetOrder.IconPath = "/Icons/Dark/SideMenu/Sort_Dark.png";
                        this.BtnAutoUpdate.IconPath = "/Icons/Dark/SideMenu/Seitenmenue_Update_Dark.png";
                        break;
                    case Skin.Bright:
                        RightBackground = new SolidColorBrush(LauncherColorsBright.SideMenuRigthBack);
                        LeftBackground = new SolidColorBrush(LauncherColorsBright.SideMenuLeftBack);
                        TextColor = new SolidColorBrush(LauncherColorsBright.TextColor);
                        YellowBorder = new SolidColorBrush(LauncherColorsBright.YellowBorder);
                        this.BtnCloseSideMenuImg.Source = new BitmapImage(new Uri("/Icons/Bright/SideMenu/Kreispfeil_32.png", UriKind.Relative));
                        this.BtnWinOpen.IconPath = "/Icons/Bright/SideMenu/Seitenmenue_Win_bright.png";
                        this.BtnHide.IconPath = "/Icons/Bright/SideMenu/Seitenmenue_Hide_bright.png";
                        this.BtnLanguage.IconPath = "/Icons/Bright/SideMenu/Seitenmenue_Language_bright.png";
                        this.BtnTheme.IconPath = "/Icons/Bright/SideMenu/Seitenmenue_Themes_bright.png";
                        this.BtnIconSize.IconPath = "/Icons/Bright/SideMenu/Seitenmenue_IconSize_bright.png";
                        this.BtnResetOrder.IconPath = "/Icons/Bright/SideMenu/Sort_Bright.png";
                        this.BtnAutoUpdate.IconPath = "/Icons/Bright/SideMenu/Seitenmenue_Update_Bright.png";
                        break;
                    default:
                        // Any value other than Dark or Bright throws, and because OnApplyTemplate
                        // reassigns Skin, this can also happen when the template is applied.
                        throw new ArgumentOutOfRangeException(nameof(value), value, null);
                }
            }
        }

        public static DependencyProperty ChosenLanguageProperty = DependencyProperty.Register("ChosenLanguage", typeof(Language), typeof(SideMenu));
        public Language ChosenLanguage
        {
            get => (Language)GetValue(ChosenLanguageProperty);
            set
            {
                SetValue(ChosenLanguageProperty, value);

                // The value is only stored here. Every label is re-read from the resource class,
                // which resolves strings for its current culture, so the culture must already be
                // switched for the texts to change.
                TxtOptions.Text = Properties.Resources.Options;

                TxtWinOpen.Text = Properties.Resources.WinStartup;
                TxtWinOpenLong.Text = Properties.Resources.WinStartupTxt;

                TxtHide.Text = Properties.Resources.HideUnlicensed;
                TxtHideLong.Text = Properties.Resources.HideUnlicensedTxt;

                TxtLanguage.Text = Properties.Resources.Language;
                TxtlanguageLong.Text = Properties.Resources.LanguageTxt;

                TxtTheme.Text = Properties.Resources.Theme;
                TxtThemeLong.Text = Properties.Resources.ThemeTxt;

                TxtIconSize.Text = Properties.Resources.IconSize;
                TxtIconSizeLong.Text = Properties.Resources.IconSizeTxt;

                TxtReset.Text = Properties.Resources.ResetOrder;
                TxtResetLong.Text = Properties.Resources.ResetOrderLongTxt;

                TxtAutoUpdate.Text = Properties.Resources.TxtTitleAutoUpdate;
                TxtAutoUpdateLong.Text = Properties.Resources.TxtSubAutoUpdate;
            }
        }

        /// <summary>
        /// Read in OnApplyTemplate for the column width and the hidden offset, and read again by
        /// each Show and Hide animation.
        /// </summary>
        public static DependencyProperty MenuWidthProperty = DependencyProperty.Register("MenuWidth", typeof(double), typeof(SideMenu));
        public double MenuWidth
        {
            get => (double)GetValue(MenuWidthProperty);
            set => SetValue(MenuWidthProperty, value);
        }
        #endregion Properties

        public SideMenu()
        {
            InitializeComponent();
        }

        public void Toggle()
        {
            // The cast requires the main window to be a Launcher; the launcher's shadow border is
            // shown and hidden together with the menu.
            Launcher main = (Launcher)Application.Current.MainWindow;
            if (IsShown) { Hide(); main.HideShadowBorder(); }
            else { Show(); main.ShowShadowBorder(); }
        }

        public void Show()
        {
            // Starts 85% of the width off to the left rather than the full width, then slides to 0
            // in 100 ms; with a MenuWidth of 300, the X offset runs from -255 to 0.
            var ani = new DoubleAnimation(-MenuWidth * 0.85, 0, TimeSpan.FromMilliseconds(100));
            // BeginAnimation assumes RenderTransform is the TranslateTransform created in
            // OnApplyTemplate.
            RenderTransform.BeginAnimation(TranslateTransform.XProperty, ani);
            IsShown = true;
        }

        public void Hide()
        {
            // Only a target is given, so the animation runs from the current X offset to
            // -MenuWidth, for example from 0 to -300, moving the whole menu width out to the left.
            var ani = new DoubleAnimation(-MenuWidth, TimeSpan.FromMilliseconds(100));
            RenderTransform.BeginAnimation(TranslateTransform.XProperty, ani);
            IsShown = false;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            //Lists
            buttonsWithSub = new List<MenuButtonWithSub> { BtnLanguage, BtnTheme, BtnIconSize, BtnResetOrder };

            // A Z-index near int.MaxValue keeps the menu above its siblings in the parent panel.
            Panel.SetZIndex(this, int.MaxValue - 100);
            // The menu starts hidden, shifted left by its full width, which matches where Hide
            // leaves it while IsShown is still false.
            RenderTransform = new TranslateTransform(-MenuWidth, 0);
            (FindName("MenuColumn") as ColumnDefinition).Width = new GridLength(MenuWidth);

            // Reassigning the current values runs the Skin setter, so brushes and icons match the
            // skin once the named elements exist; the State wrapper has no extra logic.
            State = State;
            Skin = Skin;
        }

        #region EventHandlers
        private void BtnCloseSideMenu_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Toggle();
        }

        private void BtnCloseSideMenu_MouseEnter(object sender, MouseEventArgs e)
        {
            switch (Skin)
            {
                case Skin.Dark:
                    // The hover colour comes from the active skin; MouseLeave resets it to
                    // transparent.
                    BtnCloseSideMenu.Background = new SolidColorBrush(LauncherColorsDark.SideMenuButtonMouseEnter);
                    break;
                case Skin.Bright:
                    BtnCloseSideMenu.Background = new SolidColorBrush(LauncherColorsBright.SideMenuButtonMouseEnter);
                    break;
            }
        }

        private void BtnCloseSideMenu_MouseLeave(object sender, MouseEventArgs e)
        {
            BtnCloseSideMenu.Background = new SolidColorBrush(Colors.Transparent);
        }

        private void BtnCopyright_MouseEnter(object sender, MouseEventArgs e)
        {
            switch (Skin)
            {
                case Skin.Dark:
                    BtnCopyright.Background = new SolidColorBrush(LauncherColorsDark.SideMenuButtonMouseEnter);
                    break;
                case Skin.Bright:
                    BtnCopyright.Background = new SolidColorBrush(LauncherColorsBright.SideMenuButtonMouseEnter);
                    break;
            }

        }

        private void BtnCopyright_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var main = (Launcher)Application.Current.MainWindow;

            // A new info window is created on each click and shown modelessly. With
            // IsHitTestVisible false, the shadow border and the menu stop taking mouse input.
            main.InfoWnd = new InfoWnd(main.Version);
            main.InfoWnd.Show();
            main.ShadowBorder.IsHitTestVisible = false;
            main.SideMenu.IsHitTestVisible = false;
        }

        private void BtnCopyright_MouseLeave(object sender, MouseEventArgs e)
        {
            BtnCopyright.Background = new SolidColorBrush(Colors.Transparent);
        }

        private void SideMenuControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            CheckMenuButtonVisibilityOnResize();

            // Marking the routed event handled stops it from bubbling to ancestor elements.
            e.Handled = true;
        }
        
        private void CheckMenuButtonVisibilityOnResize()
        {
            foreach (var menuButton in buttonsWithSub)
            {
                // A popup opens above its button when the button's bottom edge reaches or passes
                // the bottom of the menu, otherwise below. For example, an ActualHeight of 600, a
                // button Y of 560 and a button height of 50 give 610 >= 600, so the placement is
                // Top.
                menuButton.MyPopup.Placement = (ActualHeight <= (menuButton.RelativePosition.Y + menuButton.ActualHeight)) ? System.Windows.Controls.Primitives.PlacementMode.Top : System.Windows.Controls.Primitives.PlacementMode.Bottom;
            }
        }

        private void MenuScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            foreach (var menuButton in buttonsWithSub)
            {                
                // RelativePosition is kept in step with scrolling by hand: scrolling down by 40
                // lowers each stored Y by 40, and then the same placement rule used on resize is
                // applied.
                menuButton.RelativePosition = new Point(menuButton.RelativePosition.X, menuButton.RelativePosition.Y - e.VerticalChange);
                menuButton.MyPopup.Placement = (ActualHeight <= (menuButton.RelativePosition.Y + menuButton.ActualHeight)) ? System.Windows.Controls.Primitives.PlacementMode.Top : System.Windows.Controls.Primitives.PlacementMode.Bottom;
                
            }
            // Handled here so the scroll event does not bubble further up the tree.
            e.Handled = true;
        }
        #endregion EventHandlers
    }
}
