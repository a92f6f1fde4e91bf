/*
 * Installs and removes a Revit add-in and its support files from a small dialog. Both buttons
 * first write each embedded resource from this assembly into a staging folder under
 * %AppData%\TELLEREX, then look each written file up again to build a list of staged paths.
 * Install hands that list to CopyFiles, which sorts a fixed set of target folders into four groups
 * and copies each file into the group chosen by its name and extension. Uninstall hands its list
 * to DeleteFiles, which deletes the same names from the same groups. Both walk the list in order,
 * move the progress bar from about 100 up to 200, and mostly continue past a failure after showing
 * a message box.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace Create_Sheets
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Install flow: unpack every embedded file into a per-user staging folder, record where
        /// each one landed, then copy it into the add-in folders by name and extension. All of it
        /// runs on the UI thread.
        /// </summary>
        private void Start_Click(object sender, EventArgs e)
        {
            // The bar spans 0 to 200, but only the copy stage moves it, and extraction does not
            // advance it. With all 31 files found, the first update sets 103 and the last sets
            // 200.
            progressBar.Maximum = 200;
            progressBar.Value = 0;
            // Each entry is a manifest resource name made of the fixed prefix plus the file name
            // to write. The two 2025 entries keep distinct staging names, so they do not overwrite
            // CreateSheets.dll and Sheets.addin in the staging folder. They only lose "2025" when
            // copied.
            string[] resourceNames = new[]
            {
                 "Create_Sheets.EmResources.Microsoft.Extensions.DependencyInjection.Abstractions.dll",
                "Create_Sheets.EmResources.Newtonsoft.Json.dll",
                "Create_Sheets.EmResources.Send2 - Copy.png",
                "Create_Sheets.EmResources.Sheets.addin",
                "Create_Sheets.EmResources.Sheets.ico",
                "Create_Sheets.EmResources.System.CodeDom.dll",
                "Create_Sheets.EmResources.System.Runtime.CompilerServices.Unsafe.dll",
                "Create_Sheets.EmResources.System.ServiceModel.Syndication.dll",
                "Create_Sheets.EmResources.System.Threading.Tasks.Extensions.dll",
                "Create_Sheets.EmResources.System.ValueTuple.dll",                
                "Create_Sheets.EmResources.x3.png",                
                "Create_Sheets.EmResources.API_Auto_Sheet.json",                
                "Create_Sheets.EmResources.CreateSheets.dll",
                "Create_Sheets.EmResources.client_secret.json",
                "Create_Sheets.EmResources.DocumentFormat.OpenXml.dll",
                "Create_Sheets.EmResources.DocumentFormat.OpenXml.Framework.dll",
                "Create_Sheets.EmResources.Google.Api.Gax.dll",
                "Create_Sheets.EmResources.Google.Api.Gax.Rest.dll",
                "Create_Sheets.EmResources.Google.Apis.Auth.dll",
                "Create_Sheets.EmResources.Google.Apis.Core.dll",
                "Create_Sheets.EmResources.Google.Apis.dll",
                "Create_Sheets.EmResources.Google.Apis.Oauth2.v2.dll",
                "Create_Sheets.EmResources.Google.Apis.Sheets.v4.dll",
                "Create_Sheets.EmResources.Google.Apis.Storage.v1.dll",
                "Create_Sheets.EmResources.Google.Apis.Vision.v1.dll",
                "Create_Sheets.EmResources.Google.Cloud.Storage.V1.dll",
                "Create_Sheets.EmResources.HtmlAgilityPack.dll",
                "Create_Sheets.EmResources.icons8-linkedin-100.png",
                "Create_Sheets.EmResources.Microsoft.Bcl.AsyncInterfaces.dll",
                "Create_Sheets.EmResources.CreateSheets2025.dll",
                "Create_Sheets.EmResources.Sheets2025.addin",
            };
            // Staging paths of the files found after extraction. Their order follows resourceNames
            // and sets both the copy order and the progress steps.
            List<string> dllPath = new List<string>();
            // Staging folder under the roaming application data folder. CreateDirectory does
            // nothing if the folder already exists, and the staged files are left in place
            // afterwards.
            string outputDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TELLEREX");
            Directory.CreateDirectory(outputDirectory);
            foreach (string resourceName in resourceNames)
            {
                // Resource names hold no directory separators, so GetFileName returns the whole
                // name and only the prefix is stripped. For example,
                // "Create_Sheets.EmResources.Newtonsoft.Json.dll" becomes "Newtonsoft.Json.dll".
                string name = Path.GetFileName(resourceName).Replace("Create_Sheets.EmResources.", "");
                string outputPath = Path.Combine(outputDirectory, name);
                // Overwrites any staged file of the same name from an earlier run.
                ExtractResource(resourceName, outputPath);
                // The file is looked up again instead of trusting outputPath. ExtractResource
                // returns quietly after a missing resource, so a copy left in the staging folder
                // by an earlier run would still be found and used here.
                string foundFilePath = FindFile(outputDirectory, name);
                if (foundFilePath != null)
                {
                    dllPath.Add(foundFilePath);
                }
                else
                {
                    // The file is then skipped, so it is neither copied nor counted in the
                    // progress steps.
                    MessageBox.Show("File not found: " + name);
                }
            }
            // Runs synchronously, so this handler returns only after every copy has been tried.
            CopyFiles(dllPath);
            // Install stays disabled for the rest of the session and Uninstall is left as it was.
            // The success text is set even if some copies reported an error.
            Start.Enabled = false;
            Installation_R.Text = "Installation Successfully Completed";
        }
    
    /// <summary>
    /// Copies one embedded resource byte for byte to disk. Only the directory part of outputPath is
    /// used, because the file name is rebuilt from the resource name with the prefix removed. For
    /// both callers this yields the same path that was passed in.
    /// </summary>
    private static void ExtractResource(string resourceName, string outputPath)
        {
            // The resources are read from this installer's own assembly.
            Assembly assembly = Assembly.GetExecutingAssembly();
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                // GetManifestResourceStream returns null for a name not embedded in the assembly.
                // The user is told, and no file is written.
                if (stream == null)
                {
                    MessageBox.Show("Resource not found.\n" + resourceName);
                    return;
                }

                string WithoutPrefix = resourceName.Replace("Create_Sheets.EmResources.", "");
                string outputFilePath = Path.Combine(Path.GetDirectoryName(outputPath), WithoutPrefix);

                // FileMode.Create truncates an existing file, so a shorter resource leaves no
                // trailing bytes from an older copy.
                using (FileStream fileStream = new FileStream(outputFilePath, FileMode.Create, FileAccess.Write))
                {
                    stream.CopyTo(fileStream);
                }
            }
        }

        /// <summary>
        /// Routes each staged file to its target folders. It first sorts the fixed folder list into
        /// four groups, creating any folder that is missing. Then, for each file, it picks one
        /// group, sometimes narrowed by year, and copies with overwrite. Errors are reported per
        /// destination, so one failed copy does not stop the rest.
        /// </summary>
        private void CopyFiles(List<string> dllFiles)
        {
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            List<string> addinPaths = new List<string>();
            List<string> resourcePath = new List<string>();
            List<string> addinFolder = new List<string>();
            List<string> TelleRexFolder = new List<string>();
            // Nineteen targets for 2021 to 2026: one folder on C:\, six year folders, and the six
            // "Auto Sheets" and six "Resources" folders beneath them. DeleteFiles keeps an
            // identical copy of this list.
            string[] addinPathStrings =
                {
                                "C:\\TelleRex Tools\\Auto_Sheets",
                            appDataPath + "\\Autodesk\\Revit\\Addins\\2021",
                            appDataPath + "\\Autodesk\\Revit\\Addins\\2022",
                            appDataPath + "\\Autodesk\\Revit\\Addins\\2023",
                            appDataPath + "\\Autodesk\\Revit\\Addins\\2024",
                            appDataPath + "\\Autodesk\\Revit\\Addins\\2025",
                            appDataPath + "\\Autodesk\\Revit\\Addins\\2026",
                            appDataPath + @"\Autodesk\Revit\Addins\2021\Auto Sheets",
                            appDataPath + @"\Autodesk\Revit\Addins\2022\Auto Sheets",
                            appDataPath + @"\Autodesk\Revit\Addins\2023\Auto Sheets",
                            appDataPath + @"\Autodesk\Revit\Addins\2024\Auto Sheets",
                            appDataPath + @"\Autodesk\Revit\Addins\2025\Auto Sheets",
                            appDataPath + @"\Autodesk\Revit\Addins\2026\Auto Sheets",
                            appDataPath + @"\Autodesk\Revit\Addins\2021\Auto Sheets\Resources",
                            appDataPath + @"\Autodesk\Revit\Addins\2022\Auto Sheets\Resources",
                            appDataPath + @"\Autodesk\Revit\Addins\2023\Auto Sheets\Resources",
                            appDataPath + @"\Autodesk\Revit\Addins\2024\Auto Sheets\Resources",
                            appDataPath + @"\Autodesk\Revit\Addins\2025\Auto Sheets\Resources",
                            appDataPath + @"\Autodesk\Revit\Addins\2026\Auto Sheets\Resources"
                };

            // Each path joins one group whether or not it already existed. The two branches below
            // differ only in the CreateDirectory call.
            foreach (string path in addinPathStrings)
            {
                try
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                        // Order matters here: a Resources path also contains "Auto Sheets", so it
                        // must be tested first. The C:\ folder is spelled with an underscore and
                        // is caught by its own branch.
                        if (path.Contains("Resources"))
                        {
                            resourcePath.Add(path);
                        }
                        else if (path.Contains("TelleRex Tools\\Auto_Sheets"))
                        {
                            TelleRexFolder.Add(path);
                        }
                        else if (path.Contains("Auto Sheets"))
                        {
                            addinFolder.Add(path);
                        }
                        else
                        {
                            // Only the six bare year folders reach this branch. They receive the
                            // .addin files.
                            addinPaths.Add(path);
                        }
                    }
                    else
                    {
                        if (path.Contains("Resources"))
                        {
                            resourcePath.Add(path);
                        }
                        else if (path.Contains("TelleRex Tools\\Auto_Sheets"))
                        {
                            TelleRexFolder.Add(path);
                        }
                        else if (path.Contains("Auto Sheets"))
                        {
                            addinFolder.Add(path);
                        }
                        else
                        {
                            addinPaths.Add(path);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A path that throws joins no group, so every file routed to it is skipped
                    // later without a further message.
                    MessageBox.Show("Something Went Wrong Please Try Again\n" + ex.Message);
                }
            }
            // dllFiles may be empty, in which case nothing is copied and the bar stays at 0.
            for (int i = 0; i < dllFiles.Count; i++)
            {
                string dllFile = dllFiles[i];
                string dllName = Path.GetFileName(dllFile);
                // The add-in assembly and its manifest come in two builds. The 2025 build goes
                // only to the 2025 and 2026 folders, and the other build goes to 2022 through
                // 2024. Neither goes to 2021.
                if (dllName == "CreateSheets2025.dll" || dllName == "Sheets2025.addin")
                {
                    if (dllName.EndsWith(".dll"))
                    {
                        // Where matches against the whole path, so the year inside the folder name
                        // selects it, for example ...\2025\Auto Sheets.
                        foreach (string addinFolderPath in addinFolder.Where(p => p.Contains("2025") || p.Contains("2026")))
                        {
                            try
                            {
                                // Replace drops the year from the name, so CreateSheets2025.dll is
                                // stored as CreateSheets.dll. These are the names uninstall
                                // deletes.
                                string destinationPath = Path.Combine(addinFolderPath, dllName.Replace("2025", ""));
                                // Overwrite is on, so reinstalling replaces earlier copies.
                                File.Copy(dllFile, destinationPath, true);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Error copying " + dllName + " to " + addinFolderPath + ": " + ex.Message);
                            }
                        }
                    }
                    else if (dllName.EndsWith(".addin"))
                    {
                        // Sheets2025.addin lands in the 2025 and 2026 year folders as
                        // Sheets.addin.
                        foreach (string addinPath in addinPaths.Where(p => p.Contains("2025") || p.Contains("2026")))
                        {
                            try
                            {
                                string destinationPath = Path.Combine(addinPath, dllName.Replace("2025", ""));
                                File.Copy(dllFile, destinationPath, true);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Error copying " + dllName + " to " + addinPath + ": " + ex.Message);
                            }
                        }
                    }

                }
                else if (dllName == "CreateSheets.dll" || dllName == "Sheets.addin")
                {
                    if (dllName.EndsWith(".dll"))
                    {
                        // Only the 2022 to 2024 Auto Sheets folders get this file. The 2021 folder
                        // receives the supporting .dll files below but not this one.
                        foreach (string addinFolderPath in addinFolder.Where(p => p.Contains("2022") || p.Contains("2023") || p.Contains("2024")))
                        {
                            try
                            {
                                string destinationPath = Path.Combine(addinFolderPath, dllName);
                                File.Copy(dllFile, destinationPath, true);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Error copying " + dllName + " to " + addinFolderPath + ": " + ex.Message);
                            }
                        }
                    }
                    else if (dllName.EndsWith(".addin"))
                    {
                        foreach (string addinPath in addinPaths.Where(p => p.Contains("2022") || p.Contains("2023") || p.Contains("2024")))
                        {
                            try
                            {
                                string destinationPath = Path.Combine(addinPath, dllName);
                                File.Copy(dllFile, destinationPath, true);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Error copying " + dllName + " to " + addinPath + ": " + ex.Message);
                            }
                        }
                    }

                }
                else
                {
                    // Every other file is routed by extension alone. Supporting assemblies go to
                    // all six Auto Sheets folders, including 2021. .json and .txt files go to the
                    // single folder on C:\. Anything else, here the .png and .ico files, goes to
                    // all six Resources folders.
                    if (dllName.EndsWith(".dll") || dllName.EndsWith(".pdb"))
                    {
                        foreach (string addinFolderPath in addinFolder)
                        {
                            try
                            {
                                string destinationPath = Path.Combine(addinFolderPath, dllName);
                                File.Copy(dllFile, destinationPath, true);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Error copying " + dllName + " to " + addinFolderPath + ": " + ex.Message);
                            }
                        }
                    }
                    else if (dllName.EndsWith(".addin"))
                    {
                        // Both .addin files in the current list are caught above, so only a new
                        // .addin name would reach all six year folders here.
                        foreach (string addinPath in addinPaths)
                        {
                            try
                            {
                                string destinationPath = Path.Combine(addinPath, dllName);
                                File.Copy(dllFile, destinationPath, true);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Error copying " + dllName + " to " + addinPath + ": " + ex.Message);
                            }
                        }
                    }
                    else if (dllName.EndsWith(".json") || dllName.EndsWith(".txt"))
                    {
                        // This group holds only the C:\ folder, so each .json file is copied once.
                        foreach (string commonPath in TelleRexFolder)
                        {
                            try
                            {
                                string destinationPath = Path.Combine(commonPath, dllName);
                                File.Copy(dllFile, destinationPath, true);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Error copying " + dllName + " to " + commonPath + ": " + ex.Message);
                            }
                        }
                    }
                    else
                    {
                        foreach (string resourceFolderPath in resourcePath)
                        {
                            try
                            {
                                string destinationPath = Path.Combine(resourceFolderPath, dllName);
                                File.Copy(dllFile, destinationPath, true);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Error copying " + dllName + " to " + resourceFolderPath + ": " + ex.Message);
                            }
                        }
                    }
                }
                // Progress after file i is computed with integer division. With 31 files, i = 0
                // gives 100 + 100 / 31 = 103, and i = 30 gives exactly the Maximum of 200. The
                // loop does not run for an empty list, so Count is never zero here.
                UpdateProgressBar(100 + (i + 1) * 100 / dllFiles.Count);
            }
        }
        /// <summary>
        /// Sets the bar from any thread, marshalling through Invoke when called off the UI thread.
        /// Both callers in this form run on the UI thread and take the else branch. Value must stay
        /// between 0 and Maximum, or the setter throws.
        /// </summary>
        private void UpdateProgressBar(int value)
        {
            if (progressBar.InvokeRequired)
            {
                progressBar.Invoke(new Action(() => progressBar.Value = value));
                progressBar.MarqueeAnimationSpeed = 1;
            }
            else
            {
                progressBar.Value = value;
                progressBar.MarqueeAnimationSpeed = 1;
            }
        }
        /// <summary>
        /// Returns the first match for fileName in directory, then searches subfolders depth first,
        /// and returns null if there is none. The name is used as a search pattern, and the names
        /// passed here contain no wildcards. Directory.GetFiles throws for a missing folder, which
        /// is why callers create the staging folder first.
        /// </summary>
        private static string FindFile(string directory, string fileName)
        {
            string[] files = Directory.GetFiles(directory, fileName);
            // A file in the folder itself wins over any in subfolders, so the file just written to
            // the top of the staging folder is the one returned.
            if (files.Length > 0)
                return files[0];

            string[] subdirectories = Directory.GetDirectories(directory);
            foreach (var subdirectory in subdirectories)
            {
                // The first subfolder with a match ends the search, and later subfolders are not
                // visited.
                string foundFilePath = FindFile(subdirectory, fileName);
                if (foundFilePath != null)
                    return foundFilePath;
            }

            return null;
        }
        private void Close_Click(object sender, EventArgs e)
        {
            // The Close button field hides the inherited Form.Close method, so base. is needed to
            // reach the method that closes the form.
            base.Close();
        }

        /// <summary>
        /// Uninstall uses the same staging step as install, then passes the staged paths to
        /// DeleteFiles. Deletion only needs each path's file name, yet every file is still written
        /// out from the assembly first.
        /// </summary>
        private void uninstall_Click(object sender, EventArgs e)
        {
            // Same 0 to 200 range as install, and only the delete loop advances it.
            progressBar.Maximum = 200;
            progressBar.Value = 0;
            // The install list without the two 2025 entries, giving 29 names.
            string[] resourceNames = new[]
            {
                "Create_Sheets.EmResources.Microsoft.Extensions.DependencyInjection.Abstractions.dll",
                "Create_Sheets.EmResources.Newtonsoft.Json.dll",
                "Create_Sheets.EmResources.Send2 - Copy.png",
                "Create_Sheets.EmResources.Sheets.addin",
                "Create_Sheets.EmResources.Sheets.ico",
                "Create_Sheets.EmResources.System.CodeDom.dll",
                "Create_Sheets.EmResources.System.Runtime.CompilerServices.Unsafe.dll",
                "Create_Sheets.EmResources.System.ServiceModel.Syndication.dll",
                "Create_Sheets.EmResources.System.Threading.Tasks.Extensions.dll",
                "Create_Sheets.EmResources.System.ValueTuple.dll",                
                "Create_Sheets.EmResources.x3.png",                
                "Create_Sheets.EmResources.API_Auto_Sheet.json",                
                "Create_Sheets.EmResources.CreateSheets.dll",
                "Create_Sheets.EmResources.client_secret.json",
                "Create_Sheets.EmResources.DocumentFormat.OpenXml.dll",
                "Create_Sheets.EmResources.DocumentFormat.OpenXml.Framework.dll",
                "Create_Sheets.EmResources.Google.Api.Gax.dll",
                "Create_Sheets.EmResources.Google.Api.Gax.Rest.dll",
                "Create_Sheets.EmResources.Google.Apis.Auth.dll",
                "Create_Sheets.EmResources.Google.Apis.Core.dll",
                "Create_Sheets.EmResources.Google.Apis.dll",
                "Create_Sheets.EmResources.Google.Apis.Oauth2.v2.dll",
                "Create_Sheets.EmResources.Google.Apis.Sheets.v4.dll",
                "Create_Sheets.EmResources.Google.Apis.Storage.v1.dll",
                "Create_Sheets.EmResources.Google.Apis.Vision.v1.dll",
                "Create_Sheets.EmResources.Google.Cloud.Storage.V1.dll",
                "Create_Sheets.EmResources.HtmlAgilityPack.dll",
                "Create_Sheets.EmResources.icons8-linkedin-100.png",
                "Create_Sheets.EmResources.Microsoft.Bcl.AsyncInterfaces.dll",
                
            };
            List<string> dllPath = new List<string>();
            string outputDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TELLEREX");
            Directory.CreateDirectory(outputDirectory);
            foreach (string resourceName in resourceNames)
            {
                string name = Path.GetFileName(resourceName).Replace("Create_Sheets.EmResources.", "");
                string outputPath = Path.Combine(outputDirectory, name);
                ExtractResource(resourceName, outputPath);
                // As in install, a file from an earlier run can satisfy this lookup when its
                // resource is missing.
                string foundFilePath = FindFile(outputDirectory, name);
                if (foundFilePath != null)
                {
                    dllPath.Add(foundFilePath);
                }
                else
                {
                    MessageBox.Show("File not found: " + name);
                }
            }
            // Deletion also runs synchronously on the UI thread.
            DeleteFiles(dllPath);
            // Uninstall is disabled for the session and Install is left as it was. The completion
            // text is set even when DeleteFiles has just reported that nothing was installed.
            uninstall.Enabled = false;
            Installation_R.Text = "Uninstallation Successfully Completed";
        }
        /// <summary>
        /// Sorts the same folders into the same four groups, then deletes each staged file's name
        /// from the group chosen by its path. There is no year split as in CopyFiles:
        /// CreateSheets.dll is deleted from all six Auto Sheets folders and Sheets.addin from all
        /// six year folders, which also removes the renamed 2025 and 2026 copies.
        /// </summary>
        private void DeleteFiles(List<string> dllFiles)
        {
            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            List<string> addinPaths = new List<string>();
            List<string> resourcePath = new List<string>();
            List<string> addinFolder = new List<string>();
            List<string> TelleRexFolder = new List<string>();
            // This list covers the same folders as the install list. In 2025 and 2026 the
            // installed files carry the names without "2025", so the same names are deleted there.
            string[] addinPathStrings =
                {
                                "C:\\TelleRex Tools\\Auto_Sheets",
                            appDataPath + "\\Autodesk\\Revit\\Addins\\2021",
                            appDataPath + "\\Autodesk\\Revit\\Addins\\2022",
                            appDataPath + "\\Autodesk\\Revit\\Addins\\2023",
                            appDataPath + "\\Autodesk\\Revit\\Addins\\2024",
                            appDataPath + "\\Autodesk\\Revit\\Addins\\2025",
                            appDataPath + "\\Autodesk\\Revit\\Addins\\2026",
                            appDataPath + @"\Autodesk\Revit\Addins\2021\Auto Sheets",
                            appDataPath + @"\Autodesk\Revit\Addins\2022\Auto Sheets",
                            appDataPath + @"\Autodesk\Revit\Addins\2023\Auto Sheets",
                            appDataPath + @"\Autodesk\Revit\Addins\2024\Auto Sheets",
                            appDataPath + @"\Autodesk\Revit\Addins\2025\Auto Sheets",
                            appDataPath + @"\Autodesk\Revit\Addins\2026\Auto Sheets",
                            appDataPath + @"\Autodesk\Revit\Addins\2021\Auto Sheets\Resources",
                            appDataPath + @"\Autodesk\Revit\Addins\2022\Auto Sheets\Resources",
                            appDataPath + @"\Autodesk\Revit\Addins\2023\Auto Sheets\Resources",
                            appDataPath + @"\Autodesk\Revit\Addins\2024\Auto Sheets\Resources",
                            appDataPath + @"\Autodesk\Revit\Addins\2025\Auto Sheets\Resources",
                            appDataPath + @"\Autodesk\Revit\Addins\2026\Auto Sheets\Resources"
                };

            // Grouping follows the same rules and order as in CopyFiles, so each file name is
            // looked for in the folders where install would have put it.
            foreach (string path in addinPathStrings)
            {
                try
                {
                    if (!Directory.Exists(path))
                    {
                        // Missing folders are created here too, so File.Delete below never meets a
                        // missing directory. That case would throw, unlike a missing file.
                        Directory.CreateDirectory(path);
                        if (path.Contains("Resources"))
                        {
                            resourcePath.Add(path);
                        }
                        else if (path.Contains("TelleRex Tools\\Auto_Sheets"))
                        {
                            TelleRexFolder.Add(path);
                        }
                        else if (path.Contains("Auto Sheets"))
                        {
                            addinFolder.Add(path);
                        }
                        else
                        {
                            addinPaths.Add(path);
                        }
                    }
                    else
                    {
                        if (path.Contains("Resources"))
                        {
                            resourcePath.Add(path);
                        }
                        else if (path.Contains("TelleRex Tools\\Auto_Sheets"))
                        {
                            TelleRexFolder.Add(path);
                        }
                        else if (path.Contains("Auto Sheets"))
                        {
                            addinFolder.Add(path);
                        }
                        else
                        {
                            addinPaths.Add(path);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A folder that fails here joins no group, and its files are neither checked
                    // nor deleted.
                    MessageBox.Show("Something Went Wrong Please Try Again\n" + ex.Message);
                }
            }
            // Stays set unless a .dll, .pdb or .addin is found in at least one of its target
            // folders. Install leaves some folders without a manifest or the add-in .dll.
            bool isNotExist = true;
            try
            {
                // Each iteration handles one staged file and ends with one progress step.
                for (int i = 0; i < dllFiles.Count; i++)
                {
                    string dllFile = dllFiles[i];
                    // Routing tests the full staging path with Contains rather than the file name
                    // with EndsWith, so the order of these checks decides the branch. .dll and
                    // .pdb are tested before .addin and .json.
                    if (dllFiles[i].Contains(".dll") || dllFiles[i].Contains(".pdb"))
                    {
                        foreach (string addinFolderPath in addinFolder)
                        {
                            try
                            {
                                string name = Path.GetFileName(dllFile);
                                string destinationPath = Path.Combine(addinFolderPath, name);
                                // File.Delete does not throw for a missing file, so this check is
                                // the only record that a copy was present.
                                if (File.Exists(destinationPath))
                                {
                                    isNotExist = false;
                                }
                                File.Delete(destinationPath);
                            }
                            catch
                            {
                                // The bare catch shows a short message and moves on to the next
                                // folder without changing the flag.
                                MessageBox.Show("Dll");
                            }
                        }
                    }
                    else if (dllFiles[i].Contains(".addin"))
                    {
                        // Sheets.addin is looked for in every year folder, 2021 included.
                        foreach (string addinPath in addinPaths)
                        {
                            try
                            {
                                string name = Path.GetFileName(dllFile);
                                string destinationPath = Path.Combine(addinPath, name);
                                if (File.Exists(destinationPath))
                                {
                                    isNotExist = false;
                                }
                                File.Delete(destinationPath);
                            }
                            catch
                            {
                                MessageBox.Show("Dll");
                            }
                        }
                    }
                    else if (dllFiles[i].Contains(".json") || dllFiles[i].Contains(".txt"))
                    {
                        // The .json/.txt and resource branches never clear the not-installed flag.
                        foreach (string commonPath in TelleRexFolder)
                        {
                            try
                            {
                                string name = Path.GetFileName(dllFile);
                                string destinationPath = Path.Combine(commonPath, name);
                                // Only the C:\ folder is in this group.
                                File.Delete(destinationPath);
                            }
                            catch
                            {
                                MessageBox.Show("json");
                            }
                        }
                    }
                    else
                    {
                        // Here this means the .png and .ico files, deleted from all six Resources
                        // folders.
                        foreach (string resourceFolderPath in resourcePath)
                        {
                            try
                            {
                                string name = Path.GetFileName(dllFile);
                                string destinationPath = Path.Combine(resourceFolderPath, name);
                                File.Delete(destinationPath);
                            }
                            catch
                            {
                                MessageBox.Show("bim");
                            }
                        }
                    }
                    // With 29 files found, i = 0 gives 100 + 100 / 29 = 103 and the last step
                    // gives 200.
                    UpdateProgressBar(100 + (i + 1) * 100 / dllFiles.Count);
                }
            }
            catch
            {
                // Reached only by an exception outside the per-folder handlers. The remaining
                // files are then skipped, and the flag test below still runs, so two messages can
                // appear.
                MessageBox.Show("\"You would like to uninstall the app, but You haven't installed it yet.\"");
            }
            // The not-installed message is shown once, after all files have been handled.
            if (isNotExist)
            {
                MessageBox.Show("\"You would like to uninstall the app, but You haven't installed it yet.2\"");
            }
        }


    }
}
