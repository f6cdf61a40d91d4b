/*
 * Tests the launcher's updater, process starter and autostart registry entry, with HTTP served by
 * the StandInServer class fixture. Each test gets a fresh instance, so the constructor sets the
 * server setting again before every test. Temp supplies random folders under the system temp path,
 * executable shell scripts, and a polling read for files that another process writes. The registry
 * tests read and write a value under the current user's Run key, and each test removes it again
 * before it ends.
 */
using System;
using System.IO;
using System.Threading;
using MellaTia.Models;
using Microsoft.Win32;
using Xunit;

namespace Suite.Tests
{
    /// <summary>The launcher's classes that touch no WPF type.</summary>
    public class LauncherTests : IClassFixture<StandInServer>
    {
        /// <summary>
        /// The per-user Run key that WinStartup writes to; the tests read it back through
        /// Registry.CurrentUser.
        /// </summary>
        private const string RunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// xUnit builds a new instance for each test, so this resets the setting after a test such
        /// as the unreachable-server one has changed it.
        /// </summary>
        public LauncherTests()
        {
            // The stand-in answers the server probe as a proxy over plain HTTP.
            MellaTia.Properties.Settings.Default.zenledexServer = "http://zenledex.example/";
        }

        [Fact]
        public void Updater_finds_the_newer_release_of_the_update_server()
        {
            var updater = new MellaTia.Service.Updater();

            Assert.True(updater.IsUpdateAvailable("1.0.0.0"));
            Assert.Equal("1.1.0.0", updater.ServerVersion);
            Assert.False(new MellaTia.Service.Updater().IsUpdateAvailable("1.1.0.0"));
        }

        [Fact]
        public void Updater_reports_none_when_the_server_cannot_be_reached()
        {
            // FreePort releases the port it found, so nothing listens there and the connection is
            // refused.
            MellaTia.Properties.Settings.Default.zenledexServer = $"http://127.0.0.1:{StandInServer.FreePort()}/";

            Assert.False(new MellaTia.Service.Updater().IsUpdateAvailable("1.0.0.0"));
        }

        [Fact]
        public void Updater_puts_a_staged_updater_in_place_of_the_old_one()
        {
            // The expected result is that the contents of Updater_tmp replace those of Updater
            // entirely, so old.txt is gone, and the staging folder is deleted.
            string app = AppContext.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(app, "Updater"));
            File.WriteAllText(Path.Combine(app, "Updater", "old.txt"), "old");
            Directory.CreateDirectory(Path.Combine(app, "Updater_tmp"));
            File.WriteAllText(Path.Combine(app, "Updater_tmp", "new.txt"), "new");

            new MellaTia.Service.Updater().CleanupUpdaterDir();

            Assert.False(Directory.Exists(Path.Combine(app, "Updater_tmp")));
            Assert.True(File.Exists(Path.Combine(app, "Updater", "new.txt")));
            Assert.False(File.Exists(Path.Combine(app, "Updater", "old.txt")));
            // Removes the folder from the output directory so a later run starts without it.
            Directory.Delete(Path.Combine(app, "Updater"), true);
        }

        [Fact]
        public void ProcessToThread_starts_the_program_with_its_arguments()
        {
            string dir = Temp.Folder();
            string marker = Path.Combine(dir, "marker.txt");
            // Quoted "$@" passes each argument on, and echo joins them with single spaces, so the
            // marker holds the whole argument string however it was split.
            string script = Temp.Script(dir, "program", $"echo \"$@\" > '{marker}'");

            // The test reads the result with WaitForText, which polls for the marker rather than
            // expecting it to exist at once.
            new ProcessToThread(script, "/currentversion 1.0.0.0 /lang de-DE").OpenProcess();

            Assert.Equal("/currentversion 1.0.0.0 /lang de-DE", Temp.WaitForText(marker));
        }

        [Fact]
        public void ProcessToThread_does_nothing_for_a_missing_program_and_logs_one_that_cannot_start()
        {
            // Neither call may throw: a missing program, with or without arguments, is passed
            // over.
            new ProcessToThread(Path.Combine(Temp.Folder(), "missing.exe")).OpenProcess();
            new ProcessToThread(Path.Combine(Temp.Folder(), "missing.exe"), "/lang en-GB").OpenProcess();

            // A text file with an .exe name cannot start, so its path is expected in the file at
            // Log.LogPath.
            string notAProgram = Path.Combine(Temp.Folder(), "DATENH.exe");
            File.WriteAllText(notAProgram, "not a program");
            new ProcessToThread(notAProgram).OpenProcess();
            Assert.Contains(notAProgram, File.ReadAllText(MellaTia.Service.Log.LogPath));
        }

        [Fact]
        public void WinStartup_registers_and_removes_the_launcher()
        {
            // Makes sure the Run key exists, since OpenSubKey returns null for a missing key.
            Registry.CurrentUser.CreateSubKey(RunKey).Close();

            // The registered value is the running executable's path in double quotes.
            WinStartup.WriteRegistry(true);
            using (RegistryKey run = Registry.CurrentUser.OpenSubKey(RunKey))
                Assert.Equal("\"" + System.Windows.Forms.Application.ExecutablePath + "\"", run.GetValue("CylaTra"));

            WinStartup.WriteRegistry(false);
            using (RegistryKey run = Registry.CurrentUser.OpenSubKey(RunKey))
                Assert.Null(run.GetValue("CylaTra"));
        }

        [Fact]
        public void WinStartup_keeps_an_existing_entry()
        {
            // A value already present under the launcher's name must survive WriteRegistry(true).
            using (RegistryKey run = Registry.CurrentUser.CreateSubKey(RunKey))
                run.SetValue("CylaTra", "other.exe");

            WinStartup.WriteRegistry(true);

            using (RegistryKey run = Registry.CurrentUser.OpenSubKey(RunKey))
                Assert.Equal("other.exe", run.GetValue("CylaTra"));
            // Removes the value again so the other registry test starts without it.
            WinStartup.WriteRegistry(false);
        }
    }

    /// <summary>Temporary folders, scripts and files for the tests.</summary>
    public static class Temp
    {
        public static string Folder()
        {
            // A random name gives each call its own folder under the shared suite-tests folder.
            string dir = Path.Combine(Path.GetTempPath(), "suite-tests", Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Script(string dir, string name, string body)
        {
            string path = Path.Combine(dir, name);
            // The shebang line makes the system run the file with sh; waiting for chmod means the
            // file is executable before the path is returned.
            File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
            return path;
        }

        public static string WaitForText(string path)
        {
            // Polls for up to 100 × 50 ms = 5 s; if the file never appears, ReadAllText throws
            // FileNotFoundException.
            for (int i = 0; i < 100 && !File.Exists(path); i++)
                Thread.Sleep(50);
            // Gives the writer time to finish, and Trim drops the newline that echo adds.
            Thread.Sleep(100);
            return File.ReadAllText(path).Trim();
        }
    }
}
