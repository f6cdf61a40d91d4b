/*
 * Plain settings classes that ConfigSerializer writes to JSON and reads back. LauncherConfig holds
 * window geometry, canvas offsets, look, startup flags and two lists of per-app entries, and
 * ManagementData and S2KAppData each describe one app with its executable path and install flag.
 * No logic lives here, so every value comes from whoever fills or reads the object.
 */
using MellaTia.Models;
using Enums = MellaTia.Models.Enums;
using System.Collections.Generic;
using System.Windows;

namespace MellaTia.Config
{
    public class LauncherConfig
    {
        public double WindowTop { get; set; }
        public double WindowLeft { get; set; }
        public double WindowHeight { get; set; }
        public double WindowWidth { get; set; }
        public double CanvasXTranslate { get; set; }
        public double NICanvasXTranslate { get; set; }
        public double NICanvasHeight { get; set; }
        public WindowState State { get; set; }
        public Enums.Language Language { get; set; }
        public Enums.Skin Skin { get; set; }
        public Enums.IconSize IconSize { get; set; }
        public bool ChkRun { get; set; }
        public bool ChkAutoUpdate { get; set; }
        public int AppInstalledCount { get; set; }
        public bool AreUninstalledAppsShown { get; set; }
        public double GridSize { get; set; }
        /// <summary>
        /// Either list stays null when the JSON lacks it, because nothing here creates an empty
        /// one.
        /// </summary>
        public List<S2KAppData> S2KAppData { get; set; }
        public List<ManagementData> ManagementData { get; set; }
    }

    public class ManagementData
    {
        public Enums.AppNameManagement Identifier { get; set; }
        public string ExePath { get; set; }        
        public bool IsInstalled { get; set; }
    }

    public class S2KAppData
    {
        /// <summary>
        /// Group and GroupOrder have private setters, so this constructor is the only way to set
        /// them; Json.NET finds no parameterless constructor and passes the matching JSON values
        /// into these parameters when it reads the list back.
        /// </summary>
        public S2KAppData(int group, int groupOrder)
        {
            Group = group;
            GroupOrder = groupOrder;
        }
        public string Identifier { get; set; }
        public string ExePath { get; set; }
        public string WebLink { get; set; }
        public string FullName { get; set; }
        public string AppNameDE { get; set; }
        public string AppNameEN { get; set; }
        public string ImageName { get; set; }
        public Point AnchorPoint { get; set; }
        public int Group { get; private set; }
        public int GroupOrder { get; private set; }
        public bool IsInstalled { get; set; }
    }
}
