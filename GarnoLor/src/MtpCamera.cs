/*
 * Represents a camera reached through a device manager object, to which most calls are forwarded
 * along with their result codes. File details are read from the device once, on first use of
 * MtpFilesInfo. They are then reused by listing, copy, delete and destination lookups until
 * ClearCachedData resets the cache. Cancel methods set State before asking the manager to stop.
 * The copy and delete methods read State once the manager returns and raise a canceled,
 * interrupted, failed or done event accordingly. Firmware updates run on a BackgroundWorker and
 * report only failures through events.
 */
using NorsaTec;
using LorveVio;
using DalroBex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;

namespace GarnoLor
{
    public class MtpCamera : JalteTorDevice
    {
        /// <summary>
        /// Every device call in this class goes through this one instance, and UpdateDevice hands
        /// it the hardware id first.
        /// </summary>
        protected DeviceMgrManaged _devManager = new DeviceMgrManaged();

        /// <summary>
        /// The delegates are built once in the constructor and kept in fields, so the same
        /// instances are passed on every call and stay reachable as long as this object.
        /// </summary>
        protected CopyProgressCallback _importProgressCallback;
        protected CopyProgressCallback _deleteProgressCallback;
        protected ProgressCallback _firmwareUpdateProgressCallback;
        protected ProgressCallbackBytes _importProgressCallbackBytes;
        protected FirmwareUpdateCanceledCallback _firmwareUpdateCancelledCallback;

        /// <summary>
        /// Guards the one-time load of file details, so two threads reaching MtpFilesInfo at once
        /// do not both query the device.
        /// </summary>
        private readonly object _lockObj = new object();
        protected Dictionary<string, DeviceMgrFileInfo> _mtpFilesInfo;
        /// <summary>
        /// True once a load has been tried. ClearCachedData sets it back to false to force a fresh
        /// load.
        /// </summary>
        protected bool _hasFilesInfo;

        protected BackgroundWorker _firmwareUpdaterThread;
        /// <summary>
        /// Set by UpdateFirmware before the worker starts, and read by the worker.
        /// </summary>
        protected string _pathToUpdatePackage;

        public MtpCamera()
        {
            _logger = new NorsaTec.Logger();

            DeviceType = DeviceType.MtpCamera;
            ImportDataInfo = new ImportDataInfo();

            _mtpFilesInfo = new Dictionary<string, DeviceMgrFileInfo>();
            _hasFilesInfo = false;

            _importProgressCallback = new CopyProgressCallback(Device_ImportProgressUpdate);
            _deleteProgressCallback = new CopyProgressCallback(Device_DeleteProgress);
            _firmwareUpdateProgressCallback = new ProgressCallback(Device_FirmwareUpdateProgress);
            _firmwareUpdateCancelledCallback = new FirmwareUpdateCanceledCallback(Device_FirmwareUpdateCancelled);
            _importProgressCallbackBytes = new ProgressCallbackBytes(Device_CopyProgressBytes);
        }

        public override void ClearCachedData()
        {
            ImportDataInfo.Clear();

            _mtpFilesInfo.Clear();
            _hasFilesInfo = false;
        }

        public override bool MemCardDetected()
        {
            bool mtpMemCardDetected = false;

            // The return code is not read, so a failed call leaves the flag false.
            _devManager.MemCardDetected(ref mtpMemCardDetected);

            return mtpMemCardDetected;
        }

        public override bool UpdateFirmware(string pathToUpdatePackage)
        {
            // A new worker is created for each call and the method returns true at once. The
            // outcome arrives only through events, and only failures are raised.
            _pathToUpdatePackage = pathToUpdatePackage;

            _firmwareUpdaterThread = new BackgroundWorker();
            _firmwareUpdaterThread.DoWork += this.firmwareUpdaterThread_DoWork;
            _firmwareUpdaterThread.RunWorkerCompleted += this.firmwareUpdaterThread_RunWorkerCompleted;
            _firmwareUpdaterThread.RunWorkerAsync();
            return true;
        }

        public override void  UpdateFirmwareCancel()
        {
            _devManager.UpdateFirmwareCancel(true);
        }

        public override int UnlockCard()
        {
            return _devManager.UnlockCard();
        }

        public override int LockCard()
        {
            return _devManager.LockCard();
        }

        public override int CreateFirmwareUpdateFolder(ref UInt32 handle)
        {
            return _devManager.CreateFirmwareUpdateFolder(ref handle);
        }

        public override int SendObjectInfo(UInt32 handle, UInt32 fileSize, string filePath)
        {
            return _devManager.SendObjectInfo(handle, fileSize, filePath);
        }

        public override int SendObjectData(Byte[] data)
        {
            return _devManager.SendObjectData(data);
        }

        public override int Reboot()
        {
            return _devManager.Reboot();
        }

        public override string GetDestinationPath(string sourceFile)
        {
            string destinationPath;

            FileSystemIOUtils filesystemIOUtils = new FileSystemIOUtils();
            filesystemIOUtils.SetDestinationDirectory(this._importRootPath);
            // Imported files are sorted into year and month folders under the import root.
            filesystemIOUtils.SetDirectoryStructureType(FileSystemIOUtils.DirectoryStructureType.YearMonth);

            // The source name must be a key of the cached file details, or this lookup throws
            // KeyNotFoundException.
            DateTime fileCreationDate = this.MtpFilesInfo[sourceFile].CreationTime;
            // With a camera folder name, the creation date read from the device picks the folder.
            // Without one, the helper gets only the file name.
            if (CameraFolderName != null)
            {
                destinationPath = filesystemIOUtils.GetDirectoryNameForFileWithCameraName(sourceFile, CameraFolderName, fileCreationDate);
            }
            else
            {
                destinationPath = filesystemIOUtils.GetDirectoryNameForFile(sourceFile);
            }

            // The full target path is also stored on the cached entry, and that dictionary is what
            // the copy and delete calls pass to the manager.
            MtpFilesInfo[sourceFile].DestinationName = System.IO.Path.Combine(destinationPath, sourceFile);
            return destinationPath;
        }

        protected override void DestinationPathUpdate(string oldTargetFullName, string newTargetFullName, string sourceName)
        {
            // Keeps the stored target in step when the base class picks a different target name,
            // so the dictionary handed to the manager holds the new name.
            MtpFilesInfo[sourceName].DestinationName = newTargetFullName;
        }

        public override DateTime GetFileCreationDate(string sourceFile)
        {
            return MtpFilesInfo[sourceFile].CreationTime;
        }

        public override Int64 GetFileSizeBytes(string sourceFile)
        {
            return MtpFilesInfo[sourceFile].SizeBytes;
        }

        public override UInt32 GetTotalNumberOfObjects()
        {
            UInt32 totalObjects = 0;

            // As in the free space, capacity and storage type queries below, the manager's return
            // code is ignored, so a failed query yields 0.
            _devManager.GetTotalNumberOfObjects(ref totalObjects);

            return totalObjects;
        }

        public override Int64 GetFreeSpaceBytes()
        {
            Int64 freeSpaceBytes = 0;

            _devManager.GetFreeSpaceinBytes(ref freeSpaceBytes);

            return freeSpaceBytes;
        }

        public override Int64 GetCapacityBytes()
        {
            Int64 capacityBytes = 0;

            _devManager.GetCapacityBytes(ref capacityBytes);

            return capacityBytes;
        }

        public override int GetStorageType()
        {
            int type = 0;

            _devManager.GetStorageType(ref type);
            return type;
        }

        private Dictionary<string, DeviceMgrFileInfo> MtpFilesInfo
        {
            get 
            {
                lock (_lockObj)
                {
                    if (!_hasFilesInfo)
                    {
                        int result = _devManager.GetFilesInfo(_mtpFilesInfo);
                        // A failed load is logged and reported as a device with no memory card.
                        // The flag is still set, so whatever the dictionary holds is returned, and
                        // the load is not retried until ClearCachedData.
                        if (result != DEVICE_OK)
                        {
                            FireDeviceWithNoMemoryCardConnected(this);
                            _logger.ErrorFormat("Device with no memory card connected - Error Code {0}", (E_MtpErrorCodes)result);
                        }
                        _hasFilesInfo = true;
                    }
                    return _mtpFilesInfo;
                }
            }
        }

        public override List<string> GetFileNames()
        {
            // The keys are copied, so callers can change the list without touching the cache. The
            // first call may trigger the device load.
            return new List<string>(this.MtpFilesInfo.Keys);
        }

        public override List<string> GetImportedFiles()
        {
            return ImportedFiles;
        }

        public override void CopySingleFileCancel()
        {
            // State is set before the manager is asked to stop, so the copy method sees the cancel
            // once the manager's call returns.
            State = DeviceState.CopyingCanceled;
            _devManager.CopySingleFileCancel();
        }

        public override void CopyCancel()
        {
            State = DeviceState.CopyingCanceled;
            _devManager.CopyAllFilesToDesktopCancel();
        }

        public override void SearchCancel()
        {
            State = DeviceState.SearchingCanceled;
            _devManager.SetFilesInfoCancel(true);
        }

        public override void CopySingleFile(string sourceFilename, string targetFilename)
        {
            State = DeviceState.CopyingFiles;

            int res = _devManager.CopySingleFile(sourceFilename, targetFilename, _importProgressCallback, _importProgressCallbackBytes, MtpFilesInfo);

            // Cancel is checked first, so a canceled copy raises only FireCopyCanceled whatever
            // code came back. An interruption code comes next, and any other non-OK code counts as
            // a failure for this one file.
            if (State == DeviceState.CopyingCanceled)
            {
                FireCopyCanceled(this);
            }
            else if(DEVICE_COPY_INTERRUPTED == res)
            {
                FireCopyInterrupted(this);
            }
            else
            {
                if (res != DEVICE_OK)
                {
                    FireFileCopyFailed(sourceFilename, res);
                    _logger.ErrorFormat("Error: {0}", res.ToString());
                }
                else
                {
                    FireFileCopyCompleted(sourceFilename);
                }
            }
        }

        public override void CopyAllFilesToDesktop()
        {
            // The whole-card copy treats DEVICE_STOPPED_RESPONDING as interrupted, and only an OK
            // result goes on to CopyVerify.
            int result = _devManager.CopyAllFilesToDesktop(this.ImportedFiles, _importProgressCallback, this.MtpFilesInfo);
            if (State == DeviceState.CopyingCanceled)
            {
                FireCopyCanceled(this);
                return;
            }
            if (DEVICE_STOPPED_RESPONDING == result)
            {
                FireCopyInterrupted(this);
            }
            else
            {
                if (result != DEVICE_OK)
                {
                    FireCopyFailed(this);
                    _logger.ErrorFormat("Error: {0}", result.ToString());
                }
                else
                {
                    if (!CopyVerify())
                    {
                        FireCopyFailed(this);
                    }
                    else
                    {
                        FireCopyDone(this);
                    }
                }
            }
        }

        public override void DeleteAllFiles()
        {
            try
            {
                int result = _devManager.DeleteAllFiles(_deleteProgressCallback, this.MtpFilesInfo);
                // A canceled delete can also return an error; it is reported as canceled.
                if (result != DEVICE_OK && State != DeviceState.DeletingCanceled)
                {
                    // Throwing here leads to the catch block, which logs the error and reports it
                    // as a failed delete (no one file is known), and then FireDeleteDone is raised.
                    throw new Exception("Failed to delete Mtp Camera files");
                }
                if (State == DeviceState.DeletingCanceled)
                {
                    FireDeleteCanceled(this);
                    return;
                }
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
                FireFileDeleteFailed(string.Empty);

            }
            FireDeleteDone(this);
        }

        public override void DeleteFiles(List<string> files)
        {
            try
            {
                // A failed file does not stop the loop; a cancel does, once the file in hand is
                // deleted, so the remaining files stay.
                foreach (string file in files)
                {
                    int result = _devManager.DeleteSingleFile(file, _deleteProgressCallback, this.MtpFilesInfo);
                    if (result != DEVICE_OK)
                    {
                        FireFileDeleteFailed(file);
                    }
                    else if (State == DeviceState.DeletingCanceled)
                    {
                        FireDeleteCanceled(this);
                        break;
                    }
                    else
                    {
                        FireFileDeleteCompleted(file);
                    }
                }
            }
            catch (Exception e)
            {
                // An exception ends the loop and is logged without a per-file failure event, and
                // FireDeleteDone still follows.
                _logger.Error(e.Message, e);

            }
            FireDeleteDone(this);
        }

        public override void DeleteCancel()
        {
            // State is set before the manager call, so DeleteAllFiles and DeleteFiles see the
            // cancel after the manager returns.
            State = DeviceState.DeletingCanceled;
            _devManager.DeleteAllFilesCancel();
        }

        public override int GetAnalyticsInfo(ref UInt32 size)
        {
            return _devManager.GetAnalyticsInfo(ref size);
        }

        public override int GetAnalyticsData(ref Byte[] data, UInt32 size)
        {
            return _devManager.GetAnalyticsData(ref data, size);
        }

        public override int GetAnalytics(ref byte[] data)
        {
            return _devManager.GetAnalytics(ref data);
        }

        public override int ClearAnalytics()
        {
            return _devManager.ClearAnalytics();
        }

        public override void UpdateDevice(string id)
        {
            try
            {
                // A failure here throws before any property changes. Later getter failures just
                // leave their property as it was.
                int res = _devManager.GetDeviceByHardwareId(id);
                if(res != DEVICE_OK)
                {
                    throw new Exception("Failed to get device info");
                }

                string friendlyName = "";
                if (_devManager.GetCameraName(ref friendlyName) == DEVICE_OK)
                {
                    CameraName = friendlyName;
                }

                string serialNumber = "";
                if (_devManager.GetSerialNumber(ref serialNumber) == DEVICE_OK)
                {
                    SerialNumber = serialNumber;
                }

                // Takes the second backslash-separated part of the id, so "A\B\C" gives "B". An id
                // without a backslash throws, and the catch logs it after name and serial have
                // already been set.
                HardwareId = id.Split(new char[] { '\\' })[1];
                
                string firmwareId = "";
                // Model and firmware are set only when the version is read successfully.
                if( _devManager.GetFirmwareVersion(ref firmwareId) == DEVICE_OK)
                {
                    SetModelAndFirmware(firmwareId);
                }                  
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);

            }
        }

        public override bool SynchronizeCameraClock()
        {
            int result;
            try
            {
                string name = "";
                if (_devManager.GetCameraName(ref name) != DEVICE_OK)
                {
                    return false;
                }
                // Camera names containing this marker get the standard set-time command and all
                // others get the custom one. Both are given local time from DateTime.Now.
                if (name.Contains("HERO4"))
                {
                    result = _devManager.SetCameraDateAndTimeWithStandardCommand(DateTime.Now);
                }
                else
                {
                    result = _devManager.SetCameraDateAndTimeWithCustomCommand(DateTime.Now);
                }

            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
                return false;
            }

            // True only when the camera took the time.
            return result == DEVICE_OK;
        }

        private void firmwareUpdaterThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // A pooled worker thread may already carry a name, and a thread's name can be set only
            // once, so it is set only when missing.
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "FirmwareUpdaterThread";
            }

            // As a background thread, it does not keep the process alive on exit.
            Thread.CurrentThread.IsBackground = true;

            int result = -1;
            // Upper-casing makes the match ignore case. Codes containing either marker use the
            // manager's other update routine.
            string cameraCode = CameraCode.ToUpper();
            if(cameraCode.Contains("HD3") || cameraCode.Contains("HX1"))
            {
                result = _devManager.UpdateFirmwareForBolinas(_pathToUpdatePackage, _firmwareUpdateProgressCallback, _firmwareUpdateCancelledCallback);
            }
            else
            {
                result = _devManager.UpdateFirmware(_pathToUpdatePackage, _firmwareUpdateProgressCallback, _firmwareUpdateCancelledCallback);
            }
            
            // Success raises nothing here. The failure event is raised on the worker thread.
            if (result != DEVICE_OK)
            {
                FireFirmwareUpdateFailed();
            }
        }

        /// <summary>
        /// An exception thrown by the update ends the worker here: it is logged and reported as a
        /// failed update.
        /// </summary>
        private void firmwareUpdaterThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                _logger.Error(e.Error.Message, e.Error);
                FireFirmwareUpdateFailed();
            }
        }
    }
}
