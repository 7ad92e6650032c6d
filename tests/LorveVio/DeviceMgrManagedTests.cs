using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using LorveVio;
using Xunit;

namespace Tests.LorveVio
{
    /// <summary>
    /// Drives DeviceMgrManaged as MtpCamera does, against a camera record and storage folder made in a
    /// device world of the test's own.
    /// </summary>
    [Collection("DEVICE_WORLD")]
    public class DeviceMgrManagedTests : IDisposable
    {
        private const string HardwareId = @"USB\VID_2672&PID_000D";
        private readonly string _world = Path.Combine(Path.GetTempPath(), "lv-" + Path.GetRandomFileName());
        private readonly string _storage;
        private readonly string _record;
        private readonly DeviceMgrManaged _mgr = new DeviceMgrManaged();

        public DeviceMgrManagedTests()
        {
            _storage = Path.Combine(_world, "card");
            _record = Path.Combine(_world, "devices", "cam.device");
            Directory.CreateDirectory(Path.Combine(_world, "devices"));
            Directory.CreateDirectory(_storage);
            File.WriteAllLines(_record, new[] {
                @"PNPDeviceID=USB\VID_2672&PID_000D\C3141324567890", "Name=HERO4 Test Model", "Manufacturer=Maker",
                "HardwareID=" + HardwareId + "&REV_0100", "HardwareID=" + HardwareId,
                "FirmwareVersion=HD4.02.05.00.00", "Storage=" + _storage });
            Environment.SetEnvironmentVariable("DEVICE_WORLD", _world);
        }

        public void Dispose()
        {
            _mgr.Dispose();
            Environment.SetEnvironmentVariable("DEVICE_WORLD", null);
            Directory.Delete(_world, true);
        }

        private byte[] Media(string relative, int size, DateTime time)
        {
            string path = Path.Combine(_storage, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            byte[] data = Enumerable.Range(0, size).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(path, data);
            File.SetLastWriteTime(path, time);
            return data;
        }

        private Dictionary<string, DeviceMgrFileInfo> Listed()
        {
            Assert.Equal(0, _mgr.GetDeviceByHardwareId(HardwareId));
            var files = new Dictionary<string, DeviceMgrFileInfo>();
            Assert.Equal(0, _mgr.GetFilesInfo(files));
            return files;
        }

        private string State(string key)
        {
            string line = File.ReadAllLines(Path.Combine(_world, "devices", "cam.state")).Single(l => l.StartsWith(key + "="));
            return line.Substring(key.Length + 1);
        }

        [Fact]
        public void OpensTheCameraByHardwareIdAndReadsItsIdentity()
        {
            string name = "", serial = "", firmware = "";
            Assert.Equal(0, _mgr.GetDeviceByHardwareId(HardwareId));
            Assert.Equal(0, _mgr.GetCameraName(ref name));
            Assert.Equal(0, _mgr.GetSerialNumber(ref serial));
            Assert.Equal(0, _mgr.GetFirmwareVersion(ref firmware));
            Assert.Equal(new[] { "HERO4 Test Model", "C3141324567890", "HD4.02.05.00.00" }, new[] { name, serial, firmware });
        }

        [Fact]
        public void AnUnknownIdOrADepartedCameraAnswersWithAnErrorAndLeavesValuesAlone()
        {
            string name = "before";
            Assert.Equal((int)E_MtpErrorCodes.MTP_DEVICE_NOT_FOUND, _mgr.GetDeviceByHardwareId(@"USB\VID_0000&PID_0000"));
            Assert.Equal((int)E_MtpErrorCodes.MTP_NO_DEVICE_OPENED, _mgr.GetCameraName(ref name));
            Assert.Equal(0, _mgr.GetDeviceByHardwareId(HardwareId));
            File.Delete(_record);
            Assert.NotEqual(0, _mgr.GetCameraName(ref name));
            Assert.Equal("before", name);
        }

        [Fact]
        public void ReportsTheStorageFacts()
        {
            Media(@"DCIM/100MEDIA/GOPR0001.JPG", 10, DateTime.Now);
            Media(@"DCIM/100MEDIA/GOPR0002.MP4", 10, DateTime.Now);
            bool card = false;
            uint objects = 0;
            long free = 0, capacity = 0;
            int type = 0;
            Assert.Equal(0, _mgr.GetDeviceByHardwareId(HardwareId));
            _mgr.MemCardDetected(ref card);
            _mgr.GetTotalNumberOfObjects(ref objects);
            _mgr.GetFreeSpaceinBytes(ref free);
            _mgr.GetCapacityBytes(ref capacity);
            _mgr.GetStorageType(ref type);
            Assert.True(card);
            Assert.Equal(4u, objects);
            Assert.Equal(new DriveInfo(_storage).TotalSize, capacity);
            Assert.InRange(free, 1, capacity);
            Assert.Equal(4, type);
        }

        [Fact]
        public void ACameraWithoutItsCardHasNoFilesToList()
        {
            Directory.Delete(_storage);
            bool card = true;
            Assert.Equal(0, _mgr.GetDeviceByHardwareId(HardwareId));
            _mgr.MemCardDetected(ref card);
            Assert.False(card);
            Assert.Equal((int)E_MtpErrorCodes.MTP_NO_MEMORY_CARD, _mgr.GetFilesInfo(new Dictionary<string, DeviceMgrFileInfo>()));
        }

        [Fact]
        public void ListsTheMediaFilesByNameWithSizeAndTime()
        {
            var t = new DateTime(2026, 3, 4, 5, 6, 7);
            Media(@"DCIM/101MEDIA/GOPR0003.JPG", 30, t.AddDays(1));
            Media(@"DCIM/100MEDIA/GOPR0001.MP4", 10, t);
            var files = Listed();
            Assert.Equal(new[] { "GOPR0001.MP4", "GOPR0003.JPG" }, files.OrderBy(f => f.Value.Index).Select(f => f.Key));
            Assert.Equal(Path.Combine("DCIM", "100MEDIA", "GOPR0001.MP4"), files["GOPR0001.MP4"].SourceName);
            Assert.Equal(30u, files["GOPR0003.JPG"].SizeBytes);
            Assert.Equal(t.AddDays(1), files["GOPR0003.JPG"].CreationTime);
        }

        [Fact]
        public void CountsTheListedMediaByKind()
        {
            Media(@"DCIM/100MEDIA/GOPR0001.MP4", 10, DateTime.Now);
            Media(@"DCIM/100MEDIA/GOPR0002.JPG", 20, DateTime.Now);
            Media(@"DCIM/100MEDIA/GOPR0002.THM", 30, DateTime.Now);
            var files = Listed();
            uint media = 0, videos = 0, stills = 0;
            float size = 0;
            var names = new List<string>();
            _mgr.GetNumberOfMediaFiles(files, ref media);
            _mgr.GetNumberOfVideos(files, ref videos);
            _mgr.GetNumberOfStillImages(files, ref stills);
            _mgr.GetTotalMediaSizeInGigabytes(files, ref size);
            _mgr.GetObjectNames(files, names);
            Assert.Equal(new uint[] { 2, 1, 1 }, new[] { media, videos, stills });
            Assert.Equal(30 / 1073741824f, size);
            Assert.Equal(new[] { "GOPR0001.MP4", "GOPR0002.JPG" }, names.OrderBy(n => n));
        }

        [Fact]
        public void CancelingAListingStopsIt()
        {
            for (int i = 0; i < 1500; i++)
                Directory.CreateDirectory(Path.Combine(_storage, "DCIM", i.ToString()));
            Assert.Equal(0, _mgr.GetDeviceByHardwareId(HardwareId));
            int result = 0;
            var listing = new Thread(() => result = _mgr.GetFilesInfo(new Dictionary<string, DeviceMgrFileInfo>()));
            listing.Start();
            while (listing.IsAlive)
                _mgr.SetFilesInfoCancel(true);
            Assert.Equal((int)E_MtpErrorCodes.MTP_CANCELED, result);
        }

        [Fact]
        public void CopiesAllFilesWithProgressIntoFreeNames()
        {
            byte[] a = Media(@"DCIM/100MEDIA/GOPR0001.MP4", 100000, DateTime.Now);
            byte[] b = Media(@"DCIM/100MEDIA/GOPR0002.JPG", 5000, DateTime.Now);
            var files = Listed();
            string dest = Path.Combine(_world, "desk");
            files["GOPR0001.MP4"].DestinationName = Path.Combine(dest, "GOPR0001.MP4");
            files["GOPR0002.JPG"].DestinationName = Path.Combine(dest, "GOPR0002.JPG");
            Directory.CreateDirectory(dest);
            File.WriteAllText(Path.Combine(dest, "GOPR0002.JPG"), "already here");
            var percents = new List<string>();
            var imported = new List<string>();

            Assert.Equal(0, _mgr.CopyAllFilesToDesktop(imported, (p, i, n) => percents.Add(p + "/" + i + "/" + n), files));

            Assert.Equal(new[] { "62/1/2", "95/1/2", "100/2/2" }, percents);
            Assert.Equal(2, imported.Count);
            Assert.Equal(a, File.ReadAllBytes(imported[0]));
            Assert.Equal(b, File.ReadAllBytes(Path.Combine(dest, "GOPR0002 (1).JPG")));
            Assert.Equal("already here", File.ReadAllText(Path.Combine(dest, "GOPR0002.JPG")));
        }

        [Fact]
        public void CopiesOneFileWithByteProgressAndCancelsACopy()
        {
            byte[] a = Media(@"DCIM/100MEDIA/GOPR0001.MP4", 100000, DateTime.Now);
            var files = Listed();
            string target = Path.Combine(_world, "desk", "one.mp4");
            var bytes = new List<ulong>();

            Assert.Equal(0, _mgr.CopySingleFile("GOPR0001.MP4", target, null, (f, done, total) => { Assert.Equal(100000ul, total); bytes.Add(done); }, files));
            Assert.Equal(new ulong[] { 65536, 100000 }, bytes);
            Assert.Equal(a, File.ReadAllBytes(target));

            string second = Path.Combine(_world, "desk", "two.mp4");
            Assert.Equal((int)E_MtpErrorCodes.MTP_COPY_INTERRUPTED, _mgr.CopySingleFile("GOPR0001.MP4", second, (p, i, n) => _mgr.CopySingleFileCancel(), null, files));
            Assert.False(File.Exists(second));

            files["GOPR0001.MP4"].DestinationName = second;
            var imported = new List<string>();
            Assert.Equal((int)E_MtpErrorCodes.MTP_COPY_INTERRUPTED, _mgr.CopyAllFilesToDesktop(imported, (p, i, n) => _mgr.CopyAllFilesToDesktopCancel(), files));
            Assert.Empty(imported);
            Assert.False(File.Exists(second));
        }

        [Fact]
        public void ACameraThatGoesAwayMidCopyStopsResponding()
        {
            Media(@"DCIM/100MEDIA/GOPR0001.MP4", 100000, DateTime.Now);
            var files = Listed();
            files["GOPR0001.MP4"].DestinationName = Path.Combine(_world, "desk", "GOPR0001.MP4");
            int result = _mgr.CopyAllFilesToDesktop(new List<string>(), (p, i, n) => Directory.Delete(_storage, true), files);
            Assert.Equal((int)E_MtpErrorCodes.MTP_STOPPED_RESPONDING, result);
        }

        [Fact]
        public void DeletesFilesWithProgressAndCancels()
        {
            for (int i = 1; i <= 4; i++)
                Media(@"DCIM/100MEDIA/GOPR000" + i + ".JPG", 10, DateTime.Now);
            var files = Listed();
            var progress = new List<string>();

            Assert.Equal(0, _mgr.DeleteSingleFile("GOPR0004.JPG", (p, i, n) => progress.Add(p + "/" + i + "/" + n), files));
            files.Remove("GOPR0004.JPG");
            Assert.Equal(0, _mgr.DeleteAllFiles((p, i, n) => { progress.Add(p + "/" + i + "/" + n); if (i == 2) _mgr.DeleteAllFilesCancel(); }, files));

            Assert.Equal(new[] { "100/1/1", "33/1/3", "66/2/3" }, progress);
            Assert.Equal(new[] { "GOPR0003.JPG" }, Directory.GetFiles(Path.Combine(_storage, "DCIM", "100MEDIA")).Select(Path.GetFileName));
            Assert.Equal(0, _mgr.DeleteAllFiles(null, new Dictionary<string, DeviceMgrFileInfo> { { "GOPR0003.JPG", files["GOPR0003.JPG"] } }));
            Assert.Equal((int)E_MtpErrorCodes.MTP_OBJECT_NOT_FOUND, _mgr.DeleteSingleFile("GOPR0003.JPG", null, files));
        }

        [Fact]
        public void UpdatesFirmwareByEitherVariantWithProgressAndReboots()
        {
            string package = Path.Combine(_world, "UPDATE.zip");
            byte[] data = Enumerable.Range(0, 100000).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(package, data);
            var percents = new List<int>();
            Assert.Equal(0, _mgr.GetDeviceByHardwareId(HardwareId));

            Assert.Equal(0, _mgr.UpdateFirmware(package, percents.Add, () => percents.Add(-1)));
            Assert.Equal(0, _mgr.UpdateFirmwareForBolinas(package, percents.Add, () => percents.Add(-1)));

            Assert.Equal(new[] { 65, 100, 65, 100 }, percents);
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(_storage, "UPDATE", "UPDATE.zip")));
            Assert.Equal("2", State("Reboots"));
        }

        [Fact]
        public void CancelingAFirmwareUpdateDropsThePackageAndCallsBack()
        {
            string package = Path.Combine(_world, "UPDATE.zip");
            File.WriteAllBytes(package, new byte[100000]);
            bool canceled = false;
            Assert.Equal(0, _mgr.GetDeviceByHardwareId(HardwareId));

            Assert.Equal(0, _mgr.UpdateFirmware(package, p => _mgr.UpdateFirmwareCancel(true), () => canceled = true));

            Assert.True(canceled);
            Assert.False(File.Exists(Path.Combine(_storage, "UPDATE", "UPDATE.zip")));
            Assert.False(File.Exists(Path.Combine(_world, "devices", "cam.state")));
        }

        [Fact]
        public void TheLowLevelFirmwareStepsSendAPackageAndReboot()
        {
            uint folder = 0;
            Assert.Equal(0, _mgr.GetDeviceByHardwareId(HardwareId));
            Assert.Equal(0, _mgr.CreateFirmwareUpdateFolder(ref folder));
            Assert.Equal(0, _mgr.SendObjectInfo(folder, 3, "/x/fw.bin"));
            Assert.Equal(0, _mgr.SendObjectData(new byte[] { 1, 2 }));
            Assert.Equal(0, _mgr.SendObjectData(new byte[] { 3 }));
            Assert.Equal(0, _mgr.Reboot());
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(_storage, "UPDATE", "fw.bin")));
            Assert.Equal("1", State("Reboots"));
        }

        [Fact]
        public void LocksTheCardReadsAndClearsAnalyticsAndSetsTheClock()
        {
            File.WriteAllBytes(Path.Combine(_world, "devices", "cam.analytics"), new byte[] { 9, 8, 7 });
            Assert.Equal(0, _mgr.GetDeviceByHardwareId(HardwareId));

            Assert.Equal(0, _mgr.LockCard());
            Assert.Equal("1", State("Locked"));
            Assert.Equal(0, _mgr.UnlockCard());
            Assert.Equal("0", State("Locked"));

            uint size = 0;
            byte[] first = null, all = null;
            Assert.Equal(0, _mgr.GetAnalyticsInfo(ref size));
            Assert.Equal(0, _mgr.GetAnalyticsData(ref first, 2));
            Assert.Equal(0, _mgr.GetAnalytics(ref all));
            Assert.Equal(0, _mgr.ClearAnalytics());
            Assert.Equal(0, _mgr.GetAnalyticsInfo(ref size));
            Assert.Equal(new byte[] { 9, 8 }, first);
            Assert.Equal(new byte[] { 9, 8, 7 }, all);
            Assert.Equal(0u, size);

            Assert.Equal(0, _mgr.SetCameraDateAndTimeWithStandardCommand(new DateTime(2026, 12, 18, 10, 30, 5)));
            Assert.Equal("20261218T103005", State("Clock"));
            Assert.Equal(0, _mgr.SetCameraDateAndTimeWithCustomCommand(new DateTime(2027, 1, 2, 3, 4, 5)));
            Assert.Equal("20270102T030405", State("Clock"));
        }
    }
}
