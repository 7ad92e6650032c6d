using System.IO;
using DalroBex;
using Xunit;

namespace Tests.DalroBex
{
    public class VideosUtilsTests
    {
        [Fact]
        public void VideoFactsComeFromNamesRatesAndSizes()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dalrobex-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                string master = Path.Combine(dir, "GOPR0042.MP4");
                File.WriteAllText(Path.Combine(dir, "GP030042.MP4"), "");
                Assert.Equal(42, VideosUtils.GetChapteredVideoIndex(master));
                Assert.True(File.Exists(VideosUtils.GetChapteredVideoFilename(master, 3)));
                Assert.False(File.Exists(VideosUtils.GetChapteredVideoFilename(master, 2)));
            }
            finally
            {
                Directory.Delete(dir, true);
            }

            Assert.True(VideosUtils.IsJalteTorVideo(".MP4"));
            Assert.Equal("30 fps", VideosUtils.GetCameraFrameRateFromFrameRate(29.97f));
            Assert.Equal("1080", VideosUtils.GetVideoModeFromResolution(1920, 1080));
            Assert.Equal("1920 x 1080", VideosUtils.GetResolutionFromMode("1080", "16:9"));
            Assert.Equal(1280u, VideosUtils.GetScaledWidthFromScaleHeight(1920, 1080, 720, false));
            Assert.Equal("01:02:03", VideosUtils.GetTimecodeFromMilliseconds(3723000, 30));
            Assert.Equal(Path.Combine(VideosUtils.GetVideosFolder(), "JalteTor"), VideosUtils.GetVideosJalteTorFolder());
        }

        [Fact]
        public void ChapterNamesKeepTheIndexAndTheirPrefixAndStopOutsideOneToNinetyNine()
        {
            Assert.Equal(-1, VideosUtils.GetChapteredVideoIndex("GOPRABCD.MP4"));
            Assert.EndsWith("GP120007.MP4", VideosUtils.GetChapteredVideoFilename("GOPR0007.MP4", 12));
            Assert.EndsWith("3L010042.MP4", VideosUtils.GetChapteredVideoFilename("3D_L0042.MP4", 1));
            Assert.Equal("", VideosUtils.GetChapteredVideoFilename("GOPR0042.MP4", 0));
            Assert.Equal("", VideosUtils.GetChapteredVideoFilename("GOPR0042.MP4", 100));
        }

        [Fact]
        public void FrameRatesSnapToCameraModesAndConvertToPlaybackRates()
        {
            Assert.Equal("12.5 fps", VideosUtils.GetCameraFrameRateFromFrameRate(12.5f));
            Assert.Equal("120 fps", VideosUtils.GetCameraFrameRateFromFrameRate(119.88f));
            Assert.Equal("Unknown", VideosUtils.GetCameraFrameRateFromFrameRate(33f));
            Assert.Equal("Unknown", VideosUtils.GetCameraFrameRateFromFrameRate(-1f));

            Assert.Equal("24 fps", VideosUtils.GetConvertFrameRateAsString(47.95f));
            Assert.Equal("25 fps", VideosUtils.GetConvertFrameRateAsString(100f));
            Assert.Equal("30 fps", VideosUtils.GetConvertFrameRateAsString(239.76f));

            Assert.Equal(24, VideosUtils.GetConvertFrameRate(47.95f));
            Assert.Equal(25, VideosUtils.GetConvertFrameRate(100f));
            Assert.Equal(30, VideosUtils.GetConvertFrameRate(59.94f));
            Assert.Equal(25, VideosUtils.GetCurrentFrameRate(100f));
            Assert.Equal(30, VideosUtils.GetCurrentFrameRate(120f));
            Assert.Equal(60, VideosUtils.GetCurrentFrameRate(60f));
        }

        [Fact]
        public void ModesAndResolutionsMapBothWays()
        {
            Assert.Equal("4k Cin", VideosUtils.GetVideoModeFromResolution(4096, 2160));
            Assert.Equal("4k", VideosUtils.GetVideoModeFromResolution(3840, 2160));
            Assert.Equal("2.7k Cin", VideosUtils.GetVideoModeFromResolution(2704, 1440));
            Assert.Equal("1440", VideosUtils.GetVideoModeFromResolution(1920, 1440));
            Assert.Equal("240", VideosUtils.GetVideoModeFromResolution(432, 240));

            int width = 0, height = 0;
            Assert.Equal("2048 x 1080", VideosUtils.GetResolutionFromMode("1080", "17:9", ref width, ref height));
            Assert.Equal("1280 x 960", VideosUtils.GetResolutionFromMode("960", "4:3"));
            Assert.Equal("", VideosUtils.GetResolutionFromMode("8k", "16:9", ref width, ref height));
            Assert.Equal(0, width);
            Assert.Equal(0, height);
        }

        [Fact]
        public void ScaledWidthsFollowTheAspectRatio()
        {
            Assert.Equal(848u, VideosUtils.GetScaledWidthFromScaleHeight(1280, 720, 480, false));
            Assert.Equal(1440u, VideosUtils.GetScaledWidthFromScaleHeight(1440, 1080, 1080, false));
            Assert.Equal(1280u, VideosUtils.GetScaledWidthFromScaleHeight(1440, 1080, 720, true));
            // an unlisted 4:3 height takes the 16:9 formula
            Assert.Equal(1056u, VideosUtils.GetScaledWidthFromScaleHeight(640, 480, 600, false));
            Assert.Equal(2544u, VideosUtils.GetScaledWidthFromScaleHeight(2704, 1524, 1440, false));
            Assert.Equal(2704u, VideosUtils.GetScaledWidthFromScaleHeight(1360, 720, 1440, false));
            Assert.Equal(0u, VideosUtils.GetScaledWidthFromScaleHeight(0, 1080, 720, false));
        }

        [Fact]
        public void TimecodesAndFrameCountsConvert()
        {
            Assert.Equal("0:00:00", VideosUtils.GetTimecodeFromMilliseconds(5000, 0));
            Assert.Equal("00:01:00", VideosUtils.GetTimecodeFromFrames(1800, 30));
            Assert.Equal("0:00:00", VideosUtils.GetTimecodeFromFrames(0, 30));
            Assert.Equal("0:00:00", VideosUtils.GetTimecodeFromFrames(1800, 0));
            Assert.Equal("00:00:02", VideosUtils.GetTimecodeFromReferenceTime(25000000, 30));

            Assert.Equal(45, VideosUtils.GetFramesFromTimecode(0, 0, 1, 50, 30));
            Assert.Equal(108030, VideosUtils.GetFramesFromTimecode(1, 0, 1, 0, 30));
            Assert.Equal(30, VideosUtils.MillisecondsToFrames(1000, 30));
            Assert.Equal(15000000, VideosUtils.MillisecondsToReferenceTime(1500));
            Assert.Equal(15, VideosUtils.ReferenceTimeToFrames(5000000, 29.97));
            Assert.Equal(1000, VideosUtils.FramesToMilliseconds(30, 30));
            Assert.Equal(0, VideosUtils.FramesToMilliseconds(30, 0));
            Assert.Equal(10000000, VideosUtils.FramesToReferenceTime(30, 30));
            Assert.Equal(0, VideosUtils.FramesToReferenceTime(30, 0));
        }
    }
}
