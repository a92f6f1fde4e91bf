/*
 * Runs Form1 through its own buttons, with the app data folder and working directory moved into a
 * new temporary root for each test. The fixture reads private controls by reflection and clicks
 * them while a timer closes any message boxes. It then checks which files reach each per-version
 * add-in folder and the fixed tool folder. Each test builds and shows its own form, and Dispose
 * restores the working directory and deletes the root.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Create_Sheets.Tests
{
    /// <summary>
    /// Drives Form1 through its own buttons, with %AppData% (XDG_CONFIG_HOME under Mono) and the
    /// current folder pointed at a new temporary folder for each test.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string previousDirectory = Environment.CurrentDirectory;
        private readonly string appDataPath;
        private readonly string fixedFolder;
        private readonly Form1 form;

        public Form1Tests()
        {
            appDataPath = Path.Combine(root, "config");
            Directory.CreateDirectory(appDataPath);
            // Set before Form1 is constructed, so any app data path it reads at startup already
            // points inside root.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appDataPath);
            Environment.CurrentDirectory = root;
            // Path.Combine returns its second argument when that argument is rooted, so where
            // "C:\\" is a rooted drive this is the literal path rather than a folder under root.
            fixedFolder = Path.Combine(root, "C:\\TelleRex Tools\\Auto_Sheets");
            form = new Form1();
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            // Restore the working directory before deleting root, so the tree being deleted is not
            // the current directory.
            Environment.CurrentDirectory = previousDirectory;
            Directory.Delete(root, true);
        }

        private T Field<T>(string name)
        {
            // GetField returns null for an unknown name, so a misspelt control name fails here
            // with a NullReferenceException.
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Clicks the button and closes every message box the click shows, returning their count.
        /// </summary>
        private int Click(string button)
        {
            int shown = 0;
            // PerformClick runs synchronously, but a modal message box pumps messages. That lets
            // this UI-thread timer tick while the box is open and close it, so the click can
            // return.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    // ToList snapshots OpenForms because closing a form removes it from that
                    // collection mid-loop.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    {
                        shown++;
                        box.Close();
                    }
                };
                timer.Start();
                Field<Button>(button).PerformClick();
            }
            return shown;
        }

        private string Addins(string version, string folder = "")
        {
            // Joins with literal backslashes rather than Path.Combine, so the result matches the
            // Windows-style layout on every platform.
            return appDataPath + "\\Autodesk\\Revit\\Addins\\" + version + folder;
        }

        private string Staged(string name)
        {
            // Reads the staged copy of a build, so the tests can compare the contents of installed
            // files against it.
            return File.ReadAllText(Path.Combine(appDataPath, "TELLEREX", name));
        }

        [Fact]
        public void WindowShowsItsButtonsAndLogoAndExitClosesIt()
        {
            Assert.Equal("Install", Field<Button>("Start").Text);
            Assert.Equal("Uninstall", Field<Button>("uninstall").Text);
            Assert.Equal("Exit", Field<Button>("Close").Text);
            Assert.NotNull(Field<PictureBox>("pictureBox1").Image);

            Click("Close");

            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void InstallSendsEachFileWhereTheRoutingSays()
        {
            // A clean install is expected to show no message box at all.
            Assert.Equal(0, Click("Start"));

            Assert.Equal("Installation Successfully Completed", Field<Label>("Installation_R").Text);
            Assert.False(Field<Button>("Start").Enabled);
            Assert.True(File.Exists(Path.Combine(fixedFolder, "client_secret.json")));
            Assert.True(File.Exists(Path.Combine(fixedFolder, "API_Auto_Sheet.json")));
            foreach (string version in new[] { "2021", "2022", "2023", "2024", "2025", "2026" })
            {
                Assert.False(File.Exists(Path.Combine(Addins(version), "Sheets2025.addin")));
                // Only 2021 is expected to get no Sheets.addin.
                Assert.Equal(version != "2021", File.Exists(Path.Combine(Addins(version), "Sheets.addin")));
                Assert.True(File.Exists(Path.Combine(Addins(version, "\\Auto Sheets"), "Newtonsoft.Json.dll")));
                Assert.False(File.Exists(Path.Combine(Addins(version, "\\Auto Sheets"), "CreateSheets2025.dll")));
                Assert.True(File.Exists(Path.Combine(Addins(version, "\\Auto Sheets\\Resources"), "Send2 - Copy.png")));
                Assert.True(File.Exists(Path.Combine(Addins(version, "\\Auto Sheets\\Resources"), "Sheets.ico")));
            }
            Assert.False(File.Exists(Path.Combine(Addins("2021", "\\Auto Sheets"), "CreateSheets.dll")));
            Assert.Equal(Staged("CreateSheets.dll"), File.ReadAllText(Path.Combine(Addins("2024", "\\Auto Sheets"), "CreateSheets.dll")));
            // For 2025 and 2026 the 2025 build is installed under the common name
            // CreateSheets.dll.
            Assert.Equal(Staged("CreateSheets2025.dll"), File.ReadAllText(Path.Combine(Addins("2025", "\\Auto Sheets"), "CreateSheets.dll")));
            Assert.Equal(Staged("CreateSheets2025.dll"), File.ReadAllText(Path.Combine(Addins("2026", "\\Auto Sheets"), "CreateSheets.dll")));
        }

        [Fact]
        public void UninstallAfterInstallRemovesEveryInstalledFile()
        {
            Click("Start");

            Click("uninstall");

            Assert.Equal("Uninstallation Successfully Completed", Field<Label>("Installation_R").Text);
            // GetFiles throws if the folder is gone, so these checks also require uninstall to
            // keep the folders and only empty them.
            Assert.Empty(Directory.GetFiles(fixedFolder));
            foreach (string version in new[] { "2021", "2022", "2023", "2024", "2025", "2026" })
            {
                Assert.Empty(Directory.GetFiles(Addins(version)));
                Assert.Empty(Directory.GetFiles(Addins(version, "\\Auto Sheets")));
                Assert.Empty(Directory.GetFiles(Addins(version, "\\Auto Sheets\\Resources")));
            }
        }
    }
}
