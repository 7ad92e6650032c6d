using System;
using System.IO;
using System.Linq;
using System.Text;
using ManagedPreviewPlayer;
using Xunit;

namespace Tests.ManagedPreviewPlayer
{
    public class ManagedPlayerTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "preview-" + Path.GetRandomFileName());

        public ManagedPlayerTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static byte[] BE(long v, int n)
        {
            return Enumerable.Range(0, n).Select(i => (byte)(v >> (8 * (n - 1 - i)))).ToArray();
        }

        private static byte[] Box(string type, params byte[][] parts)
        {
            byte[] body = parts.SelectMany(p => p).ToArray();
            return BE(body.Length + 8, 4).Concat(Encoding.ASCII.GetBytes(type)).Concat(body).ToArray();
        }

        // A 2-second 1920x1080 clip at 30000/1001 frames a second: movie header, track header, media
        // header and time-to-sample table, as a camera writes them.
        private string Mp4()
        {
            byte[] mvhd = Box("mvhd", new byte[12], BE(1000, 4), BE(2000, 4), new byte[80]);
            byte[] tkhd = Box("tkhd", new byte[76], BE(1920 << 16, 4), BE(1080 << 16, 4));
            byte[] mdhd = Box("mdhd", new byte[12], BE(30000, 4), BE(60060, 4), new byte[4]);
            byte[] stts = Box("stts", new byte[4], BE(1, 4), BE(60, 4), BE(1001, 4));
            byte[] trak = Box("trak", tkhd, Box("mdia", mdhd, Box("minf", Box("stbl", stts))));
            string file = Path.Combine(dir, "GOPR0001.MP4");
            File.WriteAllBytes(file, Box("ftyp", Encoding.ASCII.GetBytes("mp41")).Concat(Box("mdat", new byte[64])).Concat(Box("moov", mvhd, trak)).ToArray());
            return file;
        }

        // A JPEG with an APP1 segment ahead of its baseline frame header (4000x3000).
        private string Jpeg()
        {
            byte[] app1 = { 0xFF, 0xE1, 0x00, 0x08, 0xFF, 0xC0, 0x00, 0x10, 0x00, 0x10 };
            byte[] sof = { 0xFF, 0xC0, 0x00, 0x11, 0x08, 0x0B, 0xB8, 0x0F, 0xA0, 0x03, 1, 0x22, 0, 2, 0x11, 1, 3, 0x11, 1 };
            string file = Path.Combine(dir, "GOPR0002.JPG");
            File.WriteAllBytes(file, new byte[] { 0xFF, 0xD8 }.Concat(app1).Concat(sof).Concat(new byte[] { 0xFF, 0xD9 }).ToArray());
            return file;
        }

        [Fact]
        public unsafe void LoadingAClipGivesItsPictureSizeAndAMissingFileFails()
        {
            using (var player = new ManagedPlayer())
            {
                int w = 0, h = 0;
                Assert.False(player.LoadFile(Path.Combine(dir, "missing.MP4")));
                Assert.False(player.Play());

                Assert.True(player.LoadFile(Jpeg()));
                Assert.True(player.GetImageSize(&w, &h));
                Assert.Equal((4000, 3000), (w, h));

                Assert.True(player.LoadFile(Mp4()));
                player.GetImageSize(&w, &h);
                Assert.Equal((1920, 1080), (w, h));
                Assert.True(player.Play());

                Assert.True(player.CloseFile());
                Assert.False(player.Play());
            }
        }

        [Fact]
        public void SeekingInEachUnitReachesTheEndOfTheClipAndNoFurther()
        {
            using (var player = new ManagedPlayer())
            {
                Assert.True(player.LoadFile(Mp4()));
                Assert.True(player.SetPosition(20000000));
                Assert.False(player.SetPosition(20000001));
                Assert.True(player.SetPositionInMsec(2000));
                Assert.False(player.SetPositionInMsec(2001));
                Assert.True(player.SetPositionInSec(2));
                Assert.False(player.SetPositionInSec(3));
                Assert.False(player.SetPositionInSec(-1));
            }
        }

        [Fact]
        public unsafe void AnAdoptedPlayerKeepsDisplayAndAudioSettingsUntilDisposed()
        {
            PreviewPlayer* native = preview_player.PreviewPlayer_New();
            var player = new ManagedPlayer(&native);
            Assert.True(native == null);

            Assert.True(player.LoadFile(Mp4()));
            Assert.True(player.StepFrame(3));
            Assert.True(player.Resize(640, 360));
            player.OnSize();
            player.FlipVideo(true);
            Assert.True(player.TagValue(7, 1));
            Assert.True(player.Mute(true));
            Assert.True(player.SetVolume(-2500));
            Assert.True(player.IsMuted());
            int vol = 0;
            Assert.True(player.GetVolume(&vol));
            Assert.Equal(-2500, vol);

            player.Dispose();
            Assert.False(player.IsMuted());
            Assert.False(player.LoadFile(Mp4()));
            player.Dispose();
        }
    }
}
