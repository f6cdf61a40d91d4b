/*
 * Builds the launcher's list of tools, places each one as a button on the installed or the
 * not-installed canvas, and handles sorting and update checks. The constructor taking the launcher
 * window runs Init. Init finds the install and config paths, records the management tools, and
 * loads app data either from the saved config or, on a first start, from ApplicationInfo.json. It
 * then calls Populate, which assigns anchor points and draws the buttons. A saved config is
 * compared with the files on disk, and apps that appeared or vanished are collected in changedApps
 * so Populate can place them. LauncherConfig.S2KAppData and AppDataList hold the same S2KAppData
 * objects, so anchor changes made through one list show in the other.
 */
namespace MellaTia.Models
{
    using Newtonsoft.Json;
    using MellaTia.Config;
    using MellaTia.Service;
    using MellaTia.Views;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;

    public class AppManager
    {
        /// <summary>
        /// Only records the given directory as InstallPath; main stays unset and Init is not run,
        /// so no config or app data is loaded.
        /// </summary>
        public AppManager(string installationDir)
        {
            this.InstallPath = installationDir;
        }

        public int AppsInstalledCount { get; private set; }

        /// <summary>
        /// The launcher window; its canvases, GridSize, language and layout properties are read and
        /// written throughout.
        /// </summary>
        private readonly Launcher main;

        public Dictionary<string, string> ManagementPaths { get; private set; }

        public List<string> AppsFound { get; private set; }

        public LauncherConfig LauncherConfig { get; set; }

        public List<S2KAppData> AppDataList { get; private set; }

        public string InstallPath { get; private set; }

        public string InitPath { get; private set; }

        public string CfgPath { get; private set; }

        public bool AppDataLoadingComplete { get; set; }

        public bool CheckForUpdates { get; set; }

        /// <summary>
        /// Compared with the number of installed apps in Init to set the launcher's
        /// AreAllAppsInstalled flag.
        /// </summary>
        private const int releasedAppsCount = 21;
        /// <summary>
        /// The Added and Removed keys are created only in InitFromConfig, and Populate reads them
        /// only on its config-file branch, which checks the same file that Init checked.
        /// </summary>
        private Dictionary<Enums.InstallationChange, List<S2KAppData>> changedApps = new Dictionary<Enums.InstallationChange, List<S2KAppData>>();

        /// <summary>
        /// Built by SetupManagementApps and stored into LauncherConfig at the end of Populate.
        /// </summary>
        private List<ManagementData> managementData;
        private string appInfoPath;

        public AppManager(Launcher main)
        {
            this.main = main;
            this.AppDataLoadingComplete = false;
            this.Init();
        }

        private void Init()
        {
            // GetInstallPath must run first, since every later step reads InstallPath, CfgPath or
            // appInfoPath.
            this.GetInstallPath();
            this.SetupManagementApps();

            if (File.Exists(this.CfgPath))
            {
               this.InitFromConfig();
            }
            else
            {
                this.InitFromJson();
            }

            // For example, with 21 installed entries AreAllAppsInstalled becomes true, and with 20
            // it becomes false.
            this.AppsInstalledCount = AppDataList.Where(app => app.IsInstalled).Count();
            main.AreAllAppsInstalled = this.AppsInstalledCount == releasedAppsCount;

            Populate();
        }

        private void SetupManagementApps()
        {
            this.managementData = new List<ManagementData>();

            var titleBar    = main.TitleBar;
            var titleDropMenu = main.TitleDropMenu;

            // The two enums are paired by position: the idx-th name of AppExeManagement gets the
            // AppNameManagement value whose number is idx.
            var appNames    = Enum.GetNames(typeof(Enums.AppNameManagement));
            var appExes     = Enum.GetNames(typeof(Enums.AppExeManagement));
            int idx = 0;

            foreach (var exe in appExes)
            {
                // Each management exe is expected directly in InstallPath, for example InstallPath
                // + "\" + name + ".exe".
                string path         = Path.Combine(this.InstallPath, exe + ".exe");
                bool   isInstalled  = File.Exists(path);

                var mData = new ManagementData()
                {
                    Identifier   = (Enums.AppNameManagement)idx,
                    ExePath      = path,
                    IsInstalled  = isInstalled
                };

                this.managementData.Add(mData);
                idx++;
            }

            // The title bar and its drop menu receive the same three paths, whether or not each
            // exe exists.
            titleBar.PathOrderManagement = titleDropMenu.PathOrderManagement = this.managementData.FirstOrDefault(d => d.Identifier == Enums.AppNameManagement.OrderManagement).ExePath ;
            titleBar.PathRemoteMaintenance = titleDropMenu.PathRemoteMaintenance = this.managementData.FirstOrDefault(d => d.Identifier == Enums.AppNameManagement.RemoteMaintenance).ExePath ;
            titleBar.PathUpdate = titleDropMenu.PathUpdate = this.managementData.FirstOrDefault(d => d.Identifier == Enums.AppNameManagement.Update).ExePath ;
        }

        /// <summary>
        /// Loads the saved config, compares it with what is on disk, records the differences in
        /// changedApps, and saves the config again right away. Because of that save, the next start
        /// compares against the current state and reports only newer changes.
        /// </summary>
        private void InitFromConfig()
        {
            this.LauncherConfig = ConfigSerializer.Read(this.CfgPath);

            // A second call would throw on these duplicate keys; Init calls this method once per
            // AppManager.
            changedApps.Add(Enums.InstallationChange.Added, new List<S2KAppData>());
            changedApps.Add(Enums.InstallationChange.Removed, new List<S2KAppData>());
            this.AppDataList = new List<S2KAppData>();

            //Check for Install Path changes
            foreach (S2KAppData appDatum in this.LauncherConfig.S2KAppData)
            {
                // Only the file name is kept, so a moved installation still resolves. For example
                // "D:\Old\Tool.exe" becomes InstallPath + "\Tool.exe". A path that an older start
                // saved as null stays null, so it is read back as not installed.
                if (appDatum.ExePath != null)
                    appDatum.ExePath = Path.Combine(this.InstallPath, Path.GetFileName(appDatum.ExePath));
            }

            // Fresh copies are built without IsInstalled, so the saved install state stays
            // readable in LauncherConfig.S2KAppData for the comparison below.
            foreach (S2KAppData appDatum in this.LauncherConfig.S2KAppData)
            {
                S2KAppData appData = new S2KAppData(appDatum.Group, appDatum.GroupOrder)
                {
                    Identifier                      = appDatum.Identifier,
                    FullName                        = appDatum.FullName,
                    AppNameDE                       = appDatum.AppNameDE,
                    AppNameEN                       = appDatum.AppNameEN,
                    ExePath                         = appDatum.ExePath,
                    AnchorPoint                     = appDatum.AnchorPoint,
                    WebLink                         = appDatum.WebLink,
                    ImageName                       = appDatum.ImageName
                };

                AppDataList.Add(appData);
            }

            //If exe cannot be found -> Set as not installed
            foreach (S2KAppData appDatum in AppDataList)
            {
                // File.Exists returns false for a null path, so an entry without an ExePath counts
                // as not installed.
                if (!File.Exists(appDatum.ExePath))
                {
                    appDatum.IsInstalled = false;
                }
                else
                {
                    appDatum.IsInstalled = true;
                }
            }

            // configApp is found for every entry because AppDataList was copied from the same
            // config list. An app that was installed in the config but is not on disk now goes to
            // Removed, and the reverse goes to Added.
            foreach (var appData in this.AppDataList)
            {
                var configApp = LauncherConfig.S2KAppData.FirstOrDefault(app => app.Identifier == appData.Identifier);

                if (!appData.IsInstalled && configApp.IsInstalled)
                {
                    changedApps[Enums.InstallationChange.Removed].Add(appData);
                }
                else if (appData.IsInstalled && !configApp.IsInstalled)
                {
                    changedApps[Enums.InstallationChange.Added].Add(appData);
                }
            }

            // From here on the config holds the new copies, so the old IsInstalled values are
            // overwritten when the file is saved.
            LauncherConfig.S2KAppData = this.AppDataList;
            ConfigSerializer.Save(this.CfgPath, LauncherConfig);

            // The saved language, skin and icon size are pushed to the window before Populate
            // draws any buttons.
            main.ChosenLanguage     = LauncherConfig.Language;
            main.Skin               = LauncherConfig.Skin;
            main.IconSize           = LauncherConfig.IconSize;
        }

        /// <summary>
        /// First-start path: each top-level JSON key is an app identifier, and its inner object
        /// supplies the names, group, order, exe and link. A default config is then created; the
        /// config file itself is not written here.
        /// </summary>
        private void InitFromJson()
        {
            Dictionary<string, Dictionary<string, string>> JSONobject = new Dictionary<string, Dictionary<string, string>>();
            this.AppDataList = new List<S2KAppData>();
            try
            {
                // If one of the four caught exceptions occurs, AppDataList keeps the apps added
                // before the error, and the default config below is still created.
                JSONobject = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(System.IO.File.ReadAllText(this.appInfoPath, System.Text.Encoding.UTF8));
            
                foreach (var rows in JSONobject)
                {
                    var appInfo = rows.Value;
                    string identifier = rows.Key;

                    string nameDE               = appInfo["de"];
                    string nameEN               = appInfo["en"];
                    // Group and GroupOrder are parsed with the current culture; SortAppsDefault
                    // later uses them to pick a row and a column.
                    int group                   = Convert.ToInt32(appInfo["Group"], CultureInfo.CurrentCulture);
                    int groupOrder              = Convert.ToInt32(appInfo["GroupOrder"], CultureInfo.CurrentCulture);
                    string exeTryPath           = Path.Combine((this.InstallPath), appInfo["exe"]);
                    string weblink              = appInfo["WebLink"];
                    // An app counts as installed only if both the exe and a same-named dll exist,
                    // for example Tool.exe and Tool.dll in InstallPath.
                    bool isInstalled            = File.Exists(exeTryPath) && File.Exists(Path.ChangeExtension(exeTryPath, ".dll"));

                    // The identifier also serves as the image name, and in Populate as the
                    // resource key for FullName.
                    var image = identifier;

                    var appDataListObject = new S2KAppData(group, groupOrder)
                    {
                        Identifier                      = identifier,
                        AppNameDE                       = nameDE,
                        AppNameEN                       = nameEN,
                        ExePath                         = exeTryPath,
                        WebLink                         = weblink,
                        IsInstalled                     = isInstalled,
                        ImageName                       = image
                    };
                    this.AppDataList.Add(appDataListObject);
                }
            }
            catch (ArgumentNullException)
            {
                Log.Write("Path is a null reference.", LogLevel.Error);
            }
            catch (System.Security.SecurityException)
            {
                Log.Write("The caller does not have the required permission.", LogLevel.Error);
            }
            catch (ArgumentException)
            {
                Log.Write("Path is an empty string, contains only white spaces, or contains invalid characters.", LogLevel.Error);
            }
            catch (DirectoryNotFoundException)
            {
                Log.Write("The path encapsulated in the Directory object does not exist.", LogLevel.Error);
            }

            // Called with false on the first start only; later starts take the config branch and
            // do not reach this call.
            WinStartup.WriteRegistry(false);

            this.CheckForUpdates = true;
            this.LauncherConfig = new LauncherConfig
            {
                Skin                    = Enums.Skin.Dark,
                IconSize                = Enums.IconSize.Medium,
                ChkAutoUpdate           = true
            };

            // Only the culture "de-DE" selects German. "en-GB" and every other culture fall back
            // to English.
            switch (Thread.CurrentThread.CurrentCulture.Name)
            {
                case "de-DE":
                    LauncherConfig.Language = Enums.Language.Deutsch;
                    break;
                case "en-GB":
                    LauncherConfig.Language = Enums.Language.English;
                    break;
                default:
                    LauncherConfig.Language = Enums.Language.English;
                    break;
            }
            main.ChosenLanguage     = LauncherConfig.Language;
            main.Skin               = LauncherConfig.Skin;
            main.IconSize           = LauncherConfig.IconSize;
        }

        /// <summary>
        /// Fills the Canvas depending on which apps are installed.
        /// </summary>
        public void Populate()
        {
            // The same file check as in Init chooses the branch, so the config branch runs only
            // after InitFromConfig has filled changedApps.
            if (File.Exists(this.CfgPath))
            {
                this.CheckForUpdates = LauncherConfig.ChkAutoUpdate;
                // Added and removed apps are handled only when the saved installed count differs
                // from the current one. For example, if one app is added and another removed, the
                // counts stay equal and both lists are skipped.
                int appCount = LauncherConfig.AppInstalledCount;
                if (appCount != this.AppsInstalledCount)
                {
                    if (changedApps[Enums.InstallationChange.Removed].Count > 0)
                    {
                        var removedApps                 = this.changedApps[Enums.InstallationChange.Removed];
                        List<S2KAppData> currInstalled  = this.AppDataList.Where(app => app.IsInstalled).ToList();
                        // Removed apps are lined up in the not-installed row. With GridSize 100
                        // and a not-installed app already at (0,0), the first removed app gets
                        // (100,0) and the next one starts checking at (200,0).
                        Point point                     = new Point(0, 0);

                        //AnchorPosition Check for removed Apps
                        foreach (var removedApp in removedApps)
                        {
                            // A single pass over AppDataList moves the point right once for each
                            // not-installed app found exactly at it.
                            foreach (var currApp in AppDataList)
                            {
                                if (!currApp.IsInstalled && currApp.AnchorPoint == point)
                                {
                                    point.X += main.GridSize;
                                }
                            }
                            removedApp.AnchorPoint  = point;
                            point                   = new Point(point.X + main.GridSize, point.Y);
                        }

                        // The removed entries are the same objects that were taken from
                        // AppDataList in InitFromConfig, so the index lookup always finds them.
                        foreach (var removedApp in removedApps)
                        {
                            int idx                         = this.AppDataList.FindIndex(app => app.Identifier == removedApp.Identifier);
                            // ExePath keeps only the file name, so the button for a removed tool
                            // cannot start the old path and the next start finds the tool again
                            // once it is reinstalled.
                            AppDataList[idx].ExePath        = Path.GetFileName(AppDataList[idx].ExePath);
                            AppDataList[idx].AnchorPoint    = removedApp.AnchorPoint;
                            AppDataList[idx].IsInstalled    = false;
                        }

                        LauncherConfig.S2KAppData = AppDataList;

                        // SortAppsDefault gives the not-installed apps new anchors in group order
                        // along row 0 and draws only those apps. The full redraw below then
                        // replaces that canvas content.
                        List<S2KAppData> newNICanvasList = new List<S2KAppData>();
                        foreach (var app in AppDataList)
                        {
                            if (!app.IsInstalled)
                            {
                                newNICanvasList.Add(app);
                            }
                        }
                        this.SortAppsDefault(newNICanvasList);
                    }

                    if (changedApps[Enums.InstallationChange.Added].Count > 0)
                    {
                        //Add new app to free place on canvas
                        this.AssignAddedAppsAnchors();

                        // AssignAddedAppsAnchors has marked the added apps as installed, so the
                        // list passed here holds only apps that are still missing.
                        var uninstalledApps = this.AppDataList.Where(app => app.IsInstalled == false).ToList();
                        this.SortAppsDefault(uninstalledApps);
                       MessageBox.Show(Properties.Resources.FoundNewApps, "Info", MessageBoxButton.OK, MessageBoxImage.Information);

                    }                    
                }

                // Every entry is redrawn at its current anchor, whether or not any install changes
                // were found.
                this.FillCanvas(AppDataList);
                main.IsNICanvasShown = LauncherConfig.AreUninstalledAppsShown;

                this.LauncherConfig.S2KAppData = this.AppDataList;
            }
            else
            {
                // First start: names come from the resource file for the current UI culture, using
                // the identifier as the key.
                foreach (var appData in this.AppDataList)
                {
                    appData.FullName = Properties.Resources.ResourceManager.GetString(appData.Identifier,Thread.CurrentThread.CurrentUICulture);
                }
                
                LauncherConfig.S2KAppData = this.AppDataList;

                // A fixed start height is used with the not-installed canvas hidden;
                // ResizeLauncher below adjusts the window from there.
                main.Height = 890;
                main.IsNICanvasShown = false;
                main.HideNICanvas();

                // LauncherConfig.S2KAppData keeps the JSON order while AppDataList becomes the
                // sorted list; both lists hold the same objects, so the new anchors are visible
                // through both.
                this.AppDataList = this.SortAppsDefault(this.AppDataList);
            }

            #region Final settings

            // The border of the not-installed canvas gets its saved height only when that canvas
            // is shown; otherwise the height is 0.
            LauncherConfig.ManagementData   = this.managementData;
            main.NICanvasBorder.Height   = main.IsNICanvasShown ? LauncherConfig.NICanvasHeight : 0;
            main.ResizeLauncher();

            this.AppDataLoadingComplete = true;

            #endregion
        }

        /// <summary>
        /// Gives newly found apps a grid cell on the installed canvas and marks them as installed.
        /// </summary>
        private void AssignAddedAppsAnchors()
        {
            List<S2KAppData> addedApps  = this.changedApps[Enums.InstallationChange.Added];
            double gridSize             = main.GridSize;
            // lastRowPos rises by at most one per app, so it reaches the lowest row only when rows
            // appear in increasing order in AppDataList. For example, with GridSize 100, anchors
            // with Y values 0, 100 and 200 give 0, then 1, then 2.
            double lastRowPos           = 0;

            foreach (var appDatum in AppDataList)
            {
                if (appDatum.AnchorPoint.Y/ gridSize > lastRowPos)
                {
                    lastRowPos++;
                }
            }

            // SortAppsDefault also moves the anchors of these apps and redraws the canvas with
            // only them before the search below begins.
            addedApps = SortAppsDefault(addedApps);
            foreach (var appToAdd in addedApps)
            {
                bool freeAnchor = true;

                // Cells are tried column by column, from the top of each column to one row below
                // lastRowPos, for at most 100 columns.
                for (int colIdx = 0; colIdx < 100; colIdx++)
                {
                    for (int rowIdx = 0; rowIdx <= (lastRowPos+1); rowIdx++)
                    {
                        var anchorToCheck   = new Point(colIdx * gridSize, rowIdx * gridSize);                        

                        // First throws when no app sits at the point, so freeAnchor turns false
                        // for an empty cell, and that cell is assigned. The variable is not reset
                        // between apps, and once it is false both loops break at once.
                        try
                        {
                            var occupyingApp = this.AppDataList.First(app => app.AnchorPoint == anchorToCheck);
                        }
                        catch (Exception)
                        {
                            freeAnchor = false;
                        }

                        if (!freeAnchor)
                        {
                            var neededApp           = this.AppDataList.FirstOrDefault(app => app.Identifier == appToAdd.Identifier);
                            neededApp.AnchorPoint  = anchorToCheck;
                            var appToSetInstalled   = this.AppDataList.FirstOrDefault(app => app.Identifier == appToAdd.Identifier);
                            appToSetInstalled.IsInstalled = true;
                            break;
                        }
                    }
                    if (!freeAnchor)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the window's AppList and both canvases from the given list, so apps missing
        /// from the list disappear from the screen.
        /// </summary>
        public void FillCanvas(List<S2KAppData> appDataList)
        {
            main.AppList = new List<AppButton>();

            // Clearing both canvases first keeps an earlier call's buttons from staying on screen
            // next to the new ones.
            main.AppCanvas.Children.Clear();
            main.NICanvas.Children.Clear();

            foreach (var appDatum in appDataList)
            {
                AppButton          appButton = new AppButton(appDatum.Identifier)
                {
                    FullName                = appDatum.FullName,
                    Identifier              = appDatum.Identifier,
                    IconSize                = LauncherConfig.IconSize,
                    IsInstalled             = appDatum.IsInstalled,
                    ImageName               = appDatum.ImageName,
                    Skin                    = LauncherConfig.Skin,
                    ChosenLanguage          = LauncherConfig.Language,
                    AnchorPoint             = appDatum.AnchorPoint,
                    Group                   = appDatum.Group,
                    GroupOrder              = appDatum.GroupOrder,
                    WebLink                 = appDatum.WebLink
                };

                // Only installed apps get PathToExe and go on the main canvas. Not-installed apps
                // go on the other canvas without a path, but still keep their web link.
                if (appDatum.IsInstalled)
                {
                    appButton.PathToExe = appDatum.ExePath;
                    main.AppCanvas.Children.Add(appButton);
                    Canvas.SetLeft(appButton, appDatum.AnchorPoint.X);
                    Canvas.SetTop(appButton, appDatum.AnchorPoint.Y);
                }
                else
                {
                    main.NICanvas.Children.Add(appButton);
                    Canvas.SetLeft(appButton, appDatum.AnchorPoint.X);
                    Canvas.SetTop(appButton, appDatum.AnchorPoint.Y);
                }

                main.AppList.Add(appButton);
            }
        }

        /// <summary>
        /// For resort of AppButton Anchor Points in Main AppCanvas - Depending on who is installed.
        /// </summary>
        public void ResetAnchorPoints(List<S2KAppData> appDataList)
        {
            // installedX and installedY are the column and row for installed apps, and missingX is
            // the column for missing ones. missingY stays 0, so all missing apps share one row.
            double installedX   = 0;
            double installedY   = 0;
            double missingX     = 0;
            double missingY     = 0;

            // The position comes purely from the list order, so callers sort the list before
            // calling this.
            foreach (S2KAppData data in appDataList)
            {
                if (data.IsInstalled)
                {
                    data.AnchorPoint = new Point(installedX, installedY);

                    installedX += main.GridSize;
                    // Installed apps wrap after six columns. With a GridSize of 100, the sixth app
                    // moves installedX to 600, and 600 % 600 == 0 starts a new row.
                    if (installedX % (6 * main.GridSize) == 0)
                    {
                        installedX = 0;
                        installedY += main.GridSize;
                    }
                }
                else
                {
                    data.AnchorPoint = new Point(missingX, missingY);

                    missingX += main.GridSize;
                }
            }
        }

        /// <summary>
        /// Default only reassigns anchors and redraws; the order of LauncherConfig.S2KAppData stays
        /// as it was. The alphabetical cases replace that list with a sorted one and lay it out in
        /// rows of six.
        /// </summary>
        public void SortApps(Enums.AppOrder orderType)
        {
            switch (orderType)
            {
                case Enums.AppOrder.Default:
                    this.SortAppsDefault(this.LauncherConfig.S2KAppData);
                    break;

                case Enums.AppOrder.AlphabeticalAscent:
                    LauncherConfig.S2KAppData = this.LauncherConfig.S2KAppData.OrderBy(appData => appData.FullName).ToList();
                    ResetAnchorPoints(LauncherConfig.S2KAppData);
                    FillCanvas(LauncherConfig.S2KAppData);
                    break;

                // Reversing an ascending sort also reverses the order of apps that have equal
                // names.
                case Enums.AppOrder.AlphabeticalDescent:
                    List<S2KAppData> descentList = this.LauncherConfig.S2KAppData.OrderBy(appData => appData.FullName).ToList();
                    descentList.Reverse();
                    LauncherConfig.S2KAppData = descentList;
                    ResetAnchorPoints(LauncherConfig.S2KAppData);
                    FillCanvas(LauncherConfig.S2KAppData);
                    break;
            }
        }

        /// <summary>
        /// Lays out installed apps with one row for each non-empty Group from 0 to 3, ordered by
        /// GroupOrder within the row. Not-installed apps go in a single row at Y 0, starting at
        /// startX. The method then redraws the canvas with the result.
        /// </summary>
        private List<S2KAppData> SortAppsDefault(List<S2KAppData> appsToSort, double startX = 0)
        {
            List<S2KAppData> SortedApps                 = new List<S2KAppData>();

            List<S2KAppData> installedApps              = appsToSort.Where(app => app.IsInstalled).ToList();
            List<S2KAppData> uninstalledApps            = appsToSort.Where(app => !app.IsInstalled).ToList();

            // Ordering by Group and then by GroupOrder means a group's apps fill columns 0, 1, 2
            // and so on in GroupOrder sequence.
            var sortedUninstalledApps                   = uninstalledApps.OrderBy(app => app.Group).ThenBy(app => app.GroupOrder);
            var sortedInstalledApps                     = installedApps.OrderBy(app => app.Group).ThenBy(app => app.GroupOrder);

            // Installed apps whose Group is outside 0 to 3 get no new anchor and are not in the
            // returned list or on the redrawn canvas.
            List<S2KAppData> appGroup0                  = sortedInstalledApps.Where(app => app.Group == 0).ToList();
            List<S2KAppData> appGroup1                  = sortedInstalledApps.Where(app => app.Group == 1).ToList();
            List<S2KAppData> appGroup2                  = sortedInstalledApps.Where(app => app.Group == 2).ToList();
            List<S2KAppData> appGroup3                  = sortedInstalledApps.Where(app => app.Group == 3).ToList();

            double x                                    = startX;
            double gridSize                             = main.GridSize;
            int columnCounter                           = 0;
            int rowCounter                              = 0;

            // Empty groups take no row. For example, with only groups 0 and 2 present and GridSize
            // 100, group 2 starts at (0,100).
            if (appGroup0.Count > 0)
            {
                columnCounter = 0;
                foreach (var app in appGroup0)
                {
                    app.AnchorPoint = new Point(columnCounter * gridSize, rowCounter * gridSize);
                    columnCounter++;
                    SortedApps.Add(app);
                }
                rowCounter++;
            }

            if (appGroup1.Count > 0)
            {
                columnCounter = 0;
                foreach (var app in appGroup1)
                {
                    app.AnchorPoint = new Point(columnCounter * gridSize, rowCounter * gridSize);
                    columnCounter++;
                    SortedApps.Add(app);
                }
                rowCounter++;
            }

            if (appGroup2.Count > 0)
            {
                columnCounter = 0;
                foreach (var app in appGroup2)
                {
                    app.AnchorPoint = new Point(columnCounter * gridSize, rowCounter * gridSize);
                    columnCounter++;
                    SortedApps.Add(app);
                }
                rowCounter++;
            }

            if (appGroup3.Count > 0)
            {
                columnCounter = 0;
                foreach (var app in appGroup3)
                {
                    app.AnchorPoint = new Point(columnCounter * gridSize, rowCounter * gridSize);
                    columnCounter++;
                    SortedApps.Add(app);
                }
                rowCounter++;
            }

            // The Y of these anchors is 0 because they sit on the separate not-installed canvas,
            // not below the installed rows.
            foreach (var app in sortedUninstalledApps)
            {
                app.AnchorPoint     = new Point(x, 0);
                x                   += gridSize;
                SortedApps.Add(app);
            }

            // Only SortedApps is drawn, so callers that pass a partial list see just those apps
            // until the next full FillCanvas call.
            FillCanvas(SortedApps);
            main.ResizeLauncher();
            return SortedApps;
        }

        /// <summary>
        /// Runs the update flow: cleanup, a version check, a dialog, and, if the user accepts, a
        /// download.
        /// </summary>
        public void CheckUpdate()
        {
            Updater updater = new Updater();

            // The cleanup runs on every call, even when no update turns out to be available.
            updater.CleanupUpdaterDir();
            if (updater.IsUpdateAvailable(this.main.Version))
            {
                main.UpdateInfo = new UpdateInfo(main.Version, updater.ServerVersion);
                main.UpdateInfo.ShowDialog();

                // The language is turned back into a culture name for the download; any value
                // other than German gives "en-GB".
                if (main.UpdateInfo.DownloadUpdate())
                {
                    string lang;
                    switch (main.ChosenLanguage)
                    {
                        case(Enums.Language.English):
                            lang = "en-GB";
                            break;
                        case (Enums.Language.Deutsch):
                            lang = "de-DE";
                            break;
                        default:
                            lang = "en-GB";
                            break;
                    }
                    // The window layout, skin and language are written to the config before
                    // updater.DownloadUpdate is called, so the saved file reflects the window at
                    // that moment.
                    LauncherConfig.WindowTop            = main.Top;
                    LauncherConfig.WindowLeft           = main.Left;
                    LauncherConfig.WindowHeight         = main.Height;
                    LauncherConfig.WindowWidth          = main.Width;
                    LauncherConfig.State                = main.WindowState;
                    LauncherConfig.NICanvasXTranslate   = main.NICanvasXTranslate;
                    LauncherConfig.CanvasXTranslate     = main.CanvasXTranslate;
                    LauncherConfig.Skin                 = main.Skin;
                    LauncherConfig.Language             = main.ChosenLanguage;
                    ConfigSerializer.Save(this.CfgPath, LauncherConfig);

                    updater.DownloadUpdate(this.main.Version, lang);
                }
            }
        }

        /// <summary>
        /// Sets InstallPath to the parent of the launcher's own directory, and sets CfgPath and
        /// appInfoPath.
        /// </summary>
        private void GetInstallPath()
        {
            int numOfChars;

            // Worked example: the base directory "C:\A\B\Bin\" ends in a backslash, so the loop
            // does not move and Remove drops only that backslash, giving "C:\A\B\Bin".
            this.InstallPath            = AppContext.BaseDirectory;
            numOfChars                  = this.InstallPath.Length - 1;
            while (this.InstallPath[numOfChars] != '\\')
            {
                numOfChars--;
            }
            this.InstallPath            = this.InstallPath.Remove(numOfChars);

            // Path of Config.cfg
            main.IsRegistryFound        = true;
            // The config file lives in a fixed folder under the user's local application data,
            // which is created if it is missing.
            var appDataLocal            = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var configDir               = Path.Combine(appDataLocal, "Zenledex", "CylaTra");

            if (!Directory.Exists(configDir))
            {
                Directory.CreateDirectory(configDir);
            }
            this.CfgPath                = Path.Combine(configDir, "Config.cfg");

            // Continuing the example, "C:\A\B\Bin" has no trailing backslash, so the loop stops at
            // the backslash before "Bin" and Remove leaves "C:\A\B".
            this.InstallPath            = this.InstallPath.TrimEnd(new char[] {'\\'});
            numOfChars                  = this.InstallPath.Length - 1;

            while (this.InstallPath[numOfChars] != '\\')
            {
                numOfChars--;
            }
            this.InstallPath            = this.InstallPath.Remove(numOfChars);

            // ApplicationInfo.json is looked up beside the launcher's exe, whatever the working
            // directory. A missing file only shows a warning, and the file is still read later.
            this.appInfoPath            = AppContext.BaseDirectory;
            this.appInfoPath            = Path.Combine(appInfoPath, "ApplicationInfo.json");

            if (!File.Exists(this.appInfoPath))
            {
                MessageBox.Show("Warning: ApplicationInfo.json not found in " + AppContext.BaseDirectory);
            }
        }
    }
}
