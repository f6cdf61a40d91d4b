/*
 * Two static palettes, one for the dark skin and one for the bright, each with the same sixteen
 * field names, so switching palettes means reading the same name from the other class. Every value
 * is a WPF Color given as alpha, red, green and blue bytes, where an alpha below 255 makes the
 * color partly transparent. The fields are not readonly, so any code can replace a color for the
 * whole program.
 */
using System.Windows.Media;

namespace MellaTia.Models
{
    /// <summary>
    /// This class simply holds static colors 
    /// </summary>
    public static class LauncherColorsDark
    {
        public static Color TextColor = Colors.WhiteSmoke;
        public static Color CanvasBack = Color.FromArgb(255, 54, 54, 54);
        public static Color YellowBorder = Color.FromArgb(255, 255, 204, 51);
        public static Color AppBackgroundInside = Color.FromArgb(255, 42, 42, 42);
        public static Color AppBackgroundOutside = Color.FromArgb(255, 20, 20, 20);
        public static Color SideMenuRigthBack = Color.FromArgb(255, 54, 54, 54);
        public static Color SideMenuLeftBack = Color.FromArgb(255, 86, 86, 86);
        public static Color SideMenuButtonDefault = Color.FromArgb(255, 134, 134, 134);
        public static Color SideMenuButtonMouseEnter = Color.FromArgb(255, 100, 100, 100);
        public static Color SideMenuButtonMouseDown = Color.FromArgb(255, 150, 150, 150);
        public static Color SideMenuBorder = Colors.WhiteSmoke;
        /// <summary>
        /// Alpha 77 of 255 gives black at about 30 percent opacity; the bright palette uses the
        /// same value.
        /// </summary>
        public static Color Shadow = Color.FromArgb(77, 0, 0, 0);
        public static Color TitleBarBackground = Color.FromArgb(255, 70, 70, 70);
        public static Color TitleBarHoverBackground = Color.FromArgb(255, 54, 54, 54);
        public static Color TitleBarHoverForeground = Colors.WhiteSmoke;
        /// <summary>
        /// Alpha 150 covers at about 59 percent, letting roughly 41 percent of what lies beneath
        /// show through.
        /// </summary>
        public static Color AppButtonNotInstalledOverlay = Color.FromArgb(150, 70, 70, 70);
    }
    public static class LauncherColorsBright
    {
        public static Color TextColor = Color.FromArgb(255, 20, 20, 20);
        public static Color CanvasBack = Colors.WhiteSmoke;
        /// <summary>
        /// In this palette the field holds near-black 20, 20, 20; only the dark palette's value is
        /// yellow.
        /// </summary>
        public static Color YellowBorder = Color.FromArgb(255, 20, 20, 20);
        public static Color AppBackgroundInside = Color.FromArgb(255, 210, 210, 210);
        public static Color AppBackgroundOutside = Color.FromArgb(255, 180, 180, 180);
        public static Color SideMenuRigthBack = Colors.WhiteSmoke;
        public static Color SideMenuLeftBack = Color.FromArgb(255, 134, 134, 134);
        public static Color SideMenuButtonDefault = Colors.WhiteSmoke;
        /// <summary>
        /// Black at alpha 77 here and 150 below darkens whatever lies under the button by about 30
        /// and 59 percent instead of painting a fixed grey.
        /// </summary>
        public static Color SideMenuButtonMouseEnter = Color.FromArgb(77, 00, 00, 00);
        public static Color SideMenuButtonMouseDown = Color.FromArgb(150, 00, 00, 00);
        public static Color SideMenuBorder = Color.FromArgb(255, 134, 134, 134);
        public static Color Shadow = Color.FromArgb(77, 0, 0, 0);
        public static Color TitleBarBackground = Color.FromArgb(255, 225, 225, 225);
        public static Color TitleBarHoverBackground = Color.FromArgb(255, 190, 190, 190);
        public static Color TitleBarHoverForeground = Color.FromArgb(255, 20, 20, 20);
        /// <summary>
        /// Alpha 180, higher than the dark palette's 150, makes this pale overlay cover about 71
        /// percent.
        /// </summary>
        public static Color AppButtonNotInstalledOverlay = Color.FromArgb(180, 230, 230, 230);


    }
}
