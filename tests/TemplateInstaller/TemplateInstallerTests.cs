using System;
using System.IO;
using Ionic.Zip;
using TemplateInstaller;
using Xunit;

namespace Tests.TemplateInstaller
{
    public class TemplateInstallerTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "ti-" + Path.GetRandomFileName());

        public TemplateInstallerTests()
        {
            TemplateInstallerClass.InstallDirectory = Path.Combine(_root, "Templates");
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        private string Package(params string[] entries)
        {
            Directory.CreateDirectory(_root);
            string path = Path.Combine(_root, Path.GetRandomFileName() + ".gptz");
            using (var zip = new ZipFile())
            {
                foreach (string entry in entries)
                {
                    zip.AddEntry(entry, "content of " + entry);
                }
                zip.Save(path);
            }
            return path;
        }

        [Fact]
        public void InstallsTheFilesAndDropsMacMetadata()
        {
            string package = Package("Travel/template.xml", "Travel/title.png", "__MACOSX/Travel/._template.xml");

            Assert.True(TemplateInstallerClass.InstallTemplate(package));

            string folder = TemplateInstallerClass.InstallDirectory;
            Assert.Equal("content of Travel/template.xml", File.ReadAllText(Path.Combine(folder, "Travel", "template.xml")));
            Assert.True(File.Exists(Path.Combine(folder, "Travel", "title.png")));
            Assert.False(Directory.Exists(Path.Combine(folder, "__MACOSX")));
        }

        [Fact]
        public void PackageClimbingOutOfTheFolderInstallsNothing()
        {
            string package = Package("Good/template.xml", "../escaped.txt");

            Assert.False(TemplateInstallerClass.InstallTemplate(package));

            Assert.False(File.Exists(Path.Combine(_root, "escaped.txt")));
            Assert.False(Directory.Exists(Path.Combine(TemplateInstallerClass.InstallDirectory, "Good")));
        }
    }
}
