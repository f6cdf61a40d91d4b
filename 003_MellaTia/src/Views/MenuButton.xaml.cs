/*
 * A WPF user control for a menu entry that ticks a check box when clicked. It draws its own hover
 * shading, and ButtonName picks its action: a startup registry setting, a launcher canvas toggle,
 * or automatic updates. Each pointer event sets ButtonState, and the state's setter picks a
 * shading brush. Every brush setter also copies the brush into the control's own resources under
 * its property name. Skin and ChosenLanguage set colours and text. Clicks and the Loaded handler
 * read and write launcher state through the main window, which is captured when the control is
 * built.
 */
using MellaTia.Models;
using MellaTia.Models.Enums;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ButtonState = MellaTia.Models.Enums.ButtonState;

namespace MellaTia.Views
{
  public partial class MenuButton : UserControl, INotifyPropertyChanged
  {

    #region Events

    /// <summary>
    /// Field initializers run before the constructor, so Application.Current.MainWindow must
    /// already be a Launcher when this control is created, or the cast throws InvalidCastException.
    /// </summary>
    Launcher launcher = (Launcher)System.Windows.Application.Current.MainWindow;


    public MenuButton()
    {
      InitializeComponent();
      // Bindings in the control's markup resolve against the control itself, so IconPath and
      // ButtonText changes reach them through PropertyChanged; this also replaces any DataContext
      // the control would otherwise inherit.
      DataContext = this;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string propertyName)
    {
      this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion
    #region Properties

    /// <summary>
    /// Plain auto-property with no change notification; it must be set before Loaded runs, because
    /// Loaded and every BtnHide click read it.
    /// </summary>
    public bool AreAllAppsInstalled { get; set; }

    private string iconPath;
    public string IconPath
    {
      get { return iconPath; }
      set
      {
        iconPath = value;
        this.OnPropertyChanged("IconPath");
      }
    }

    private string buttonText;
    public string ButtonText
    {
      get { return buttonText; }
      set
      {
        buttonText = value;
        this.OnPropertyChanged("ButtonText");
      }
    }

    /// <summary>
    /// Setting a non-null value, in code, in markup or through a binding, loads the image right
    /// away; the string must be an absolute URI, or the Uri constructor throws. Null only clears
    /// the stored value and leaves the last image shown.
    /// </summary>
    public string ButtonImagePath
    {
      get { return (string)GetValue(ButtonImagePathProperty); }
      set { SetValue(ButtonImagePathProperty, value); }
    }
    public static DependencyProperty ButtonImagePathProperty =
      DependencyProperty.Register("ButtonImagePath", typeof(string), typeof(MenuButton), new PropertyMetadata((d, e) =>
      {
        if (e.NewValue != null)
          ((MenuButton)d).ButtonImage.Source = new BitmapImage(new Uri((string)e.NewValue, UriKind.Absolute));
      }));
    public string ButtonName
    {
      get { return (string)GetValue(ButtonNameProperty); }
      set { SetValue(ButtonNameProperty, value); }
    }

    public static DependencyProperty ButtonNameProperty =
      DependencyProperty.Register("ButtonName", typeof(string), typeof(MenuButton));
    /// <summary>
    /// Registered without a change callback: a binding, style or XAML attribute calls SetValue
    /// directly, so the shading switch in the ButtonState setter only runs when code assigns the
    /// property.
    /// </summary>
    public static DependencyProperty ButtonStateProperty =
      DependencyProperty.Register("ButtonState", typeof(ButtonState), typeof(MenuButton));

    public SolidColorBrush ButtonBackground
    {
      get { return (SolidColorBrush)GetValue(ButtonBackgroundProperty); }
      set
      {
        SetValue(ButtonBackgroundProperty, value);
        // Copying the brush into Resources under the same key lets anything that looks up
        // "ButtonBackground" get the new brush.
        this.Resources["ButtonBackground"] = value;
      }
    }

    public static DependencyProperty ButtonBackgroundProperty =
    DependencyProperty.Register("ButtonBackground", typeof(SolidColorBrush), typeof(MenuButton));

    public Brush ButtonTextColor
    {
      get { return (SolidColorBrush)GetValue(ButtonTextColorProperty); }
      set
      {
        SetValue(ButtonTextColorProperty, value);
        this.Resources["ButtonTextColor"] = value;
      }
    }

    public static DependencyProperty ButtonTextColorProperty =
    DependencyProperty.Register("ButtonTextColor", typeof(Brush), typeof(MenuButton));

    public Brush ButtonHoverColor
    {
      get { return (SolidColorBrush)GetValue(ButtonHoverColorProperty); }
      set
      {
        SetValue(ButtonHoverColorProperty, value);
        this.Resources["ButtonHoverColor"] = value;
      }
    }

    public static DependencyProperty ButtonHoverColorProperty =
    DependencyProperty.Register("ButtonHoverColor", typeof(Brush), typeof(MenuButton));

    public Brush ButtonBorderColor
    {
      get { return (Brush)GetValue(ButtonBorderColorProperty); }
      set
      {
        SetValue(ButtonBorderColorProperty, value);
        this.Resources["ButtonBorderColor"] = value;
      }
    }

    public static DependencyProperty ButtonBorderColorProperty =
    DependencyProperty.Register("ButtonBorderColor", typeof(Brush), typeof(MenuButton));

    public Language ChosenLanguage
    {
      get { return (Language)GetValue(ChosenLanguageProperty); }
      set
      {
        SetValue(ChosenLanguageProperty, value);
        // The text comes from the resource table keyed by this control's Name in the thread's
        // current UI culture, not from the value passed in, so the culture must be switched before
        // this setter runs; a missing key gives null text.
        ButtonText = Properties.Resources.ResourceManager.GetString(this.Name, Thread.CurrentThread.CurrentUICulture);
      }
    }
    public static DependencyProperty ChosenLanguageProperty =
    DependencyProperty.Register("ChosenLanguage", typeof(Language), typeof(MenuButton));

    public Skin Skin
    {
      get { return (Skin)GetValue(ThemeProperty); }
      set
      {
        SetValue(ThemeProperty, value);

        // SetValue has already stored the value, so an unknown Skin stays stored even though the
        // switch throws.
        switch (value)
        {
          case (Skin.Dark):
            ButtonBackground = new SolidColorBrush(LauncherColorsDark.SideMenuButtonDefault);
            ButtonBorderColor = new SolidColorBrush(LauncherColorsDark.TextColor);
            ButtonTextColor = new SolidColorBrush(LauncherColorsDark.TextColor);
            break;
          case (Skin.Bright):
            ButtonBackground = new SolidColorBrush(LauncherColorsBright.SideMenuButtonDefault);
            ButtonBorderColor = new SolidColorBrush(LauncherColorsBright.TextColor);
            ButtonTextColor = new SolidColorBrush(LauncherColorsBright.TextColor);
            break;
          default:
            throw new ArgumentOutOfRangeException(nameof(value), value, null);
        }
      }
    }

    public static DependencyProperty ThemeProperty =
    DependencyProperty.Register("ChosenTheme", typeof(Skin), typeof(MenuButton));

    public ButtonState ButtonState
    {
      get { return (ButtonState)GetValue(ButtonStateProperty); }
      set
      {
        SetValue(ButtonStateProperty, value);

        switch (value)
        {
          case (ButtonState.Default):
            ButtonHoverColor = null;
            break;
          case (ButtonState.MouseOver):
            // Alpha 77 of 255 is about 30% black over the button; MouseDown uses 150, about 59%.
            ButtonHoverColor = new SolidColorBrush(Color.FromArgb(77, 0, 0, 0));
            break;
          case (ButtonState.MouseDown):
            ButtonHoverColor = new SolidColorBrush(Color.FromArgb(150, 0, 0, 0));
            break;
          case (ButtonState.MouseUp):
            ButtonHoverColor = new SolidColorBrush(Color.FromArgb(77, 0, 0, 0));
            break;
          case (ButtonState.MouseLeave):
            ButtonHoverColor = null;
            break;
          // Disabled leaves the hover brush as it is and paints the control's Background with it;
          // when Loaded goes straight to Disabled, no hover brush has been set yet, so Background
          // becomes null.
          case (ButtonState.Disabled):
            this.Background = ButtonHoverColor;
            break;
          default:
            ButtonHoverColor = null;
            break;
        }
      }
    }

    #endregion

    #region Eventhandler

    private void Button_MouseEnter(object sender, MouseEventArgs e)
    {
      ButtonState = ButtonState.MouseOver;
    }

    private void Button_MouseDown(object sender, MouseButtonEventArgs e)
    {
      ButtonState = ButtonState.MouseDown;
    }

    private void Button_MouseUp(object sender, MouseButtonEventArgs e)
    {
      ButtonState = ButtonState.MouseUp;

      // The state is set first so the pressed shading is cleared before the action runs; a
      // ButtonName with no case only shows an error box.
      switch (ButtonName)
        {
          case "BtnWinOpen":
            WinStart();
            break;
          case "BtnHide":
            HideUnlicensed();
            break;
          case "BtnAutoUpdate":
            SetAutoUpdate();
            break;
          default:
            MessageBox.Show("Fehler: Funktion nicht gefunden");
            break;
        }
    }

    private void Button_MouseLeave(object sender, MouseEventArgs e)
    {
      ButtonState = ButtonState.MouseLeave;
    }

    #endregion

    #region Funktionen

    void WinStart()
    {
      // IsChecked is bool?, so a null value stays null after negation and falls to the else
      // branch, writing false to the registry and the config.
      ChkBxMenuButton.IsChecked = !ChkBxMenuButton.IsChecked;
      if (ChkBxMenuButton.IsChecked == true)
      {
        WinStartup.WriteRegistry(true);
        launcher.AppManager.LauncherConfig.ChkRun = true;
      }

      else
      {
        WinStartup.WriteRegistry(false);
        launcher.AppManager.LauncherConfig.ChkRun = false;
      }
    }

    void HideUnlicensed()
    {
      // Once all apps are installed, clicks do nothing; Loaded has then already ticked and
      // disabled the check box.
      if (!AreAllAppsInstalled)
      {
        {
          ChkBxMenuButton.IsChecked = !ChkBxMenuButton.IsChecked;
          launcher.ToggleNICanvas();
          // The canvas is toggled before the resize, so the launcher is measured with its new
          // content.
          launcher.ResizeLauncher();
        }
      }
    }

    public void SetAutoUpdate()
    {
      ChkBxMenuButton.IsChecked = !ChkBxMenuButton.IsChecked;

      // The inner assignment sets CheckForUpdates, and its result is written to ChkAutoUpdate, so
      // both always hold the same value; a null IsChecked counts as false.
      launcher.AppManager.LauncherConfig.ChkAutoUpdate = ChkBxMenuButton.IsChecked == true ? launcher.AppManager.CheckForUpdates = true : launcher.AppManager.CheckForUpdates = false;

      if (ChkBxMenuButton.IsChecked == true)
      {

        // An immediate check only runs when the option has just been turned on.
        launcher.AppManager.CheckUpdate();
      }
    }

    void MenuButtonControl_Loaded(object sender, RoutedEventArgs e)
    {
      // Loaded fits each known button to the current launcher state; unknown names are left
      // unchanged.
      switch (ButtonName)
      {
        case "BtnHide":
          if (AreAllAppsInstalled)
          {
            ButtonState = ButtonState.Disabled;
            ChkBxMenuButton.IsChecked = true;
            ChkBxMenuButton.IsEnabled = false;
          }

          break;
        case "BtnWinOpen":
          ButtonState = ButtonState.Default;
          ChkBxMenuButton.IsEnabled = true;
          break;
        case "BtnAutoUpdate":
          ButtonState = ButtonState.Default;
          ChkBxMenuButton.IsChecked = launcher.AppManager.CheckForUpdates;
          break;
        default:
          break;
      }
    }
    #endregion
  }
}
