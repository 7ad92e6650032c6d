/*
 * Installs template packages by extracting zip archives into a fixed folder under the user's
 * roaming application data. InstallTemplate drops macOS resource-fork entries and checks, through
 * IsInsideInstallDirectory, that every remaining entry resolves inside that folder. Only then does
 * it extract, overwriting existing files. Any exception, or any entry outside the folder, yields
 * false before extraction starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;

namespace TemplateInstaller
{
    public class TemplateInstallerClass
    {
        public static string InstallDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JalteTor\\Templates");
        public TemplateInstallerClass() { }

        public static bool InstallTemplate(string templatePath)
        {
            try
            {
                using (ZipFile zip = ZipFile.Read(templatePath))
                {
                    // Matching entries are collected first and removed afterwards, so the
                    // collection being enumerated is not changed mid-loop.
                    List<ZipEntry> macEntries = new List<ZipEntry>();
                    foreach (var entry in zip.Entries)
                    {
                        if (entry.FileName.Contains("__MACOSX/"))
                        {
                            macEntries.Add(entry);
                        }
                    }
                    foreach (var entry in macEntries)
                    {
                        zip.RemoveEntry(entry);
                    }
                    foreach (var entry in zip.Entries)
                    {
                        if (!IsInsideInstallDirectory(entry.FileName))
                        {
                            return false;
                        }
                    }
                    zip.ExtractAll(InstallDirectory, ExtractExistingFileAction.OverwriteSilently);
                    if (Directory.Exists(Path.Combine(InstallDirectory, "__MACOSX")))
                    {
                        Directory.Delete(Path.Combine(InstallDirectory, "__MACOSX"), true);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool DeleteTemplate(string templatePath)
        {
            return true;
        }

        private static bool IsInsideInstallDirectory(string entryName)
        {
            // The trailing separator keeps a sibling such as "D:\T2" from passing the prefix test
            // for "D:\T\". With base "D:\T\", an entry "../x.txt" resolves to "D:\x.txt", so the
            // method returns false.
            string baseDir = Path.GetFullPath(InstallDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string target = Path.GetFullPath(Path.Combine(baseDir, entryName));
            return target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }
    }
}
