/*
 * Tests drive the installer's window and its static classes against the setup media copied into
 * the test output folder. Window tests open an Installation form, pump its messages until the
 * module grid is filled, then find controls by name and call protected handlers through
 * reflection. Install tests go through InstallerRun, which gives each run a fresh AppDomain: it
 * loads the languages, sets Installer's paths and builds the module list there, then selects a
 * package and waits for Installer.Finished. LoadModules is shared by both kinds of test and waits
 * on Modul.BuildFinished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENVEVIO_Installer;

namespace Suite.Tests
{
    /// <summary>
    /// The installer on the stand-in media, which the test output holds as a setup folder does.
    /// </summary>
    public class InstallerTests
    {
        /// <summary>
        /// The test output folder stands in for the setup folder, so the EC and CE media, Resources
        /// and ZENVEVIO_Installer.exe are all read from it.
        /// </summary>
        private static readonly string Setup = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void Window_starts_with_the_media_modules_and_the_last_install_path()
        {
            string lastInstall = Temp.Folder();
            // The window's _path box is checked against this value, so it has to be written before
            // OpenWindow.
            ZENVEVIO_Installer.Registry.SetValue("InstallationPath", lastInstall);

            using (var window = OpenWindow())
            {
                Assert.Equal(lastInstall, Find<TextBox>(window, "_path").Text);
                Assert.Equal(2, Find<ComboBox>(window, "_langBox").Items.Count);
                // This row order matters later: the click test takes Rows(window)[1] as Pfetten
                // and clicks row index 1.
                Assert.Equal(new[] { "Anschlüsse", "Pfetten", "Auftragsverwaltung" }, Rows(window).Select(m => m.Name));

                // Media without classic editions, or without any Eurocode one.
                LoadModules(new Dictionary<string, string> { { "EC", Path.Combine(Setup, "EC") }, { "local", lastInstall } });
                // With only EC media all three modules stay, while only CE media gives none, so
                // the test expects a module to be listed only when it has a Eurocode edition.
                Assert.Equal(3, Modul.Modules.Count);
                LoadModules(new Dictionary<string, string> { { "CE", Path.Combine(Setup, "CE") }, { "local", lastInstall } });
                Assert.Empty(Modul.Modules);
            }
            string notYet = Path.Combine(lastInstall, "STATIK");
            // STATIK was never created under the fresh temp folder, and a folder that does not
            // exist yet is expected back unchanged.
            Assert.Equal(notYet, SpecialFoldersInterop.GetDisplayFolder(notYet));

            // The media's InstallConfig.xml lists the launcher, which is not on these media.
            using (var installer = System.Diagnostics.Process.Start("mono", "\"" + Path.Combine(Setup, "ZENVEVIO_Installer.exe") + "\""))
            {
                // WaitForExit(5000) returning false means the process is still running five
                // seconds on, so a start that ends early fails the test; Kill then ends it.
                Assert.False(installer.WaitForExit(5000));
                installer.Kill();
            }
        }

        [Fact]
        public void Language_choice_switches_the_window_texts()
        {
            using (var window = OpenWindow())
            {
                Assert.Equal("Installieren", Find<Button>(window, "_install").Text);

                // Setting SelectedItem raises the change event at once, so the texts are checked
                // right after, without pumping messages.
                Find<ComboBox>(window, "_langBox").SelectedItem = Lang.Languages["en_gb"];

                Assert.Equal("Install", Find<Button>(window, "_install").Text);
                Assert.Equal("Program", Find<DataGridView>(window, "_grid").Columns["_colName"].HeaderText);
            }

            string langDir = Temp.Folder();
            // The XML comment between the elements checks that LoadLangSupport skips comment nodes
            // and still reads the text entry.
            File.WriteAllText(Path.Combine(langDir, "lang.en_gb.xml"), "<lang id=\"en_gb\" display=\"English\"><!-- buttons --><text key=\"install\">Install</text></lang>");
            Lang.LoadLangSupport(langDir);
            Lang.SelectLang("en_gb");
            Assert.Equal("Install", Lang.L("install"));
        }

        [Fact]
        public void A_clicked_cell_selects_its_edition_alone_and_select_all_takes_a_package()
        {
            using (var window = OpenWindow())
            {
                var grid = Find<DataGridView>(window, "_grid");
                Modul pfetten = Rows(window)[1];

                // OnCellClick is protected, so it is reached through Invoke; the arguments are the
                // CE column's index and row 1, which is Pfetten.
                Invoke(grid, "OnCellClick", new DataGridViewCellEventArgs(grid.Columns["_colCE"].Index, 1));
                Assert.True(pfetten.VersionCE.Selected);
                Invoke(grid, "OnCellClick", new DataGridViewCellEventArgs(grid.Columns["_colCD"].Index, 1));
                Assert.True(pfetten.VersionCD.Selected);
                Assert.False(pfetten.VersionCE.Selected);
                // Clicking CD after CE leaves Pfetten with only CD, and only one module is counted
                // for installation.
                Assert.Equal(1, Modul.CountInstallModules());

                var allClassic = Find<CheckBox>(window, "_allCE");
                // Clicking the select-all box for CE is expected to select CE for every module,
                // drop Pfetten's CD and leave the box checked.
                Invoke(allClassic, "OnClick", EventArgs.Empty);
                Assert.True(Modul.IsAllSelected("CE"));
                Assert.False(pfetten.VersionCD.Selected);
                Assert.True(allClassic.Checked);

                // Classic chosen for all, then media without classic editions: none is chosen.
                LoadModules(new Dictionary<string, string> { { "EC", Path.Combine(Setup, "EC") } });
                Modul.SetPackage("CE");
                Assert.Equal(0, Modul.CountInstallModules());
                // With no classic edition on the reloaded media, SetPackage("CE") selects nothing,
                // and GetInstallModules then gives an empty string, not null.
                Assert.Equal(string.Empty, Modul.GetInstallModules());
            }
        }

        [Fact]
        public void A_code_that_does_not_validate_is_refused_and_selects_nothing()
        {
            using (var window = OpenWindow())
            {
                // CE is selected first so that the check below shows a refused code leaves the
                // selection as it was.
                Modul.SetPackage("CE");
                ConfigCode code = ConfigCode.ValidateCode("12345-6789A-BCDEF");

                Modul.InstallationCode(code);

                Assert.False(code.Valid);
                Assert.Null(code.Code);
                Assert.True(Modul.IsAllSelected("CE"));
                // Both a code that is too short and one with a space in place of a dash are
                // refused.
                Assert.False(ConfigCode.ValidateCode("1234").Valid);
                Assert.False(ConfigCode.ValidateCode("1234 6789ABCDEF").Valid);
            }
        }

        [Fact]
        public void Install_copies_the_chosen_editions_and_writes_log_registry_and_shortcuts()
        {
            // STATIK does not exist yet, so Install has to create the target folder itself.
            string target = Path.Combine(Temp.Folder(), "STATIK");

            using (var run = new InstallerRun(target))
                run.Install("CD");

            // CD installs the Eurocode edition files, as the content of PFETTEN.dll shows.
            Assert.StartsWith("Eurocode edition", File.ReadAllText(Path.Combine(target, "PFETTEN.dll")));
            Assert.True(File.Exists(Path.Combine(target, "DATENH.EXE")));
            Assert.True(File.Exists(Path.Combine(target, "Fernwartung.exe")));
            Assert.Contains("Pfetten (", File.ReadAllText(Path.Combine(target, "install.log")));
            Assert.Equal(target, ZENVEVIO_Installer.Registry.GetValue("InstallationPath"));
            string link = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "SYNEDOR 2000", "Pfetten.lnk");
            Assert.Contains("TargetPath=" + Path.Combine(target, "PFETTEN.EXE"), File.ReadAllText(link));
        }

        [Fact]
        public void Once_folders_keep_installed_files_and_Thumbs_db_is_never_installed()
        {
            string target = Temp.Folder();
            using (var run = new InstallerRun(target))
                run.Install("CD");
            // The user changes a file after the first install, so the second install shows whether
            // it overwrites it.
            File.WriteAllText(Path.Combine(target, "ANSCHLUS.INI"), "user settings");

            using (var run = new InstallerRun(target))
                run.Install("CD");

            Assert.Equal("user settings", File.ReadAllText(Path.Combine(target, "ANSCHLUS.INI")));
            // The expectation is that the contents of a "once" folder go into the target itself
            // and the folder is not copied along.
            Assert.False(Directory.Exists(Path.Combine(target, "once")));
            Assert.False(File.Exists(Path.Combine(target, "Thumbs.db")));
        }

        [Fact]
        public void A_second_install_backs_up_what_it_replaces_and_cancel_puts_it_back()
        {
            string target = Temp.Folder();
            using (var run = new InstallerRun(target))
                run.Install("CD");
            File.WriteAllText(Path.Combine(target, "ANSCHLUS.EXE"), "user program");
            File.WriteAllText(Path.Combine(target, "HILFE", "ANSCHLUS.HLP"), "user help");

            using (var run = new InstallerRun(target))
            {
                run.Install("CE");
                // Single() requires exactly one folder under backup, so a run that replaces files
                // makes one backup folder.
                string backup = Directory.GetDirectories(Path.Combine(target, "backup")).Single();
                Assert.Equal("user program", File.ReadAllText(Path.Combine(backup, "ANSCHLUS.EXE")));
                // The backup keeps the subfolder layout, so HILFE\ANSCHLUS.HLP is looked up under
                // the same relative path.
                Assert.Equal("user help", File.ReadAllText(Path.Combine(backup, "HILFE", "ANSCHLUS.HLP")));
                Assert.Equal("Help of ANSCHLUS, CE edition.", File.ReadAllText(Path.Combine(target, "HILFE", "ANSCHLUS.HLP")).Trim());

                // Cancel has to come inside the using block, while the run's AppDomain still holds
                // the installer's state.
                run.Cancel();
            }

            Assert.Equal("user program", File.ReadAllText(Path.Combine(target, "ANSCHLUS.EXE")));
            Assert.Equal("user help", File.ReadAllText(Path.Combine(target, "HILFE", "ANSCHLUS.HLP")));
        }

        [Fact]
        public void Launcher_only_installs_the_modules_without_remote_maintenance()
        {
            string target = Temp.Folder();

            using (var run = new InstallerRun(target, launcherOnly: true))
                run.Install(null);

            Assert.True(File.Exists(Path.Combine(target, "PFETTEN.EXE")));
            Assert.False(File.Exists(Path.Combine(target, "Fernwartung.exe")));
            // The missing Fernwartung.exe and the zero count in the log are what mark a
            // launcher-only run.
            Assert.Contains("# PCVisit: 0", File.ReadAllText(Path.Combine(target, "install.log")));
        }

        [Fact]
        public void Support_shows_the_setup_version_and_the_year()
        {
            // The languages are loaded before the form is built, as InDomain.Load does for the
            // install runs.
            Lang.LoadLangSupport(Path.Combine(Setup, "Resources", "lang"));
            var paths = new Dictionary<string, string> { { "Resources", Path.Combine(Setup, "Resources") }, { "EC", Path.Combine(Setup, "EC") } };

            using (var support = new Support(paths))
            {
                Assert.Equal("Version " + Installation.SetupVersion, Find<Label>(support, "_version").Text);
                Assert.Contains(DateTime.Now.Year.ToString(), Find<Label>(support, "_copyright").Text);
                // Only Resources and EC are passed, and with these paths remote maintenance is
                // expected to be enabled while the install manual is not.
                Assert.True(Find<Button>(support, "_fernwartung").Enabled);
                Assert.False(Find<Button>(support, "_instManual").Enabled);
            }
        }

        [Fact]
        public void Window_logs_a_program_that_fails_to_start_after_the_install()
        {
            string target = Temp.Folder();
            // DATENH.EXE holds text, so starting it after the install has to fail and be logged.
            File.WriteAllText(Path.Combine(target, "DATENH.EXE"), "not a program");
            Installer.InstallPath = target;
            Installer.StartBasis = true;

            using (var window = OpenWindow())
            {
                // This sends the finish message the window would get from the install, and Pump
                // waits until the cancel button shows the German "close" text.
                Installation.Communicate(-1, -1, "***finish", "");
                Pump(() => Find<Button>(window, "_cancel").Text == "Schließen");
            }
            // StartBasis is static and this test runs in the test's own AppDomain, so it is reset
            // to keep later window tests from starting the basis program.
            Installer.StartBasis = false;

            Assert.Contains(Path.Combine(target, "DATENH.EXE"), File.ReadAllText(Log.LogPath));
        }

        private static Installation OpenWindow()
        {
            var window = new Installation(Setup);
            window.Show();
            // The grid fills after Show while messages are pumped, so OpenWindow waits until it
            // has its three rows; callers dispose the window.
            Pump(() => Rows(window).Count == 3);
            return window;
        }

        /// <summary>Builds the module list, as the window does, and waits until it is done.</summary>
        internal static void LoadModules(Dictionary<string, string> paths, bool launcherOnly = false)
        {
            var loaded = new ManualResetEvent(false);
            Modul.OnBuildFinished finished = () => loaded.Set();
            // The handler is attached before LoadModules is called, so a build that finishes at
            // once still sets the event, which stays set until WaitOne reads it; it is detached
            // afterwards so later builds do not fire it.
            Modul.BuildFinished += finished;
            Modul.LoadModules(paths, launcherOnly);
            Assert.True(loaded.WaitOne(10000));
            Modul.BuildFinished -= finished;
        }

        private static List<Modul> Rows(Form window)
        {
            // Each row has to be bound to a Modul; any other bound item makes the cast throw.
            return Find<DataGridView>(window, "_grid").Rows.Cast<DataGridViewRow>().Select(row => (Modul)row.DataBoundItem).ToList();
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // The search covers all nested controls, and Single throws when the name is missing or
            // found twice.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static void Invoke(Control control, string protectedMethod, EventArgs args)
        {
            // The method is matched on the exact runtime type of args, so the arguments must have
            // the type the handler declares, or GetMethod returns null and the call throws.
            control.GetType().GetMethod(protectedMethod, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { args.GetType() }, null)
                .Invoke(control, new object[] { args });
        }

        private static void Pump(Func<bool> done)
        {
            // This waits up to 200 rounds of 25 ms, about 5 s, running queued window messages so
            // the form's handlers can run; the final assert fails the test on timeout.
            for (int i = 0; i < 200 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(25);
            }
            Assert.True(done());
        }
    }

    /// <summary>
    /// One start of the installer, without its window, in an AppDomain of its own: Installer and
    /// Modul keep their state in static fields, and the installer installs once a start.
    /// </summary>
    public sealed class InstallerRun : IDisposable
    {
        private readonly AppDomain domain;
        private readonly InDomain run;

        public InstallerRun(string target, bool launcherOnly = false)
        {
            // The new domain gets the current setup information, so it has the same base directory
            // and configuration and can load the test and installer assemblies.
            domain = AppDomain.CreateDomain("installer", null, AppDomain.CurrentDomain.SetupInformation);
            // InDomain is created inside the new domain and reached through a proxy, so its calls
            // work on that domain's own static Installer and Modul.
            run = (InDomain)domain.CreateInstanceAndUnwrap(typeof(InDomain).Assembly.FullName, typeof(InDomain).FullName);
            run.Load(AppDomain.CurrentDomain.BaseDirectory, target, launcherOnly);
        }

        /// <summary>Selects a package ("CD", "CE"; null keeps what the start selected) and installs it.</summary>
        public void Install(string package) => run.Install(package);

        public void Cancel() => run.Cancel();

        /// <summary>
        /// Unloading drops every static value the run set, while files and registry values it wrote
        /// remain.
        /// </summary>
        public void Dispose() => AppDomain.Unload(domain);

        private sealed class InDomain : MarshalByRefObject
        {
            public void Load(string setup, string target, bool launcherOnly)
            {
                Lang.LoadLangSupport(Path.Combine(setup, "Resources", "lang"));
                Installer.IsLauncherOnly = launcherOnly;
                Installer.InstallPath = target;
                Installer.LauncherInstallPath = Path.Combine(target, "LAUNCHER");
                Installer.ResourcesPath = Path.Combine(setup, "Resources");
                // This makes the install write the desktop shortcut that the install test reads.
                Installer.CreateLinkDesktop = true;

                // The "local" entry is the target folder, so the list is built against what is
                // already installed there.
                InstallerTests.LoadModules(new Dictionary<string, string>
                {
                    { "EC", Path.Combine(setup, "EC") },
                    { "CE", Path.Combine(setup, "CE") },
                    { "Icon", Path.Combine(setup, "Resources") },
                    { "local", target },
                }, launcherOnly);
            }

            public void Install(string package)
            {
                if (package != null)
                    Modul.SetPackage(package);
                Installer.Install();
                // Finished is polled for up to 400 rounds of 25 ms, about 10 s, before the assert
                // fails.
                for (int i = 0; i < 400 && !Installer.Finished; i++)
                    Thread.Sleep(25);
                Assert.True(Installer.Finished);
            }

            /// <summary>
            /// This runs inside the run's own domain, on the Installer state of that one start.
            /// </summary>
            public void Cancel() => Installer.Cancel();
        }
    }
}
