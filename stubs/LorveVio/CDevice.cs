// Stand-in for the maker's native MTP device manager (CDeviceManager) and device (CDevice), which
// LorveVio.DeviceMgrManaged drives and which can't be had here. The camera is a record of the device
// world ($DEVICE_WORLD/devices/<name>.device) found by one of its HardwareID lines; its objects are the
// folders and files under the record's Storage folder (an object id is the path below that folder).
// The camera's own settings live beside the record: <name>.state (Key=Value lines: Locked, Clock,
// Reboots) and <name>.analytics (the analytics blob). Handles and transfer state are kept in unmanaged
// memory, as the native objects keep them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct CDeviceManager {
    private int _openDevices;

    internal static CDeviceManager* Create() {
        CDeviceManager* m = (CDeviceManager*)Marshal.AllocHGlobal(sizeof(CDeviceManager));
        m->_openDevices = 0;
        return m;
    }

    internal static void Release(CDeviceManager* m) {
        Marshal.FreeHGlobal((IntPtr)m);
    }

    /// <summary>Opens the camera whose record lists hardwareId among its HardwareID lines; null if none does.</summary>
    internal static CDevice* OpenDevice(CDeviceManager* m, string hardwareId) {
        string world = Environment.GetEnvironmentVariable("DEVICE_WORLD");
        string devices = world == null ? null : Path.Combine(world, "devices");
        if (hardwareId == null || devices == null || !Directory.Exists(devices))
            return null;
        foreach (string record in Directory.GetFiles(devices, "*.device")) {
            foreach (KeyValuePair<string, string> kv in CDevice.ReadPairs(record)) {
                if (kv.Key == "HardwareID" && string.Equals(kv.Value, hardwareId, StringComparison.OrdinalIgnoreCase)) {
                    m->_openDevices++;
                    return CDevice.Create(record);
                }
            }
        }
        return null;
    }

    internal static void CloseDevice(CDeviceManager* m, CDevice* d) {
        m->_openDevices--;
        CDevice.Release(d);
    }
}

[StructLayout(LayoutKind.Sequential)]
public unsafe struct CDevice {
    private IntPtr _record;          // UTF-16 path of the device record
    private IntPtr _pendingObject;   // UTF-16 path of the object announced by SendObjectInfo
    private uint _pendingSize;
    private uint _pendingWritten;
    private uint _updateFolder;      // handle of the firmware update folder, 0 until created
    private int _copyCanceled;

    /// <summary>The folder the camera makes for a firmware package, at its storage root.</summary>
    internal const string UpdateFolderName = "UPDATE";

    internal static CDevice* Create(string record) {
        CDevice* d = (CDevice*)Marshal.AllocHGlobal(sizeof(CDevice));
        *d = default(CDevice);
        d->_record = Marshal.StringToHGlobalUni(record);
        return d;
    }

    internal static void Release(CDevice* d) {
        Marshal.FreeHGlobal(d->_record);
        if (d->_pendingObject != IntPtr.Zero)
            Marshal.FreeHGlobal(d->_pendingObject);
        Marshal.FreeHGlobal((IntPtr)d);
    }

    internal static IEnumerable<KeyValuePair<string, string>> ReadPairs(string file) {
        foreach (string line in File.ReadAllLines(file)) {
            int eq = line.IndexOf('=');
            if (eq > 0)
                yield return new KeyValuePair<string, string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
        }
    }

    private static string Record(CDevice* d) {
        return Marshal.PtrToStringUni(d->_record);
    }

    /// <summary>True while the camera's record is in the device world (it has not departed).</summary>
    internal static bool Connected(CDevice* d) {
        return File.Exists(Record(d));
    }

    /// <summary>A value of the camera's record, null when the record lacks it or the camera is gone.</summary>
    internal static string Property(CDevice* d, string key) {
        if (!Connected(d))
            return null;
        foreach (KeyValuePair<string, string> kv in ReadPairs(Record(d)))
            if (kv.Key == key)
                return kv.Value;
        return null;
    }

    /// <summary>The serial number the USB id carries as its last segment (USB\VID_x&amp;PID_y\SERIAL).</summary>
    internal static string SerialNumber(CDevice* d) {
        string pnp = Property(d, "PNPDeviceID");
        if (pnp == null)
            return null;
        return pnp.Substring(pnp.LastIndexOf('\\') + 1);
    }

    private static string Storage(CDevice* d) {
        string s = Property(d, "Storage");
        return s != null && Directory.Exists(s) ? s : null;
    }

    internal static bool StoragePresent(CDevice* d) {
        return Storage(d) != null;
    }

    /// <summary>Total and free bytes of the volume that holds the storage folder.</summary>
    internal static bool StorageSpace(CDevice* d, out long capacity, out long free) {
        capacity = free = 0;
        string s = Storage(d);
        if (s == null)
            return false;
        DriveInfo drive = new DriveInfo(s);
        capacity = drive.TotalSize;
        free = drive.TotalFreeSpace;
        return true;
    }

    /// <summary>The MTP storage type: the record's StorageType, else 4 (removable RAM, a memory card).</summary>
    internal static int StorageType(CDevice* d) {
        int t;
        return int.TryParse(Property(d, "StorageType"), out t) ? t : 4;
    }

    private static string ObjectPath(CDevice* d, string objectId) {
        string s = Storage(d);
        return s == null ? null : (objectId.Length == 0 ? s : Path.Combine(s, objectId));
    }

    /// <summary>The ids of the objects inside a folder object ("" is the storage root), or null when it can't be read.</summary>
    internal static string[] Children(CDevice* d, string parentId) {
        string p = ObjectPath(d, parentId);
        if (p == null || !Directory.Exists(p))
            return null;
        string[] entries = Directory.GetFileSystemEntries(p);
        Array.Sort(entries, StringComparer.Ordinal);
        for (int i = 0; i < entries.Length; i++)
            entries[i] = parentId.Length == 0 ? Path.GetFileName(entries[i]) : Path.Combine(parentId, Path.GetFileName(entries[i]));
        return entries;
    }

    internal static bool IsFolder(CDevice* d, string objectId) {
        string p = ObjectPath(d, objectId);
        return p != null && Directory.Exists(p);
    }

    /// <summary>Size and date of a file object; the date is the file's last write, when the camera wrote it.</summary>
    internal static bool ObjectInfo(CDevice* d, string objectId, out long size, out DateTime created) {
        size = 0;
        created = default(DateTime);
        string p = ObjectPath(d, objectId);
        if (p == null || !File.Exists(p))
            return false;
        FileInfo f = new FileInfo(p);
        size = f.Length;
        created = f.LastWriteTime;
        return true;
    }

    /// <summary>Reads part of an object from offset into buffer; the count read, or -1 when the object can't be read.</summary>
    internal static int ReadObject(CDevice* d, string objectId, long offset, byte[] buffer) {
        string p = ObjectPath(d, objectId);
        if (p == null)
            return -1;
        try {
            using (FileStream s = new FileStream(p, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
                s.Position = offset;
                return s.Read(buffer, 0, buffer.Length);
            }
        } catch (IOException) {
            return -1;
        } catch (UnauthorizedAccessException) {
            return -1;
        }
    }

    internal static bool DeleteObject(CDevice* d, string objectId) {
        string p = ObjectPath(d, objectId);
        if (p == null || !File.Exists(p))
            return false;
        File.Delete(p);
        return true;
    }

    internal static void SetCopyCancel(CDevice* d, bool cancel) {
        d->_copyCanceled = cancel ? 1 : 0;
    }

    internal static bool CopyCanceled(CDevice* d) {
        return d->_copyCanceled != 0;
    }

    /// <summary>Makes the firmware update folder at the storage root; its handle, or 0 without storage.</summary>
    internal static uint CreateUpdateFolder(CDevice* d) {
        string s = Storage(d);
        if (s == null)
            return 0;
        Directory.CreateDirectory(Path.Combine(s, UpdateFolderName));
        // A handle names the folder by its place among the root's objects, as the camera numbers them.
        d->_updateFolder = (uint)Array.IndexOf(Children(d, ""), UpdateFolderName) + 1;
        return d->_updateFolder;
    }

    /// <summary>Announces an object of size bytes, named as the file at path, inside the folder parent.</summary>
    internal static bool SendObjectInfo(CDevice* d, uint parent, uint size, string path) {
        string s = Storage(d);
        if (s == null || parent == 0 || parent != d->_updateFolder)
            return false;
        string target = Path.Combine(Path.Combine(s, UpdateFolderName), Path.GetFileName(path));
        File.WriteAllBytes(target, new byte[0]);
        if (d->_pendingObject != IntPtr.Zero)
            Marshal.FreeHGlobal(d->_pendingObject);
        d->_pendingObject = Marshal.StringToHGlobalUni(target);
        d->_pendingSize = size;
        d->_pendingWritten = 0;
        return true;
    }

    /// <summary>Appends data to the announced object; false with none announced or past its announced size.</summary>
    internal static bool SendObjectData(CDevice* d, byte[] data) {
        if (d->_pendingObject == IntPtr.Zero || !Connected(d) || d->_pendingWritten + (ulong)data.Length > d->_pendingSize)
            return false;
        using (FileStream s = new FileStream(Marshal.PtrToStringUni(d->_pendingObject), FileMode.Append, FileAccess.Write))
            s.Write(data, 0, data.Length);
        d->_pendingWritten += (uint)data.Length;
        return true;
    }

    /// <summary>Drops an announced object that was not sent in full.</summary>
    internal static void AbortObject(CDevice* d) {
        if (d->_pendingObject == IntPtr.Zero)
            return;
        File.Delete(Marshal.PtrToStringUni(d->_pendingObject));
        Marshal.FreeHGlobal(d->_pendingObject);
        d->_pendingObject = IntPtr.Zero;
    }

    private static string StateFile(CDevice* d) {
        return Path.ChangeExtension(Record(d), ".state");
    }

    internal static string GetState(CDevice* d, string key) {
        if (File.Exists(StateFile(d)))
            foreach (KeyValuePair<string, string> kv in ReadPairs(StateFile(d)))
                if (kv.Key == key)
                    return kv.Value;
        return null;
    }

    internal static bool SetState(CDevice* d, string key, string value) {
        if (!Connected(d))
            return false;
        List<string> lines = new List<string>();
        if (File.Exists(StateFile(d)))
            foreach (KeyValuePair<string, string> kv in ReadPairs(StateFile(d)))
                if (kv.Key != key)
                    lines.Add(kv.Key + "=" + kv.Value);
        lines.Add(key + "=" + value);
        File.WriteAllLines(StateFile(d), lines.ToArray());
        return true;
    }

    /// <summary>A completed firmware transfer ends the update: the camera reboots (counted in its state).</summary>
    internal static bool Reboot(CDevice* d) {
        int n;
        int.TryParse(GetState(d, "Reboots"), out n);
        d->_updateFolder = 0;
        return SetState(d, "Reboots", (n + 1).ToString());
    }

    private static string AnalyticsFile(CDevice* d) {
        return Path.ChangeExtension(Record(d), ".analytics");
    }

    /// <summary>The analytics blob the camera has gathered (empty when none), null when the camera is gone.</summary>
    internal static byte[] ReadAnalytics(CDevice* d) {
        if (!Connected(d))
            return null;
        return File.Exists(AnalyticsFile(d)) ? File.ReadAllBytes(AnalyticsFile(d)) : new byte[0];
    }

    internal static bool ClearAnalytics(CDevice* d) {
        if (!Connected(d))
            return false;
        File.WriteAllBytes(AnalyticsFile(d), new byte[0]);
        return true;
    }
}

internal static unsafe partial class Module1 {
    /// <summary>CDevice's copy-cancel setter.</summary>
    internal static void SetCopyCancel(CDevice* device, bool cancel) {
        CDevice.SetCopyCancel(device, cancel);
    }
}
