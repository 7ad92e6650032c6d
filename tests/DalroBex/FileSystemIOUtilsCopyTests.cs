using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using DalroBex;
using Xunit;

namespace Tests.DalroBex
{
    public class FileSystemIOUtilsCopyTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "copyfileex-" + Path.GetRandomFileName());
        readonly string source, target;
        int cancel;

        public FileSystemIOUtilsCopyTests()
        {
            Directory.CreateDirectory(dir);
            source = Path.Combine(dir, "clip.MP4");
            target = Path.Combine(dir, "copy.MP4");
            File.WriteAllBytes(source, new byte[(3 << 20) + 12345]);
            File.SetLastWriteTimeUtc(source, new DateTime(2021, 6, 1, 12, 0, 0, DateTimeKind.Utc));
        }

        public void Dispose() => Directory.Delete(dir, true);

        [Fact]
        public void ACopyReportsProgressUpToTheFileSizeAndKeepsTheModificationTime()
        {
            var calls = new List<(CopyProgressCallbackReason, long, long)>();
            bool copied = FileSystemIOUtils.CopyFileEx(source, target,
                (total, done, streamSize, streamDone, stream, reason, src, dst, data) =>
                {
                    calls.Add((reason, done, total));
                    return CopyProgressResult.Continue;
                }, IntPtr.Zero, ref cancel, CopyFileFlags.None);

            Assert.True(copied);
            long size = new FileInfo(source).Length;
            Assert.Equal((CopyProgressCallbackReason.StreamSwitch, 0L, size), calls[0]);
            Assert.Equal((CopyProgressCallbackReason.ChunkFinished, size, size), calls[calls.Count - 1]);
            Assert.True(calls.Count > 2);
            Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(target));
            Assert.Equal(File.GetLastWriteTimeUtc(source), File.GetLastWriteTimeUtc(target));
        }

        [Fact]
        public void ACancelStopsTheCopyAndLeavesNoTarget()
        {
            bool copied = FileSystemIOUtils.CopyFileEx(source, target,
                (total, done, streamSize, streamDone, stream, reason, src, dst, data) =>
                    done > 0 ? CopyProgressResult.Cancel : CopyProgressResult.Continue,
                IntPtr.Zero, ref cancel, CopyFileFlags.None);
            Assert.False(copied);
            Assert.Equal(1235, Marshal.GetLastWin32Error()); // ERROR_REQUEST_ABORTED
            Assert.False(File.Exists(target));

            // The flag the caller holds stops it too, read between chunks.
            copied = FileSystemIOUtils.CopyFileEx(source, target,
                (total, done, streamSize, streamDone, stream, reason, src, dst, data) =>
                {
                    cancel = 1;
                    return CopyProgressResult.Continue;
                }, IntPtr.Zero, ref cancel, CopyFileFlags.None);
            Assert.False(copied);
            Assert.False(File.Exists(target));
        }
    }
}
