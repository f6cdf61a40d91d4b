/*
 * Enumerations shared across the launcher for colors, app identities, ordering, button and menu
 * states, icon sizes, language and skin. AppExe and AppNames each have 21 members, and
 * FirstLoadDefaultOrder gives the same 21 names as AppNames explicit numbers 0 to 20. Every other
 * enum leaves its values implicit, so each member's number is its position in the list, starting
 * at 0.
 */
namespace MellaTia.Models
{
    namespace Enums
    {
        public enum AppColors
        {
            AppBackgroundDark,
            AppBackgroundLight,
            TextDark,
            TextLight
        }
        /// <summary>
        /// Enum ToString returns these names exactly as written, mixed casing included, so renaming
        /// a member changes any text built from it.
        /// </summary>
        public enum AppExe
        {
            EINKBRUK,
            KRANBRUK,
            anschlus,
            bemess,
            Dachverb,
            DLT,
            esw,
            Funda,
            Giebw,
            HALLENRA,
            Kon,
            kopfpl,
            KRANBAHN,
            PFETTEN,
            pultdach,
            RAHMENEC,
            schubfeld,
            STABNACH,
            TRAPEZBL,
            UNSYMMI,
            wandverb
        }
        /// <summary>
        /// Three members, the same count as AppNameManagement below.
        /// </summary>
        public enum AppExeManagement
        {
            DATENH,
            Fernwartung,
            StatikUpdate
        }
        public enum AppNameManagement
        {
            OrderManagement,
            RemoteMaintenance,
            Update
        }
        /// <summary>
        /// Implicit values follow declaration order, which differs from FirstLoadDefaultOrder:
        /// HallFrame is 9 here but 18 there, so casting a number from one enum to the other names a
        /// different app.
        /// </summary>
        public enum AppNames
        {
            OneBeamCraneBridge,
            TwoBeamCraneBridge,
            Connections,
            ElementAnalysis,
            RoofFormation,
            ContinuousBeam,
            FlatFramework,
            Foundations,
            GableWall,
            HallFrame,
            ConicalFrameStems,
            Faceplate,
            CraneTrain,
            Purlins,
            MonopitchRoofFrame,
            FrameCorner,
            ThrustField,
            StabilityProof,
            TrapezSheet,
            UnsymIProfiles,
            WallFormation,
        }

        /// <summary>
        /// Default is 0, so a field of this type that is never set reads as Default.
        /// </summary>
        public enum AppOrder
        {
            Default,
            AlphabeticalAscent,
            AlphabeticalDescent,
            UserSave
        }
        public enum ButtonState
        {
            Default,
            MouseOver,
            MouseDown,
            MouseUp,
            MouseLeave,
            Disabled
        }
        /// <summary>
        /// Values are explicit, so moving these lines changes no number; they run 0 to 20 with no
        /// gap or repeat.
        /// </summary>
        public enum FirstLoadDefaultOrder
        {
            StabilityProof = 0,
            Connections = 1,
            RoofFormation = 2,
            WallFormation = 3,
            Purlins = 4,
            FrameCorner = 5,
            Faceplate = 6,
            Foundations = 7,
            ContinuousBeam = 8,
            ElementAnalysis = 9,
            TrapezSheet = 10,
            ThrustField = 11,
            UnsymIProfiles = 12,
            ConicalFrameStems = 13,
            CraneTrain = 14,
            OneBeamCraneBridge = 15,
            TwoBeamCraneBridge = 16,
            FlatFramework = 17,
            HallFrame = 18,
            MonopitchRoofFrame = 19,
            GableWall = 20,
        }
        public enum InstallationChange
        {
            Added,
            Removed
        }
        /// <summary>
        /// Small is 0 and is therefore what an unset IconSize holds.
        /// </summary>
        public enum IconSize
        {
            Small,
            Medium,
            Large,
            Large4K
        }
        public enum InstallState
        {
            Installed,
            NotInstalled
        }
        /// <summary>
        /// English is 0, so a LauncherConfig read from JSON that has no Language value keeps
        /// English.
        /// </summary>
        public enum Language
        {
            English,
            Deutsch
        }
        public enum MainColors
        {
            TextDark,
            TextLight,
            BackgroundDark,
            BackgroundLight
        }
        public enum MenuState
        {
            Hidden,
            Visible
        }
        public enum SideMenuColors
        {
            RightBackgroundDark,
            LeftBackgroundDark,
            RightBackgroundLight,
            LeftBackgroundLight,
            TextDark,
            TextLight,
            ButtonDefaultDark,
            ButtonDefaultLight,
            ButtonClickDark,
            ButtonClickLight
        }
        /// <summary>
        /// Dark is 0, so an unset Skin, as in a LauncherConfig read without one, is Dark.
        /// </summary>
        public enum Skin
        {
            Dark,
            Bright
        }
        public enum TitleBarColors
        {
            BackgroundDark,
            BackgroundLight,
            TextDark,
            TextLight
        }
    }
}
