using CFMediaPlayerLib;
using CFMediaPlayerManagedDLL;
using Xunit;

namespace Tests.MediaPlayer
{
    // Process-wide statics (renderer users, platform flags) are shared by these tests.
    [Collection("CFMediaPlayer statics")]
    public unsafe class PlayerTests
    {
        [Fact]
        public void ImageIsCreatedOrAdoptedAndDisposed()
        {
            using (var created = new CFMediaPlayerImageManaged())
            {
                Assert.Equal(0, created.InitManaged());
                Assert.Equal(8, created.InitManaged());
            }
            CFMediaPlayerImage* image = NativeObjects.CreateImage();
            var adopted = new CFMediaPlayerImageManaged();
            Assert.Equal(0, adopted.InitManaged(&image));
            Assert.True(image == null);
            Assert.Equal(2, new CFMediaPlayerImageManaged().InitManaged(null));
            adopted.Dispose();
            adopted.Dispose();
        }

        [Fact]
        public void PlayerKeepsWhatItIsDriven()
        {
            var player = new CFMediaPlayerManaged();
            Assert.Equal(1, player.SetPlaySpeed(2));
            Assert.Equal(0, player.InitManaged());
            Assert.Equal(8, player.InitManaged());

            int speed; double location; uint quantity, titles;
            Assert.Equal(0, player.SetPlaySpeed(-2));
            Assert.Equal(0, player.GetPlaySpeed(&speed));
            Assert.Equal(-2, speed);
            Assert.Equal(0, player.SetNormalizedPlayHeadLocation(0.75));
            Assert.Equal(2, player.SetNormalizedPlayHeadLocation(1.5));
            Assert.Equal(0, player.GetNormalizedPlayHeadLocation(&location));
            Assert.Equal(0.75, location);
            Assert.Equal(0, player.SetFrameIndexPlayHeadLocation(12));
            Assert.Equal(0, player.SetLoopType((CFMediaPlayer.CFMediaPlayerLoopType)1));
            Assert.Equal(0, player.SetResolution(2));
            Assert.Equal(0, player.SetAsyncRenderPipelineQueueDepth(3));
            Assert.Equal(0, player.GetRecommendedImageManagerTargetImageQuantity(&quantity));
            Assert.Equal(4u, quantity);
            Assert.Equal(0, player.SetMaxPrerenderedTitles(5));
            Assert.Equal(0, player.GetMaxPrerenderedTitles(&titles));
            Assert.Equal(5u, titles);
            Assert.Equal(0, player.PrepareTitles());
            Assert.Equal(0, player.ClearTitles());
            Assert.Equal(0, player.RefreshVideo());
            Assert.Equal(0, player.RefreshAudio());
            Assert.Equal(0, player.ClearVideo());
            Assert.Equal(0, player.CloseAllFiles());
            Assert.Equal(0, player.FlushAvailableImages());
            uint rate, scale;
            Assert.Equal(6, player.GetPlayListRateAndScale(&rate, &scale));

            Assert.Equal(0, CFMediaPlayerManaged.AcquireStatics());
            Assert.Equal(0, CFMediaPlayerManaged.ReleaseStatics());
            Assert.Equal(6, CFMediaPlayerManaged.ReleaseStatics());

            player.Dispose();
            Assert.Equal(1, player.GetPlaySpeed(&speed));
        }

        [Fact]
        public void PlatformSupportTurnsOnAndOff()
        {
            CFMediaPlayerMediaFoundationSupportManaged.Initialize();
            Assert.True(CFMediaPlayerMediaFoundationSupportManaged.IsPresentAndInitialized());
            CFMediaPlayerMediaFoundationSupportManaged.Terminate();
            Assert.False(CFMediaPlayerMediaFoundationSupportManaged.IsPresentAndInitialized());
            CFMediaPlayerQuickTimeSupportManaged.Initialize();
            Assert.True(CFMediaPlayerQuickTimeSupportManaged.IsPresentAndInitialized());
            CFMediaPlayerQuickTimeSupportManaged.Terminate();
            Assert.False(CFMediaPlayerQuickTimeSupportManaged.IsPresentAndInitialized());
        }

        [Fact]
        public void AudioOutputOpensOnce()
        {
            using (var audio = new CFMediaPlayerAudiblizerManaged())
            {
                CFMediaPlayerAudiblizer* native;
                Assert.Equal(5, audio.InitManagedToOpenAL(0));
                Assert.Equal(0, audio.InitManagedToOpenAL());
                Assert.Equal(8, audio.InitManagedToOpenAL(16));
                Assert.Equal(0, audio.GetUnmanaged(&native));
                Assert.True(native != null);
            }
        }
    }
}
