/*
 * Provides a settings menu button with a popup of two or three options. Which menu it is depends
 * only on the control's Name: BtnLanguage, BtnTheme, BtnIconSize or BtnResetOrder. Setting
 * ChosenLanguage loads the caption from the resource table under that Name. It then fills the
 * option texts through PopulatePopup, which drops the third option for the language and theme
 * menus. Clicking an option border plays a short border pulse, writes the choice to the main
 * Launcher window and its AppManager.LauncherConfig, calls that window's refresh, resize or sort
 * method, and closes the popup.
 */
using MellaTia.Config;
using MellaTia.Models.Enums;
using MellaTia.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace MellaTia.Views
{
    /// <summary>
    /// Interaktionslogik für MenuButtonWithSub.xaml
    /// </summary>
    public partial class MenuButtonWithSub : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Callers in this class pass the property name explicitly, so the CallerMemberName default
        /// is not used, and the null-conditional call skips raising when no binding has subscribed.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Top-left corner of this control in main-window coordinates, for example (120, 40) when
        /// it sits 120 px right of and 40 px below the window's origin; it is refreshed on every
        /// PopulatePopup call and raises no change notification.
        /// </summary>
        public Point RelativePosition
        {
            get;
            set;
        }

        private string iconPath;
        /// <summary>
        /// Besides feeding bindings, this backing field is what ButtonImagePath uses to build the
        /// displayed bitmap.
        /// </summary>
        public string IconPath
        {
            get
            {
                return iconPath;
            }
            set
            {
                iconPath = value;
                OnPropertyChanged("IconPath");
            }
        }
        public static DependencyProperty ButtonImagePathProperty =
            DependencyProperty.Register("ButtonImagePath", typeof(string), typeof(MenuButtonWithSub));
        private string buttonText;
        /// <summary>
        /// ChosenLanguage overwrites this caption from the resources each time the language is set.
        /// </summary>
        public string ButtonText
        {
            get
            {
                return buttonText;
            }
            set
            {
                buttonText = value;
                OnPropertyChanged("ButtonText");
            }
        }
        public string ButtonImagePath
        {
            get
            {
                return (string)GetValue(ButtonImagePathProperty);
            }
            set
            {
                // The bitmap is built from IconPath, not from the assigned value, so IconPath must
                // already hold a relative path; a null IconPath makes the Uri constructor throw.
                ButtonImage.Source = new BitmapImage(new Uri(iconPath, UriKind.Relative));
                SetValue(ButtonImagePathProperty, value);
            }
        }
        public static DependencyProperty ButtonBackgroundProperty =
            DependencyProperty.Register("ButtonBackground", typeof(SolidColorBrush), typeof(MenuButtonWithSub));

        public SolidColorBrush ButtonBackground
        {
            get
            {
                return (SolidColorBrush)GetValue(ButtonBackgroundProperty);
            }
            set
            {
                // Only assignments through this setter copy the brush into Resources under the
                // same key; bindings, styles and XAML attributes set the dependency property
                // directly and skip that copy.
                SetValue(ButtonBackgroundProperty, value);
                Resources["ButtonBackground"] = value;
            }
        }

        public static DependencyProperty ButtonTextColorProperty =
            DependencyProperty.Register("ButtonTextColor", typeof(Brush), typeof(MenuButtonWithSub));

        public Brush ButtonTextColor
        {
            get
            {
                return (SolidColorBrush)GetValue(ButtonTextColorProperty);
            }
            set
            {
                SetValue(ButtonTextColorProperty, value);
                Resources["ButtonTextColor"] = value;
            }
        }
        public static DependencyProperty ButtonHoverColorProperty =
            DependencyProperty.Register("ButtonHoverColor", typeof(Brush), typeof(MenuButtonWithSub));

        public Brush ButtonHoverColor
        {
            get
            {
                return (SolidColorBrush)GetValue(ButtonHoverColorProperty);
            }
            set
            {
                SetValue(ButtonHoverColorProperty, value);
                Resources["ButtonHoverColor"] = value;
            }
        }
        public static DependencyProperty ButtonBorderColorProperty =
            DependencyProperty.Register("ButtonBorderColor", typeof(Brush), typeof(MenuButtonWithSub));
        public Brush ButtonBorderColor
        {
            get
            {
                return (Brush)GetValue(ButtonBorderColorProperty);
            }
            set
            {
                SetValue(ButtonBorderColorProperty, value);
                Resources["ButtonBorderColor"] = value;
            }
        }
        public static DependencyProperty SubMenuButtonHoverBackgroundProperty =
            DependencyProperty.Register("SubMenuButtonHoverBackground", typeof(Brush), typeof(MenuButtonWithSub));

        public Brush SubMenuButtonHoverBackground
        {
            get
            {
                return (Brush)GetValue(SubMenuButtonHoverBackgroundProperty);
            }
            set
            {
                SetValue(SubMenuButtonHoverBackgroundProperty, value);
                Resources["SubMenuButtonHoverBackground"] = value;
            }
        }
        public static DependencyProperty SubMenuBorderColorProperty =
            DependencyProperty.Register("SubMenuButtonBorderColor", typeof(Brush), typeof(MenuButtonWithSub));
        public static DependencyProperty ChosenLanguageProperty =
            DependencyProperty.Register("ChosenLanguage", typeof(MellaTia.Models.Enums.Language), typeof(MenuButtonWithSub));
        public MellaTia.Models.Enums.Language ChosenLanguage
        {
            get
            {
                return (MellaTia.Models.Enums.Language)GetValue(ChosenLanguageProperty);
            }
            set
            {
                SetValue(ChosenLanguageProperty, value);
                // The caption is looked up under this control's Name in the current thread's UI
                // culture, not from the assigned value, so the culture must already be switched
                // when this runs; GetString returns null for a Name with no resource entry.
                ButtonText = MellaTia.Properties.Resources.ResourceManager.GetString(this.Name, Thread.CurrentThread.CurrentUICulture);
                // PopulatePopup needs this control to sit inside the main window's visual tree,
                // because TransformToAncestor throws otherwise.
                PopulatePopup();
            }
        }
        /// <summary>
        /// Registered under the name Theme while its CLR wrapper is named Skin; the wrapper only
        /// passes the value through.
        /// </summary>
        public static DependencyProperty ThemeProperty =
            DependencyProperty.Register("Theme", typeof(Skin), typeof(MenuButtonWithSub));
        public Skin Skin
        {
            get
            {
                return (Skin)GetValue(ThemeProperty);
            }
            set
            {
                SetValue(ThemeProperty, value);
            }

        }
        public MenuButtonWithSub()
        {
            InitializeComponent();
            // Pointing the DataContext at the control itself lets its XAML bindings resolve
            // against its own properties, which is why ButtonText and IconPath raise
            // PropertyChanged.
            DataContext = this;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // A ToggleButton has already flipped IsChecked when Click fires, so forcing true
            // undoes the uncheck a second click would cause; a sender that is not a ToggleButton
            // leaves button null and throws.
            var button = sender as System.Windows.Controls.Primitives.ToggleButton;
            button.IsChecked = true; // Always check the button when clicked
        }
        private void MainButton_PreviewMouseDown(object sender, RoutedEventArgs e)
        {
            // While the popup is open the press is marked handled at the preview stage, so the
            // main button never receives it and cannot start another click.
            if (MyPopup.IsOpen)
            {
                e.Handled = true;
                return;
            }
        }
        private void Btn1Border_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // The pulse is started before the action so it plays while the setting is applied; the
            // border is passed by name because the storyboard resolves its target by name.
            EffectMouseDown(Btn1Border, "Btn1Border");
            Launcher window = (Launcher)Application.Current.MainWindow;
            // Option 1 means English, Dark, small icons or default order, depending on which menu
            // this control is; a Name outside these cases shows an error box but still closes the
            // popup.
            switch (Name)
            {
                case "BtnLanguage":
                    // The chained assignment sets the window's ChosenLanguage and then stores the
                    // same value in the launcher config; WindowPrefs is updated as well before
                    // OnWindowPrefsChanged runs, so all three agree.
                    window.AppManager.LauncherConfig.Language = window.ChosenLanguage = Models.Enums.Language.English;
                    window.WindowPrefs.Language = Models.Enums.Language.English;
                    window.OnWindowPrefsChanged();
                    break;
                case "BtnTheme":
                    window.AppManager.LauncherConfig.Skin = window.Skin = Skin.Dark;
                    window.WindowPrefs.Theme = Models.Enums.Skin.Dark;
                    window.OnWindowPrefsChanged();
                    break;
                case "BtnIconSize":
                    // Icon size does not go through WindowPrefs; ResizeLauncher is called directly
                    // once both copies are set.
                    window.AppManager.LauncherConfig.IconSize = window.IconSize = IconSize.Small;
                    window.ResizeLauncher();
                    break;
                case "BtnResetOrder":
                    window.AppManager.SortApps(AppOrder.Default);
                    break;
                default:
                    MessageBox.Show("Fehler: Button Funktion nicht gefunden");
                    break;
            }
            MyPopup.IsOpen = false;
        }
        private void Btn2Border_MouseUp(object sender, MouseButtonEventArgs e)
        {
            EffectMouseDown(Btn2Border, "Btn2Border");
            Launcher window = (Launcher)Application.Current.MainWindow;
            // Option 2 means Deutsch, Bright, medium icons or ascending alphabetical order,
            // applied in the same order of steps as option 1.
            switch (Name)
            {
                case "BtnLanguage":
                    window.AppManager.LauncherConfig.Language = window.ChosenLanguage = Models.Enums.Language.Deutsch;
                    window.WindowPrefs.Language = Models.Enums.Language.Deutsch;
                    window.OnWindowPrefsChanged();
                    break;
                case "BtnTheme":
                    window.AppManager.LauncherConfig.Skin = window.Skin = Skin.Bright;
                    window.WindowPrefs.Theme = Models.Enums.Skin.Bright;
                    window.OnWindowPrefsChanged();
                    break;
                case "BtnIconSize":
                    window.AppManager.LauncherConfig.IconSize = window.IconSize = IconSize.Medium;
                    window.ResizeLauncher();
                    break;
                case "BtnResetOrder":
                    window.AppManager.SortApps(AppOrder.AlphabeticalAscent);
                    break;

                default:
                    MessageBox.Show("Fehler: Button Funktion nicht gefunden");
                    break;
            }
            MyPopup.IsOpen = false;
        }
        /// <summary>
        /// Option 3 exists for icon size and order. Only those two menus keep this border in their
        /// popup.
        /// </summary>
        private void Btn3Border_MouseUp(object sender, MouseButtonEventArgs e)
        {
            EffectMouseDown(Btn3Border, "Btn3Border");
            Launcher window = (Launcher)Application.Current.MainWindow;
            // Option 3 means large icons or descending alphabetical order; the language and theme
            // menus have no case here and would reach the error box.
            switch (Name)
            {
                case "BtnIconSize":
                    window.AppManager.LauncherConfig.IconSize = window.IconSize = IconSize.Large;
                    window.ResizeLauncher();
                    break;
                case "BtnResetOrder":
                    window.AppManager.SortApps(AppOrder.AlphabeticalDescent);
                    break;

                default:
                    MessageBox.Show("Fehler: Button Funktion nicht gefunden");
                    break;
            }
            MyPopup.IsOpen = false;
        }
        /// <summary>
        /// Option captions come from the resource strings of the current UI culture, so calling
        /// this again after a language switch relabels the options.
        /// </summary>
        private void PopulatePopup() // Call after language is loaded
        {
            Launcher window = (Launcher)Application.Current.MainWindow;
            // TransformToAncestor maps this control's origin into window coordinates and throws if
            // the control is not a descendant of the main window, so this must run only after the
            // control has been placed in it.
            RelativePosition = TransformToAncestor(window).Transform(new Point(0, 0));
            // A Name outside the four cases leaves the option texts unchanged.
            switch (Name)
            {
                case "BtnLanguage":
                    // Only the icon-size and reset-order menus keep a third option, so the third
                    // border is taken out of the panel for the other menus.
                    Panel.Children.Remove(Btn3Border);
                    TxtBxOption1.Text = MellaTia.Properties.Resources.LangEn;
                    TxtBxOption2.Text = MellaTia.Properties.Resources.LangGer;
                    break;
                case "BtnTheme":
                    // The theme menu also offers only two choices, so its third border is taken
                    // out too.
                    Panel.Children.Remove(Btn3Border);
                    TxtBxOption1.Text = MellaTia.Properties.Resources.ThemeDark;
                    TxtBxOption2.Text = MellaTia.Properties.Resources.ThemeBright;
                    break;
                case "BtnIconSize":
                    TxtBxOption1.Text = MellaTia.Properties.Resources.IconSmall;
                    TxtBxOption2.Text = MellaTia.Properties.Resources.IconMedium;
                    TxtBxOption3.Text = MellaTia.Properties.Resources.IconLarge;
                    break;
                case "BtnResetOrder":
                    TxtBxOption1.Text = MellaTia.Properties.Resources.BtnResetDefault;
                    TxtBxOption2.Text = MellaTia.Properties.Resources.BtnResetAlphaAscend;
                    TxtBxOption3.Text = MellaTia.Properties.Resources.BtnResetAlphaDescend;
                    break;
            }
        }
        /// <summary>
        /// Pulses the clicked option's border: over 80 ms its thickness grows from the current
        /// value to 3 on every side, then AutoReverse plays it back for another 80 ms, 160 ms in
        /// total.
        /// </summary>
        private void EffectMouseDown(Border border, string targetName)
        {
            // FillBehavior.Stop drops the animated value once the animation ends, so the border
            // returns to its own thickness instead of holding the last frame.
            ThicknessAnimation thicknessAnimation = new ThicknessAnimation() //Thickness Animation
            {
                Duration = TimeSpan.FromMilliseconds(80),
                FillBehavior = FillBehavior.Stop,
                AutoReverse = true,
                From = border.BorderThickness,
                To = new Thickness(3),
            };
            Storyboard.SetTargetName(thicknessAnimation, targetName); // Set the target element to be animate (Name string used because of Popup Scope)
            Storyboard.SetTargetProperty(thicknessAnimation, new PropertyPath(Border.BorderThicknessProperty)); // Set the property to animate to the border thickness
            Storyboard storyboard = new Storyboard(); // Create a story board
            storyboard.Children.Add(thicknessAnimation); //Add the thicknessAnimation to the Storyboard
            // Begin(this) resolves targetName in this control's name scope; a name that is not
            // registered there makes Begin throw an InvalidOperationException.
            storyboard.Begin(this); // Start the storyboard animation
        }
    }
}
