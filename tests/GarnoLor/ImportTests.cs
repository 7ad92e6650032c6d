using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using DalroBex;
using GarnoLor;
using Xunit;

namespace Tests.GarnoLor
{
    [Collection("destination root")]
    public class ImportTests
    {
        static readonly DateTime Shot = new DateTime(2026, 3, 1, 10, 0, 0);

        // A still, a video with its thumbnail, a burst of 3 and a time lapse of 4 sequence pictures.
        static void Fill(Card card, int videoSize = 300)
        {
            card.Add("GOPR0001.jpg", 100, Shot);
            card.Add("GOPR0002.mp4", videoSize, Shot);
            card.Add("GOPR0002.THM", 5, Shot);
            for (int i = 1; i <= 3; i++)
                card.Add(string.Format("G001{0:0000}.jpg", i), 50, Shot.AddSeconds(i));
            for (int i = 1; i <= 4; i++)
                card.Add(string.Format("G002{0:0000}.jpg", i), 50, Shot.AddMinutes(i));
        }

        static JalteTorDevice Open(Card card, DeviceType type = DeviceType.MscCamera)
        {
            var device = DeviceFactory.CreateDevice(type, "USB\\VID_2672", card.Letter, card.VersionFile);
            device.CameraFolderName = "hero";
            device.UpdateFileDestinationLocation(card.Dest);
            return device;
        }

        static string Planned(string name)
        {
            return Path.Combine(FileSystemIOUtils.GetDirectoryNameForGivenDateTime(Shot), "hero", name).ToLower();
        }

        [Fact]
        public void IndexingPlansDayFoldersWithBurstAndTimeLapseFolders()
        {
            using (var card = new Card())
            {
                Fill(card);
                var device = Open(card);
                var indexed = new List<string>();
                device.FileIndexingProgress += (id, path, name, date, uti, size) => indexed.Add(name.ToString());
                Card.Index(device);

                var expected = new[] { "GOPR0001.jpg", "GOPR0002.mp4" }
                    .Concat(Enumerable.Range(1, 3).Select(i => string.Format("Burst Sequence 1/G001{0:0000}.jpg", i)))
                    .Concat(Enumerable.Range(1, 4).Select(i => string.Format("Time Lapse 1/G002{0:0000}.jpg", i)))
                    .Select(name => Planned(name)).OrderBy(k => k);
                Assert.Equal(expected, device.ImportDataInfo.Files.Keys.OrderBy(k => k));
                Assert.Equal(9, indexed.Count);
                Assert.Equal(9u, device.GetFileCount());
                Assert.Equal(1u, device.GetVideoFileCount());
                Assert.Equal(100 + 300 + 3 * 50 + 4 * 50, device.GetTotalFileSizeBytes());
            }
        }

        [Fact]
        public void IndexingKeepsTheNameOfAnIdenticalCopyAndNumbersADifferentOne()
        {
            using (var card = new Card())
            {
                Fill(card);
                var device = Open(card);
                string day = Path.GetDirectoryName(Planned("x"));
                Directory.CreateDirectory(Path.Combine(day, "Burst Sequence 1"));
                File.Copy(Path.Combine(card.Dcim, "GOPR0001.jpg"), Path.Combine(day, "GOPR0001.jpg"));
                File.SetLastWriteTime(Path.Combine(day, "GOPR0001.jpg"), Shot);
                File.WriteAllText(Path.Combine(day, "GOPR0002.mp4"), "another clip");
                Card.Index(device);

                var keys = device.ImportDataInfo.Files.Keys;
                Assert.Contains(Planned("GOPR0001.jpg"), keys);
                Assert.Contains(Planned("GOPR0002 (1).mp4"), keys);
                Assert.Contains(Planned("Burst Sequence 2/G0010001.jpg"), keys);
            }
        }

        [Fact]
        public void ACanceledSearchIndexesNothing()
        {
            using (var card = new Card())
            {
                Fill(card);
                var device = Open(card);
                bool canceled = false;
                device.SearchCanceled += d => canceled = true;
                device.SearchCancel();
                Card.Index(device);
                Assert.True(canceled);
                Assert.Empty(device.ImportDataInfo.Files);
            }
        }

        [Fact]
        public void ASearchEndsWhenItsIndexingHasEndedAndOneThatFailsIsInterrupted()
        {
            using (var card = new Card())
            {
                Fill(card);
                var device = Open(card);
                var results = new List<string>();
                device.SearchDone += d => results.Add("done " + d.ImportDataInfo.Files.Count);
                device.SearchInterrupted += d => results.Add("interrupted");
                device.FileIndexingProgress += (id, path, name, date, uti, size) => Thread.Sleep(20);
                device.SearchAllFiles();
                Assert.Equal(new[] { "done 9" }, results);

                // A second folder with a still of the same name and day: both plan the same target.
                string again = Path.Combine(card.Drive, "DCIM", "101MEDIA", "GOPR0001.jpg");
                Directory.CreateDirectory(Path.GetDirectoryName(again));
                File.WriteAllBytes(again, new byte[10]);
                File.SetLastWriteTime(again, Shot);
                device.ClearCachedData();
                device.SearchAllFiles();
                Assert.Equal(new[] { "done 9", "interrupted" }, results);
            }
        }

        [Fact]
        public void ImportCopiesEveryPlannedFileWithProgressAndSkipsThemOnReimport()
        {
            using (var card = new Card())
            {
                Fill(card, 2500000);
                var device = Open(card);
                Card.Index(device);
                var started = new List<string>();
                var bytes = new List<ulong>();
                var overall = new List<int>();
                string result = null;
                device.FileCopyStarted += (id, file) => started.Add(file.ToString());
                device.FileCopyProgress += (id, file, done, total) => bytes.Add(done);
                device.ImportFileCopyProgressAllFiles += (percent, current, total) => overall.Add(percent);
                device.CopyDone += d => result = "done";
                device.CopyFailed += d => result = "failed";
                device.CopyAllFilesToDesktop();

                Assert.Equal("done", result);
                Assert.Equal(9, started.Count);
                Assert.Equal(new ulong[] { 1 << 20, 2 << 20 }, bytes);
                Assert.Equal(100, overall.Last());
                Assert.Equal(9, device.GetImportedFiles().Count);
                foreach (var planned in device.ImportDataInfo.Files)
                    Assert.Equal(File.ReadAllBytes(planned.Value.Name), File.ReadAllBytes(planned.Key));

                var keys = device.ImportDataInfo.Files.Keys.OrderBy(k => k).ToList();
                device.ClearCachedData();
                Card.Index(device);
                started.Clear();
                result = null;
                device.CopyAllFilesToDesktop();
                Assert.Equal("done", result);
                Assert.Empty(started);
                Assert.Equal(9, device.GetImportedFiles().Count);
                Assert.Equal(keys, device.ImportDataInfo.Files.Keys.OrderBy(k => k));
            }
        }

        [Fact]
        public void ACanceledImportEndsCanceledWithNothingCopiedAfterItWhoeverListensToFileCopyFailed()
        {
            using (var card = new Card())
            {
                Fill(card);
                var device = Open(card);
                Card.Index(device);
                var results = new List<string>();
                device.CopyCanceled += d => results.Add("canceled");
                device.CopyFailed += d => results.Add("failed");
                device.CopyDone += d => results.Add("done");
                int failed = 0;
                device.FileCopyFailed += (id, file, code) => failed++;
                int starts = 0;
                JalteTorDevice.StringBuildersHandler cancel = (id, file) => { if (starts++ == 0) device.CopyCancel(); };
                device.FileCopyStarted += cancel;
                device.CopyAllFilesToDesktop();
                Assert.Equal(new[] { "canceled" }, results);
                Assert.Equal(0, failed);
                Assert.Empty(Directory.GetFiles(card.Dest, "*", SearchOption.AllDirectories));
                Assert.False(device.CopyVerify());

                device.FileCopyStarted -= cancel;
                device.ResetCancelState();
                device.CopyAllFilesToDesktop();
                Assert.Equal("done", results.Last());
                Assert.True(device.CopyVerify());
                File.WriteAllText(device.ImportDataInfo.Files.Keys.First(), "short");
                Assert.False(device.CopyVerify());
            }
        }

        [Fact]
        public void AMemoryCardOrCameraWithoutItsDcimFolderIsInterrupted()
        {
            foreach (var type in new[] { DeviceType.MscCard, DeviceType.MscCamera })
            {
                using (var card = new Card())
                {
                    Fill(card);
                    var device = Open(card, type);
                    Card.Index(device);
                    Directory.Delete(Path.Combine(card.Drive, "DCIM"), true);
                    string result = null;
                    device.CopyInterrupted += d => result = "interrupted";
                    device.CopyAllFilesToDesktop();
                    Assert.Equal("interrupted", result);
                }
            }
        }

        [Fact]
        public void ANewLocationRetargetsThePlanUnderTheCameraFolder()
        {
            using (var card = new Card())
            {
                Fill(card);
                var device = Open(card);
                Card.Index(device);
                string other = Path.Combine(card.Root, "other");
                device.CameraFolderName = "trip";
                device.UpdateFileDestinationLocation(other);

                string still = Path.Combine(card.Dcim, "GOPR0001.jpg");
                string day = Path.Combine(FileSystemIOUtils.GetDirectoryNameForGivenDateTime(Shot), "trip");
                Assert.StartsWith(other, day);
                Assert.Equal(day, device.GetDestinationPath(still));
                Assert.Contains(Path.Combine(day, "g0010001.jpg"), device.ImportDataInfo.Files.Keys);
                Assert.Equal(9, device.ImportDataInfo.Files.Keys.Count(k => k.StartsWith(day)));
            }
        }

        [Fact]
        public void NativeCallersGetTheIndexCopyAndDeleteEvents()
        {
            using (var card = new Card())
            {
                card.Add("GOPR0001.jpg", 100, Shot);
                card.Add("GOPR0002.mp4", 300, Shot);
                var device = Open(card);
                var got = new List<string>();
                var handlers = new List<Delegate>
                {
                    new JalteTorDevice.DeviceFileToNativeHandler((id, path, name, date, uti, size) => got.Add("indexed " + name + " " + uti + " " + size)),
                    new JalteTorDevice.StringBuilderHandler(id => got.Add("indexing complete " + id)),
                    new JalteTorDevice.StringBuildersHandler((id, file) => got.Add("copy started " + Path.GetFileName(file.ToString()))),
                    new JalteTorDevice.FileProgressHandler((id, file, done, total) => got.Add("copy progress")),
                    new JalteTorDevice.StringBuildersHandler((id, file) => got.Add("copied " + Path.GetFileName(file.ToString()))),
                    new JalteTorDevice.StringBuilderHandler(id => got.Add("copy interrupted")),
                    new JalteTorDevice.StringBuilderHandler(id => got.Add("copy canceled")),
                    new JalteTorDevice.FileCopyFailedHandler((id, file, code) => got.Add("copy failed")),
                    new JalteTorDevice.StringBuilderHandler(id => got.Add("delete started")),
                    new JalteTorDevice.FileProgressHandler((id, file, done, total) => got.Add("delete progress")),
                    new JalteTorDevice.StringBuilderHandler(id => got.Add("delete done " + id)),
                    new JalteTorDevice.StringBuilderHandler(id => got.Add("delete canceled " + id)),
                    new JalteTorDevice.StringBuildersHandler((id, file) => got.Add("delete failed")),
                    new JalteTorDevice.StringBuildersHandler((id, file) => got.Add("deleted " + Path.GetFileName(file.ToString()))),
                };
                var pointers = handlers.Select(Marshal.GetFunctionPointerForDelegate).ToArray();
                device.RegisterIndexFilesNativeCallbacks(pointers[0], pointers[1]);
                device.RegisterCopyFilesNativeCallbacks(pointers[2], pointers[3], pointers[4], pointers[5], pointers[6], pointers[7]);
                device.RegisterDeleteFilesNativeCallbacks(pointers[8], pointers[9], pointers[10], pointers[11], pointers[12], pointers[13]);

                Card.Index(device);
                device.CopyAllFilesToDesktop();
                device.DeleteCancel();
                device.DeleteFiles(new List<string> { Path.Combine(card.Dcim, "GOPR0001.jpg") });
                device.ResetCancelState();
                device.DeleteFiles(new List<string> { Path.Combine(card.Dcim, "GOPR0002.mp4") });

                Assert.Equal(new[]
                {
                    "indexed GOPR0002.mp4 public.movie 300", "indexed GOPR0001.jpg public.image 100", "indexing complete USB\\VID_2672",
                    "copy started GOPR0002.mp4", "copied GOPR0002.mp4", "copy started GOPR0001.jpg", "copied GOPR0001.jpg",
                    "delete canceled USB\\VID_2672", "delete done USB\\VID_2672", "deleted GOPR0002.mp4", "delete done USB\\VID_2672",
                }, got);
                GC.KeepAlive(handlers);
            }
        }
    }
}
