using System;
using System.IO;
using Microsoft.Win32;
using TorteRia.Helpers;
using Xunit;

namespace Tests.TorteRia
{
    /// <summary>
    /// Mono keeps the machine registry under MONO_REGISTRY_PATH (else /etc/mono/registry), fixed at the
    /// process's first registry use: a temp folder, set before this collection's tests touch the registry.
    /// </summary>
    [CollectionDefinition("registry")]
    public class RegistryCollection : ICollectionFixture<RegistryCollection.TempMachineRegistry>
    {
        public class TempMachineRegistry
        {
            public TempMachineRegistry()
            {
                if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
                    Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "registry-" + Guid.NewGuid().ToString("N")));
            }
        }
    }

    [Collection("registry")]
    public class RegistryLocatorHelperTests
    {
        private const string InstallSpots = @"Software\JalteTor\InstallSpots";

        [Fact]
        public void InstallFoldersComeFromTheInstallSpotsValues()
        {
            RegistryKey machine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            // The key this test makes, if any, is removed again; otherwise the values are put back.
            string created = machine.OpenSubKey(@"Software\JalteTor") == null ? @"Software\JalteTor"
                : machine.OpenSubKey(InstallSpots) == null ? InstallSpots : null;
            RegistryKey key = machine.CreateSubKey(InstallSpots);
            object desktop = key.GetValue("JalteTorDesktopApp"), studio = key.GetValue("JalteTorStudio");
            try
            {
                key.SetValue("JalteTorDesktopApp", "/opt/jaltetor");
                key.DeleteValue("JalteTorStudio", false);

                Assert.Equal("/opt/jaltetor", RegistryLocatorHelper.GetGdaFolder());
                Assert.Null(RegistryLocatorHelper.GetStudioFolder());

                key.SetValue("JalteTorStudio", "/opt/jaltetor-studio");
                Assert.Equal("/opt/jaltetor-studio", RegistryLocatorHelper.GetStudioFolder());
            }
            finally
            {
                if (created != null) { key.Close(); machine.DeleteSubKeyTree(created, false); }
                else
                {
                    if (desktop != null) key.SetValue("JalteTorDesktopApp", desktop); else key.DeleteValue("JalteTorDesktopApp", false);
                    if (studio != null) key.SetValue("JalteTorStudio", studio); else key.DeleteValue("JalteTorStudio", false);
                    key.Close();
                }
            }
        }
    }
}
