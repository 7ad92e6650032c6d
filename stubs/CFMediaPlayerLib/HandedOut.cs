// Stand-in for the maker's native media-player library (CFMediaPlayerLibCS): the objects the library
// hands out to callers, which the wrappers only adopt (InitManaged(T**)), and the library's export
// loop driving a file writer. Compiled into CFMediaPlayerManagedDLL's assembly with CFMediaPlayerLib.cs.
namespace CFMediaPlayerLib
{
    public static unsafe class NativeObjects
    {
        public static CFMediaPlayerImage* CreateImage() { return Module1.CreateImage((CFMediaPlayerImage*)Module1.AllocateMemory(136)); }

        /// <summary>A visual (video) entry of <paramref name="frames"/> frames at rate/scale with the given stream count.</summary>
        public static CFMediaPlayerPlayListEntryVisual* CreatePlayListEntryVisual(uint frames, uint rate, uint scale, uint streams) {
            return (CFMediaPlayerPlayListEntryVisual*)Module1.NewEntry(Module1.EntryVisualBlockSize, true, frames, rate, scale, streams, 0, 0);
        }

        /// <summary>An audible entry of <paramref name="durationSamples"/> samples at <paramref name="sampleRate"/>.</summary>
        public static CFMediaPlayerPlayListEntryAudible* CreatePlayListEntryAudible(uint sampleRate, uint durationSamples) {
            return (CFMediaPlayerPlayListEntryAudible*)Module1.NewEntry(Module1.EntryAudibleBlockSize, false, 0, 0, 0, 0, sampleRate, durationSamples);
        }

        public static CFMediaPlayerPlayListEntryTransitionVisual* CreatePlayListEntryTransitionVisual(double seconds) { return (CFMediaPlayerPlayListEntryTransitionVisual*)Module1.NewTransition(seconds); }
        public static CFMediaPlayerPlayListEntryTransitionAudible* CreatePlayListEntryTransitionAudible(double seconds) { return (CFMediaPlayerPlayListEntryTransitionAudible*)Module1.NewTransition(seconds); }
        public static CFMediaPlayerStringAttribute* CreateStringAttribute(float pixelHeight) { return Module1.NewStringAttribute(pixelHeight); }
        public static CFMediaPlayerPlayListUIControlStoryboardOpenGLWin* CreateStoryboardControl() { return (CFMediaPlayerPlayListUIControlStoryboardOpenGLWin*)Module1.NewObject(Module1.StoryboardControlBlockSize, Module1.KindStoryboardControl); }

        public static CFMediaPlayerPlayListAssetEditingStoryboard* CreateAssetEditingStoryboard(uint width, uint height, uint rate, uint scale, uint audioRate, double pixelAspect) {
            return (CFMediaPlayerPlayListAssetEditingStoryboard*)Module1.CreateStoryboardFromParameters(width, height, rate, scale, audioRate, pixelAspect);
        }

        public static CFMediaPlayerClipboardRepresentationPlayListEntry* CreateClipboardPlayListEntry() { return (CFMediaPlayerClipboardRepresentationPlayListEntry*)Module1.NewObject(16, Module1.KindClipboard); }
        public static CFMediaPlayerClipboardRepresentationPlayListEntryTransition* CreateClipboardPlayListEntryTransition() { return (CFMediaPlayerClipboardRepresentationPlayListEntryTransition*)Module1.NewObject(16, Module1.KindClipboard); }

        /// <summary>
        /// The library's export loop over a .NET stub writer: it asks the writer for its formats, starts it,
        /// hands it <paramref name="frames"/> blank RGBA frames of the given size (with 32-bit audio slots of
        /// <paramref name="audioFramesPerFrame"/> frames when the writer takes audio), then stops it, or
        /// cancels it after the first frame. A frame size of zero is reported to the writer through ErrorOut.
        /// Returns the frames handed over, or -1 when the writer is not a .NET stub.
        /// </summary>
        public static int WriteFrames(CFMediaPlayerExporterEncoderFileWriter* writer, uint frames, uint width, uint height, uint audioSampleRate, uint audioFramesPerFrame, bool cancelAfterFirst) {
            return Module1.RunFileWriterStub(writer, frames, width, height, audioSampleRate, audioFramesPerFrame, cancelAfterFirst);
        }
    }
}
