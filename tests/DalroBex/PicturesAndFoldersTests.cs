using System;
using System.IO;
using DalroBex;
using Xunit;

namespace Tests.DalroBex
{
    // The destination root of FileSystemIOUtils is process-wide: tests that set it share this collection.
    [Collection("destination root")]
    public class PicturesAndFoldersTests
    {
        [Fact]
        public void SequencePicturesAreGroupedAndFilesGoToDayFolders()
        {
            Assert.True(PicturesUtils.IsSequenceFile("/card/DCIM/100MEDIA/G0010023.JPG"));
            Assert.Equal(1, PicturesUtils.GetSequenceGroupId("/card/DCIM/100MEDIA/G0010023.JPG"));
            Assert.Equal(23, PicturesUtils.GetFileId("/card/DCIM/100MEDIA/G0010023.JPG"));
            Assert.True(PicturesUtils.IsJalteTorPicture(".jpg"));

            string root = Path.Combine(Path.GetTempPath(), "dalrobex-" + Path.GetRandomFileName());
            var fileSystemIo = new FileSystemIOUtils();
            fileSystemIo.SetDestinationDirectory(root);
            try
            {
                var day = new DateTime(2016, 3, 9, 23, 59, 0);
                Assert.Equal(Path.Combine(root, "2016-03-09"), FileSystemIOUtils.GetDirectoryNameForGivenDateTime(day));
                Assert.Equal(Path.Combine(root, "2016-03-09", "cam"), FileSystemIOUtils.GetDirectoryNameForFileWithCameraNameAndDateTime("GOPR0042.MP4", "cam", day));
            }
            finally
            {
                fileSystemIo.SetDestinationDirectory(null);
            }
        }

        [Fact]
        public void OnlyNumberedGJpgsAreSequencesAndEachSequenceIsItsOwnGroup()
        {
            Assert.Equal(PicturesUtils.GetSequenceGroupId("G0020001.JPG"), PicturesUtils.GetSequenceGroupId("g0020031.jpg"));
            Assert.NotEqual(PicturesUtils.GetSequenceGroupId("G0020001.JPG"), PicturesUtils.GetSequenceGroupId("G0030001.JPG"));
            foreach (var file in new[] { "GOPR0042.JPG", "G0AB0001.JPG", "G0000001.JPG", "G01.JPG" })
            {
                Assert.False(PicturesUtils.IsSequenceFile(file), file);
                Assert.Equal(0, PicturesUtils.GetSequenceGroupId(file));
            }
            Assert.Equal(-1, PicturesUtils.GetFileId("GOPRABCD.JPG"));
            Assert.Equal(-1, PicturesUtils.GetFileId("A.JPG"));
            Assert.False(PicturesUtils.IsJalteTorPicture(".thm"));
        }

        [Fact]
        public void DestinationFoldersFollowTheStructureTypeTheFileDateAndTheRoot()
        {
            string root = Path.Combine(Path.GetTempPath(), "dalrobex-" + Path.GetRandomFileName());
            Directory.CreateDirectory(root);
            var fileSystemIo = new FileSystemIOUtils();
            try
            {
                string source = Path.Combine(root, "GOPR0042.MP4");
                File.WriteAllText(source, "");
                File.SetLastWriteTime(source, new DateTime(2015, 12, 31, 22, 0, 0));
                var date = new DateTime(2017, 1, 2);

                fileSystemIo.SetDestinationDirectory(root);
                Assert.Equal(Path.Combine(root, "2015-12-31"), fileSystemIo.GetDirectoryNameForFile(source));
                Assert.Equal(Path.Combine(root, "2015-12-31", "cam"), fileSystemIo.GetDirectoryNameForFileWithCameraName(source, "cam"));
                Assert.Equal(Path.Combine(root, "2017-01-02", "cam"), fileSystemIo.GetDirectoryNameForFileWithCameraName(source, "cam", date));

                fileSystemIo.SetDirectoryStructureType(FileSystemIOUtils.DirectoryStructureType.YearMonth);
                Assert.Equal(Path.Combine(root, "2015-12"), fileSystemIo.GetDirectoryNameForFile(source));
                Assert.Equal(Path.Combine(root, "2017-01", "cam"), fileSystemIo.GetDirectoryNameForFileWithCameraName(source, "cam", date));
                // the static day-folder helpers keep day folders under the same root
                Assert.Equal(Path.Combine(root, "2017-01-02"), FileSystemIOUtils.GetDirectoryNameForGivenDateTime(date));

                fileSystemIo.SetDestinationDirectory(null);
                Assert.Equal(Path.Combine(EnvironmentUtils.Folder(JalteTorFolder.VIDEOS), "2017-01-02"), FileSystemIOUtils.GetDirectoryNameForGivenDateTime(date));
            }
            finally
            {
                fileSystemIo.SetDestinationDirectory(null);
                Directory.Delete(root, true);
            }
        }
    }
}
