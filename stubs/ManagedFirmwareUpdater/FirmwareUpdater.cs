// Stand-in for the maker's native accessory firmware updater that ManagedFirmwareUpdater wraps (not
// available here). The attached accessories are records in the device world
// ($DEVICE_WORLD/accessories/<name>.accessory, see README "The device world"). A scan builds the
// native list from them in unmanaged memory; an update reads the firmware file in chunks, reporting
// progress through the callback it was created with, and writes the file it was given into the
// accessory's record, as it does the Wi-Fi settings. Calls that fail return -1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

public unsafe struct bp_list_t
{
    public sbyte* name;
    public sbyte* id;
    public sbyte* serial;
    public int version;              // bits 6-7 major, 3-5 minor, 0-2 subminor
    public sbyte* remote_id;
    public int remote_connected;
    public int reserved1;
    public int reserved2;
    public bp_list_t* next;
}

internal unsafe struct FirmwareUpdater
{
    public bp_list_t* list;
    public void* progress;           // void (*)(int percent)

    public static FirmwareUpdater* Create(void* progress)
    {
        var fwup = (FirmwareUpdater*)Marshal.AllocHGlobal(sizeof(FirmwareUpdater));
        fwup->list = null;
        fwup->progress = progress;
        return fwup;
    }

    public static int ScanBacPacs(FirmwareUpdater* fwup)
    {
        FreeList(fwup->list);
        fwup->list = null;
        string dir = Folder();
        if (dir == null || !Directory.Exists(dir))
            return 0;
        string[] files = Directory.GetFiles(dir, "*.accessory").OrderBy(f => f, StringComparer.Ordinal).ToArray();
        bp_list_t** tail = &fwup->list;
        foreach (string file in files)
        {
            Dictionary<string, string> r = Read(file);
            var bp = (bp_list_t*)Marshal.AllocHGlobal(sizeof(bp_list_t));
            *bp = default(bp_list_t);
            bp->name = Ansi(Get(r, "Name"));
            bp->id = Ansi(Get(r, "Id"));
            bp->serial = Ansi(Get(r, "Serial"));
            bp->version = Pack(Get(r, "Version"));
            bp->remote_id = Ansi(Get(r, "RemoteId"));
            int.TryParse(Get(r, "RemoteConnected"), out bp->remote_connected);
            *tail = bp;
            tail = &bp->next;
        }
        return files.Length;
    }

    public static bp_list_t* GetBPList(FirmwareUpdater* fwup)
    {
        return fwup->list;
    }

    public static int GetBacPacRemoteVersion(FirmwareUpdater* fwup, sbyte* id)
    {
        string file = Find(new string(id));
        return file == null ? 0 : Pack(Get(Read(file), "RemoteVersion"));
    }

    public static int UpdateFirmware(FirmwareUpdater* fwup, bp_list_t* bp, byte* uri)
    {
        string file = Find(new string(bp->id));
        string firmware = LocalPath(new string((sbyte*)uri));
        if (file == null || !Send(fwup, firmware))
            return -1;
        Write(file, "Firmware", firmware);
        return 0;
    }

    public static int UploadImages(FirmwareUpdater* fwup, bp_list_t* bp, sbyte* firmwareUri, sbyte* bitmapsUri)
    {
        string file = Find(new string(bp->id));
        string firmware = LocalPath(new string(firmwareUri));
        string bitmaps = LocalPath(new string(bitmapsUri));
        if (file == null || Get(Read(file), "RemoteConnected") != "1" || !Send(fwup, firmware, bitmaps))
            return -1;
        Write(file, "RemoteFirmware", firmware);
        Write(file, "RemoteImages", bitmaps);
        return 0;
    }

    public static int BacPacSetup(FirmwareUpdater* fwup, bp_list_t* bp, sbyte* ssid, sbyte* pwd, int mode)
    {
        string file = Find(new string(bp->id));
        if (file == null)
            return -1;
        Write(file, "SSID", new string(ssid));
        Write(file, "Password", new string(pwd));
        Write(file, "WirelessMode", mode.ToString());
        return 0;
    }

    // Reads the files through in chunks as they would be sent, reporting the share done after each.
    private static bool Send(FirmwareUpdater* fwup, params string[] files)
    {
        if (files.Any(f => !File.Exists(f)))
            return false;
        long total = files.Sum(f => new FileInfo(f).Length), done = 0;
        var report = fwup->progress == null ? null
            : Marshal.GetDelegateForFunctionPointer<ValueDelegate>((IntPtr)fwup->progress);
        report?.Invoke(0);
        var chunk = new byte[64 * 1024];
        foreach (string f in files)
        {
            using (var s = File.OpenRead(f))
            {
                int n;
                while ((n = s.Read(chunk, 0, chunk.Length)) > 0)
                {
                    done += n;
                    report?.Invoke((int)(done * 100 / total));
                }
            }
        }
        report?.Invoke(100);
        return true;
    }

    private static void FreeList(bp_list_t* bp)
    {
        while (bp != null)
        {
            bp_list_t* next = bp->next;
            Marshal.FreeHGlobal((IntPtr)bp->name);
            Marshal.FreeHGlobal((IntPtr)bp->id);
            Marshal.FreeHGlobal((IntPtr)bp->serial);
            Marshal.FreeHGlobal((IntPtr)bp->remote_id);
            Marshal.FreeHGlobal((IntPtr)bp);
            bp = next;
        }
    }

    private static string Folder()
    {
        string world = Environment.GetEnvironmentVariable("DEVICE_WORLD");
        return string.IsNullOrEmpty(world) ? null : Path.Combine(world, "accessories");
    }

    // The record of the accessory with that id, or null when none is attached.
    private static string Find(string id)
    {
        string dir = Folder();
        if (dir == null || !Directory.Exists(dir))
            return null;
        return Directory.GetFiles(dir, "*.accessory").OrderBy(f => f, StringComparer.Ordinal)
            .FirstOrDefault(f => Get(Read(f), "Id") == id);
    }

    private static Dictionary<string, string> Read(string file)
    {
        var r = new Dictionary<string, string>();
        foreach (string line in File.ReadAllLines(file))
        {
            int eq = line.IndexOf('=');
            if (eq > 0)
                r[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
        }
        return r;
    }

    private static void Write(string file, string key, string value)
    {
        var lines = File.ReadAllLines(file).Where(l => !l.StartsWith(key + "=")).ToList();
        lines.Add(key + "=" + value);
        File.WriteAllLines(file, lines);
    }

    private static string Get(Dictionary<string, string> r, string key)
    {
        string v;
        return r.TryGetValue(key, out v) ? v : "";
    }

    // "major.minor.subminor" packed as the records carry it.
    private static int Pack(string dotted)
    {
        int[] v = dotted.Split('.').Select(p => int.TryParse(p, out int n) ? n : 0).Concat(new int[3]).Take(3).ToArray();
        return (v[0] & 3) << 6 | (v[1] & 7) << 3 | (v[2] & 7);
    }

    private static sbyte* Ansi(string s)
    {
        return (sbyte*)Marshal.StringToHGlobalAnsi(s).ToPointer();
    }

    private static string LocalPath(string uri)
    {
        return uri.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(uri).LocalPath : uri;
    }
}
