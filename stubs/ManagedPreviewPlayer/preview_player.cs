// Stand-in for the maker's native preview-player library that ManagedPlayer wraps (not available
// here). It keeps the player's state in unmanaged memory and reads the picture size, duration and
// frame length of the clip it is given (JPEG frame header, MP4 movie and track headers); it does not
// decode or render. Calls that fail return -1, as the native player returns a non-zero error.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

public unsafe struct PreviewPlayer
{
    public void* videoWindow;
    public int mute;
    public int volume;
    public int imageWidth;
    public int imageHeight;
    public IntPtr file;              // ANSI copy of the loaded path; zero when nothing is loaded
    public long duration;            // all times in 100-ns units
    public long frameDuration;
    public long position;
    public int playing;
    public int flipped;
    public int windowWidth, windowHeight;
    public int displayWidth, displayHeight;
    public int appliedVolume;        // what the audio output was last given: 0 while muted
    public int tagCount;
    public fixed int tags[32];       // tag/value pairs
}

public static unsafe class preview_player
{
    public static PreviewPlayer* PreviewPlayer_New()
    {
        var pp = (PreviewPlayer*)Marshal.AllocHGlobal(sizeof(PreviewPlayer));
        *pp = default(PreviewPlayer);
        return pp;
    }

    public static void PreviewPlayer_Delete(PreviewPlayer* pp)
    {
        PPCloseAll(pp);
        Marshal.FreeHGlobal((IntPtr)pp);
    }

    public static void PPCloseAll(PreviewPlayer* pp)
    {
        if (pp->file != IntPtr.Zero)
            Marshal.FreeHGlobal(pp->file);
        pp->file = IntPtr.Zero;
        pp->imageWidth = pp->imageHeight = 0;
        pp->duration = pp->frameDuration = pp->position = 0;
        pp->playing = 0;
        PPOnSize(pp);
    }

    public static int PPLoadFile(PreviewPlayer* pp, sbyte* path)
    {
        PPCloseAll(pp);
        string name = Marshal.PtrToStringAnsi((IntPtr)path);
        int width = 0, height = 0;
        long duration = 0, frame = 0;
        try
        {
            using (var f = File.OpenRead(name))
            {
                if (!ReadJpeg(f, ref width, ref height))
                {
                    f.Position = 0;
                    ReadMp4(f, ref width, ref height, ref duration, ref frame);
                }
            }
        }
        catch (Exception)
        {
            return -1;    // missing, unreadable or malformed file
        }
        if (width <= 0 || height <= 0)
            return -1;
        pp->file = Marshal.StringToHGlobalAnsi(name);
        pp->imageWidth = width;
        pp->imageHeight = height;
        pp->duration = duration;
        pp->frameDuration = frame;
        PPOnSize(pp);
        return PPUpdateVolume(pp);
    }

    public static int PPSetPosition(PreviewPlayer* pp, long pos)
    {
        if (pp->file == IntPtr.Zero || pos < 0 || pos > pp->duration)
            return -1;
        pp->position = pos;
        return 0;
    }

    public static int PPStepFrame(PreviewPlayer* pp, uint frames)
    {
        if (pp->file == IntPtr.Zero)
            return -1;
        // Stepping pauses playback and moves on by whole frames, stopping at the end of the clip.
        pp->playing = 0;
        pp->position = Math.Min(pp->duration, pp->position + frames * pp->frameDuration);
        return 0;
    }

    public static int PPResize(PreviewPlayer* pp, int width, int height)
    {
        if (width < 0 || height < 0)
            return -1;
        pp->windowWidth = width;
        pp->windowHeight = height;
        PPOnSize(pp);
        return 0;
    }

    public static void PPOnSize(PreviewPlayer* pp)
    {
        // Fits the picture into the window, keeping its aspect ratio.
        if (pp->imageWidth == 0 || pp->imageHeight == 0)
        {
            pp->displayWidth = pp->displayHeight = 0;
        }
        else if ((long)pp->windowWidth * pp->imageHeight <= (long)pp->windowHeight * pp->imageWidth)
        {
            pp->displayWidth = pp->windowWidth;
            pp->displayHeight = (int)((long)pp->windowWidth * pp->imageHeight / pp->imageWidth);
        }
        else
        {
            pp->displayHeight = pp->windowHeight;
            pp->displayWidth = (int)((long)pp->windowHeight * pp->imageWidth / pp->imageHeight);
        }
    }

    public static int PPUpdateVolume(PreviewPlayer* pp)
    {
        pp->appliedVolume = pp->mute != 0 ? 0 : pp->volume;
        return 0;
    }

    public static int PPPlay(PreviewPlayer* pp)
    {
        if (pp->file == IntPtr.Zero)
            return -1;
        pp->playing = 1;
        return 0;
    }

    public static void PPForceDestroy(PreviewPlayer* pp)
    {
        PPCloseAll(pp);
        pp->videoWindow = null;
    }

    public static void PPFlipVideo(PreviewPlayer* pp, bool flip)
    {
        pp->flipped = flip ? 1 : 0;
    }

    public static int PPTagValue(PreviewPlayer* pp, int tag, int val)
    {
        int i = 0;
        while (i < pp->tagCount && pp->tags[2 * i] != tag)
            i++;
        if (i == 16)
            return -1;
        if (i == pp->tagCount)
            pp->tagCount++;
        pp->tags[2 * i] = tag;
        pp->tags[2 * i + 1] = val;
        return 0;
    }

    // JPEG: the first start-of-frame segment holds the height and width.
    private static bool ReadJpeg(Stream f, ref int width, ref int height)
    {
        if (f.ReadByte() != 0xFF || f.ReadByte() != 0xD8)
            return false;
        while (true)
        {
            int b = f.ReadByte();
            if (b < 0)
                return true;
            if (b != 0xFF)
                continue;
            int marker = f.ReadByte();
            while (marker == 0xFF)
                marker = f.ReadByte();
            if (marker < 0 || marker == 0xD9 || marker == 0xDA)
                return true;
            if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7))
                continue;
            byte[] len = ReadBytes(f, 2);
            byte[] seg = ReadBytes(f, ((len[0] << 8) | len[1]) - 2);
            if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
            {
                height = (seg[1] << 8) | seg[2];
                width = (seg[3] << 8) | seg[4];
                return true;
            }
        }
    }

    // MP4: the movie header gives the duration; the first track whose header has a picture size is
    // the video, and its media header and first time-to-sample entry give the frame length.
    private static void ReadMp4(Stream f, ref int width, ref int height, ref long duration, ref long frame)
    {
        byte[] moov = null;
        long end = f.Length;
        while (moov == null && f.Position + 8 <= end)
        {
            long start = f.Position;
            byte[] h = ReadBytes(f, 8);
            long size = BE(h, 0, 4);
            if (size == 1)
                size = BE(ReadBytes(f, 8), 0, 8);
            else if (size == 0)
                size = end - start;
            if (size < 8)
                return;
            if (Encoding.ASCII.GetString(h, 4, 4) == "moov")
                moov = ReadBytes(f, (int)(size - (f.Position - start)));
            else
                f.Position = start + size;
        }
        if (moov == null)
            return;
        int mvhd = Find(moov, 0, moov.Length, "mvhd");
        if (mvhd >= 0)
            duration = Time(moov, mvhd, 10000000);
        for (int trak = Find(moov, 0, moov.Length, "trak"); trak >= 0; trak = Find(moov, trak + BoxSize(moov, trak) - 8, moov.Length, "trak"))
        {
            int trakEnd = trak + BoxSize(moov, trak) - 8;
            int tkhd = Find(moov, trak, trakEnd, "tkhd");
            if (tkhd < 0)
                continue;
            int dims = tkhd + BoxSize(moov, tkhd) - 16;
            width = (int)(BE(moov, dims, 4) >> 16);
            height = (int)(BE(moov, dims + 4, 4) >> 16);
            if (width == 0 || height == 0)
                continue;
            int mdia = Find(moov, trak, trakEnd, "mdia");
            int mdhd = mdia < 0 ? -1 : Find(moov, mdia, mdia + BoxSize(moov, mdia) - 8, "mdhd");
            int stts = Path(moov, mdia, "minf", "stbl", "stts");
            if (mdhd >= 0 && stts >= 0 && BE(moov, stts + 4, 4) > 0)
            {
                long scale = BE(moov, mdhd + (moov[mdhd] == 1 ? 20 : 12), 4);
                if (scale > 0)
                    frame = BE(moov, stts + 12, 4) * 10000000 / scale;
            }
            return;
        }
    }

    // Duration of a movie or media header (version 0 or 1), in the given units per second.
    private static long Time(byte[] b, int box, long units)
    {
        bool v1 = b[box] == 1;
        long scale = BE(b, box + (v1 ? 20 : 12), 4);
        long length = BE(b, box + (v1 ? 24 : 16), v1 ? 8 : 4);
        return scale > 0 ? (long)((decimal)length * units / scale) : 0;
    }

    private static int Path(byte[] b, int box, params string[] names)
    {
        foreach (string name in names)
        {
            if (box < 0)
                return -1;
            box = Find(b, box, box + BoxSize(b, box) - 8, name);
        }
        return box;
    }

    // Returns the offset of the content of the first child box of that type in [from, to), or -1.
    private static int Find(byte[] b, int from, int to, string type)
    {
        to = Math.Min(to, b.Length);
        for (int p = from; p + 8 <= to; )
        {
            long size = BE(b, p, 4);
            if (size < 8)
                return -1;
            if (Encoding.ASCII.GetString(b, p + 4, 4) == type)
                return p + 8;
            p += (int)size;
        }
        return -1;
    }

    private static int BoxSize(byte[] b, int content)
    {
        return (int)BE(b, content - 8, 4);
    }

    private static long BE(byte[] b, int at, int n)
    {
        long v = 0;
        for (int i = 0; i < n; i++)
            v = (v << 8) | b[at + i];
        return v;
    }

    private static byte[] ReadBytes(Stream f, int n)
    {
        var b = new byte[Math.Max(n, 0)];
        int got = 0, r;
        while (got < b.Length && (r = f.Read(b, got, b.Length - got)) > 0)
            got += r;
        if (got < b.Length)
            throw new EndOfStreamException();
        return b;
    }
}
