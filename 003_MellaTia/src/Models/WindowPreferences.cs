/*
 * Moves the main window's position, size, state and canvas offsets between the Launcher window and
 * plain fields. Save copies from the window into the fields, Load copies them back, and SizeToFit
 * and MoveIntoView clamp the window using the stored fields against the virtual screen, the box
 * spanning all monitors. Construct it only once Application.Current.MainWindow is a Launcher, or
 * the cast throws.
 */
using MellaTia.Views;
using System.Windows;
using MellaTia.Models.Enums;

namespace MellaTia.Models
{
    public class WindowPreferences
    {
        readonly Launcher main;
        public double Top;
        public double Left;
        public double Height;
        public double Width;
        public double NICanvasXTranslate;
        public double CanvasXTranslate;
        public WindowState State;

        /// <summary>
        /// Load and Save never touch Theme or Language.
        /// </summary>
        public Skin Theme;
        public Language Language;

        public WindowPreferences()
        {
            main = (Launcher)Application.Current.MainWindow;
        }
        public void Load()
        {
            main.Top = Top;
            main.Left = Left;
            main.Height = Height;
            main.Width = Width;
            main.CanvasXTranslate = CanvasXTranslate;
            main.NICanvasXTranslate = NICanvasXTranslate;
            main.WindowState = State;
        }
        public void Save()
        {
            Top = main.Top;
            Left = main.Left;
            Height = main.Height;
            Width = main.Width;
            CanvasXTranslate = main.CanvasXTranslate;
            NICanvasXTranslate = main.NICanvasXTranslate;
            State = main.WindowState;
        }

        public void SizeToFit()
        {
            // Compares the stored fields but changes only the window, so MoveIntoView still sees
            // the unclamped size unless Save runs in between.
            if (Height > SystemParameters.VirtualScreenHeight) main.Height = SystemParameters.VirtualScreenHeight;
            if (Width > SystemParameters.VirtualScreenWidth) main.Width = SystemParameters.VirtualScreenWidth;
        }
        public void MoveIntoView()
        {
            // Checks the window's middle against the far edge: with screen top 0 and height 1080,
            // a window at Top 900 with Height 400 has 900 + 200 above 1080, so Top becomes 1080 -
            // 400 = 680.
            if (Top + (Height / 2) > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight) main.Top = SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - Height;
            if (Left + (Width / 2) > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth) main.Left = SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - Width;

            // Running after the far-edge checks, these put the top-left corner of a window larger
            // than the screen on the screen's top-left.
            if (Top < SystemParameters.VirtualScreenTop) main.Top = SystemParameters.VirtualScreenTop;
            if (Left < SystemParameters.VirtualScreenLeft) main.Left = SystemParameters.VirtualScreenLeft;
        }
    }
}
