using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarnoLor;
using Xunit;

namespace Tests.GarnoLor
{
    [Collection("log4net")]
    public class DeleteTests
    {
        static readonly DateTime Shot = new DateTime(2026, 3, 1, 10, 0, 0);

        [Fact]
        public void DeleteAllRemovesTheMediaWithTheirSiblingsAndTheFoldersUnderDcim()
        {
            using (var card = new Card())
            {
                card.Add("GOPR0001.jpg", 10, Shot);
                card.Add("GOPR0002.mp4", 20, Shot);
                card.Add("GOPR0002.THM", 5, Shot);
                card.Add("GOPR0002.LRV", 5, Shot);
                string notes = Path.Combine(card.Drive, "DCIM", "notes.txt");
                File.WriteAllText(notes, "stays");
                var device = DeviceFactory.CreateDevice(DeviceType.MscCard, "id", card.Letter, null);
                Card.Index(device);

                var deleted = new List<string>();
                int progress = 0;
                string result = null;
                device.FileDeleteCompleted += (id, file) => deleted.Add(Path.GetFileName(file.ToString()));
                device.DeleteProgressAllFiles += (percent, current, total) => progress++;
                device.DeleteDone += d => result = "done";
                device.DeleteCanceled += d => result = "canceled";
                device.DeleteAllFiles();

                Assert.Equal("done", result);
                Assert.Equal(new[] { "GOPR0001.jpg", "GOPR0002.mp4" }, deleted.OrderBy(f => f));
                Assert.Equal(5, progress);
                Assert.False(Directory.Exists(card.Dcim));
                Assert.True(File.Exists(notes));
            }
        }

        [Fact]
        public void ACanceledDeleteKeepsTheFilesUntilTheCancelIsReset()
        {
            using (var card = new Card())
            {
                string still = card.Add("GOPR0001.jpg", 10, Shot);
                string video = card.Add("GOPR0002.mp4", 20, Shot);
                string thumb = card.Add("GOPR0002.THM", 5, Shot);
                var device = DeviceFactory.CreateDevice(DeviceType.MscCard, "id", card.Letter, null);
                var results = new List<string>();
                device.DeleteDone += d => results.Add("done");
                device.DeleteCanceled += d => results.Add("canceled");

                device.DeleteCancel();
                device.DeleteAllFiles();
                Assert.Equal("canceled", results.Last());
                Assert.True(File.Exists(still) && File.Exists(video));

                device.ResetCancelState();
                device.DeleteFiles(new List<string> { video });
                Assert.Equal("done", results.Last());
                Assert.False(File.Exists(video) || File.Exists(thumb));
                Assert.True(File.Exists(still));
            }
        }

        [Fact]
        public void ADeleteWhoseMediaFolderCannotBeReadReportsTheFailure()
        {
            using (var card = new Card())
            {
                card.Add("GOPR0001.jpg", 10, Shot);
                var device = DeviceFactory.CreateDevice(DeviceType.MscCamera, "id", card.Letter, card.VersionFile);
                Card.Index(device);
                Directory.Delete(Path.Combine(card.Drive, "DCIM"), true);
                var results = new List<string>();
                device.FileDeleteFailed += (id, file) => results.Add("failed");
                device.DeleteDone += d => results.Add("done");
                device.DeleteAllFiles();
                Assert.Equal(new[] { "failed", "done" }, results);
            }
        }

        [Fact]
        public void StorageFactsComeFromTheCardFolder()
        {
            using (var card = new Card())
            {
                card.Add("GOPR0002.mp4", 20, Shot);
                card.Add("GOPR0002.THM", 5, Shot);
                var device = DeviceFactory.CreateDevice(DeviceType.MscCard, "id", card.Letter, null);

                Assert.Equal(2u, device.GetTotalNumberOfObjects());
                var volume = new DriveInfo(card.Root);
                Assert.Equal(volume.TotalSize, device.GetCapacityBytes());
                Assert.InRange(device.GetFreeSpaceBytes(), 1, device.GetCapacityBytes());
            }
        }
    }
}
