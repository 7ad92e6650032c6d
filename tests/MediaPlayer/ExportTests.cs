using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using CFMediaPlayerLib;
using CFMediaPlayerManagedDLL;
using Xunit;

namespace Tests.MediaPlayer
{
    public unsafe class ExportTests
    {
        [Fact]
        public void ExporterStartsAndCancelsWithANativeWriterChosen()
        {
            using (var exporter = new CFMediaPlayerExporterManaged())
            {
                Assert.Equal(1, exporter.Export());
                Assert.Equal(0, exporter.InitManaged());
                Assert.Equal(0, exporter.ExportAudio(true));
                Assert.Equal(0, exporter.SetAsyncRenderPipelineQueueDepth(4));
                Assert.Equal(6, exporter.CancelExport());
                Assert.Equal(0, exporter.Export());
                Assert.Equal(8, exporter.Export());
                Assert.Equal(0, exporter.CancelExport());
                Assert.Equal(0, exporter.RemoveAllNormalizedExportProgressNotificationRequests());
                Assert.Equal(0, exporter.RemoveAllFrameIndexExportProgressNotificationRequests());
                Assert.Equal(0, exporter.RemoveAllExportFinishedNotificationRequests());
            }

            using (var mov = new CFMediaPlayerExporterEncoderFileWriterManaged())
            using (var avi = new CFMediaPlayerExporterEncoderFileWriterManaged())
            using (var mp4 = new CFMediaPlayerExporterEncoderFileWriterManaged())
            {
                Assert.Equal(5, mov.InitManagedToCFHDIntermediateMOV(1, 2, 0, 3, 16, 0, 1, 0));
                Assert.Equal(0, mov.InitManagedToCFHDIntermediateMOV(1, 2, 0, 3, 16, 2, 1, 0));
                Assert.Equal(8, mov.InitManagedToCFHDIntermediateAVI(1, 2, 0, 3, 16, 2, 1, 0));
                Assert.Equal(0, avi.InitManagedToCFHDIntermediateAVI(1, 2, 0, 3, 16, 2, 1, 0));
                Assert.Equal(5, mp4.InitManagedToH264MP4IntelDirect(0, 15, 16, 2, 1, 0));
                Assert.Equal(0, mp4.InitManagedToH264MP4IntelDirect(20000000, 15, 16, 2, 1, 0));
                Assert.Equal(0, mp4.SetResolution(1));
                Assert.Equal(0, mp4.SetSwapChannels(true));
                CFMediaPlayerExporterEncoderFileWriter* writer;
                Assert.Equal(0, mov.GetUnmanaged(&writer));
            }
        }

        private sealed class Encoder : CFMediaPlayerExporterEncoderFileWriterDotNetStubObject
        {
            public readonly List<string> Calls = new List<string>();
            public bool Audio = true;
            public Exception Failure;
            public int Start() { Calls.Add("start"); return 0; }
            public int Stop() { Calls.Add("stop"); return 0; }
            public int Cancel() { Calls.Add("cancel"); return 0; }
            public int ErrorOut(int explicitError) { Calls.Add("error " + explicitError); return 0; }
            public int EncodeAndWrite(void* pixelBuffer, uint width, uint height, int cSpcEnum, int bdEnum, uint numAC, ulong pixelBufferSize, void* audioBuffer, uint numFrames, uint numChannels, uint sampleRate, int audioBdEnum, int audioEndianEnum, long audioBufferSize)
            {
                if (Failure != null) throw Failure;
                Calls.Add($"frame {width}x{height} cs{cSpcEnum} bd{bdEnum} {pixelBufferSize} audio {numFrames}x{numChannels}@{sampleRate} bd{audioBdEnum} e{audioEndianEnum} {audioBufferSize}");
                return 0;
            }
            public int GetColorSpace(int* cSpc) { *cSpc = 3; return 0; }
            public int GetBitDepth(int* bd) { *bd = 10; return 0; }
            public int GetAudioBitDepth(int* bd) { *bd = 24; return 0; }
            public int GetAudioNumTracks(uint* numTracks) { *numTracks = 1; return 0; }
            public int GetAudioNumChannels(uint* numChannels) { *numChannels = 2; return 0; }
            public int GetAudioEndian(int* endian) { *endian = 1; return 0; }
            public bool SupportsAudio() { return Audio; }
        }

        [Fact]
        public void NativeExportCallsBackIntoTheDotNetEncoder()
        {
            var encoder = new Encoder();
            using (var stub = new CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged())
            {
                CFMediaPlayerExporterEncoderFileWriter* writer;
                Assert.Equal(1, stub.GetUnmanaged(&writer));
                Assert.Equal(0, stub.InitManaged());
                Assert.Equal(8, stub.InitManaged());
                stub.SetStubObject(encoder);
                Assert.Equal(0, stub.GetUnmanaged(&writer));

                Assert.Equal(2, NativeObjects.WriteFrames(writer, 2, 4, 2, 48000, 1600, false));
                Assert.Equal(new[] {
                    "start",
                    "frame 4x2 cs3 bd10 32 audio 1600x2@48000 bd24 e1 12800",
                    "frame 4x2 cs3 bd10 32 audio 1600x2@48000 bd24 e1 12800",
                    "stop" }, encoder.Calls);

                encoder.Calls.Clear();
                encoder.Audio = false;
                Assert.Equal(1, NativeObjects.WriteFrames(writer, 5, 2, 2, 48000, 1600, true));
                Assert.Equal(new[] { "start", "frame 2x2 cs3 bd10 16 audio 0x0@48000 bd0 e0 0", "cancel" }, encoder.Calls);

                encoder.Calls.Clear();
                Assert.Equal(0, NativeObjects.WriteFrames(writer, 1, 0, 2, 48000, 1600, false));
                Assert.Equal(new[] { "error 2" }, encoder.Calls);
            }
        }

        [Fact]
        public void AnEncoderThatFailsLeavesTheWriterFreeForTheNextExport()
        {
            var encoder = new Encoder { Failure = new IOException("disk full") };
            using (var stub = new CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged())
            {
                CFMediaPlayerExporterEncoderFileWriter* writer;
                Assert.Equal(0, stub.InitManaged());
                stub.SetStubObject(encoder);
                Assert.Equal(0, stub.GetUnmanaged(&writer));
                IntPtr w = (IntPtr)writer;
                Assert.Throws<IOException>(() => NativeObjects.WriteFrames((CFMediaPlayerExporterEncoderFileWriter*)w, 2, 4, 2, 48000, 1600, false));

                // The next export runs on another thread, as the exporter's do.
                encoder.Failure = null;
                encoder.Calls.Clear();
                var next = Task.Run(() => NativeObjects.WriteFrames((CFMediaPlayerExporterEncoderFileWriter*)w, 1, 4, 2, 48000, 1600, false));
                Assert.True(next.Wait(5000));
                Assert.Equal(1, next.Result);
                Assert.Equal(new[] { "start", "frame 4x2 cs3 bd10 32 audio 1600x2@48000 bd24 e1 12800", "stop" }, encoder.Calls);
            }
        }
    }
}
