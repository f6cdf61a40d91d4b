using MellaTia.Models;
using MellaTia.Properties;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Size = System.Windows.Size;

namespace MellaTia.Views
{
    /// <summary>
    /// Logika interakcji dla klasy Splitter.xaml
    /// </summary>
    public partial class Splitter : UserControl
    {
        #region Properties
        public static DependencyProperty SplitterColorProperty = DependencyProperty.Register("SplitterColor", typeof(Color), typeof(Splitter));
        public Color SplitterColor
        {
            get => (Color)GetValue(SplitterColorProperty);
            set => SetValue(SplitterColorProperty, value);
        }

        // The border reads SplitterBorderBrush as a DynamicResource, so every new brush, set in
        // code, in markup or through a binding, is also written to Resources.
        public static DependencyProperty SplitterBorderBrushProperty = DependencyProperty.Register("SplitterBorderBrush", typeof(Brush), typeof(Splitter),
            new PropertyMetadata((d, e) => ((Splitter)d).Resources["SplitterBorderBrush"] = e.NewValue));
        public Brush SplitterBorderBrush
        {
            get => (Brush)GetValue(SplitterBorderBrushProperty);
            set => SetValue(SplitterBorderBrushProperty, value);
        }
        #endregion Properties

        public Splitter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles clicks on both the arrow image and the text. The launcher is resized after the
        /// toggle so it works from the new canvas state.
        /// </summary>
        private void HideUninstalledImg_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var main = (Launcher)Application.Current.MainWindow;
            main.ToggleNICanvas();
            main.ResizeLauncher();
        }
    }
}
