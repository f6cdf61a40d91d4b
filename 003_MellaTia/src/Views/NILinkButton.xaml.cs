/*
 * A WPF user control for the buttons inside an NILinkViewer window. Pointer events set
 * ButtonState, whose setter picks a shading brush and copies it into the control's resources, as
 * the other colour properties do. On mouse-up, ButtonName picks the action: open the linked app's
 * web page, or close the viewer. Every handled case closes the host window and turns hit testing
 * back on for the launcher's main window. The host window is looked up in Loaded and kept in a
 * field for the click handler.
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
using ButtonState = MellaTia.Models.Enums.ButtonState;

namespace MellaTia.Views
{
  public partial class NILinkButton : UserControl, INotifyPropertyChanged
  {
    #region Events
    /// <summary>
    /// The host viewer window, found in the Loaded handler; the mouse-up handler uses it for the
    /// link and to close the window, so it is null before Loaded.
    /// </summary>
    NILinkViewer parent;

    public NILinkButton()
    {
      InitializeComponent();
      // Bindings in the control's markup resolve against the control itself, so IconPath and
      // ButtonText changes reach them through PropertyChanged.
      DataContext = this;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string propertyName)
    {
      this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion
    #region Properties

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

    public string ButtonImagePath
    {
      get { return (string)GetValue(ButtonImagePathProperty); }
      set
      {
        SetValue(ButtonImagePathProperty, value);
      }
    }
    /// <summary>
    /// No change callback is registered, so setting this path loads no image by itself, unlike
    /// MenuButton.
    /// </summary>
    public static DependencyProperty ButtonImagePathProperty =
      DependencyProperty.Register("ButtonImagePath", typeof(string), typeof(NILinkButton));
    public string ButtonName
    {
      get { return (string)GetValue(ButtonNameProperty); }
      set { SetValue(ButtonNameProperty, value); }
    }

    public static DependencyProperty ButtonNameProperty =
      DependencyProperty.Register("ButtonName", typeof(string), typeof(NILinkButton));
    /// <summary>
    /// As in MenuButton, SetValue from a binding or markup skips the CLR setter, so the shading
    /// switch only runs when code assigns ButtonState.
    /// </summary>
    public static DependencyProperty ButtonStateProperty =
      DependencyProperty.Register("ButtonState", typeof(ButtonState), typeof(NILinkButton));

    public SolidColorBrush ButtonBackground
    {
      get { return (SolidColorBrush)GetValue(ButtonBackgroundProperty); }
      set
      {
        SetValue(ButtonBackgroundProperty, value);
        this.Resources["ButtonBackground"] = value;
      }
    }

    public static DependencyProperty ButtonBackgroundProperty =
    DependencyProperty.Register("ButtonBackground", typeof(SolidColorBrush), typeof(NILinkButton));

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
    DependencyProperty.Register("ButtonTextColor", typeof(Brush), typeof(NILinkButton));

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
    DependencyProperty.Register("ButtonHoverColor", typeof(Brush), typeof(NILinkButton));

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
    DependencyProperty.Register("ButtonBorderColor", typeof(Brush), typeof(NILinkButton));

    public Language ChosenLanguage
    {
      get { return (Language)GetValue(ChosenLanguageProperty); }
      set
      {
        SetValue(ChosenLanguageProperty, value);
        // The lookup key is this control's Name in the current UI culture; the passed value is
        // only stored, so switch the culture first.
        ButtonText = Properties.Resources.ResourceManager.GetString(this.Name, Thread.CurrentThread.CurrentUICulture);
      }
    }
    public static DependencyProperty ChosenLanguageProperty =
    DependencyProperty.Register("ChosenLanguage", typeof(Language), typeof(NILinkButton));

    public Skin ChosenTheme
    {
      get { return (Skin)GetValue(ThemeProperty); }
      set
      {
        SetValue(ThemeProperty, value);

        // The value is stored before the switch, so an unknown Skin stays stored when the
        // exception is thrown.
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
    DependencyProperty.Register("ChosenTheme", typeof(Skin), typeof(NILinkButton));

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
            // Alpha 77 of 255 gives about 30% black shading; MouseDown's 150 gives about 59%.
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
      // Read per click, so the cast only needs the main window to be a Launcher when the button is
      // released.
      Launcher launcher = (Launcher)System.Windows.Application.Current.MainWindow;
      // The website case breaks out of the switch to the shared close at the end; the close and
      // unknown cases return early.
      switch (ButtonName)
      {
        case "BtnNILinkWebSite":
          try
          {
            string LinkAdress = string.Empty;
            // A null or empty WebLink falls back to the default shop page.
            if (!string.IsNullOrEmpty(parent.LinkedApp.WebLink))
              LinkAdress = parent.LinkedApp.WebLink;
            else
              LinkAdress = @"https://www.vendor.example/Statiksoftware?modul=shop&action=overview&type=2";
            // Any exception from starting the process is caught, so the dialog still closes below.
            System.Diagnostics.Process.Start(LinkAdress);
          }
          catch (Exception f)
          {

            // The message is shown to the user, then the dialog closes as after a success.
            MessageBox.Show(f.Message);
          }
          break;
        // Closes at once and turns hit testing back on for the launcher, then returns so the
        // shared close at the end does not run a second time.
        case "BtnNILinkClose":

          parent.Close();
          launcher.IsHitTestVisible = true;
          return;
        // An unknown name leaves the viewer open and the launcher's hit testing unchanged.
        default:
          MessageBox.Show("Fehler: Funktion nicht gefunden");
          return;
      }
      // close after handling
      parent.Close();
      // Setting IsHitTestVisible lets the launcher's main window take mouse input again once the
      // viewer is gone.
      launcher.IsHitTestVisible = true;
    }

    private void Button_MouseLeave(object sender, MouseEventArgs e)
    {
      ButtonState = ButtonState.MouseLeave;
    }

    private void NILinkButtonControl_Loaded(object sender, RoutedEventArgs e)
    {
      // Window.GetWindow finds the window hosting this control; a host of any other type makes the
      // cast throw.
      this.parent = (NILinkViewer)Window.GetWindow(this.NILinkButtonControl);
    }

    #endregion
  }
}
