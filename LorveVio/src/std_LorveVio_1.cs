namespace std {
    /// <summary>
    /// The native layout is 32 bytes; the single field only gives the struct a managed shape and
    /// the Size attribute sets its true length.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
    internal struct OpaqueBlob32 {
        private long _opaque;

        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void Initialize(OpaqueBlob32* A_0) {
            Module1.dpt(A_0, true, 0ul);
        }
    }

    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct OpaqueCopyHandle {
        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void CopyFrom(OpaqueCopyHandle* A_0, OpaqueCopyHandle* A_1) {
        }
    }
}

namespace msclr.interop {
    internal class context_node_base {
        public context_node_base() {
        }

        /// <summary>
        /// Marks nodes of this kind as needing a marshal_context to own their cleanup.
        /// </summary>
        public static bool _Needs_Context = true;
    }

    internal class marshal_context : System.IDisposable {
        internal readonly System.Collections.Generic.LinkedList<object> _clean_up_list = new System.Collections.Generic.LinkedList<object>();

        /// <summary>
        /// Only an explicit Dispose releases the listed objects; the finalizer path does nothing
        /// because managed references may already be gone.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0) {
            if (A_0)
                this.ReleaseAll();
        }

        private void ReleaseAll() {
            System.IDisposable h;
            System.Collections.Generic.LinkedList<object>.Enumerator n = this._clean_up_list.GetEnumerator();
            if (n.MoveNext()) {
                do {
                    // Entries that are not IDisposable are skipped rather than failing the whole
                    // release.
                    h = n.Current as System.IDisposable;
                    if (h != null)
                        h.Dispose();
                } while (n.MoveNext());
            }
        }

        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        public class ContextScope {
            public ContextScope() {
            }
        }
    }

    internal class NativeBufferHandle : msclr.interop.context_node_base, System.IDisposable {
        private unsafe sbyte* _ptr;

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0) {
            // Both the explicit and finalizer paths free the native pointer, so the buffer is
            // released even if Dispose is never called.
            if (A_0)
                this.Release();
            else {
                this.ReleaseUnmanaged();
            }
        }

        private unsafe void Release() {
            Module1.fvr(this._ptr);
            this._ptr = null;
        }

        private unsafe void ReleaseUnmanaged() {
            Module1.fvr(this._ptr);
            this._ptr = null;
        }

        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    internal class MarshaledString : msclr.interop.context_node_base, System.IDisposable {
        private nint _ip;

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0) {
            if (A_0)
                this.FreeBuffer();
            else {
                this.FreeBuffer();
            }
        }

        private void FreeBuffer() {
            // A zero handle is skipped and a freed one is cleared, so disposing twice is harmless.
            if (this._ip != System.IntPtr.Zero)
                System.Runtime.InteropServices.Marshal.FreeHGlobal(this._ip);
            this._ip = System.IntPtr.Zero;
        }

        public unsafe MarshaledString(char** _to_object, string _from_object) {
            // The string is copied to unmanaged UTF-16 memory owned by this object; the caller's
            // pointer stays valid only until Dispose.
            nint h = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(_from_object);
            this._ip = h;
            *_to_object = (char*)this._ip;
        }

        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
namespace LorveVio {
    public class DeviceMgrFileInfo {
        public string SourceName;
        public string DestinationName;
        public System.DateTime CreationTime;
        public uint SizeBytes;
        public int Index;
    }

    public partial class DeviceMgrManaged : System.IDisposable {
        /// <summary>
        /// Invoked without a null check, so this callback must be set before
        /// UpdateFirmwareCanceledCallback is called.
        /// </summary>
        public FirmwareUpdateCanceledCallback m_FirmwareUpdateCanceledCallback;
        public ProgressCallback m_FirmwareUpdateProgressCallback;
        public CopyProgressCallback m_CopyProgressCallback;
        public ProgressCallbackBytes m_ProgressCallbackBytes;
        protected unsafe CDeviceManager* m_pDeviceMgr;
        protected unsafe CDevice* m_pDevice;
        protected unsafe void* m_hMutex;
        protected object m_Lock;
        /// <summary>
        /// Planned and transferred totals are unsigned 64-bit so files beyond 4 GB can be counted;
        /// SizeBytes per file is only 32-bit.
        /// </summary>
        protected ulong m_llTotalBytesToTransfer;
        protected ulong m_llTotalBytesTransferred;
        protected string m_currentFileName;
        protected string m_ParentId;
        protected int m_iTotalFilesToTransfer;
        protected int m_iTotalFilesToDelete;
        protected int m_iCurrentFileNum;
        protected bool m_bCopyCanceled;
        protected bool m_bDeleteCanceled;
        protected bool m_bFirmwareUpdateCanceled;
        protected bool m_hasEnumeratedDevice;

        public void UpdateFirmwareCanceledCallback() {
            this.m_FirmwareUpdateCanceledCallback();
        }

        public unsafe int GetObjectNames(System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo> fileInfoDictionary, System.Collections.Generic.List<string> __unnamed001) {
            string h;
            System.Collections.Generic.List<string> n = new System.Collections.Generic.List<string>();
            // With no open device the method returns the code 12005 before touching the
            // dictionary.
            if (this.m_pDevice == null) {
                return 12005;
            }

            System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo>.KeyCollection.Enumerator p = fileInfoDictionary.Keys.GetEnumerator();
            if (p.MoveNext()) {
                do {
                    h = p.Current;
                    // Only keys ending in .mp4, .jpg or .jpeg pass, compared without regard to
                    // case, so "CLIP.MP4" counts and "CLIP.MOV" does not.
                    if (h.EndsWith(".mp4", System.StringComparison.OrdinalIgnoreCase) || h.EndsWith(".jpg", System.StringComparison.OrdinalIgnoreCase) || h.EndsWith(".jpeg", System.StringComparison.OrdinalIgnoreCase)) {
                        n.Add(h);
                    }
                } while (p.MoveNext());
            }

            // The filtered names go to the caller's list; the result is always 0 once a device is
            // present.
            __unnamed001.AddRange(n);
            return 0;
        }

        public int GetNumberOfMediaFiles(System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo> fileInfoDictionary, ref uint uiNFiles) {
            string h;
            System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo>.KeyCollection.Enumerator n = fileInfoDictionary.Keys.GetEnumerator();
            if (n.MoveNext()) {
                do {
                    h = n.Current;
                    // Keys are file names checked by extension ignoring case; the loop reaches the
                    // end for an empty dictionary without entering.
                    if (!h.EndsWith(".mp4", System.StringComparison.OrdinalIgnoreCase) && !h.EndsWith(".jpg", System.StringComparison.OrdinalIgnoreCase) && !h.EndsWith(".jpeg", System.StringComparison.OrdinalIgnoreCase)) {
                        continue;
                    }
                    uiNFiles = uiNFiles + 1;
                } while (n.MoveNext());
            }

            return 0;
        }

        public int GetNumberOfVideos(System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo> fileInfoDictionary, ref uint uiNFiles) {
            System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo>.KeyCollection.Enumerator h = fileInfoDictionary.Keys.GetEnumerator();
            if (h.MoveNext()) {
                do {
                    if (h.Current.EndsWith(".mp4", System.StringComparison.OrdinalIgnoreCase))
                        uiNFiles = uiNFiles + 1;
                } while (h.MoveNext());
            }

            return 0;
        }

        public int GetNumberOfStillImages(System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo> fileInfoDictionary, ref uint uiNFiles) {
            string h;
            System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo>.KeyCollection.Enumerator n = fileInfoDictionary.Keys.GetEnumerator();
            if (n.MoveNext()) {
                do {
                    h = n.Current;
                    // Still images are recognised by the .jpg and .jpeg extensions only.
                    if (!h.EndsWith(".jpg", System.StringComparison.OrdinalIgnoreCase) && !h.EndsWith(".jpeg", System.StringComparison.OrdinalIgnoreCase)) {
                        continue;
                    }
                    uiNFiles = uiNFiles + 1;
                } while (n.MoveNext());
            }

            return 0;
        }

        public int GetTotalMediaSizeInGigabytes(System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo> fileInfoDictionary, ref float fSize) {
            string h;
            System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo>.ValueCollection.Enumerator n = fileInfoDictionary.Values.GetEnumerator();
            if (n.MoveNext()) {
                do {
                    h = n.Current.SourceName;
                    // Here the extension test runs on each value's SourceName rather than on the
                    // dictionary key.
                    if (!h.EndsWith(".mp4", System.StringComparison.OrdinalIgnoreCase) && !h.EndsWith(".jpg", System.StringComparison.OrdinalIgnoreCase) && !h.EndsWith(".jpeg", System.StringComparison.OrdinalIgnoreCase)) {
                        continue;
                    }
                    fSize = fSize + n.Current.SizeBytes / 1073741824f;
                } while (n.MoveNext());
            }

            return 0;
        }

        public void CopyAllFilesToDesktopCancel() {
            this.SetCopySingleFileCancel(true);
        }

        public void CopySingleFileCancel() {
            this.SetCopySingleFileCancel(true);
        }

        public void GetBytesTransferredImport(int A_0) {
            ProgressCallbackBytes h;
            CopyProgressCallback n;
            // The running total only grows across calls, so callers must reset
            // m_llTotalBytesTransferred and set m_llTotalBytesToTransfer before a transfer starts;
            // A_0 is cast to ulong, so a negative count wraps to a huge value.
            ulong p = this.m_llTotalBytesTransferred + (ulong)A_0;
            this.m_llTotalBytesTransferred = p;
            // The delegate is copied to a local before the null check so a concurrent unsubscribe
            // between the check and the call cannot cause a null invocation.
            n = this.m_CopyProgressCallback;
            if (n != null) {
                // Percent is computed in double: with 50 of 200 bytes done this passes 25. If
                // m_llTotalBytesToTransfer is zero the division yields infinity or NaN, and the
                // int cast of that is undefined in value.
                n((int)(p * 100d / this.m_llTotalBytesToTransfer), this.m_iCurrentFileNum, this.m_iTotalFilesToTransfer);
            }

            // The bytes callback receives the raw running total and the planned total, so it stays
            // meaningful even when the percent value cannot be formed.
            h = this.m_ProgressCallbackBytes;
            if (h != null) {
                h(this.m_currentFileName, this.m_llTotalBytesTransferred, this.m_llTotalBytesToTransfer);
            }
        }

        public void GetBytesTransferredFirmwareUpdate(int A_0) {
            ProgressCallback h;
            // Shares m_llTotalBytesTransferred with the copy progress path, so an import and a
            // firmware update must not run at the same time or both totals mix.
            ulong n = this.m_llTotalBytesTransferred + (ulong)A_0;
            this.m_llTotalBytesTransferred = n;
            h = this.m_FirmwareUpdateProgressCallback;
            if (h != null) {
                // Same percent formula as the copy path: 3 MB of 12 MB reports 25, and a zero
                // planned total gives a non-finite double before the int cast.
                h((int)(n * 100d / this.m_llTotalBytesToTransfer));
            }
        }

        public int GetUniqueFileName(System.IO.FileInfo target, ref string sName) {
            object[] h;
            int n;
            // The base name is the part before the first dot, so "a.b.mp4" yields "a" while
            // Extension still gives ".mp4".
            char[] p = new char[1]{'.'};
            string s = target.Name.Split(p)[0];
            n = 1;
            string t;
            // Numbering starts at 1 and rises until no file exists, e.g. "clip (1).mp4", then
            // "clip (2).mp4"; the check and any later create are not atomic.
            do {
                h = new object[4]{target.DirectoryName, s, n, target.Extension};
                t = System.String.Format("{0}\\{1} ({2}){3}", h);
                n = n + 1;
            } while (System.IO.File.Exists(t));

            sName = t;
            return 0;
        }

        public unsafe void SetCopySingleFileCancel([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bCancel) {
            CDevice* h;
            // The monitor object is created fresh on every call, so no other thread can ever hold
            // it and the lock gives no exclusion between callers.
            object n = new object();
            System.Threading.Monitor.Enter(n);
            try {
                this.m_bCopyCanceled = bCancel;
            } finally {
                System.Threading.Monitor.Exit(n);
            }

            // The managed flag is set first and the native device is told only when one is open;
            // with no device the flag alone records the request.
            h = this.m_pDevice;
            if (h != null) {
                Module1.eom(h, bCancel);
            }
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        protected bool EnumerateDevice() {
            // Enumeration runs once and is cached; a failed attempt leaves the flag false so the
            // next call tries again.
            if (!this.m_hasEnumeratedDevice) {
                // A zero result from EnumerateDeviceContent means success; any other value is
                // treated as failure.
                if (0 == this.EnumerateDeviceContent()) {
                    this.m_hasEnumeratedDevice = true;
                    return true;
                } else
                    return false;
            } else
                return true;
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        protected bool RefreshDeviceEnumeration() {
            // Clearing the flag first forces EnumerateDevice to walk the device content again
            // instead of returning the cached result.
            this.m_hasEnumeratedDevice = false;
            return this.EnumerateDevice();
        }

        /// <summary>
        /// Native teardown happens only on explicit disposal; there is no finalizer path for the
        /// native pointers.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0) {
            if (A_0)
                this.gka();
        }

        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
namespace msclr.interop {
    internal class ContextNodeLite : msclr.interop.context_node_base {
        public ContextNodeLite() {
        }

        /// <summary>
        /// Hides the base flag with false so this node kind converts without a context.
        /// </summary>
        public static bool _Needs_Context = false;
    }
}
namespace b {
    internal class ModuleUninitializer : System.Collections.Stack {
        private static object @lock;
        internal static b.ModuleUninitializer _ModuleUninitializer;

        [System.Security.SecuritySafeCritical]
        internal void AddHandler(System.EventHandler handler) {
            bool h = default(bool);
            // Constrained regions make the lock release in finally run even under thread aborts or
            // low memory.
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                // The ref overload sets h only once the lock is taken, so finally exits only a
                // lock actually held.
                System.Threading.Monitor.Enter(b.ModuleUninitializer.@lock, ref h);
                // Preparing the delegate now compiles it ahead of time, so running it during
                // unload does not need the JIT.
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            } finally {
                if (h)
                    System.Threading.Monitor.Exit(b.ModuleUninitializer.@lock);
            }
        }

        [System.Security.SecurityCritical]
        static ModuleUninitializer() {
            // The lock is created before the instance because the constructor and later AddHandler
            // calls depend on it.
            b.ModuleUninitializer.@lock = new object();
            b.ModuleUninitializer._ModuleUninitializer = new b.ModuleUninitializer();
        }

        [System.Security.SecuritySafeCritical]
        private ModuleUninitializer() {
            System.EventHandler h = new System.EventHandler(this.SingletonDomainUnload);
            // Hooking both DomainUnload and ProcessExit runs cleanup whether the domain unloads or
            // the process ends.
            System.AppDomain.CurrentDomain.DomainUnload += h;
            System.AppDomain.CurrentDomain.ProcessExit += h;
        }

        [System.Runtime.ConstrainedExecution.PrePrepareMethod, System.Security.SecurityCritical]
        private void SingletonDomainUnload(object source, System.EventArgs arguments) {
            System.Collections.IEnumerator h;
            System.IDisposable n;
            bool p = default(bool);
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                System.Threading.Monitor.Enter(b.ModuleUninitializer.@lock, ref p);
                h = this.GetEnumerator();
                try {
                    // Each entry is cast to EventHandler, so only handlers added through
                    // AddHandler may be on the stack.
                    while (h.MoveNext())
                        ((System.EventHandler)h.Current)(source, arguments);
                } finally {
                    // The enumerator is disposed if it supports it, even when a handler throws.
                    n = h as System.IDisposable;
                    if (n != null)
                        n.Dispose();
                }
            } finally {
                if (p)
                    System.Threading.Monitor.Exit(b.ModuleUninitializer.@lock);
            }
        }
    }

    [System.Serializable]
    internal class OpenMPWithMultipleAppdomainsException : System.Exception {
        protected OpenMPWithMultipleAppdomainsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
        }

        public OpenMPWithMultipleAppdomainsException() {
        }
    }
}

/// <summary>
/// Size fixes the native length at 118 bytes; the field stands for the whole block and must not be
/// read as its content.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 118), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob118 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 130), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob130 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 134), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob134 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 31), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob31 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 35), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob35 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob36 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 37), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob37 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 38), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob38 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 39), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob39 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob40 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 41), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob41 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 42), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob42 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 43), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob43 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 46), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob46 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 47), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob47 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 49), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob49 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 50), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob50 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 51), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob51 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 52), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob52 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 58), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob58 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 62), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob62 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob64 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 66), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob66 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 67), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob67 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 68), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob68 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 69), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob69 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 70), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob70 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 88), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob88 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 91), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob91 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 93), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob93 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 20), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob20 {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 44), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob44 {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 12), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob12 {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 20), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob20Alt {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 28), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob28 {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob36Alt {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 44), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob44Alt {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 76), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob76 {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 12), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob12Alt {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 84), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob84 {
    private int _opaque;
}

/// <summary>
/// Only the 16-byte size of the native type is known here; its members are reached through native
/// code.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16), System.Runtime.CompilerServices.NativeCppClass]
internal struct CPortableDeviceEventsCallback {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64), System.Runtime.CompilerServices.NativeCppClass]
internal struct EHExceptionRecord {
    private long _opaque;

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32), System.Runtime.CompilerServices.NativeCppClass, System.CLSCompliant(false)]
    public struct EHParameters {
        private long _opaque;
    }
}

/// <summary>
/// Handle types are kept as 4-byte opaque values and are only passed by pointer.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4), System.Runtime.CompilerServices.NativeCppClass]
internal struct HDC__ {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4), System.Runtime.CompilerServices.NativeCppClass]
internal struct HINSTANCE__ {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4), System.Runtime.CompilerServices.NativeCppClass]
internal struct HKEY__ {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4), System.Runtime.CompilerServices.NativeCppClass]
internal struct HRSRC__ {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4), System.Runtime.CompilerServices.NativeCppClass]
internal struct HWND__ {
    private int _opaque;
}

/// <summary>
/// COM interface types are 8 bytes, the size of one pointer on 64-bit builds, and are used only
/// through pointers.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8), System.Runtime.CompilerServices.NativeCppClass]
internal struct ICLRRuntimeHost {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8), System.Runtime.CompilerServices.NativeCppClass]
internal struct ICatRegister {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8), System.Runtime.CompilerServices.NativeCppClass]
internal struct IConnectionPoint {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8), System.Runtime.CompilerServices.NativeCppClass]
internal struct IConnectionPointContainer {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8), System.Runtime.CompilerServices.NativeCppClass]
internal struct ICorRuntimeHost {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8), System.Runtime.CompilerServices.NativeCppClass]
internal struct IDispatch {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8), System.Runtime.CompilerServices.NativeCppClass]
internal struct IEnumPortableDeviceObjectIDs {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8), System.Runtime.CompilerServices.NativeCppClass]
internal struct IGlobalInterfaceTable {
    private long _opaque;
}
