using System;
using System.IO;
using ManagedFirmwareUpdaterNamespace;
using Xunit;

namespace Tests.ManagedFirmwareUpdater
{
    [Collection("DEVICE_WORLD")]
    public class ManagedFirmwareUpdaterTests : IDisposable
    {
        private readonly string world = Path.Combine(Path.GetTempPath(), "world-" + Path.GetRandomFileName());
        private readonly string saved = Environment.GetEnvironmentVariable("DEVICE_WORLD");

        public ManagedFirmwareUpdaterTests()
        {
            Directory.CreateDirectory(Path.Combine(world, "accessories"));
            Environment.SetEnvironmentVariable("DEVICE_WORLD", world);
            Accessory("a-lcd", "Name=LCD Module", "Id=BP-LCD-01", "Serial=C3141324567890123", "Version=1.3.2",
                "RemoteId=RC-77", "RemoteConnected=1", "RemoteVersion=2.1.5");
            Accessory("b-battery", "Name=Battery Module", "Id=BP-BAT-02", "Serial=SHORT", "Version=0.2.7");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("DEVICE_WORLD", saved);
            Directory.Delete(world, true);
        }

        private string Accessory(string name, params string[] lines)
        {
            string file = Path.Combine(world, "accessories", name + ".accessory");
            File.WriteAllLines(file, lines);
            return file;
        }

        private string Firmware(string name, int size)
        {
            string file = Path.Combine(world, name);
            File.WriteAllBytes(file, new byte[size]);
            return file;
        }

        [Fact]
        public void ListsTheAttachedAccessoriesWithVersionsSerialsAndTheirRemote()
        {
            using (var updater = new ManagedFirmwareUpdaterNamespace.ManagedFirmwareUpdater())
            {
                ManagedBacPac lcd = updater.GetBacPacs();
                Assert.Equal(("LCD Module", "BP-LCD-01", "WC3141324567890"), (lcd.name, lcd.id, lcd.serial));
                Assert.Equal((1, 3, 2), (lcd.version_major, lcd.version_minor, lcd.version_subminor));
                Assert.True(lcd.remote_connected);
                Assert.Equal("RC-77", lcd.remote_id);
                Assert.Equal((2, 1, 5), (lcd.remote_version_major, lcd.remote_version_minor, lcd.remote_version_subminor));

                ManagedBacPac battery = lcd.next;
                Assert.Equal(("BP-BAT-02", "UNAVAILABLE"), (battery.id, battery.serial));
                Assert.Equal((0, 2, 7), (battery.version_major, battery.version_minor, battery.version_subminor));
                Assert.False(battery.remote_connected);
                Assert.Equal(0, battery.remote_version_major);
                Assert.Null(battery.next);
            }
        }

        [Fact]
        public void UpdatesTheChosenAccessoryWithProgressThenItsRemoteAndWifi()
        {
            var updater = new ManagedFirmwareUpdaterNamespace.ManagedFirmwareUpdater();
            ManagedBacPac battery = updater.GetBacPacs().next;
            string firmware = Firmware("bp.bin", 300000);
            Assert.Equal(0, updater.GetPercentComplete());

            Assert.True(updater.UpdateFirmware(battery, firmware));
            Assert.Equal(100, updater.GetPercentComplete());
            Assert.Contains("Firmware=" + firmware, File.ReadAllLines(Path.Combine(world, "accessories", "b-battery.accessory")));
            Assert.DoesNotContain("Firmware=" + firmware, File.ReadAllLines(Path.Combine(world, "accessories", "a-lcd.accessory")));

            ManagedBacPac lcd = updater.GetBacPacs();
            string remote = Firmware("rc.bin", 1000), images = Firmware("rc.img", 500);
            Assert.True(updater.UpdateRemote(lcd, remote, images));
            Assert.True(updater.BacPacSetup(lcd, "camnet", "secret1", 2));
            string[] record = File.ReadAllLines(Path.Combine(world, "accessories", "a-lcd.accessory"));
            Assert.Contains("RemoteFirmware=" + remote, record);
            Assert.Contains("RemoteImages=" + images, record);
            Assert.Contains("SSID=camnet", record);
            Assert.Contains("WirelessMode=2", record);

            updater.Dispose();
            Assert.Null(updater.GetBacPacs());
            Assert.False(updater.UpdateFirmware(lcd, firmware));
        }
    }
}
