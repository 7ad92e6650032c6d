using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using TorteRia.Controllers;
using Xunit;

namespace Tests.TorteRia
{
    [Collection("registry")]
    public class RalneRioSyncControllerTests : IDisposable
    {
        private const string ColorProcessingKey = @"SOFTWARE\RalneRio\ColorProcessing";
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "ralnerio-" + Path.GetRandomFileName());

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\RalneRio", false);
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        [Fact]
        public void UpdatesAreRelayedToEveryRegisteredUpdaterButTheSender()
        {
            var controller = new RalneRioSyncController();
            var seen = new List<string>();
            Assert.True(controller.setActiveMetadataUpdater("viewer", a => seen.Add("viewer " + a[0])));
            Assert.True(controller.setActiveMetadataUpdater("editor", a => seen.Add("editor " + a[0])));
            Assert.False(controller.setActiveMetadataUpdater("editor", a => seen.Add("second editor")));
            Assert.True(controller.setThreeDDisplayTypeUpdater("viewer", n => seen.Add("viewer 3D " + n)));
            Assert.True(controller.setDemosaicTypeUpdater("viewer", n => seen.Add("viewer demosaic " + n)));

            controller.activeMetadataUpdated("editor", new ArrayList { RalneRioSyncEnumerations.ActiveMetadata.Looks });
            controller.threeDDisplayTypeUpdated("editor", (int)RalneRioSyncEnumerations.ThreeDDisplayType.SideBySide);
            controller.demosaicTypeUpdated("editor", (int)RalneRioSyncEnumerations.DemosaicType.Detail2);
            controller.threeDDisplayTypeUpdated("viewer", 1);
            controller.clearActiveMetadataUpdater("viewer");
            controller.clearDemosaicTypeUpdater("viewer");
            controller.clearThreeDDisplayTypeUpdater("viewer");
            controller.activeMetadataUpdated("editor", new ArrayList { "after clear" });
            controller.demosaicTypeUpdated("editor", 0);
            controller.threeDDisplayTypeUpdated("editor", 0);

            Assert.Equal(new[] { "viewer Looks", "viewer 3D 13", "viewer demosaic 5" }, seen);
        }

        [Fact]
        public void ConnectionFileHoldsThePortUnderTheOverridePath()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ColorProcessingKey))
                key.SetValue("OverridePath", _dir);
            string file = Path.Combine(_dir, "Sync", "RalneRioSync.dat");

            Assert.False(RalneRioSyncController.connectionFileIsPresent());
            Assert.Equal(-1, RalneRioSyncController.readTcpConnectionFile());
            Assert.True(RalneRioSyncController.writeTcpConnectionFile(50123));
            Assert.True(RalneRioSyncController.connectionFileIsPresent());
            Assert.Equal(BitConverter.GetBytes(50123), File.ReadAllBytes(file));
            Assert.Equal(50123, RalneRioSyncController.readTcpConnectionFile());

            new RalneRioSyncController().createGenericConnectionFile();
            Assert.Equal(-1, RalneRioSyncController.readTcpConnectionFile());
            RalneRioSyncController.deleteConnectionFile();
            Assert.False(File.Exists(file));
            Assert.False(RalneRioSyncController.connectionFileIsPresent());
            Assert.Equal("RalneRioSyncURI", RalneRioSyncController.getRalneRioSyncURI());
        }
    }
}
