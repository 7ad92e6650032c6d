using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DalroBex;
using GarnoLor;
using Xunit;

namespace Tests.GarnoLor
{
    /// <summary>
    /// A camera reached over MTP: a device-world record (README, "The device world") naming a storage
    /// folder made here, opened through DeviceFactory with DEVICE_WORLD pointing at this world.
    /// </summary>
    internal sealed class MtpWorld : IDisposable
    {
        public const string HardwareId = "USB\\VID_2672&PID_000D\\C3141324567890";
        public readonly string Root = Path.Combine(Path.GetTempPath(), "garnolor-mtp-" + Guid.NewGuid().ToString("N"));
        public string Storage { get { return Path.Combine(Root, "storage"); } }
        public string Dest { get { return Path.Combine(Root, "dest"); } }
        public string Record { get { return Path.Combine(Root, "devices", "hero4.device"); } }

        public MtpWorld()
        {
            Directory.CreateDirectory(Path.Combine(Storage, "DCIM", "100MEDIA"));
            Directory.CreateDirectory(Path.GetDirectoryName(Record));
            File.WriteAllLines(Record, new[]
            {
                "PNPDeviceID=" + HardwareId, "DeviceID=" + HardwareId, "Caption=HERO4 Test Model", "Manufacturer=JalteTor",
                "Name=HERO4 Test Model", "HardwareID=" + HardwareId, "FirmwareVersion=HD4.01.02.00.00", "Storage=" + Storage,
            });
        }

        public string Add(string name, int size, DateTime time)
        {
            string path = Path.Combine(Storage, "DCIM", "100MEDIA", name);
            var bytes = new byte[size];
            new Random(size).NextBytes(bytes);
            File.WriteAllBytes(path, bytes);
            File.SetLastWriteTime(path, time);
            return path;
        }

        public JalteTorDevice Open()
        {
            string previous = Environment.GetEnvironmentVariable("DEVICE_WORLD");
            Environment.SetEnvironmentVariable("DEVICE_WORLD", Root);
            try
            {
                return DeviceFactory.CreateDevice(DeviceType.MtpCamera, HardwareId, null, null);
            }
            finally
            {
                Environment.SetEnvironmentVariable("DEVICE_WORLD", previous);
            }
        }

        public string State(string key)
        {
            string file = Path.ChangeExtension(Record, ".state");
            return File.ReadAllLines(file).Where(l => l.StartsWith(key + "=")).Select(l => l.Substring(key.Length + 1)).LastOrDefault();
        }

        public void Dispose()
        {
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }

    [Collection("DEVICE_WORLD")]
    public class MtpCameraTests
    {
        static readonly DateTime Shot = new DateTime(2026, 3, 1, 10, 0, 0);

        [Fact]
        public void TheCameraIsFoundByHardwareIdAndReportsItsIdentityAndStorage()
        {
            using (var world = new MtpWorld())
            {
                world.Add("gopr0001.jpg", 100, Shot);
                var camera = world.Open();

                Assert.IsType<MtpCamera>(camera);
                Assert.Equal("HERO4 Test Model", camera.CameraName);
                Assert.Equal("C3141324567890", camera.SerialNumber);
                Assert.Equal("VID_2672&PID_000D", camera.HardwareId);
                Assert.Equal("HD4.01", camera.CameraCode);
                Assert.Equal("02.00.00", camera.FirmwareVersion);
                Assert.True(camera.MemCardDetected());
                Assert.Equal(3u, camera.GetTotalNumberOfObjects());
                Assert.Equal(new DriveInfo(world.Storage).TotalSize, camera.GetCapacityBytes());
                Assert.InRange(camera.GetFreeSpaceBytes(), 1, camera.GetCapacityBytes());
            }
        }

        [Fact]
        public void TheCameraIsIndexedImportedAndEmptiedWithProgress()
        {
            using (var world = new MtpWorld())
            {
                string still = world.Add("gopr0001.jpg", 100, Shot);
                string clip = world.Add("gopr0002.mp4", 200000, Shot);
                string[] sidecars = { world.Add("gopr0002.thm", 10, Shot), world.Add("gopr0002.lrv", 20, Shot) };
                string version = Path.Combine(world.Storage, "MISC", "version.txt");
                Directory.CreateDirectory(Path.GetDirectoryName(version));
                File.WriteAllText(version, "{}");
                var camera = world.Open();
                camera.CameraFolderName = "hero";
                camera.UpdateFileDestinationLocation(world.Dest);
                Card.Index(camera);
                string day = Path.Combine(world.Dest, "2026-03-01", "hero");
                Assert.Equal(new[] { Path.Combine(day, "gopr0001.jpg"), Path.Combine(day, "gopr0002.mp4") }, camera.ImportDataInfo.Files.Keys.OrderBy(k => k));

                var copied = new List<int>();
                var totals = new HashSet<int>();
                var results = new List<string>();
                camera.ImportFileCopyProgressAllFiles += (percent, current, total) => { copied.Add(percent); totals.Add(total); };
                camera.CopyDone += d => results.Add("copied");
                camera.CopyFailed += d => results.Add("copy failed");
                camera.CopyAllFilesToDesktop();
                Assert.Equal(new[] { "copied" }, results);
                Assert.Equal(100, copied.Last());
                Assert.Equal(new[] { 2 }, totals);
                Assert.Equal(File.ReadAllBytes(clip), File.ReadAllBytes(Path.Combine(day, "gopr0002.mp4")));
                Assert.Equal(2, camera.GetImportedFiles().Count);

                var deleted = new List<int>();
                camera.DeleteProgressAllFiles += (percent, current, total) => deleted.Add(current);
                camera.DeleteDone += d => results.Add("deleted");
                camera.DeleteAllFiles();
                Assert.Equal("deleted", results.Last());
                Assert.Equal(new[] { 1, 2, 3, 4 }, deleted);
                Assert.False(File.Exists(still) || File.Exists(clip) || sidecars.Any(File.Exists));
                Assert.True(File.Exists(version));

                Assert.Equal(Path.Combine(world.Dest, "2026-03", "hero"), camera.GetDestinationPath("gopr0002.mp4"));
            }
        }

        [Fact]
        public void ACanceledCopyOrDeleteStopsAndASingleFileCopiesAfterTheReset()
        {
            using (var world = new MtpWorld())
            {
                world.Add("gopr0001.jpg", 100, Shot);
                string clip = world.Add("gopr0002.mp4", 200000, Shot);
                var camera = world.Open();
                camera.UpdateFileDestinationLocation(world.Dest);
                Card.Index(camera);
                var results = new List<string>();
                camera.CopyCanceled += d => results.Add("copy canceled");
                camera.CopyDone += d => results.Add("copied");
                camera.FileCopyCompleted += (id, file) => results.Add("copied " + file);
                camera.DeleteCanceled += d => results.Add("delete canceled");
                camera.DeleteDone += d => results.Add("deleted");

                bool cancel = true;
                camera.ImportFileCopyProgressAllFiles += (percent, current, total) => { if (cancel) camera.CopyCancel(); cancel = false; };
                camera.CopyAllFilesToDesktop();
                Assert.Equal(new[] { "copy canceled" }, results);
                Assert.Empty(Directory.GetFiles(world.Dest, "*", SearchOption.AllDirectories));

                camera.ResetCancelState();
                string target = Path.Combine(world.Root, "single", "clip.mp4");
                camera.CopySingleFile("gopr0002.mp4", target);
                Assert.Equal("copied gopr0002.mp4", results.Last());
                Assert.Equal(File.ReadAllBytes(clip), File.ReadAllBytes(target));

                camera.DeleteProgressAllFiles += (percent, current, total) => camera.DeleteCancel();
                camera.DeleteAllFiles();
                Assert.Equal("delete canceled", results.Last());
                Assert.Single(Directory.GetFiles(Path.Combine(world.Storage, "DCIM"), "*", SearchOption.AllDirectories));
            }
        }

        [Fact]
        public void DeletingChosenFilesStopsAtACancelAndAFailedDeleteAllIsReported()
        {
            using (var world = new MtpWorld())
            {
                string[] files = { world.Add("gopr0001.jpg", 100, Shot), world.Add("gopr0002.jpg", 100, Shot), world.Add("gopr0003.jpg", 100, Shot) };
                var camera = world.Open();
                camera.UpdateFileDestinationLocation(world.Dest);
                Card.Index(camera);
                var results = new List<string>();
                camera.DeleteCanceled += d => results.Add("canceled");
                camera.DeleteDone += d => results.Add("done");
                camera.FileDeleteFailed += (id, file) => results.Add("failed");
                JalteTorDevice.ProgressMessageAllFilesHandler cancel = (percent, current, total) => camera.DeleteCancel();
                camera.DeleteProgressAllFiles += cancel;
                camera.DeleteFiles(new List<string> { "gopr0001.jpg", "gopr0002.jpg", "gopr0003.jpg" });
                Assert.Equal(new[] { "canceled", "done" }, results);
                Assert.Equal(new[] { false, true, true }, files.Select(File.Exists));

                camera.DeleteProgressAllFiles -= cancel;
                camera.ResetCancelState();
                camera.ClearCachedData();
                Card.Index(camera);
                results.Clear();
                File.Delete(files[1]);
                camera.DeleteAllFiles();
                Assert.Equal(new[] { "failed", "done" }, results);
            }
        }

        [Fact]
        public void FirmwareIsSentWithProgressAndACancelDropsIt()
        {
            using (var world = new MtpWorld())
            {
                string package = Path.Combine(world.Root, "UPDATE.bin");
                File.WriteAllBytes(package, new byte[300000]);
                var camera = world.Open();
                var progress = new List<int>();
                var canceled = new ManualResetEventSlim();
                var failed = new ManualResetEventSlim();
                camera.FirmwareUpdateProgress += percent => progress.Add(percent);
                camera.FirmwareUpdateCancelled += () => canceled.Set();
                camera.FirmwareUpdateFailed += () => failed.Set();

                Assert.True(camera.UpdateFirmware(package));
                Assert.True(SpinWait.SpinUntil(() => File.Exists(Path.ChangeExtension(world.Record, ".state")) && world.State("Reboots") == "1", 10000));
                Assert.Equal(100, progress.Last());
                Assert.Equal(300000, new FileInfo(Path.Combine(world.Storage, "UPDATE", "UPDATE.bin")).Length);

                camera.FirmwareUpdateProgress += percent => camera.UpdateFirmwareCancel();
                Assert.True(camera.UpdateFirmware(package));
                Assert.True(canceled.Wait(10000));
                Assert.False(File.Exists(Path.Combine(world.Storage, "UPDATE", "UPDATE.bin")));
                Assert.Equal("1", world.State("Reboots"));
                Assert.False(failed.IsSet);

                Assert.True(camera.UpdateFirmware(""));
                Assert.True(failed.Wait(10000));
            }
        }

        [Fact]
        public void TheCardLockAnalyticsAndClockGoToTheCamera()
        {
            using (var world = new MtpWorld())
            {
                File.WriteAllBytes(Path.ChangeExtension(world.Record, ".analytics"), new byte[] { 7, 8, 9 });
                var camera = world.Open();

                Assert.Equal(0, camera.LockCard());
                Assert.Equal("1", world.State("Locked"));
                Assert.Equal(0, camera.UnlockCard());
                Assert.Equal("0", world.State("Locked"));

                uint size = 0;
                byte[] data = null;
                Assert.Equal(0, camera.GetAnalyticsInfo(ref size));
                Assert.Equal(3u, size);
                Assert.Equal(0, camera.GetAnalytics(ref data));
                Assert.Equal(new byte[] { 7, 8, 9 }, data);
                Assert.Equal(0, camera.ClearAnalytics());
                Assert.Equal(0, camera.GetAnalyticsInfo(ref size));
                Assert.Equal(0u, size);

                DateTime before = DateTime.Now.AddSeconds(-1);
                Assert.True(camera.SynchronizeCameraClock());
                DateTime clock = DateTime.ParseExact(world.State("Clock"), "yyyyMMdd'T'HHmmss", null);
                Assert.InRange(clock, before, DateTime.Now);
            }
        }
    }
}
