using System.IO;
using DalroBex;
using Xunit;

namespace Tests.DalroBex
{
    public class SourceMediaHelperTests
    {
        [Fact]
        public void CameraFilesAreClassifiedByExtensionAndNamePrefix()
        {
            Assert.Equal(SourceMediaType.GPVideoSource, SourceMediaHelper.GetCameraMediaType("/card/DCIM/100MEDIA/GOPR0042.mp4"));
            Assert.Equal(SourceMediaType.GPVideoLowRes, SourceMediaHelper.GetCameraMediaType("GP010042.LRV"));
            Assert.Equal(SourceMediaType.GPThumb, SourceMediaHelper.GetCameraMediaType("GOPR0042.THM"));
            Assert.Equal(SourceMediaType.GPImageSequence, SourceMediaHelper.GetCameraMediaType("g0010023.jpg"));
            Assert.Equal(SourceMediaType.GPStillImage, SourceMediaHelper.GetCameraMediaType("GOPR0042.JPG"));
            Assert.Equal(SourceMediaType.Unknown, SourceMediaHelper.GetCameraMediaType("IMG_0001.JPG"));
            Assert.Equal(SourceMediaType.Unknown, SourceMediaHelper.GetCameraMediaType("notes.txt"));

            Assert.Equal("public.image", SourceMediaHelper.GetUTI("GOPR0042.thm"));
            Assert.Equal("public.movie", SourceMediaHelper.GetUTI("GP010042.LRV"));
            Assert.Equal("public.item", SourceMediaHelper.GetUTI("README"));
        }

        [Fact]
        public void AVideoIsChapteredWhenItsFirstChapterLiesBesideIt()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dalrobex-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllText(Path.Combine(dir, "GOPR0042.MP4"), "");
                File.WriteAllText(Path.Combine(dir, "GP010042.MP4"), "");
                File.WriteAllText(Path.Combine(dir, "GOPR0043.MP4"), "");

                Assert.True(SourceMediaHelper.IsPartOfChapteredVideo(Path.Combine(dir, "GOPR0042.MP4")));
                Assert.False(SourceMediaHelper.IsPartOfChapteredVideo(Path.Combine(dir, "GOPR0043.MP4")));
                // A chapter's own name is enough; a picture never is.
                Assert.True(SourceMediaHelper.IsPartOfChapteredVideo(Path.Combine(dir, "GP020099.mp4")));
                Assert.False(SourceMediaHelper.IsPartOfChapteredVideo(Path.Combine(dir, "GP010042.JPG")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
