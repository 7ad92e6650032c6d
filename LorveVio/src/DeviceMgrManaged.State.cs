namespace LorveVio {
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

        public unsafe int GetObjectNames(System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo> fileInfoDictionary, System.Collections.Generic.List<string> objectNames) {
            System.Collections.Generic.List<string> mediaNames = new System.Collections.Generic.List<string>();
            // With no open device the method returns the code 12005 before touching the
            // dictionary.
            if (this.m_pDevice == null) {
                return (int)E_MtpErrorCodes.MTP_NO_DEVICE_OPENED;
            }

            foreach (string name in fileInfoDictionary.Keys) {
                // Only keys ending in .mp4, .jpg or .jpeg pass, compared without regard to
                // case, so "CLIP.MP4" counts and "CLIP.MOV" does not.
                if (name.EndsWith(".mp4", System.StringComparison.OrdinalIgnoreCase) || name.EndsWith(".jpg", System.StringComparison.OrdinalIgnoreCase) || name.EndsWith(".jpeg", System.StringComparison.OrdinalIgnoreCase)) {
                    mediaNames.Add(name);
                }
            }

            // The filtered names go to the caller's list; the result is always 0 once a device is
            // present.
            objectNames.AddRange(mediaNames);
            return 0;
        }

        public int GetNumberOfMediaFiles(System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo> fileInfoDictionary, ref uint uiNFiles) {
            foreach (string name in fileInfoDictionary.Keys) {
                // Keys are file names checked by extension ignoring case; the loop reaches the
                // end for an empty dictionary without entering.
                if (!name.EndsWith(".mp4", System.StringComparison.OrdinalIgnoreCase) && !name.EndsWith(".jpg", System.StringComparison.OrdinalIgnoreCase) && !name.EndsWith(".jpeg", System.StringComparison.OrdinalIgnoreCase)) {
                    continue;
                }
                uiNFiles = uiNFiles + 1;
            }

            return 0;
        }

        public int GetNumberOfVideos(System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo> fileInfoDictionary, ref uint uiNFiles) {
            foreach (string name in fileInfoDictionary.Keys) {
                if (name.EndsWith(".mp4", System.StringComparison.OrdinalIgnoreCase))
                    uiNFiles = uiNFiles + 1;
            }

            return 0;
        }

        public int GetNumberOfStillImages(System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo> fileInfoDictionary, ref uint uiNFiles) {
            foreach (string name in fileInfoDictionary.Keys) {
                // Still images are recognised by the .jpg and .jpeg extensions only.
                if (!name.EndsWith(".jpg", System.StringComparison.OrdinalIgnoreCase) && !name.EndsWith(".jpeg", System.StringComparison.OrdinalIgnoreCase)) {
                    continue;
                }
                uiNFiles = uiNFiles + 1;
            }

            return 0;
        }

        public int GetTotalMediaSizeInGigabytes(System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo> fileInfoDictionary, ref float fSize) {
            foreach (LorveVio.DeviceMgrFileInfo info in fileInfoDictionary.Values) {
                string sourceName = info.SourceName;
                // Here the extension test runs on each value's SourceName rather than on the
                // dictionary key.
                if (!sourceName.EndsWith(".mp4", System.StringComparison.OrdinalIgnoreCase) && !sourceName.EndsWith(".jpg", System.StringComparison.OrdinalIgnoreCase) && !sourceName.EndsWith(".jpeg", System.StringComparison.OrdinalIgnoreCase)) {
                    continue;
                }
                fSize = fSize + info.SizeBytes / 1073741824f;
            }

            return 0;
        }

        public void CopyAllFilesToDesktopCancel() {
            this.SetCopySingleFileCancel(true);
        }

        public void CopySingleFileCancel() {
            this.SetCopySingleFileCancel(true);
        }

        public void GetBytesTransferredImport(int bytes) {
            ProgressCallbackBytes bytesProgress;
            CopyProgressCallback copyProgress;
            // The running total only grows across calls, so callers must reset
            // m_llTotalBytesTransferred and set m_llTotalBytesToTransfer before a transfer starts;
            // bytes is cast to ulong, so a negative count wraps to a huge value.
            ulong transferred = this.m_llTotalBytesTransferred + (ulong)bytes;
            this.m_llTotalBytesTransferred = transferred;
            // The delegate is copied to a local before the null check so a concurrent unsubscribe
            // between the check and the call cannot cause a null invocation.
            copyProgress = this.m_CopyProgressCallback;
            if (copyProgress != null) {
                // Percent is computed in double: with 50 of 200 bytes done this passes 25. If
                // m_llTotalBytesToTransfer is zero the division yields infinity or NaN, and the
                // int cast of that is undefined in value.
                copyProgress((int)(transferred * 100d / this.m_llTotalBytesToTransfer), this.m_iCurrentFileNum, this.m_iTotalFilesToTransfer);
            }

            // The bytes callback receives the raw running total and the planned total, so it stays
            // meaningful even when the percent value cannot be formed.
            bytesProgress = this.m_ProgressCallbackBytes;
            if (bytesProgress != null) {
                bytesProgress(this.m_currentFileName, this.m_llTotalBytesTransferred, this.m_llTotalBytesToTransfer);
            }
        }

        public void GetBytesTransferredFirmwareUpdate(int bytes) {
            ProgressCallback progress;
            // Shares m_llTotalBytesTransferred with the copy progress path, so an import and a
            // firmware update must not run at the same time or both totals mix.
            ulong transferred = this.m_llTotalBytesTransferred + (ulong)bytes;
            this.m_llTotalBytesTransferred = transferred;
            progress = this.m_FirmwareUpdateProgressCallback;
            if (progress != null) {
                // Same percent formula as the copy path: 3 MB of 12 MB reports 25, and a zero
                // planned total gives a non-finite double before the int cast.
                progress((int)(transferred * 100d / this.m_llTotalBytesToTransfer));
            }
        }

        public int GetUniqueFileName(System.IO.FileInfo target, ref string sName) {
            // The base name is the part before the first dot, so "a.b.mp4" yields "a" while
            // Extension still gives ".mp4".
            string baseName = target.Name.Split('.')[0];
            int number = 1;
            string candidate;
            // Numbering starts at 1 and rises until no file exists, e.g. "clip (1).mp4", then
            // "clip (2).mp4"; the check and any later create are not atomic.
            do {
                candidate = System.String.Format("{0}\\{1} ({2}){3}", target.DirectoryName, baseName, number, target.Extension);
                number = number + 1;
            } while (System.IO.File.Exists(candidate));

            sName = candidate;
            return 0;
        }

        public unsafe void SetCopySingleFileCancel([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bCancel) {
            CDevice* device;
            // The monitor object is created fresh on every call, so no other thread can ever hold
            // it and the lock gives no exclusion between callers.
            object cancelLock = new object();
            System.Threading.Monitor.Enter(cancelLock);
            try {
                this.m_bCopyCanceled = bCancel;
            } finally {
                System.Threading.Monitor.Exit(cancelLock);
            }

            // The managed flag is set first and the native device is told only when one is open;
            // with no device the flag alone records the request.
            device = this.m_pDevice;
            if (device != null) {
                Module1.SetCopyCancel(device, bCancel);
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
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing)
                this.ReleaseNative();
        }

        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
