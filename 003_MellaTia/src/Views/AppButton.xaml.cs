/*
 * A launcher tile that shows an app icon and label, sized from the main window's grid and coloured
 * by the current skin. A left press on an installed, fully visible tile records its start
 * position, captures the mouse and clips the cursor. Moving past a 15-unit threshold turns the
 * press into a drag that is clamped to the canvas. On release, a plain first click hands the
 * executable to ThreadCreator or opens a link viewer. A drag instead snaps the tile to the grid
 * and swaps it with any tile already at that spot. A dispatcher timer lifts the post-launch press
 * lock after 50 ticks.
 */
using Zenledex.API;
using MellaTia.Models;
using MellaTia.Models.Enums;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace MellaTia.Views
{
    public partial class AppButton : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Counts down the post-launch lock; it runs only after HasNewProcessStartet turns true.
        /// </summary>
        private readonly DispatcherTimer timer = new DispatcherTimer();

        /// <summary>
        /// Application.Current.MainWindow must already be a Launcher, because the cast would throw
        /// otherwise and GridSize is copied from it. DataContext is the control itself, so bindings
        /// inside it resolve against its own notifying properties.
        /// </summary>
        public AppButton(string name)
        {
            Name = name;
            InitializeComponent();
            DataContext = this;
            // Distance, in units relative to the main window, that the pointer must move from the
            // press point before the press counts as a drag.
            threshold = 15;
            mainWindow = (Launcher)Application.Current.MainWindow;
            GridSize = mainWindow.GridSize;
            IsPartlyVisible = false;
            // One-millisecond interval. Timer_Tick counts tickCount down, so the lock ends after
            // 50 ticks, however long the dispatcher takes for each tick.
            timer.Interval = TimeSpan.FromMilliseconds(1);
            timer.Tick += Timer_Tick;
        }

        /// <summary>
        /// Counts releases since the last reset, and only a release that leaves it below 2 can
        /// launch or open the link viewer. It is reset by Timer_Tick, at drag end, when the
        /// executable is missing and after the link viewer opens.
        /// </summary>
        public int ClickCount { get; set; }

        /// <summary>
        /// Counts down from 50. At zero it stops the timer, clears the launch lock and resets
        /// ClickCount, so the next click can launch again.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            tickCount--;

            if (tickCount <= 0)
            {
                timer.Stop();
                HasNewProcessStartet = false;
                ClickCount = 0;
            }
        }

        public string FullName { get; set; }

        public string ImageName { get; set; }

        public string PathDark { get; set; }

        public string PathBright { get; set; }

        public int GroupOrder { get; set; }

        public int Group { get; set; }

        public string WebLink { get; set; }

        /// <summary>
        /// While true, the tile ignores presses, moves, hover effects and the release logic.
        /// </summary>
        public bool IsPartlyVisible { get; set; }

        /// <summary>
        /// Setting true from false restarts the countdown at 50 ticks. Setting false only clears
        /// the flag, and a repeated true does not extend a running lock.
        /// </summary>
        public bool HasNewProcessStartet
        {
            get
            {
                return hasNewProcessStartet;
            }
            set
            {
                if (hasNewProcessStartet != value)
                {
                    hasNewProcessStartet = value;
                    if (hasNewProcessStartet)
                    {
                        tickCount = 50;
                        timer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Edge length of one grid cell. The tile border is two thirds of it and the label height
        /// one third.
        /// </summary>
        public double GridSize { get; set; }

        /// <summary>
        /// Canvas position of the tile at the moment of the press.
        /// </summary>
        public Point PointBeforeDrag => pointBeforeDrag;

        /// <summary>
        /// Holds two kinds of point. During a drag it is the last pointer position relative to the
        /// main window. After a drop it is the snapped canvas position that other tiles' drops
        /// compare against to find a swap partner.
        /// </summary>
        public Point AnchorPoint
        {
            get
            {
                return anchorPoint;
            }
            set
            {
                anchorPoint = value;
            }
        }

        public string LabelText
        {
            get
            {
                return labelText;
            }
            set
            {
                labelText = value;
                OnPropertyChanged("LabelText");
            }
        }

        /// <summary>
        /// TextWidth follows at 12 more than the border width, so 60 gives 72.
        /// </summary>
        public double BorderWidth
        {
            get
            {
                return borderWidth;
            }
            set
            {
                borderWidth = value;
                OnPropertyChanged("BorderWidth");
                TextWidth = value + 12;
            }
        }

        public double BorderHeight
        {
            get
            {
                return borderHeight;
            }
            set
            {
                borderHeight = value;
                OnPropertyChanged("BorderHeight");
            }
        }

        public CornerRadius BorderCornerRadius
        {
            get
            {
                return borderCornerRadius;
            }
            set
            {
                borderCornerRadius = value;
                OnPropertyChanged("BorderCornerRadius");
            }
        }

        public double TextHeight
        {
            get
            {
                return textHeight;
            }
            set
            {
                textHeight = value;
                OnPropertyChanged("TextHeight");
            }
        }

        public double TextWidth
        {
            get
            {
                return textWidth;
            }
            set
            {
                textWidth = value;
                OnPropertyChanged("TextWidth");
            }
        }

        /// <summary>
        /// The setter re-applies opacity and z-index even when the value is unchanged. Uninstalled
        /// tiles are dimmed to 0.4, and the press and move handlers reject them.
        /// </summary>
        public bool IsInstalled
        {
            get
            {
                return isInstalled;
            }
            set
            {
                if (isInstalled != value)
                {
                    isInstalled = value;
                }

                if (!value)
                {
                    AppImage.Opacity = 0.4;
                }
                else
                {
                    AppImage.Opacity = 1;
                }

                Panel.SetZIndex(MainBorder, 800);
            }
        }

        /// <summary>
        /// Null means there is no executable, which makes a plain click open the link viewer
        /// instead.
        /// </summary>
        public string PathToExe
        {
            get
            {
                return (string)GetValue(PathProperty);
            }
            set
            {
                SetValue(PathProperty, value);
            }
        }

        public string Identifier
        {
            get
            {
                return (string)GetValue(IdentifierProperty);
            }
            set
            {
                SetValue(IdentifierProperty, value);
            }
        }

        public Color BorderBackgroundInnerColor
        {
            get
            {
                return (Color)GetValue(BorderBackgroundInnerColorProperty);
            }
            set
            {
                SetValue(BorderBackgroundInnerColorProperty, value);
            }
        }

        public Color BorderBackgroundOuterColor
        {
            get
            {
                return (Color)GetValue(BorderBackgroundOuterColorProperty);
            }
            set
            {
                SetValue(BorderBackgroundOuterColorProperty, value);
            }
        }

        /// <summary>
        /// The brush is also mirrored into Resources under the same key, so resource lookups inside
        /// the control see the new brush.
        /// </summary>
        public Brush BorderBrushColor
        {
            get
            {
                return (Brush)GetValue(BorderBrushColorProperty);
            }
            set
            {
                SetValue(BorderBrushColorProperty, value);
                Resources["BorderBrushColor"] = value;
            }
        }

        /// <summary>
        /// The label comes from the resource file by Identifier, using the thread's current UI
        /// culture rather than the assigned value. The culture must therefore be switched before
        /// this is set, and an unknown identifier yields a null label.
        /// </summary>
        public Language ChosenLanguage
        {
            get
            {
                return (Language)GetValue(ChosenLanguageProperty);
            }
            set
            {
                SetValue(ChosenLanguageProperty, value);
                AppLabel.Text = FullName = Properties.Resources.ResourceManager.GetString(Identifier,
                System.Threading.Thread.CurrentThread.CurrentUICulture);
            }
        }

        /// <summary>
        /// Reloads the icon from the main window under the key "AppIcons." plus ImageName, and
        /// FindResource throws if that key is missing. It then applies the skin's border,
        /// background and text colours. A value other than Dark or Bright changes only the icon.
        /// </summary>
        public Skin Skin
        {
            get
            {
                return (Skin)GetValue(SkinProperty);
            }
            set
            {
                SetValue(SkinProperty, value);

                AppImage.Source = mainWindow.FindResource("AppIcons." + ImageName) as ImageSource;

                switch (value)
                {
                    case Skin.Dark:
                        {
                            BorderBrushColor = new SolidColorBrush(LauncherColorsDark.TextColor);
                            BorderBackgroundOuterColor = LauncherColorsDark.AppBackgroundOutside;
                            BorderBackgroundInnerColor = LauncherColorsDark.AppBackgroundInside;
                            AppLabel.Foreground = new SolidColorBrush(LauncherColorsDark.TextColor);
                            break;
                        }

                    case Skin.Bright:
                        {
                            BorderBrushColor = new SolidColorBrush(LauncherColorsBright.TextColor);
                            BorderBackgroundOuterColor = LauncherColorsBright.AppBackgroundOutside;
                            BorderBackgroundInnerColor = LauncherColorsBright.AppBackgroundInside;
                            AppLabel.Foreground = new SolidColorBrush(LauncherColorsBright.TextColor);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Small, Medium and Large refresh GridSize from the main window and set the label font
        /// size. Large4K keeps the current GridSize and font. Every case then derives the box: with
        /// GridSize 90, the border is 60 by 60, the label height is 30, TextWidth is 72 and the
        /// corner radius is 60 × 0.073 = 4.38.
        /// </summary>
        public IconSize IconSize
        {
            get
            {
                return (IconSize)GetValue(IconSizeProperty);
            }
            set
            {
                SetValue(IconSizeProperty, value);

                double factor = 0.073;

                switch (value)
                {
                    case IconSize.Small:
                        {
                            GridSize = mainWindow.GridSize;
                            AppLabel.FontSize = 10;
                            break;
                        }

                    case IconSize.Medium:
                        {
                            GridSize = mainWindow.GridSize;
                            AppLabel.FontSize = 14;
                            break;
                        }

                    case IconSize.Large:
                        {
                            GridSize = mainWindow.GridSize;
                            AppLabel.FontSize = 21;
                            break;
                        }

                    case IconSize.Large4K:
                        {
                            break;
                        }
                }
                BorderWidth = BorderHeight = GridSize * 2 / 3;
                TextHeight = GridSize / 3;
                double cornerRadius = BorderWidth * factor;
                BorderCornerRadius = new CornerRadius(cornerRadius);
            }
        }

        /// <summary>
        /// Rounds the element's canvas position to the nearest multiple of GridSize on each axis,
        /// writes it back and returns it. With GridSize 90, left 130 has remainder 40, which is at
        /// most 45, so it becomes 90. Left 140 has remainder 50, so it moves by 40 to 180.
        /// </summary>
        private Point SnapToGrid(UIElement element)
        {
            double newLeft = Canvas.GetLeft(element) % GridSize;
            double newTop = Canvas.GetTop(element) % GridSize;
            Point point = new Point();
            // A remainder of exactly half a cell, such as 45 with GridSize 90, rounds down to the
            // lower grid line.
            if (newLeft <= GridSize / 2)
            {
                newLeft *= -1;
            }
            else
            {
                newLeft = GridSize - newLeft;
            }
            if (newTop <= GridSize / 2)
            {
                newTop *= -1;
            }
            else
            {
                newTop = GridSize - newTop;
            }
            newLeft += Canvas.GetLeft(element);
            newTop += Canvas.GetTop(element);
            point.X = newLeft;
            point.Y = newTop;
            Canvas.SetLeft(element, newLeft);
            Canvas.SetTop(element, newTop);
            return point;
        }

        /// <summary>
        /// The press is ignored while the main window shows its shadow, during the post-launch
        /// lock, and for partly visible or uninstalled tiles. e.Handled is set in every case, so
        /// the press goes no further up the element tree.
        /// </summary>
        private void MainBorder_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!mainWindow.IsShadowShown)
            {
                if (HasNewProcessStartet)
                {
                    return;
                }
                if (IsPartlyVisible)
                {
                    return;
                }
                if (!IsInstalled)
                {
                    return;
                }

                EffectMouseDown();

                // Marks a pending press, which UserControl_MouseMove turns into a drag once the
                // pointer passes the threshold.
                isLeftMouseButtonDownOnApp = true;
                if (!inDrag)
                {
                    // Raises the tile above its siblings while it moves; the drop resets it to 0.
                    Panel.SetZIndex(this, int.MaxValue);
                    pointBeforeDrag = new Point { X = Canvas.GetLeft(this), Y = Canvas.GetTop(this) };
                    // Origin for the threshold check and for the first move delta.
                    anchorPoint = e.GetPosition(null);


                    // Capture keeps move and release events coming to this tile even when the
                    // pointer leaves it.
                    MainBorder.CaptureMouse();

                    // The cursor clip starts where the grab point would sit with the tile at the
                    // canvas's top-left corner. It spans the canvas width minus the grab offset,
                    // so with a 400-wide canvas grabbed 25 in, the cursor can travel 375. Its
                    // height is the canvas height minus the tile width plus 20.
                    double parentWidth = mainWindow.AppCanvas.ActualWidth;
                    double allowedWidth = Convert.ToInt32(parentWidth - e.GetPosition(this).X);

                    System.Drawing.Rectangle cursorLockingRect = new System.Drawing.Rectangle
                    {
                        X = Convert.ToInt32(mainWindow.Left + mainWindow.AppCanvasBorder.Margin.Left + e.GetPosition(this).X),
                        Y = Convert.ToInt32(mainWindow.Top + mainWindow.TitleBar.ActualHeight + mainWindow.AppCanvasBorder.Margin.Top +
                                            e.GetPosition(this).Y),
                        Width = Convert.ToInt32(allowedWidth),
                        Height = Convert.ToInt32(mainWindow.AppCanvas.ActualHeight - ActualWidth + 20)
                    };
                    // The clip applies to the cursor everywhere until the release sets it back to
                    // Rectangle.Empty.
                    System.Windows.Forms.Cursor.Clip = cursorLockingRect;
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Turns a pending press into a drag once the pointer is threshold units from anchorPoint.
        /// It then moves the tile by the delta since the last event and clamps it inside the
        /// canvas.
        /// </summary>
        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isInstalled || IsPartlyVisible)
            {
                return;
            }
            if (isLeftMouseButtonDownOnApp)
            {
                Point point = e.GetPosition(mainWindow);
                // Moving from (100,100) to (109,112) gives a length of 15, which starts the drag.
                Vector offset = (point - anchorPoint);
                if (offset.Length >= threshold)
                {
                    inDrag = true;
                }
            }
            if (inDrag)
            {
                double parentWidth = mainWindow.AppCanvas.ActualWidth;
                double parentHeigth = mainWindow.AppCanvas.ActualHeight;
                Point point = e.GetPosition(mainWindow);
                // anchorPoint holds the previous event's position here, so only the newest
                // movement is added.
                double newLeft = Canvas.GetLeft(this) + point.X - anchorPoint.X;
                double newTop = Canvas.GetTop(this) + point.Y - anchorPoint.Y;
                if (newLeft <= 0)
                {
                    newLeft = 0;
                }
                else
                if (newLeft + ActualWidth > parentWidth - mainWindow.CanvasXTranslate)
                {
                    // The right bound is the canvas width less CanvasXTranslate. With width 400,
                    // translate 20 and a tile 60 wide, left is at most 320.
                    newLeft = parentWidth - ActualWidth - mainWindow.CanvasXTranslate;
                }
                if (newTop < 0)
                {
                    newTop = 0;
                }
                else
                    if (newTop + ActualHeight > parentHeigth)
                {
                    // The bottom bound is the plain canvas height, with no translate term.
                    newTop = parentHeigth - ActualHeight;
                }

                Canvas.SetLeft(this, newLeft);
                Canvas.SetTop(this, newTop);

                // The next move measures from here, so the tile follows the pointer without drift.
                anchorPoint = point;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Ends a press. It releases capture and the cursor clip, then either acts on a first plain
        /// click or finishes a drag with snap and swap. When the shadow is shown, or the tile is
        /// partly visible, only the pending flag is cleared.
        /// </summary>
        private void MainBorder_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A press that ends without a drag gives the tile back its grid point.
            if (isLeftMouseButtonDownOnApp && !inDrag)
                anchorPoint = pointBeforeDrag;
            // Cleared on every release, whatever the shadow or visibility state.
            isLeftMouseButtonDownOnApp = false;

            if (!mainWindow.IsShadowShown)
            {
                if (!IsPartlyVisible)
                {
                    MainBorder.ReleaseMouseCapture();
                    System.Windows.Forms.Cursor.Clip = System.Drawing.Rectangle.Empty;
                    // Counted before the check, so the first release makes it 1 and passes
                    // ClickCount < 2.
                    ClickCount++;

                    EffectMouseUp();

                    if (ClickCount < 2 && !inDrag)
                    {
                        // An installed tile with a path launches through ThreadCreator when the
                        // file exists. Otherwise a message appears and the counter is reset, so
                        // the next click tries again.
                        if (PathToExe != null && IsInstalled)
                        {
                            if (System.IO.File.Exists(PathToExe))
                            {
                                new ThreadCreator(PathToExe, this);
                            }
                            else
                            {
                                MessageBox.Show(Properties.Resources.PathToAppNotFound);
                                ClickCount = 0;
                            }
                        }
                        else
                        {
                            // Tiles without a path, or uninstalled ones, open a link viewer. Any
                            // previous viewer is closed first, so the main window tracks only one.
                            if (mainWindow.LinkViewer != null)
                            {
                                mainWindow.LinkViewer.Close();
                            }

                            Point location = this.PointToScreen(new Point(0, 0));

                            NILinkViewer linkViewer = new NILinkViewer();
                            linkViewer.Left = location.X;
                            // The viewer's left edge matches the tile's screen position, and its
                            // top sits one GridSize above the tile.
                            linkViewer.Top = location.Y - GridSize + linkViewer.ActualHeight;
                            linkViewer.LinkedApp = this;
                            mainWindow.LinkViewer = linkViewer;
                            linkViewer.Show();
                            EffectMouseLeave();

                            ClickCount = 0;
                            inDrag = false;
                        }
                    }

                    // Drag end snaps the tile, then looks in the same canvas for a tile whose
                    // AnchorPoint equals the snapped point. If one is found, it moves to this
                    // tile's start position, so the two swap places.
                    if (inDrag)
                    {
                        AppButton destinationApp = null;
                        AppButton targetApp = this;
                        Panel.SetZIndex(this, 0);
                        inDrag = false;

                        Point point = SnapToGrid(targetApp);

                        // Tiles hosted in a StackPanel get no canvas, and a null canvas makes the
                        // swap search below find nothing.
                        Canvas parentCanvas = targetApp.Parent is StackPanel ? null : (Canvas)targetApp.Parent;

                        ClickCount = 0;

                        foreach (AppButton app in mainWindow.AppList)
                        {
                            // Exact Point equality, so only a tile whose recorded anchor is
                            // precisely the snapped position matches.
                            if (!(app.Parent is StackPanel) && parentCanvas != null && app.AnchorPoint == point && parentCanvas == (Canvas)app.Parent)
                            {
                                destinationApp = app;
                                break;
                            }
                        }

                        // Set after the search, so the loop compared the snapped point against the
                        // other tiles' earlier anchors.
                        AnchorPoint = point;

                        if (destinationApp != null)
                        {
                            destinationApp.AnchorPoint = pointBeforeDrag;
                            Canvas.SetLeft(destinationApp, pointBeforeDrag.X);
                            Canvas.SetTop(destinationApp, pointBeforeDrag.Y);
                        }
                        targetApp.anchorPoint = point;
                        // Called once both tiles have their final positions.
                        mainWindow.ResizeLauncher();
                    }
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Hover effects are skipped for partly visible tiles.
        /// </summary>
        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!IsPartlyVisible)
            {
                EffectMouseEnter();
            }
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!IsPartlyVisible)
            {
                EffectMouseLeave();
            }
        }

        /// <summary>
        /// Animates the border from its current thickness to 1 over 200 ms and holds it there.
        /// Starting from the current value lets it continue from any unfinished animation, which
        /// the new storyboard replaces. The target name resolves within this control.
        /// </summary>
        private void EffectMouseEnter()
        {
            Thickness fromValue = MainBorder.BorderThickness;
            Thickness toValue = new Thickness(1);
            MainBorder.BorderBrush = BorderBrushColor;
            System.Windows.Media.Animation.ThicknessAnimation myAnimation = new System.Windows.Media.Animation.ThicknessAnimation
            {
                Duration = TimeSpan.FromMilliseconds(200),
                FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd,
                From = fromValue,
                To = toValue
            };
            System.Windows.Media.Animation.Storyboard.SetTargetName(myAnimation, "MainBorder");
            System.Windows.Media.Animation.Storyboard.SetTargetProperty(myAnimation,
                new PropertyPath(System.Windows.Controls.Border.BorderThicknessProperty));
            System.Windows.Media.Animation.Storyboard storyboard = new System.Windows.Media.Animation.Storyboard();
            storyboard.Children.Add(myAnimation);
            storyboard.Begin(this);
        }

        /// <summary>
        /// Same as the enter effect, but it eases the border down to 0.
        /// </summary>
        private void EffectMouseLeave()
        {
            Thickness fromValue = MainBorder.BorderThickness;
            Thickness toValue = new Thickness(0);
            MainBorder.BorderBrush = BorderBrushColor;
            MainBorder.BorderThickness = MainBorder.BorderThickness;
            System.Windows.Media.Animation.ThicknessAnimation myAnimation = new System.Windows.Media.Animation.ThicknessAnimation
            {
                Duration = TimeSpan.FromMilliseconds(200),
                FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd,
                From = fromValue,
                To = toValue
            };
            System.Windows.Media.Animation.Storyboard.SetTargetName(myAnimation, "MainBorder");
            System.Windows.Media.Animation.Storyboard.SetTargetProperty(myAnimation,
                new PropertyPath(System.Windows.Controls.Border.BorderThicknessProperty));
            System.Windows.Media.Animation.Storyboard storyboard = new System.Windows.Media.Animation.Storyboard();
            storyboard.Children.Add(myAnimation);
            storyboard.Begin(this);
        }

        /// <summary>
        /// Thickens the border to 3 within 60 ms as press feedback, starting from whatever
        /// thickness is showing.
        /// </summary>
        private void EffectMouseDown()
        {
            Thickness fromValue = MainBorder.BorderThickness;
            Thickness toValue = new Thickness(3);
            System.Windows.Media.Animation.ThicknessAnimation myAnimation = new System.Windows.Media.Animation.ThicknessAnimation
            {
                Duration = TimeSpan.FromMilliseconds(60),
                FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd,
                AutoReverse = false,
                From = fromValue,
                To = toValue
            };
            System.Windows.Media.Animation.Storyboard.SetTargetName(myAnimation, "MainBorder");

            System.Windows.Media.Animation.Storyboard.SetTargetProperty(myAnimation,
                new PropertyPath(System.Windows.Controls.Border.BorderThicknessProperty));
            System.Windows.Media.Animation.Storyboard storyboard = new System.Windows.Media.Animation.Storyboard();
            storyboard.Children.Add(myAnimation);
            storyboard.Begin(this);
        }

        /// <summary>
        /// Starts from 3, the end value of EffectMouseDown, rather than the current thickness, then
        /// eases to 1 in 60 ms.
        /// </summary>
        private void EffectMouseUp()
        {
            Thickness fromValue = new Thickness(3);
            Thickness toValue = new Thickness(1);
            System.Windows.Media.Animation.ThicknessAnimation myAnimation = new System.Windows.Media.Animation.ThicknessAnimation
            {
                Duration = TimeSpan.FromMilliseconds(60),
                FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd,
                AutoReverse = false,
                From = fromValue,
                To = toValue
            };
            System.Windows.Media.Animation.Storyboard.SetTargetName(myAnimation, "MainBorder");

            System.Windows.Media.Animation.Storyboard.SetTargetProperty(myAnimation,
                new PropertyPath(System.Windows.Controls.Border.BorderThicknessProperty));
            System.Windows.Media.Animation.Storyboard storyboard = new System.Windows.Media.Animation.Storyboard();
            storyboard.Children.Add(myAnimation);
            storyboard.Begin(this);
        }

        /// <summary>
        /// Remaining timer ticks of the post-launch lock.
        /// </summary>
        private long tickCount;
        /// <summary>
        /// Registered without metadata, so defaults are the type defaults and there are no change
        /// callbacks. The side effects in the Skin, IconSize, ChosenLanguage and BorderBrushColor
        /// setters run only when the property is assigned in code, not when a binding or SetValue
        /// changes the value.
        /// </summary>
        public static readonly DependencyProperty PathProperty =
            DependencyProperty.Register("PathToExe", typeof(string), typeof(AppButton));
        public static DependencyProperty IdentifierProperty =
            DependencyProperty.Register("Identifier", typeof(string), typeof(AppButton));
        public static DependencyProperty BorderBackgroundInnerColorProperty =
            DependencyProperty.Register("BorderBackgroundInnerColor", typeof(Color), typeof(AppButton));
        public static DependencyProperty BorderBackgroundOuterColorProperty =
            DependencyProperty.Register("BorderBackgroundOuterColor", typeof(Color), typeof(AppButton));
        public static DependencyProperty BorderBrushColorProperty =
            DependencyProperty.Register("BorderBrushColor", typeof(Brush), typeof(AppButton));
        public static DependencyProperty ChosenLanguageProperty =
            DependencyProperty.Register("ChosenLanguage", typeof(Language), typeof(AppButton));
        public static DependencyProperty SkinProperty =
            DependencyProperty.Register("Skin", typeof(Skin), typeof(AppButton));
        public static DependencyProperty IconSizeProperty =
            DependencyProperty.Register("IconSize", typeof(IconSize), typeof(AppButton));
        private double threshold;
        /// <summary>
        /// True from an accepted press until the next release.
        /// </summary>
        private bool isLeftMouseButtonDownOnApp;
        /// <summary>
        /// True once the pointer passes the threshold during a press. It is cleared at the drop or
        /// when the link viewer opens.
        /// </summary>
        private bool inDrag;
        private bool hasNewProcessStartet;
        /// <summary>
        /// A swapped tile is moved to this point.
        /// </summary>
        private Point pointBeforeDrag;
        private Point anchorPoint;
        /// <summary>
        /// Cached at construction. The tile relies on it for grid size, canvas bounds, resources,
        /// the app list and the link viewer.
        /// </summary>
        private readonly Launcher mainWindow;
        private string labelText;
        private double borderWidth;
        private double borderHeight;
        private CornerRadius borderCornerRadius;
        private double textHeight;
        private double textWidth;
        private bool isInstalled;
    }
}
