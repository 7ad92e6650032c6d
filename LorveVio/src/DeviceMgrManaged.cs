namespace LorveVio {
    public delegate void CopyProgressCallback(int percentDone, int currentFile, int totalFiles);
    public delegate void ProgressCallback(int percentDone);
    public delegate void ProgressCallbackBytes(string fileName, ulong bytesTransferred, ulong bytesTotal);
    public delegate void FirmwareUpdateCanceledCallback();

    /// <summary>
    /// Results of the device manager; 0 is success. The codes share the 12000 offset of the device
    /// codes, so 12003 and 12036 are the copy-interrupted and stopped-responding codes callers test.
    /// </summary>
    public enum E_MtpErrorCodes {
        MTP_OK = 0,
        MTP_DEVICE_NOT_FOUND = 12001,
        MTP_NO_MEMORY_CARD = 12002,
        MTP_COPY_INTERRUPTED = 12003,
        MTP_CANCELED = 12004,
        MTP_NO_DEVICE_OPENED = 12005,
        MTP_OBJECT_NOT_FOUND = 12006,
        MTP_OPERATION_FAILED = 12007,
        MTP_STOPPED_RESPONDING = 12036,
    }

    /// <summary>
    /// The managed side of the MTP device manager: opens a camera, lists, copies and deletes its
    /// objects with progress, and passes firmware, card lock, analytics and clock commands to it.
    /// </summary>
    public partial class DeviceMgrManaged {
        private const int ChunkSize = 64 * 1024;
        /// <summary>The storage's media folder: what delete-all empties, as the mass-storage side does.</summary>
        private const string MediaFolder = "DCIM";
        protected bool m_bFilesInfoCanceled;
        /// <summary>Object ids of the files found by the last walk of the device content.</summary>
        protected System.Collections.Generic.List<string> m_FileObjects = new System.Collections.Generic.List<string>();
        protected int m_iTotalObjects;

        public unsafe DeviceMgrManaged() {
            this.m_Lock = new object();
            this.m_pDeviceMgr = CDeviceManager.Create();
        }

        protected unsafe void ReleaseNative() {
            this.CloseDevice();
            if (this.m_pDeviceMgr != null) {
                CDeviceManager.Release(this.m_pDeviceMgr);
                this.m_pDeviceMgr = null;
            }
        }

        private unsafe void CloseDevice() {
            if (this.m_pDevice != null) {
                CDeviceManager.CloseDevice(this.m_pDeviceMgr, this.m_pDevice);
                this.m_pDevice = null;
            }
            this.m_hasEnumeratedDevice = false;
        }

        public unsafe int GetDeviceByHardwareId(string id) {
            lock (this.m_Lock) {
                this.CloseDevice();
                this.m_pDevice = CDeviceManager.OpenDevice(this.m_pDeviceMgr, id);
                return this.m_pDevice == null ? (int)E_MtpErrorCodes.MTP_DEVICE_NOT_FOUND : 0;
            }
        }

        private unsafe int ReadProperty(string value, ref string result) {
            if (this.m_pDevice == null)
                return (int)E_MtpErrorCodes.MTP_NO_DEVICE_OPENED;
            if (value == null)
                return (int)E_MtpErrorCodes.MTP_OPERATION_FAILED;
            result = value;
            return 0;
        }

        public unsafe int GetCameraName(ref string name) {
            return this.ReadProperty(this.m_pDevice == null ? null : CDevice.Property(this.m_pDevice, "Name"), ref name);
        }

        public unsafe int GetSerialNumber(ref string serialNumber) {
            return this.ReadProperty(this.m_pDevice == null ? null : CDevice.SerialNumber(this.m_pDevice), ref serialNumber);
        }

        public unsafe int GetFirmwareVersion(ref string firmwareVersion) {
            return this.ReadProperty(this.m_pDevice == null ? null : CDevice.Property(this.m_pDevice, "FirmwareVersion"), ref firmwareVersion);
        }

        public unsafe void MemCardDetected(ref bool detected) {
            detected = this.m_pDevice != null && CDevice.StoragePresent(this.m_pDevice);
        }

        /// <summary>Folders and files on the storage, counted by a fresh walk.</summary>
        public void GetTotalNumberOfObjects(ref uint count) {
            this.m_bFilesInfoCanceled = false;
            if (this.RefreshDeviceEnumeration())
                count = (uint)this.m_iTotalObjects;
        }

        public unsafe void GetFreeSpaceinBytes(ref long freeBytes) {
            long capacity;
            if (this.m_pDevice != null)
                CDevice.StorageSpace(this.m_pDevice, out capacity, out freeBytes);
        }

        public unsafe void GetCapacityBytes(ref long capacityBytes) {
            long free;
            if (this.m_pDevice != null)
                CDevice.StorageSpace(this.m_pDevice, out capacityBytes, out free);
        }

        public unsafe void GetStorageType(ref int type) {
            if (this.m_pDevice != null)
                type = CDevice.StorageType(this.m_pDevice);
        }

        public void SetFilesInfoCancel([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bCancel) {
            this.m_bFilesInfoCanceled = bCancel;
        }

        /// <summary>
        /// Walks the storage from its root, keeping the file objects in the order met; stops when the
        /// files-info cancel is set.
        /// </summary>
        protected unsafe int EnumerateDeviceContent() {
            if (this.m_pDevice == null)
                return (int)E_MtpErrorCodes.MTP_NO_DEVICE_OPENED;
            if (!CDevice.StoragePresent(this.m_pDevice))
                return (int)E_MtpErrorCodes.MTP_NO_MEMORY_CARD;
            this.m_FileObjects.Clear();
            this.m_iTotalObjects = 0;
            System.Collections.Generic.Stack<string> folders = new System.Collections.Generic.Stack<string>();
            folders.Push("");
            while (folders.Count > 0) {
                string[] children = CDevice.Children(this.m_pDevice, folders.Pop());
                if (children == null)
                    return (int)E_MtpErrorCodes.MTP_STOPPED_RESPONDING;
                for (int i = children.Length - 1; i >= 0; i--) {
                    if (this.m_bFilesInfoCanceled)
                        return (int)E_MtpErrorCodes.MTP_CANCELED;
                    this.m_iTotalObjects++;
                    if (CDevice.IsFolder(this.m_pDevice, children[i]))
                        folders.Push(children[i]);
                    else
                        this.m_FileObjects.Add(children[i]);
                }
            }
            this.m_FileObjects.Sort(System.StringComparer.Ordinal);
            return 0;
        }

        /// <summary>
        /// Fills the dictionary with the camera's files keyed by file name (the first of equal names
        /// wins); clears the files-info cancel first.
        /// </summary>
        public unsafe int GetFilesInfo(System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo> fileInfoDictionary) {
            lock (this.m_Lock) {
                this.m_bFilesInfoCanceled = false;
                if (this.m_pDevice == null)
                    return (int)E_MtpErrorCodes.MTP_NO_DEVICE_OPENED;
                int result = this.EnumerateDeviceContent();
                this.m_hasEnumeratedDevice = result == 0;
                if (result != 0)
                    return result;
                foreach (string id in this.m_FileObjects) {
                    if (this.m_bFilesInfoCanceled)
                        return (int)E_MtpErrorCodes.MTP_CANCELED;
                    long size;
                    System.DateTime created;
                    string name = System.IO.Path.GetFileName(id);
                    if (fileInfoDictionary.ContainsKey(name) || !CDevice.ObjectInfo(this.m_pDevice, id, out size, out created))
                        continue;
                    LorveVio.DeviceMgrFileInfo info = new LorveVio.DeviceMgrFileInfo();
                    info.SourceName = id;
                    info.CreationTime = created;
                    info.SizeBytes = (uint)size;
                    info.Index = fileInfoDictionary.Count;
                    fileInfoDictionary[name] = info;
                }
                return 0;
            }
        }

        /// <summary>Copies one object to target in chunks, reporting each chunk; 0, or the code that stopped it.</summary>
        private unsafe int CopyObject(LorveVio.DeviceMgrFileInfo info, string target) {
            byte[] buffer = new byte[ChunkSize];
            long offset = 0;
            this.m_currentFileName = target;
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
            using (System.IO.FileStream output = new System.IO.FileStream(target, System.IO.FileMode.Create, System.IO.FileAccess.Write)) {
                while (true) {
                    if (this.m_bCopyCanceled || CDevice.CopyCanceled(this.m_pDevice))
                        break;
                    int n = CDevice.ReadObject(this.m_pDevice, info.SourceName, offset, buffer);
                    if (n < 0) {
                        offset = -1;
                        break;
                    }
                    if (n == 0)
                        return 0;
                    output.Write(buffer, 0, n);
                    offset += n;
                    this.GetBytesTransferredImport(n);
                }
            }
            System.IO.File.Delete(target);
            return offset < 0 ? (int)E_MtpErrorCodes.MTP_STOPPED_RESPONDING : (int)E_MtpErrorCodes.MTP_COPY_INTERRUPTED;
        }

        /// <summary>A target that exists already gets a numbered name beside it.</summary>
        private string FreeTarget(string target) {
            if (System.IO.File.Exists(target))
                this.GetUniqueFileName(new System.IO.FileInfo(target), ref target);
            return target;
        }

        private unsafe int StartCopy(System.Collections.Generic.ICollection<LorveVio.DeviceMgrFileInfo> files, CopyProgressCallback progress, ProgressCallbackBytes progressBytes) {
            if (this.m_pDevice == null)
                return (int)E_MtpErrorCodes.MTP_NO_DEVICE_OPENED;
            this.SetCopySingleFileCancel(false);
            this.m_CopyProgressCallback = progress;
            this.m_ProgressCallbackBytes = progressBytes;
            this.m_llTotalBytesTransferred = 0;
            this.m_llTotalBytesToTransfer = 0;
            foreach (LorveVio.DeviceMgrFileInfo info in files)
                this.m_llTotalBytesToTransfer += info.SizeBytes;
            this.m_iTotalFilesToTransfer = files.Count;
            this.m_iCurrentFileNum = 0;
            return 0;
        }

        /// <summary>
        /// Copies every planned file (one given a DestinationName) to its destination (a free name if
        /// that exists), adding each finished target to imported; progress counts the planned files only.
        /// </summary>
        public int CopyAllFilesToDesktop(System.Collections.Generic.List<string> imported, CopyProgressCallback progress, System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo> fileInfoDictionary) {
            lock (this.m_Lock) {
                System.Collections.Generic.List<LorveVio.DeviceMgrFileInfo> files = new System.Collections.Generic.List<LorveVio.DeviceMgrFileInfo>(fileInfoDictionary.Values);
                files.RemoveAll(info => info.DestinationName == null);
                files.Sort((a, b) => a.Index.CompareTo(b.Index));
                int result = this.StartCopy(files, progress, this.m_ProgressCallbackBytes);
                foreach (LorveVio.DeviceMgrFileInfo info in files) {
                    if (result != 0)
                        break;
                    this.m_iCurrentFileNum++;
                    string target = this.FreeTarget(info.DestinationName);
                    result = this.CopyObject(info, target);
                    if (result == 0)
                        imported.Add(target);
                }
                return result;
            }
        }

        public int CopySingleFile(string sourceFile, string targetFile, CopyProgressCallback progress, ProgressCallbackBytes progressBytes, System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo> fileInfoDictionary) {
            lock (this.m_Lock) {
                LorveVio.DeviceMgrFileInfo info;
                if (!fileInfoDictionary.TryGetValue(sourceFile, out info))
                    return (int)E_MtpErrorCodes.MTP_OBJECT_NOT_FOUND;
                int result = this.StartCopy(new LorveVio.DeviceMgrFileInfo[] { info }, progress, progressBytes);
                if (result != 0)
                    return result;
                this.m_iCurrentFileNum = 1;
                return this.CopyObject(info, this.FreeTarget(targetFile));
            }
        }

        private unsafe int DeleteFiles(System.Collections.Generic.ICollection<LorveVio.DeviceMgrFileInfo> files, CopyProgressCallback progress) {
            if (this.m_pDevice == null)
                return (int)E_MtpErrorCodes.MTP_NO_DEVICE_OPENED;
            this.m_iTotalFilesToDelete = files.Count;
            int done = 0;
            foreach (LorveVio.DeviceMgrFileInfo info in files) {
                if (this.m_bDeleteCanceled)
                    break;
                if (!CDevice.DeleteObject(this.m_pDevice, info.SourceName))
                    return (int)E_MtpErrorCodes.MTP_OBJECT_NOT_FOUND;
                done++;
                if (progress != null)
                    progress(done * 100 / this.m_iTotalFilesToDelete, done, this.m_iTotalFilesToDelete);
            }
            return 0;
        }

        /// <summary>Deletes the listed files under the media folder one by one; a cancel stops before the next file and still returns 0.</summary>
        public int DeleteAllFiles(CopyProgressCallback progress, System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo> fileInfoDictionary) {
            lock (this.m_Lock) {
                this.m_bDeleteCanceled = false;
                System.Collections.Generic.List<LorveVio.DeviceMgrFileInfo> files = new System.Collections.Generic.List<LorveVio.DeviceMgrFileInfo>(fileInfoDictionary.Values);
                files.RemoveAll(info => !info.SourceName.StartsWith(MediaFolder + System.IO.Path.DirectorySeparatorChar, System.StringComparison.OrdinalIgnoreCase));
                files.Sort((a, b) => a.Index.CompareTo(b.Index));
                return this.DeleteFiles(files, progress);
            }
        }

        public int DeleteSingleFile(string sourceFile, CopyProgressCallback progress, System.Collections.Generic.Dictionary<string, LorveVio.DeviceMgrFileInfo> fileInfoDictionary) {
            lock (this.m_Lock) {
                this.m_bDeleteCanceled = false;
                LorveVio.DeviceMgrFileInfo info;
                if (!fileInfoDictionary.TryGetValue(sourceFile, out info))
                    return (int)E_MtpErrorCodes.MTP_OBJECT_NOT_FOUND;
                return this.DeleteFiles(new LorveVio.DeviceMgrFileInfo[] { info }, progress);
            }
        }

        public void DeleteAllFilesCancel() {
            this.m_bDeleteCanceled = true;
        }

        public void UpdateFirmwareCancel([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bCancel) {
            this.m_bFirmwareUpdateCanceled = bCancel;
        }

        /// <summary>
        /// Sends the package into the camera's update folder in chunks with progress, then reboots the
        /// camera. A cancel drops the partial object, calls the canceled callback and returns 0.
        /// </summary>
        public int UpdateFirmware(string packagePath, ProgressCallback progress, FirmwareUpdateCanceledCallback canceled) {
            lock (this.m_Lock) {
                this.m_FirmwareUpdateProgressCallback = progress;
                this.m_FirmwareUpdateCanceledCallback = canceled;
                this.m_bFirmwareUpdateCanceled = false;
                uint handle = 0;
                int result = this.CreateFirmwareUpdateFolder(ref handle);
                if (result != 0)
                    return result;
                this.m_ParentId = handle.ToString();
                System.IO.FileInfo package = new System.IO.FileInfo(packagePath);
                if (!package.Exists)
                    return (int)E_MtpErrorCodes.MTP_OBJECT_NOT_FOUND;
                result = this.SendObjectInfo(handle, (uint)package.Length, packagePath);
                if (result != 0)
                    return result;
                this.m_llTotalBytesTransferred = 0;
                this.m_llTotalBytesToTransfer = (ulong)package.Length;
                using (System.IO.FileStream input = package.OpenRead()) {
                    byte[] buffer = new byte[ChunkSize];
                    int n;
                    while ((n = input.Read(buffer, 0, buffer.Length)) > 0) {
                        if (this.m_bFirmwareUpdateCanceled)
                            return this.FirmwareUpdateCanceled();
                        byte[] chunk = buffer;
                        if (n < buffer.Length) {
                            chunk = new byte[n];
                            System.Array.Copy(buffer, chunk, n);
                        }
                        result = this.SendObjectData(chunk);
                        if (result != 0)
                            return result;
                        this.GetBytesTransferredFirmwareUpdate(n);
                    }
                }
                if (this.m_bFirmwareUpdateCanceled)
                    return this.FirmwareUpdateCanceled();
                return this.Reboot();
            }
        }

        private unsafe int FirmwareUpdateCanceled() {
            CDevice.AbortObject(this.m_pDevice);
            this.UpdateFirmwareCanceledCallback();
            return 0;
        }

        /// <summary>The older models (HD3, HX1) take their firmware by the same steps.</summary>
        public int UpdateFirmwareForBolinas(string packagePath, ProgressCallback progress, FirmwareUpdateCanceledCallback canceled) {
            return this.UpdateFirmware(packagePath, progress, canceled);
        }

        public unsafe int CreateFirmwareUpdateFolder(ref uint handle) {
            if (this.m_pDevice == null)
                return (int)E_MtpErrorCodes.MTP_NO_DEVICE_OPENED;
            uint h = CDevice.CreateUpdateFolder(this.m_pDevice);
            if (h == 0)
                return (int)E_MtpErrorCodes.MTP_NO_MEMORY_CARD;
            handle = h;
            return 0;
        }

        public unsafe int SendObjectInfo(uint handle, uint fileSize, string filePath) {
            if (this.m_pDevice == null)
                return (int)E_MtpErrorCodes.MTP_NO_DEVICE_OPENED;
            return CDevice.SendObjectInfo(this.m_pDevice, handle, fileSize, filePath) ? 0 : (int)E_MtpErrorCodes.MTP_OBJECT_NOT_FOUND;
        }

        public unsafe int SendObjectData(byte[] data) {
            if (this.m_pDevice == null)
                return (int)E_MtpErrorCodes.MTP_NO_DEVICE_OPENED;
            return CDevice.SendObjectData(this.m_pDevice, data) ? 0 : (int)E_MtpErrorCodes.MTP_OPERATION_FAILED;
        }

        public unsafe int Reboot() {
            if (this.m_pDevice == null)
                return (int)E_MtpErrorCodes.MTP_NO_DEVICE_OPENED;
            return CDevice.Reboot(this.m_pDevice) ? 0 : (int)E_MtpErrorCodes.MTP_STOPPED_RESPONDING;
        }

        private unsafe int SetState(string key, string value) {
            if (this.m_pDevice == null)
                return (int)E_MtpErrorCodes.MTP_NO_DEVICE_OPENED;
            return CDevice.SetState(this.m_pDevice, key, value) ? 0 : (int)E_MtpErrorCodes.MTP_STOPPED_RESPONDING;
        }

        public int UnlockCard() {
            return this.SetState("Locked", "0");
        }

        public int LockCard() {
            return this.SetState("Locked", "1");
        }

        /// <summary>The clock is kept as the MTP DateTime string (yyyyMMddTHHmmss), by either command.</summary>
        public int SetCameraDateAndTimeWithStandardCommand(System.DateTime time) {
            return this.SetState("Clock", time.ToString("yyyyMMdd'T'HHmmss"));
        }

        public int SetCameraDateAndTimeWithCustomCommand(System.DateTime time) {
            return this.SetState("Clock", time.ToString("yyyyMMdd'T'HHmmss"));
        }

        public unsafe int GetAnalyticsInfo(ref uint size) {
            if (this.m_pDevice == null)
                return (int)E_MtpErrorCodes.MTP_NO_DEVICE_OPENED;
            byte[] blob = CDevice.ReadAnalytics(this.m_pDevice);
            if (blob == null)
                return (int)E_MtpErrorCodes.MTP_STOPPED_RESPONDING;
            size = (uint)blob.Length;
            return 0;
        }

        /// <summary>Reads the first size bytes of the blob into data (made when it is missing or short).</summary>
        public unsafe int GetAnalyticsData(ref byte[] data, uint size) {
            if (this.m_pDevice == null)
                return (int)E_MtpErrorCodes.MTP_NO_DEVICE_OPENED;
            byte[] blob = CDevice.ReadAnalytics(this.m_pDevice);
            if (blob == null)
                return (int)E_MtpErrorCodes.MTP_STOPPED_RESPONDING;
            if (size > blob.Length)
                return (int)E_MtpErrorCodes.MTP_OPERATION_FAILED;
            if (data == null || data.Length < size)
                data = new byte[size];
            System.Array.Copy(blob, data, size);
            return 0;
        }

        public int GetAnalytics(ref byte[] data) {
            uint size = 0;
            int result = this.GetAnalyticsInfo(ref size);
            if (result != 0)
                return result;
            data = null;
            return this.GetAnalyticsData(ref data, size);
        }

        public unsafe int ClearAnalytics() {
            if (this.m_pDevice == null)
                return (int)E_MtpErrorCodes.MTP_NO_DEVICE_OPENED;
            return CDevice.ClearAnalytics(this.m_pDevice) ? 0 : (int)E_MtpErrorCodes.MTP_STOPPED_RESPONDING;
        }
    }
}
