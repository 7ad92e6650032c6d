/*
 * Runs the whole install from a hidden window's constructor and then closes. With command-line
 * arguments, "-s" is a silent flag and every other argument is a package path; each existing .gptz
 * file is installed and reported one by one unless the run is silent. With no arguments, a
 * multi-select file dialog is shown and one combined result is reported. Afterwards the first
 * process with the studio's name is brought to the front, the window closes, and Window_Closed
 * ends the process.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Diagnostics;

namespace TemplateInstaller
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : System.Windows.Window
    {
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        public Window1()
        {
            bool silentInstall = false;

            // Still need to initialize the Window despite hiding it
            InitializeComponent();
            // The window is hidden straight after initialization, so the user only sees file
            // dialogs and message boxes while it works.
            this.Hide();

            // Parse the Command Line
            String[] args = Environment.GetCommandLineArgs();
            // args[0] is the program itself, so a count above one means at least one user
            // argument; both loops start at index one.
            if (args.Length > 1)
            {
                // Check for a Silent Install
                for (int i = 1; i < args.Length; i++)
                {
                    // The flag is found in a full pass before any install, so "-s" silences every
                    // message even when it comes after the package paths.
                    if (args[i].Equals("-s", StringComparison.OrdinalIgnoreCase))
                    {
                        silentInstall = true;
                        break;
                    }
                }
                for (int i = 1; i < args.Length; i++)
                {
                    if (args[i].Equals("-s", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    // All other arguments are Template Paths
                    string templatePath = args[i];
                    // Arguments that do not end in ".gptz" exactly (case-sensitive), or that name
                    // no existing file, are skipped with no message even when not silent.
                    if (templatePath.EndsWith(".gptz") && File.Exists(templatePath))
                    {
                        if (TemplateInstallerClass.InstallTemplate(templatePath))
                        {
                            if (!silentInstall)
                            {
                                System.Windows.MessageBox.Show("The '" + Path.GetFileNameWithoutExtension(templatePath) + "' JalteTor Studio Edit Template was successfully installed.", "JalteTor Studio Edit Template Installed", MessageBoxButton.OK);
                            }
                        }
                        else
                        {
                            if (!silentInstall)
                            {
                                System.Windows.MessageBox.Show("The '" + Path.GetFileNameWithoutExtension(templatePath) + "' JalteTor Studio Edit Template did not install successfully.\nPlease try again.", "JalteTor Studio Edit Template Install Failed", MessageBoxButton.OK);
                            }
                        }
                    }
                }
            }
            else
            {
                System.Windows.Forms.OpenFileDialog openImportDialog = new System.Windows.Forms.OpenFileDialog();
                openImportDialog.Filter = "JalteTor Studio Template files (*.gptz)|*.gptz";

                // Goes up one level from the documents folder to a sibling "Downloads" folder.
                // When that folder does not exist, the dialog opens in the documents folder
                // instead.
                string downloadFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\..\\Downloads";

                if (Directory.Exists(downloadFolder))
                {
                    openImportDialog.InitialDirectory = downloadFolder;
                }
                else
                {
                    openImportDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }

                openImportDialog.Multiselect = true;
                openImportDialog.Title = "Select a Template package...";
                if (openImportDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Every selected file is attempted. A single failed package is enough to show
                    // the failure message, which does not say which package failed.
                    bool successfulInstall = true;
                    foreach (string templatePath in openImportDialog.FileNames)
                    {
                        if (!TemplateInstallerClass.InstallTemplate(templatePath))
                        {
                            successfulInstall = false;
                        }
                    }
                    if (successfulInstall)
                    {
                        System.Windows.MessageBox.Show("Templates were installed successfully.", "Templates Installed", MessageBoxButton.OK);
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("Some templates were not successfully installed.", "Template Install Failed", MessageBoxButton.OK);
                    }
                }
            }

            #region Check if JalteTor Studio is running, and if so bring it to the front
            // Find the first instance running
            Process[] processes = Process.GetProcessesByName("JalteTor Studio");
            // Only the first matching process is raised.
            if (processes != null && processes.Length > 0)
              SetForegroundWindow(processes[0].MainWindowHandle);
            #endregion

            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            App.Current.Shutdown();
            // The process is killed straight after shutdown is requested, so it ends here whatever
            // the shutdown does.
            Process.GetCurrentProcess().Kill();
        }
    }
}
