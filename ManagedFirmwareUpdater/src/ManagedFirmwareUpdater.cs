/*
 * Wraps a native firmware updater for managed callers, converting between its linked list of
 * native device records (bp_list_t) and a chain of ManagedBacPac objects. GetBacPacs asks the
 * native side to scan, then walks the native list once and builds a managed copy, querying a
 * remote version for each connected device. The update and setup methods go the other way: they
 * copy a ManagedBacPac into a temporary native record, pass it with ANSI strings to one native
 * call, then free all of it. Every operation first checks the shared native handle and returns
 * null, 0 or false when it is null.
 */
using System;
using System.Runtime.InteropServices;

public delegate void ProcedureDelegate();

public delegate void ValueDelegate(int val);

namespace ManagedFirmwareUpdaterNamespace
{
    /// <summary>
    /// One node of a managed chain that mirrors the native device list; next links the nodes and
    /// null ends the chain.
    /// </summary>
    public class ManagedBacPac : IDisposable
    {
        public string name;
        public string id;
        public string serial;
        public int version_major;
        public int version_minor;
        public int version_subminor;
        public string remote_id;
        public bool remote_connected;
        public int remote_version_major;
        public int remote_version_minor;
        public int remote_version_subminor;
        public ManagedBacPac next;

        /// <summary>
        /// Strings start empty rather than null, so callers can read them before any conversion;
        /// the remote version fields keep their default zero.
        /// </summary>
        public ManagedBacPac()
        {
            this.name = string.Empty;
            this.id = string.Empty;
            this.serial = string.Empty;
            this.version_major = 0;
            this.version_minor = 0;
            this.version_subminor = 0;
            this.remote_id = string.Empty;
            this.remote_connected = false;
        }

        ~ManagedBacPac()
        {
            this.Dispose(false);
        }

        private void OnDispose()
        {
        }

        private void OnFinalize()
        {
        }

        /// <summary>
        /// disposing is true when reached from Dispose() and false from the finalizer; both hooks
        /// have empty bodies here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing) {
                this.OnDispose();
            } else {
                this.OnFinalize();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public unsafe partial class ManagedFirmwareUpdater : IDisposable
    {
        /// <summary>
        /// Native updater handle shared by every operation; each one checks it for null before
        /// touching native code.
        /// </summary>
        private FirmwareUpdater* fwup;
        private double lastPercent;

        public ManagedFirmwareUpdater()
        {
            this.fwup = null;
            // fwup is nulled first, so it stays null unless initManaged assigns it.
            initManaged();
        }

        ~ManagedFirmwareUpdater()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// The scan runs before the list is read; null comes back both when there is no handle and
        /// when the native list head is null.
        /// </summary>
        public ManagedBacPac GetBacPacs()
        {
            if (this.fwup != null) {
                FirmwareUpdater.ScanBacPacs(this.fwup);
                return this.BPListToManaged(FirmwareUpdater.GetBPList(this.fwup));
            } else {
                return null;
            }
        }

        /// <summary>
        /// Converts recursively, one call per native node, so recursion depth equals list length;
        /// the native list is only read, never freed here.
        /// </summary>
        public ManagedBacPac BPListToManaged(bp_list_t* bplist)
        {
            ManagedBacPac managedbp = null;

            if (bplist != null) {
                managedbp = new ManagedBacPac();
                // Reads the native record through its fields, so the layout fits the process's
                // pointer size.
                managedbp.name = new string(bplist->name);
                managedbp.id = new string(bplist->id);
                managedbp.serial = new string(bplist->serial);
                // A 16-character serial becomes "W" plus its first 14 characters, 15 in all;
                // anything shorter than 14 becomes "UNAVAILABLE".
                if (managedbp.serial.Length >= 14) {
                    managedbp.serial = "W" + managedbp.serial.Substring(0, 14);
                } else {
                    managedbp.serial = "UNAVAILABLE";
                }
                // The version packs three bit fields: for 75 (binary 01 001 011), major is 75>>6&3
                // = 1, minor is 75>>3&7 = 1, subminor is 75&7 = 3.
                managedbp.version_major = bplist->version >> 6 & 3;
                managedbp.version_minor = bplist->version >> 3 & 7;
                managedbp.version_subminor = bplist->version & 7;
                managedbp.remote_id = new string(bplist->remote_id);
                managedbp.remote_connected = bplist->remote_connected == 1;
                if (managedbp.remote_connected) {
                    // Only connected nodes cost an extra native call; the lookup uses the node's
                    // own id, read just above.
                    int remoteversion = this.GetRemoteVersion(managedbp);
                    managedbp.remote_version_major = remoteversion >> 6 & 3;
                    managedbp.remote_version_minor = remoteversion >> 3 & 7;
                    managedbp.remote_version_subminor = remoteversion & 7;
                } else {
                    managedbp.remote_version_subminor = 0;
                    managedbp.remote_version_minor = 0;
                    managedbp.remote_version_major = 0;
                }
                managedbp.next = this.BPListToManaged(bplist->next);
            }
            return managedbp;
        }

        public int GetRemoteVersion(ManagedBacPac mbp)
        {
            if (this.fwup != null) {
                // The ANSI copy is freed right after the call returns, so the native side must not
                // keep the pointer.
                IntPtr ptrId = Marshal.StringToHGlobalAnsi(mbp.id);
                int version = FirmwareUpdater.GetBacPacRemoteVersion(this.fwup, (sbyte*)ptrId.ToPointer());
                Marshal.FreeHGlobal(ptrId);
                return version;
            } else {
                return 0;
            }
        }

        public bool UpdateFirmware(ManagedBacPac mbp, string firmwareURI)
        {
            if (this.fwup != null) {
                // The native record lives only for this call: it is filled from mbp, passed in,
                // then freed along with the URI string.
                bp_list_t* cbacpac = (bp_list_t*)Marshal.AllocHGlobal(sizeof(bp_list_t)).ToPointer();
                ManagedBacPacToBacPacList(mbp, cbacpac);
                IntPtr ptrFirmwareUri = Marshal.StringToHGlobalAnsi(firmwareURI);
                FirmwareUpdater.UpdateFirmware(this.fwup, cbacpac, (byte*)ptrFirmwareUri.ToPointer());
                Marshal.FreeHGlobal(ptrFirmwareUri);
                if (cbacpac != null) {
                    Marshal.FreeHGlobal((IntPtr)cbacpac);
                }
                // True reports only that the handle was present; nothing returned by the native
                // call is used.
                return true;
            } else {
                return false;
            }
        }

        public bool UpdateRemote(ManagedBacPac mbp, string firmwareURI, string bitmapsURI)
        {
            if (this.fwup != null) {
                bp_list_t* cbacpac = (bp_list_t*)Marshal.AllocHGlobal(sizeof(bp_list_t)).ToPointer();
                ManagedBacPacToBacPacList(mbp, cbacpac);
                IntPtr ptrFirmwareUri = Marshal.StringToHGlobalAnsi(firmwareURI);
                IntPtr ptrBitmapsUri = Marshal.StringToHGlobalAnsi(bitmapsURI);
                // Both URI strings are passed together and freed only after the native call has
                // returned.
                FirmwareUpdater.UploadImages(this.fwup, cbacpac, (sbyte*)ptrFirmwareUri.ToPointer(), (sbyte*)ptrBitmapsUri.ToPointer());
                Marshal.FreeHGlobal(ptrFirmwareUri);
                Marshal.FreeHGlobal(ptrBitmapsUri);
                if (cbacpac != null) {
                    Marshal.FreeHGlobal((IntPtr)cbacpac);
                }
                return true;
            } else {
                return false;
            }
        }

        public bool BacPacSetup(ManagedBacPac mbp, string ssid, string password, int wirelessMode)
        {
            if (this.fwup != null) {
                bp_list_t* cbacpac = (bp_list_t*)Marshal.AllocHGlobal(sizeof(bp_list_t)).ToPointer();
                ManagedBacPacToBacPacList(mbp, cbacpac);
                IntPtr ptrWifiSsid = Marshal.StringToHGlobalAnsi(ssid);
                IntPtr ptrWifiPwd = Marshal.StringToHGlobalAnsi(password);
                // wirelessMode is passed through unchanged; no range check happens on this side.
                FirmwareUpdater.BacPacSetup(this.fwup, cbacpac, (sbyte*)ptrWifiSsid.ToPointer(), (sbyte*)ptrWifiPwd.ToPointer(), wirelessMode);
                Marshal.FreeHGlobal(ptrWifiSsid);
                Marshal.FreeHGlobal(ptrWifiPwd);
                if (cbacpac != null) {
                    Marshal.FreeHGlobal((IntPtr)cbacpac);
                }
                return true;
            } else {
                return false;
            }
        }

        public bool NetworkSetup(ManagedBacPac mbp, string ssid, string password, int encryptionMode)
        {
            return true;
        }

        public double GetPercentComplete()
        {
            return this.lastPercent;
        }

        private void OnDispose()
        {
            // Only the pointer is cleared; afterwards every operation takes its null-handle branch
            // and returns null, 0 or false.
            this.fwup = null;
        }

        private void OnFinalize()
        {
            this.fwup = null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing) {
                this.OnDispose();
            } else {
                this.OnFinalize();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Prevents the finalizer from running a second disposal pass after an explicit
            // Dispose.
            GC.SuppressFinalize(this);
        }
    }
}
