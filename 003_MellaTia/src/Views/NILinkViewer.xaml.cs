/*
 * Small window that takes its language and theme from the launcher main window once it has loaded,
 * and passes both on to its close and website buttons. A theme sets a background brush and a text
 * brush. Each brush is stored as a dependency property and also copied into the window's
 * Resources. A language refreshes the main text from the resource strings.
 */
using MellaTia.Models;
using MellaTia.Models.Enums;
using MellaTia.Properties;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MellaTia.Views
{
    /// <summary>
    /// Interaction logic for NILinkViewer.xaml
    /// </summary>
    public partial class NILinkViewer : Window
    {
        /// <summary>
        /// Launcher main window, fetched in the Loaded handler; null until then.
        /// </summary>
        private Launcher main;

        public AppButton LinkedApp { get; set; }

        public static DependencyProperty CanvasBackgroundProperty = DependencyProperty.Register("CanvasBackground", typeof(Brush), typeof(NILinkViewer));
        public Brush CanvasBackground
        {
            get => (Brush)GetValue(CanvasBackgroundProperty);
            // Copying the brush into Resources under the same key lets lookups of that key in this
            // window see the new brush; this runs only through this CLR setter.
            set { SetValue(CanvasBackgroundProperty, value); Resources["CanvasBackground"] = value; }
        }

        public static DependencyProperty TextColorProperty = DependencyProperty.Register("TextColor", typeof(Brush), typeof(NILinkViewer));
        public Brush TextColor
        {
            get => (SolidColorBrush)GetValue(TextColorProperty);
            set { SetValue(TextColorProperty, value); Resources["TextColor"] = value; }
        }

        public static DependencyProperty ChosenLanguageProperty = DependencyProperty.Register("ChosenLanguage", typeof(Language), typeof(NILinkViewer));
        public Language ChosenLanguage
        {
            get => (Language)GetValue(ChosenLanguageProperty);
            set
            {
                SetValue(ChosenLanguageProperty, value);
                BtnNILinkClose.ChosenLanguage = ChosenLanguage;
                BtnNILinkWebSite.ChosenLanguage = ChosenLanguage;
                // The text is looked up with this window's Name as the resource key, in the
                // current UI culture; the assigned value itself is not used here.
                TxtNILinkMain.Text = Properties.Resources.ResourceManager.GetString(Name, Thread.CurrentThread.CurrentUICulture);
            }
        }

        public static DependencyProperty ChosenThemeProperty = DependencyProperty.Register("ChosenTheme", typeof(Skin), typeof(NILinkViewer));
        public Skin ChosenTheme
        {
            get => (Skin)GetValue(ChosenThemeProperty);
            set
            {
                SetValue(ChosenThemeProperty, value);
                BtnNILinkClose.ChosenTheme = ChosenTheme;
                BtnNILinkWebSite.ChosenTheme = ChosenTheme;
                // Only Dark and Bright set brushes; any other value leaves the previous brushes in
                // place.
                switch (value)
                {
                    case Skin.Dark:
                        CanvasBackground = new SolidColorBrush(LauncherColorsDark.TitleBarBackground);
                        TextColor = new SolidColorBrush(LauncherColorsDark.TextColor);
                        break;
                    case Skin.Bright:
                        CanvasBackground = new SolidColorBrush(LauncherColorsBright.TitleBarBackground);
                        TextColor = new SolidColorBrush(LauncherColorsBright.TextColor);
                        break;
                }
            }
        }

        public NILinkViewer()
        {
            InitializeComponent();
            DataContext = this;
        }

        private void NILinkViewerControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The cast requires the application's main window to be a Launcher, otherwise it
            // throws InvalidCastException.
            main = (Launcher)Application.Current.MainWindow;
            ChosenLanguage = main.ChosenLanguage;
            ChosenTheme = main.Skin;
        }
    }
}
