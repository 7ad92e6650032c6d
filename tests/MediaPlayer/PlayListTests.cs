using CFMediaPlayerLib;
using CFMediaPlayerManagedDLL;
using Xunit;

namespace Tests.MediaPlayer
{
    public unsafe class PlayListTests
    {
        [Fact]
        public void StoryboardIsBuiltFromItsParametersOrAdopted()
        {
            using (var storyboard = new CFMediaPlayerPlayListStoryboardManaged())
            {
                Assert.Equal(6, storyboard.InitManaged(1920, 1080, 30000, 0, 48000, 1.0));
                Assert.False(storyboard.IsValid());
                Assert.Equal(0, storyboard.InitManaged(1920, 1080, 30000, 1001, 48000, 1.0));
                Assert.Equal(8, storyboard.InitManaged(1280, 720, 25, 1, 48000, 1.0));
                CFMediaPlayerPlayList* list;
                Assert.Equal(0, storyboard.GetUnmanaged(&list));
                Assert.True(list != null);
            }
            CFMediaPlayerPlayListAssetEditingStoryboard* native = NativeObjects.CreateAssetEditingStoryboard(640, 480, 30, 1, 44100, 1.0);
            var adopted = new CFMediaPlayerPlayListAssetEditingStoryboardManaged();
            Assert.Equal(0, adopted.InitManaged(&native));
            Assert.True(native == null);
            Assert.Equal((int)7, adopted.GetThumbnail(64, 36, 0, 0, null));
            adopted.Dispose();
            Assert.False(adopted.IsValid());
        }

        [Fact]
        public void VisualEntryKeepsItsEdits()
        {
            CFMediaPlayerPlayListEntryVisual* native = NativeObjects.CreatePlayListEntryVisual(300, 30000, 1001, 2);
            using (var entry = new CFMediaPlayerPlayListEntryVisualVideoManaged())
            {
                Assert.Equal(0, entry.InitManaged(&native));
                double x, y, v, p;
                uint n, rate, scale;
                Assert.Equal(0, entry.SetOrigin(0.25, -0.5));
                Assert.Equal(0, entry.GetOrigin(&x, &y));
                Assert.Equal((0.25, -0.5), (x, y));
                Assert.Equal(2, entry.SetOpacity(1.5));
                Assert.Equal(0, entry.SetOpacity(0.5));
                Assert.Equal(0, entry.GetOpacity(&v));
                Assert.Equal(0.5, v);

                Assert.Equal(0, entry.AddRampedOpacityNodeValue(1.0, 0.0));
                Assert.Equal(0, entry.AddRampedOpacityNodeValue(0.0, 1.0));
                Assert.Equal(0, entry.AddRampedOpacityNodeValue(0.5, 0.5));
                Assert.Equal(0, entry.GetRampedOpacityNodeCount(&n));
                Assert.Equal(3u, n);
                Assert.Equal(0, entry.GetRampedOpacityNodeValue(1, &p, &v));
                Assert.Equal((0.5, 0.5), (p, v));
                Assert.Equal(0, entry.GetRampedOpacityValue(0.75, &v));
                Assert.Equal(0.25, v, 12);
                Assert.Equal(0, entry.SetRampedOpacityNodeValue(1, 0.8));
                Assert.Equal(0, entry.RemoveRampedOpacityNode(0));
                Assert.Equal(2, entry.RemoveRampedOpacityNode(5));
                Assert.Equal(0, entry.GetRampedOpacityNodeValue(0, &p, &v));
                Assert.Equal((0.5, 0.8), (p, v));
                Assert.Equal(0, entry.ClearRampedOpacity());
                Assert.Equal(0, entry.GetRampedOpacityValue(0.3, &v));
                Assert.Equal(1.0, v);

                Assert.Equal(0, entry.SetFadeDuration(1.0, 2.0));
                Assert.Equal(0, entry.GetFadeValue(30000, 1001, 0.05, &v));
                Assert.Equal(0.05 * 300 * 1001 / 30000.0, v, 9);
                Assert.Equal(0, entry.ClearFade());
                Assert.Equal(0, entry.GetFadeValue(30000, 1001, 0.05, &v));
                Assert.Equal(1.0, v);

                Assert.Equal(0, entry.SetParallax(0.1));
                Assert.Equal(0, entry.GetParallax(&p));
                Assert.Equal(0.1, p);
                Assert.Equal(0, entry.SetScalingFactors(2.0, 0.5));
                Assert.Equal(0, entry.GetScalingFactors(&x, &y));
                Assert.Equal((2.0, 0.5), (x, y));
                Assert.Equal(0, entry.GetOriginalNumFrames(&n));
                Assert.Equal(300u, n);
                Assert.Equal(0, entry.GetFrameRateAndScale(&rate, &scale));
                Assert.Equal((30000u, 1001u), (rate, scale));
                Assert.Equal(0, entry.GetFrameRate(&v));
                Assert.Equal(30000 / 1001.0, v, 9);
                Assert.Equal(0, entry.GetNumberOfStreams(&n));
                Assert.Equal(2u, n);
                entry.UseImplicitAlphaForCompositing(false);
                Assert.False(entry.UsesImplicitAlphaForCompositing());
            }
        }

        [Fact]
        public void AudibleEntryKeepsItsEdits()
        {
            CFMediaPlayerPlayListEntryAudible* native = NativeObjects.CreatePlayListEntryAudible(48000, 96000);
            using (var entry = new CFMediaPlayerPlayListEntryAudibleAudioManaged())
            {
                Assert.Equal(0, entry.InitManaged(&native));
                double p, v, fadeIn, fadeOut;
                uint n;
                Assert.Equal(0, entry.AddRampedGainNodeValue(0.0, 0.0));
                Assert.Equal(0, entry.AddRampedGainNodeValue(1.0, 1.0));
                Assert.Equal(0, entry.GetRampedGainValue(0.25, &v));
                Assert.Equal(0.25, v);
                Assert.Equal(0, entry.SetRampedGainNodeValue(0, 0.5, 0.2));
                Assert.Equal(0, entry.GetRampedGainNodeValue(0, &p, &v));
                Assert.Equal((0.5, 0.2), (p, v));
                Assert.Equal(0, entry.RemoveRampedGainNode(1));
                Assert.Equal(0, entry.GetRampedGainNodeCount(&n));
                Assert.Equal(1u, n);
                Assert.Equal(0, entry.SetFadeDuration(0.5, 1.0));
                Assert.Equal(0, entry.GetFadeDuration(&fadeIn, &fadeOut));
                Assert.Equal((0.5, 1.0), (fadeIn, fadeOut));
                Assert.Equal(0, entry.GetFadeValue(30, 1, 0.75, &v));
                Assert.Equal(0.5, v, 12);
                Assert.Equal(0, entry.GetAudioSampleRate(&n));
                Assert.Equal(48000u, n);
                Assert.Equal(0, entry.GetAudioDuration(&n));
                Assert.Equal(96000u, n);
            }
        }

        [Fact]
        public void TransitionsTitleStyleAndStoryboardControlKeepTheirSettings()
        {
            double seconds;
            using (var visual = new CFMediaPlayerPlayListEntryTransitionVisualManaged())
            using (var audible = new CFMediaPlayerPlayListEntryTransitionAudibleManaged())
            {
                Assert.Equal(1, visual.SetDurationSeconds(1.0));
                CFMediaPlayerPlayListEntryTransitionVisual* v = NativeObjects.CreatePlayListEntryTransitionVisual(0.5);
                CFMediaPlayerPlayListEntryTransitionAudible* a = NativeObjects.CreatePlayListEntryTransitionAudible(0.5);
                Assert.Equal(0, visual.InitManaged(&v));
                Assert.Equal(0, audible.InitManaged(&a));
                Assert.Equal(0, visual.SetDurationSeconds(1.5));
                Assert.Equal(0, visual.GetDurationSeconds(&seconds));
                Assert.Equal(1.5, seconds);
                Assert.Equal(2, audible.SetDurationSeconds(-1));
                Assert.Equal(0, audible.GetDurationSeconds(&seconds));
                Assert.Equal(0.5, seconds);
            }

            CFMediaPlayerStringAttribute* sa = NativeObjects.CreateStringAttribute(48f);
            using (var style = new CFMediaPlayerStringAttributeManaged())
            {
                Assert.Equal(0, style.InitManaged(&sa));
                float f;
                bool outlined;
                Assert.Equal(0, style.SetPixelHeight(64f));
                Assert.Equal(0, style.SetPixelWidthOutline(2f));
                Assert.Equal(0, style.SetKerning(-1f));
                Assert.Equal(0, style.SetBaselineOffset(10f));
                Assert.Equal(0, style.SetIsIndividuallyOutlined(true));
                Assert.Equal(0, style.GetKerning(&f));
                Assert.Equal(-1f, f);
                Assert.Equal(0, style.GetPixelWidthOutline(&f));
                Assert.Equal(2f, f);
                Assert.Equal(0, style.GetIsIndividuallyOutlined(&outlined));
                Assert.True(outlined);
                Assert.Equal(0, style.SetBaselineOffsetToDefault());
                Assert.Equal(0, style.GetBaselineOffset(&f));
                Assert.Equal(64f, f);
            }

            CFMediaPlayerPlayListUIControlStoryboardOpenGLWin* og = NativeObjects.CreateStoryboardControl();
            using (var control = new CFMediaPlayerPlayListUIControlStoryboardOpenGLManaged())
            {
                Assert.Equal(1, control.SetPlayListFrameAspectRatio(16, 9));
                Assert.Equal(0, control.InitManaged(&og));
                uint w, h;
                Assert.Equal(0, control.SetPlayListFrameAspectRatio(16, 9));
                Assert.Equal(0, control.SetEntryVisualVideoSize(160, 90));
                Assert.Equal(0, control.GetPlayListFrameAspectRatio(&w, &h));
                Assert.Equal((16u, 9u), (w, h));
                Assert.Equal(0, control.SetTrackHeaderTrayWidth(120));
                Assert.Equal(0, control.GetTrackHeaderTrayWidth(&w));
                Assert.Equal(120u, w);
                float* fill = stackalloc float[] { 1f, 0f, 0f, 1f };
                Assert.Equal(0, control.SetTrackColor(fill));
                Assert.Equal(2, control.SetPlayHeadColor(null));
                Assert.Equal(0, control.LockVisualization());
                Assert.Equal(2, control.LockVisualization());
                Assert.Equal(0, control.UnlockVisualization());
                Assert.Equal(0, control.RefreshBackPlate());
                Assert.Equal(0, control.SetSuspendPlaybackUpdate(true));
            }
        }
    }
}
