/*
 * Indexes a camera's media files, plans each file's destination, copies them with byte-level
 * progress, verifies the copies and deletes originals. Indexing runs on a background task: stills
 * and videos go into group 0, numbered sequence files into groups by sequence id, sequence groups
 * become burst or time-lapse folders by size, and every file lands in the shared _importDataInfo
 * keyed by lowercased target path. Copying walks that dictionary while CopyProgressCallback
 * updates its byte counters and honours the _cancelCopy flag. Most events fire twice, to managed
 * handlers and to StringBuilder handlers that the Register methods can fill with native function
 * pointers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using NorsaTec;
using DalroBex;

namespace GarnoLor
{
    /// <summary>
    /// Derived classes supply the device-specific work through the abstract members, such as
    /// GetFileNames for indexing and CopyAllFilesToDesktop and DeleteAllFiles for bulk operations,
    /// and may override the virtual defaults. The protected constructor sets nothing, so a derived
    /// class assigns DrivePath, DeviceId, _logger and _importDataInfo before the shared copy,
    /// verify and delete methods are called.
    /// </summary>
    public abstract class JalteTorDevice
    {
        // Overall errors for any camera class
        public const int DEVICE_OK = 0;
        public const int DEVICE_CODE_OFFSET = 12000;                // Offset to avoid collision with MTP errors
        /// <summary>
        /// Every device code is DEVICE_CODE_OFFSET plus a small number, so the values here are
        /// 12003, 12031, 12035 and 12036, while DEVICE_OK stays 0.
        /// </summary>
        public const int DEVICE_COPY_INTERRUPTED = DEVICE_CODE_OFFSET + 3;
        public const int DEVICE_COPY_TO_DESKTOP_FAILED = DEVICE_CODE_OFFSET + 31;
        public const int DEVICE_UNSUPPORTED = DEVICE_CODE_OFFSET + 35;
        public const int DEVICE_STOPPED_RESPONDING = DEVICE_CODE_OFFSET + 36;

        /// <summary>
        /// Written to by CopySingleFile, CopyVerify, SearchAllFiles and SetModelAndFirmware.
        /// Nothing in this class assigns it, so a derived class sets it before any of those run or
        /// the first log call throws NullReferenceException.
        /// </summary>
        protected Logger _logger;

        /// <summary>
        /// Nonzero means cancel copying. Held as an int rather than a bool because CopySingleFile
        /// passes it by reference to CopyFileEx, so the copy routine and CopyProgressCallback read
        /// the same flag; the cancel methods store Convert.ToInt32(true), which is 1, and
        /// ResetCancelState puts it back to 0.
        /// </summary>
        int _cancelCopy;
        /// <summary>
        /// Nonzero means stop deleting; DeleteCancel sets it to 1, and DeleteSingleFile and
        /// DirectoryDelete test it before each file or subdirectory.
        /// </summary>
        int _cancelDelete;

        #region Event Handling

        // Define our event handler delegate signature
        public delegate void DeviceHandler(JalteTorDevice device);

        #region Delegate Handles
        /// <summary>
        /// Handlers that take StringBuilder instead of string can be backed by native functions:
        /// the Register methods turn native function pointers into these delegate types, and the
        /// marshaler passes each StringBuilder as a character buffer. Each Fire method builds new
        /// StringBuilder instances per call, so handlers never share a buffer.
        /// </summary>
        public delegate void StringHandler(string message);
        public delegate void StringBuilderHandler(StringBuilder stringBuilder);
        public delegate void StringBuildersHandler(StringBuilder stringBuilder1, StringBuilder stringBuilder2);
        public delegate void ProgressMessageCurrentFileHandler(int percentDone, int currentFile);
        public delegate void ProgressMessageAllFilesHandler(int percentDone, int currentFile, int totalFiles);
        /// <summary>
        /// Byte counts are ulong; FireFileCopyProgress receives them from CopyProgressCallback
        /// after a cast from the long counters kept in _importDataInfo.
        /// </summary>
        public delegate void FileProgressHandler(StringBuilder deviceId, StringBuilder filePath, ulong completedBytes, ulong totalBytes);
        public delegate void FileCopyFailedHandler(StringBuilder stringBuilder1, StringBuilder stringBuilder2, int ErrCode);
        public delegate void FirmwareUpdateProgressHandler(int percentDone);
        public delegate void FirmwareUpdateHandler();
        /// <summary>
        /// Argument order used by FireFileIndexingProgress: device id, full source path, bare file
        /// name, creation time as ISO 8601 text with UTC offset, the file's UTI string, and size in
        /// bytes.
        /// </summary>
        public delegate void DeviceFileToNativeHandler(StringBuilder deviceId, StringBuilder filePath, StringBuilder fileName, StringBuilder fileCreationDate, StringBuilder uti, long fileSizeBytes);
        #endregion
        #region Delegate Handle Events

        #region File Search Events
        /// <summary>
        /// Each event is stored in a private delegate field that holds the whole invocation list
        /// and is null when nobody is subscribed; every Fire method checks for null before
        /// invoking.
        /// </summary>
        public event DeviceHandler SearchCanceled;
        /// <summary>
        /// Raised by SearchAllFiles when State is SearchingCanceled right after
        /// CalculateImportDataInfo returns.
        /// </summary>
        public void FireSearchCanceled(JalteTorDevice device)
        {
            if (SearchCanceled == null)
            {
                return;
            }
            // Call the event handler method
            SearchCanceled(device);
        }

        public event DeviceHandler SearchDone;
        /// <summary>
        /// Raised by SearchAllFiles when State is anything other than SearchingCanceled right after
        /// CalculateImportDataInfo returns.
        /// </summary>
        public void FireSearchDone(JalteTorDevice device)
        {
            if (SearchDone == null)
            {
                return;
            }
            // Call the event handler method
            SearchDone(device);
        }

        public event DeviceHandler SearchInterrupted;
        /// <summary>
        /// Raised by SearchAllFiles when CalculateImportDataInfo throws; the exception message is
        /// logged after the event fires, so handlers run before the log entry is written.
        /// </summary>
        public void FireSearchInterrupted(JalteTorDevice device)
        {
            if (SearchInterrupted == null)
            {
                return;
            }
            SearchInterrupted(device);
        }

        /// <summary>
        /// Receives one call per indexed file, from ImportDataCalculateTotals, after the file's
        /// size has been read and it has been added to the import totals.
        /// </summary>
        public event DeviceFileToNativeHandler FileIndexingProgress;
        /// <summary>
        /// Converts a SourceMediaFile into the six plain values of DeviceFileToNativeHandler so a
        /// native handler needs no managed types. Nothing is formatted when there are no
        /// subscribers.
        /// </summary>
        public void FireFileIndexingProgress(JalteTorDevice device, SourceMediaFile sourceMediaFile)
        {
            if (FileIndexingProgress == null)
            {
                return;
            }

            // The zzz specifier appends the local offset from UTC as +hh:mm, so receivers get an
            // unambiguous point in time for CreationDateTime.
            const string iso8601 = "yyyy-MM-ddTHH:mm:sszzz";
            var fileCreationDate = sourceMediaFile.CreationDateTime.ToString(iso8601);
            // The second argument is the full source path kept in Name and the third strips it to
            // the bare file name; the device id comes from the device argument rather than from
            // this instance.
            FileIndexingProgress(new StringBuilder(device.DeviceId), new StringBuilder(sourceMediaFile.Name), new StringBuilder(Path.GetFileName(sourceMediaFile.Name)), new StringBuilder(fileCreationDate), new StringBuilder(sourceMediaFile.UTI), sourceMediaFile.SizeBytes);
        }

        /// <summary>
        /// Raised once per indexing run with only the device id, from the finally block of
        /// CalculateImportDataInfo.
        /// </summary>
        public event StringBuilderHandler FileIndexingComplete;
        /// <summary>
        /// Because the call sits in a finally block, this fires after a normal finish, after a
        /// cancellation return and after an exception alike, so handlers cannot tell from it
        /// whether indexing completed.
        /// </summary>
        public void FireFileIndexingComplete(JalteTorDevice device)
        {
            if (FileIndexingComplete == null)
            {
                return;
            }
            FileIndexingComplete(new StringBuilder(device.DeviceId));
        }

        #endregion

        #region File Copy Events
        /// <summary>
        /// Managed counterpart of FileCopyStarted carrying only the source file name;
        /// FireCopyStarted raises both.
        /// </summary>
        public event StringHandler ImportProgressFileCopyStarted;

        /// <summary>
        /// Copy start notice for StringBuilder handlers, carrying the device id and the source file
        /// name.
        /// </summary>
        public event StringBuildersHandler FileCopyStarted;
        /// <summary>
        /// Called from CopyProgressCallback on each StreamSwitch, with the source path
        /// CopySingleFile stored in SourceFileName. The managed handlers run first; the
        /// StringBuilder handlers run afterwards even if no managed handler exists.
        /// </summary>
        public void FireCopyStarted(string fileName)
        {
            if (ImportProgressFileCopyStarted != null)
            {
                ImportProgressFileCopyStarted(fileName);
            }

            if (FileCopyStarted == null)
            {
                return;
            }
            FileCopyStarted(new StringBuilder(DeviceId), new StringBuilder(fileName));
        }

        /// <summary>
        /// Per-file progress as percent and file index; DirectoryCopyWithProgress raises it once
        /// with 0 percent for file 1 before copying starts.
        /// </summary>
        public event ProgressMessageCurrentFileHandler ImportFileCopyProgressCurrentFile;
        public void FireImportFileCopyProgressCurrentFile(int percentDone, int currentFile)
        {
            if (ImportFileCopyProgressCurrentFile == null)
            {
                return;
            }
            ImportFileCopyProgressCurrentFile(percentDone, currentFile);
        }

        /// <summary>
        /// Overall progress in percent with current and total file counts; in this class only
        /// Device_ImportProgressUpdate raises it, so its caller decides when and with what numbers.
        /// </summary>
        public event ProgressMessageAllFilesHandler ImportFileCopyProgressAllFiles;
        public void FireImportFileCopyProgressAllFiles(int percentDone, int currentFile, int totalFiles)
        {
            if (ImportFileCopyProgressAllFiles == null)
            {
                return;
            }
            ImportFileCopyProgressAllFiles(percentDone, currentFile, totalFiles);
        }

        /// <summary>
        /// String-only progress event. CopyProgressCallback raises the three-argument
        /// FireFileCopyProgress overload, which does not reach these handlers; only the
        /// one-argument overload below does.
        /// </summary>
        public event StringHandler ImportProgressFileCopyProgress;
        public void FireFileCopyProgress(string fileName)
        {
            if (ImportProgressFileCopyProgress == null)
            {
                return;
            }
            ImportProgressFileCopyProgress(fileName);
        }

        /// <summary>
        /// Byte-level progress for the current file, fed by CopyProgressCallback and
        /// Device_CopyProgressBytes.
        /// </summary>
        public event FileProgressHandler FileCopyProgress;
        /// <summary>
        /// Reports completed and total bytes of one file against this instance's DeviceId;
        /// CopyProgressCallback calls it for every chunk except the one that finishes the file.
        /// </summary>
        public void FireFileCopyProgress(string fileName, ulong completedBytes, ulong totalBytes)
        {
            if (FileCopyProgress == null)
            {
                return;
            }
            FileCopyProgress(new StringBuilder(DeviceId), new StringBuilder(fileName), completedBytes, totalBytes);
        }

        /// <summary>
        /// Managed completion notice with the source file name; FireFileCopyCompleted raises it
        /// before FileCopyCompleted.
        /// </summary>
        public event StringHandler ImportProgressFileCopyCompleted;

        public event StringBuildersHandler FileCopyCompleted;
        /// <summary>
        /// Called by CopySingleFile both after a successful copy and when the target already
        /// existed and the copy was skipped, so a completed event does not mean bytes were
        /// transferred.
        /// </summary>
        public void FireFileCopyCompleted(string fileName)
        {
            if (ImportProgressFileCopyCompleted != null)
            {
                ImportProgressFileCopyCompleted(fileName);
            }

            if (FileCopyCompleted == null)
            {
                return;
            }
            FileCopyCompleted(new StringBuilder(DeviceId), new StringBuilder(fileName));
        }

        public event DeviceHandler CopyDone;
        public void FireCopyDone(JalteTorDevice device)
        {
            if (CopyDone == null)
            {
                return;
            }
            CopyDone(device);
        }

        public event DeviceHandler CopyInterrupted;

        public event StringBuilderHandler FileCopyInterrupted;

        /// <summary>
        /// Raises the managed event with the device object, then the StringBuilder event with the
        /// device's id; the second runs even when the first has no subscribers.
        /// </summary>
        public void FireCopyInterrupted(JalteTorDevice device)
        {
            if (CopyInterrupted != null)
            {
                CopyInterrupted(device);
            }

            if (FileCopyInterrupted == null)
            {
                return;
            }
            FileCopyInterrupted(new StringBuilder(device.DeviceId));
        }

        public event DeviceHandler CopyCanceled;

        public event StringBuilderHandler FileCopyCanceled;
        /// <summary>
        /// Same two-step pattern as FireCopyInterrupted: managed handlers get the device,
        /// StringBuilder handlers get its DeviceId.
        /// </summary>
        public void FireCopyCanceled(JalteTorDevice device)
        {
            if (CopyCanceled != null)
            {
                CopyCanceled(device);
            }

            if (FileCopyCanceled == null)
            {
                return;
            }
            FileCopyCanceled(new StringBuilder(device.DeviceId));
        }

        /// <summary>
        /// Carries device id, source file name and an error code such as
        /// DEVICE_COPY_TO_DESKTOP_FAILED (12031), which CopySingleFile passes when CopyFileEx
        /// returns false with no cancel requested.
        /// </summary>
        public event FileCopyFailedHandler FileCopyFailed;
        public void FireFileCopyFailed(string sourceFileName, int ErrCode)
        {
            if (FileCopyFailed == null)
            {
                return;
            }
            FileCopyFailed(new StringBuilder(DeviceId), new StringBuilder(sourceFileName), ErrCode);
            // After handlers run, State goes back to Disconnected. A copy stopped through the cancel
            // flag is not reported here, so a failure never clears a cancel. This line is reached
            // only when at least one handler is subscribed.
            ResetCancelState();
        }

        public event DeviceHandler CopyFailed;
        public void FireCopyFailed(JalteTorDevice device)
        {
            if (CopyFailed == null)
            {
                return;
            }
            CopyFailed(device);
        }

        #endregion

        #region File Delete Events
        public event StringBuilderHandler DeleteStarted;
        /// <summary>
        /// Raised with the device id; no method in this class calls FireDeleteStarted, so
        /// DeleteFiles and DirectoryDelete begin without it.
        /// </summary>
        public void FireDeleteStarted(JalteTorDevice device)
        {
            if (DeleteStarted == null)
            {
                return;
            }
            DeleteStarted(new StringBuilder(device.DeviceId));
        }

        public event ProgressMessageAllFilesHandler DeleteProgressAllFiles;
        /// <summary>
        /// Overall delete progress; DeleteDirectoryFiles raises it after every file it visits,
        /// including files that DeleteSingleFile skipped as unsupported or missing.
        /// </summary>
        public void FireDeleteProgressAllFiles(int percentDone, int currentFile, int totalFiles)
        {
            if (DeleteProgressAllFiles == null)
            {
                return;
            }
            DeleteProgressAllFiles(percentDone, currentFile, totalFiles);
        }

        /// <summary>
        /// Per-file delete byte progress, raised through Device_DeleteProgressBytes and able to
        /// carry a native handler from RegisterDeleteFilesNativeCallbacks.
        /// </summary>
        public event FileProgressHandler FileDeleteProgress;
        public void FireFileDeleteProgress(string fileName, ulong completedBytes, ulong totalBytes)
        {
            if (FileDeleteProgress == null)
            {
                return;
            }
            FileDeleteProgress(new StringBuilder(DeviceId), new StringBuilder(fileName), completedBytes, totalBytes);
        }

        public event DeviceHandler DeleteDone;

        public event StringBuilderHandler FilesDeleteDone;

        /// <summary>
        /// DeleteFiles calls this after its loop even when deletion was cancelled or single files
        /// failed; managed handlers get the device and StringBuilder handlers its DeviceId.
        /// </summary>
        public void FireDeleteDone(JalteTorDevice device)
        {
            if (DeleteDone != null)
            {
                DeleteDone(device);
            }

            if (FilesDeleteDone == null)
            {
                return;
            }
            FilesDeleteDone(new StringBuilder(device.DeviceId));
        }

        public event StringBuildersHandler FileDeleteCompleted;
        /// <summary>
        /// Raised by DeleteSingleFile with the full path of the file that started deletion; files
        /// sharing its base name are removed in the same step but are not reported separately.
        /// </summary>
        public void FireFileDeleteCompleted(string fileName)
        {
            if (FileDeleteCompleted == null)
            {
                return;
            }
            FileDeleteCompleted(new StringBuilder(DeviceId), new StringBuilder(fileName));
        }

        public event DeviceHandler DeleteCanceled;
        /// <summary>
        /// Raised by DeleteSingleFile for every supported file it reaches while _cancelDelete is
        /// set, so a cancelled batch can raise it many times.
        /// </summary>
        public void FireDeleteCanceled(JalteTorDevice device)
        {
            if (DeleteCanceled != null)
            {
                DeleteCanceled(device);
            }
            FireFileDeleteCanceled(device);
        }

        public event StringBuilderHandler FileDeleteCanceled;
        public void FireFileDeleteCanceled(JalteTorDevice device)
        {
            if (FileDeleteCanceled == null)
            {
                return;
            }
            FileDeleteCanceled(new StringBuilder(DeviceId));
        }

        public event StringBuildersHandler FileDeleteFailed;
        /// <summary>
        /// Raised from the catch in DeleteSingleFile with the path of the file whose base-name
        /// group failed to delete; siblings deleted before the failure are already gone by then.
        /// A delete-all that fails raises it with the media folder (an MTP camera's with no name).
        /// </summary>
        public void FireFileDeleteFailed(string sourceFileName)
        {
            if (FileDeleteFailed == null)
            {
                return;
            }
            FileDeleteFailed(new StringBuilder(DeviceId), new StringBuilder(sourceFileName));
        }
        #endregion

        #region Device Specific Events

        public event DeviceHandler DeviceWithNoMemoryCardConnected;
        /// <summary>
        /// Raised only through this method, which this class does not call; MemCardDetected here
        /// always returns true.
        /// </summary>
        public void FireDeviceWithNoMemoryCardConnected(JalteTorDevice device)
        {
            if (DeviceWithNoMemoryCardConnected == null)
            {
                return;
            }
            DeviceWithNoMemoryCardConnected(device);
        }

        #endregion

        #region Firmware Update Events
        public event FirmwareUpdateProgressHandler FirmwareUpdateProgress;
        /// <summary>
        /// Firmware progress in percent; Device_FirmwareUpdateProgress forwards to it and
        /// RegisterFirmwareUpdateCallbacks can add a native handler.
        /// </summary>
        public void FireFirmwareUpdateProgress(int percentDone)
        {
            if (FirmwareUpdateProgress == null)
            {
                return;
            }
            // Call the event handler method
            FirmwareUpdateProgress(percentDone);
        }

        /// <summary>
        /// RegisterFirmwareUpdateCallbacks attaches no native handler to this event, so only
        /// managed subscribers hear a firmware failure.
        /// </summary>
        public event FirmwareUpdateHandler FirmwareUpdateFailed;
        public void FireFirmwareUpdateFailed()
        {
            if (FirmwareUpdateFailed == null)
            {
                return;
            }
            // Call the event handler method
            FirmwareUpdateFailed();
        }

        /// <summary>
        /// Raised through Device_FirmwareUpdateCancelled and able to carry a native handler from
        /// RegisterFirmwareUpdateCallbacks.
        /// </summary>
        public event FirmwareUpdateHandler FirmwareUpdateCancelled;
        public void FireFirmwareUpdateCancelled()
        {
            if (FirmwareUpdateCancelled == null)
            {
                return;
            }
            // Call the event handler method
            FirmwareUpdateCancelled();
        }
        #endregion
        #endregion

        #endregion

        protected readonly List<string> ImportedFiles = new List<string>();
        protected readonly FileSystemIOUtils FileSystemIo = new FileSystemIOUtils();

        /// <summary>
        /// Identity strings start empty rather than null. CameraFolderName stays non-null unless a
        /// caller assigns null; that decides the branch in GetDestinationPath, and indexing appends
        /// it to every day folder.
        /// </summary>
        string _cameraName = string.Empty;
        string _cameraFolderName = string.Empty;
        string _firmwareVersion = string.Empty;
        string _cameraCode = string.Empty;
        string _hardwareId = string.Empty;
        string _serialNumber = "<serial number>";
        string _drivePath;
        string _deviceId;
        /// <summary>
        /// Starts as Disconnected; the cancel methods move it to a canceled value and
        /// ResetCancelState moves it back to Disconnected. Indexing and SearchAllFiles compare it
        /// only against SearchingCanceled.
        /// </summary>
        DeviceState _state = DeviceState.Disconnected;

        /// <summary>
        /// Root folder for GetDestinationPath; UpdateFileDestinationLocation replaces it.
        /// </summary>
        protected string _importRootPath;
        /// <summary>
        /// Derived from DrivePath by its setter and used by GetCapacityBytes and GetFreeSpaceBytes;
        /// null until DrivePath is set.
        /// </summary>
        protected string _mediaFilePath;
        /// <summary>
        /// Shared import plan and progress counters: Files maps lowercased target path to
        /// SourceMediaFile, FilesTotalPictures and FilesTotalVideos list target paths, BytesTotal
        /// sums source sizes, and BytesTotalProgress, CurrentFileBytesProgress, SourceFileName and
        /// CurrentFileName track the copy in flight. Indexing, copying, verifying and destination
        /// changes all read or write this one instance.
        /// </summary>
        protected ImportDataInfo _importDataInfo;

        public string CameraName { get { return _cameraName; } set { _cameraName = value; } }
        public string CameraFolderName { get { return _cameraFolderName; } set { _cameraFolderName = value; } }
        public string FirmwareVersion { get { return _firmwareVersion; } set { _firmwareVersion = value; } }
        public string CameraCode { get { return _cameraCode; } set { _cameraCode = value; } }
        public string HardwareId { get { return _hardwareId; } set { _hardwareId = value; } }
        public string SerialNumber { get { return _serialNumber; } set { _serialNumber = value; } }
        /// <summary>
        /// Setting the drive also sets the media folder by plain concatenation, so DrivePath must
        /// end with a separator: "E:\" gives "E:\DCIM\".
        /// </summary>
        public string DrivePath { get { return _drivePath; } set { _drivePath = value; _mediaFilePath = string.Format(@"{0}DCIM\", _drivePath); } }
        public string DriveLetter { get; set; }
        public string DeviceId { get { return _deviceId; } set { _deviceId = value; } }
        public DeviceState State { get { return _state; } set { _state = value; } }

        public string ImportRootPath { get { return _importRootPath; } set { _importRootPath = value; } }
        public ImportDataInfo ImportDataInfo { get { return _importDataInfo; } set { _importDataInfo = value; } }

        DeviceType _deviceType;
        public DeviceType DeviceType { get { return _deviceType; } set { _deviceType = value; } }

        #region Progress Forwarders
        /// <summary>
        /// Each forwarder passes its arguments unchanged to the matching Fire method.
        /// </summary>
        public void Device_ImportProgressUpdate(int percentDone, int currentFile, int totalFiles)
        {
            FireImportFileCopyProgressAllFiles(percentDone, currentFile, totalFiles);
        }

        public void Device_CopyProgressBytes(string fileName, ulong bytesTransferred, ulong bytesTotal)
        {
            FireFileCopyProgress(fileName, bytesTransferred, bytesTotal);
        }

        public void Device_DeleteProgress(int percentDone, int currentFile, int totalFiles)
        {
            FireDeleteProgressAllFiles(percentDone, currentFile, totalFiles);
        }

        public void Device_DeleteProgressBytes(string fileName, ulong bytesTransferred, ulong bytesTotal)
        {
            FireFileDeleteProgress(fileName, bytesTransferred, bytesTotal);
        }

        public void Device_FirmwareUpdateProgress(int percentDone)
        {
            FireFirmwareUpdateProgress(percentDone);
        }

        public void Device_FirmwareUpdateCancelled()
        {
            FireFirmwareUpdateCancelled();
        }
        #endregion

        #region File Copy and Delete

        public abstract void ClearCachedData();

        /// <summary>
        /// Builds the import plan into importDataInfo. Files are grouped first and named
        /// afterwards, because whether a sequence is a burst or a time lapse depends on how many
        /// files it has. Totals are added to whatever importDataInfo already holds, and Files.Add
        /// throws on a repeated target key, which ends the run through the catch below.
        /// </summary>
        public void CalculateImportDataInfo(ImportDataInfo importDataInfo)
        {
            // The task is waited for, so this method returns once indexing has ended and
            // SearchAllFiles reports the outcome after FileIndexingComplete.
            Task.Run(
                () =>
                {
                    try
                    {
                        // The listing comes from the derived class; creation times and sizes are
                        // later read from each Name through the overridable GetFileCreationDate
                        // and GetFileSizeBytes.
                        var files = GetFileNames();
                        var groups = new Dictionary<int, SourceMediaGroup>();
                        foreach (var sourceFile in files)
                        {
                            // Cancellation is checked before each file; a cancelled run returns
                            // without naming groups or adding totals, yet the finally block still
                            // raises FileIndexingComplete.
                            if (State == DeviceState.SearchingCanceled)
                            {
                                return;
                            }
                            var sourceMediaFile = new SourceMediaFile(sourceFile);
                            // Unsupported types are dropped here and never reach the totals, copy
                            // or verify steps.
                            if (!SourceMediaFile.IsSupportedMediaType(sourceMediaFile.Name))
                            {
                                continue;
                            }
                            // Numbered sequence files are grouped by sequence id; everything else
                            // joins group 0.
                            if (PicturesUtils.IsSequenceFile(sourceMediaFile.Name))
                            {
                                ImportDataHandleSequenceFiles(sourceMediaFile, ref groups);
                            }
                            else
                            {
                                ImportDataHandleStillImagesAndVideos(groups, sourceFile, sourceMediaFile);
                            }
                        }
                        // Runs only after every file is grouped, because IsPhotoBurst needs the
                        // final file count of each group.
                        ImportDataFinalizeBurstsAndTimeLapseGroupsTargetFileNames(groups);
                        ImportDataCalculateTotals(importDataInfo, groups);
                    }
                    catch (Exception e)
                    {
                        // Failures are written to the console and rethrown, so SearchAllFiles
                        // reports them as interrupted; the totals keep what was added before.
                        Console.WriteLine("Failed in CalculateImportDataInfo:");
                        Console.WriteLine(e);
                        throw;
                    }
                    finally
                    {
                        FireFileIndexingComplete(this);
                    }
                }
            ).Wait();
        }

        public abstract int ClearAnalytics();

        /// <summary>
        /// Indexing polls State before each file, so the cancel takes effect at the next file
        /// rather than at once.
        /// </summary>
        public virtual void SearchCancel()
        {
            State = DeviceState.SearchingCanceled;
            // Setting _cancelCopy too means a copy in progress stops at its next callback, and
            // later copies are cancelled at their first callback until ResetCancelState clears the
            // flag.
            _cancelCopy = Convert.ToInt32(true);
        }

        public abstract void CopyAllFilesToDesktop();

        /// <summary>
        /// Copies one file to its planned target and keeps the byte counters in _importDataInfo in
        /// step, so CalculateImportProgress also counts files that are skipped.
        /// </summary>
        public virtual void CopySingleFile(string sourceFilename, string targetFilename)
        {
            var sourceFileInfo = new FileInfo(sourceFilename);
            var targetFileInfo = new FileInfo(targetFilename);
            // An existing target is treated as already imported: indexing renamed any colliding
            // target unless the existing file matched in size and creation time. Its length is
            // added to BytesTotalProgress as if it had just been copied, and it is reported as
            // completed.
            if (targetFileInfo.Exists)
            {
                _importDataInfo.BytesTotalProgress += targetFileInfo.Length;
                _importDataInfo.CurrentFileBytesProgress = 0;
                FireFileCopyCompleted(sourceFilename);
                return;
            }
            // Day and camera folders are created on demand; Create also makes any missing parent
            // folders.
            if (!targetFileInfo.Directory.Exists)
            {
                targetFileInfo.Directory.Create();
            }
            // CopyProgressCallback reads SourceFileName to name the file in its events, so it must
            // be set before the copy starts.
            _importDataInfo.SourceFileName = sourceFileInfo.FullName;
            _importDataInfo.CurrentFileName = targetFileInfo.FullName;
            // The last arguments pass no user data, the shared cancel flag by reference and no
            // copy flags. The callback runs on this thread during the call and can end it by
            // returning Cancel.
            if (FileSystemIOUtils.CopyFileEx(sourceFilename, targetFileInfo.FullName, CopyProgressCallback, IntPtr.Zero, ref _cancelCopy, CopyFileFlags.None))
            {
                // A fresh FileInfo is needed because the earlier one cached the state from before
                // the file existed. Copying the source's creation time onto the target is what
                // lets HasSameFileSizeAndCreationDate recognise this file as already imported on a
                // later run.
                targetFileInfo = new FileInfo(targetFileInfo.FullName);
                targetFileInfo.CreationTime = sourceFileInfo.CreationTime;
                FireFileCopyCompleted(sourceFilename);
            }
            else if (!Convert.ToBoolean(_cancelCopy))
            {
                // The last Win32 error is read before anything else can overwrite it; a copy
                // stopped through the cancel flag is a cancel, reported by the caller, not a failure.
                _logger.ErrorFormat("CopyFileEx failed with code {0}.", Marshal.GetLastWin32Error());
                FireFileCopyFailed(sourceFilename, DEVICE_COPY_TO_DESKTOP_FAILED);
            }
        }

        /// <summary>
        /// Both copy-cancel methods set the same State and flag; the copy stops at the next
        /// progress callback.
        /// </summary>
        public virtual void CopySingleFileCancel()
        {
            State = DeviceState.CopyingCanceled;
            _cancelCopy = Convert.ToInt32(true);
        }

        public virtual void CopyCancel()
        {
            State = DeviceState.CopyingCanceled;
            _cancelCopy = Convert.ToInt32(true);
        }

        /// <summary>
        /// Clears a cancel request so the next copy or delete can run; FireFileCopyFailed also calls it.
        /// </summary>
        public void ResetCancelState()
        {
            State = DeviceState.Disconnected;
            _cancelCopy = 0;
            _cancelDelete = 0;
        }

        public abstract void DeleteAllFiles();

        /// <summary>
        /// Deletes each listed path with DeleteSingleFile, which also removes files sharing the
        /// base name, then always raises DeleteDone; no overall progress is reported on this path.
        /// </summary>
        public virtual void DeleteFiles(List<string> files)
        {
            foreach (var file in files)
            {
                DeleteSingleFile(new FileInfo(file));
            }

            FireDeleteDone(this);
        }

        /// <summary>
        /// DeleteSingleFile checks the flag per file, so the file being deleted when this is called
        /// is finished before deletion stops.
        /// </summary>
        public virtual void DeleteCancel()
        {
            State = DeviceState.DeletingCanceled;
            _cancelDelete = Convert.ToInt32(true);
        }

        // All file copy controls through Native
        public CopyProgressResult CopyProgressCallback(long TotalFileSize, long TotalBytesTransferred, long StreamSize, long StreamBytesTransferred, uint dwStreamNumber, CopyProgressCallbackReason dwCallbackReason, IntPtr hSourceFile, IntPtr hDestinationFile, IntPtr lpData)
        {
            // Checked first on every callback, so a cancel request ends the copy at the next chunk
            // or stream switch, and CopyFileEx then returns false.
            if (Convert.ToBoolean(_cancelCopy))
            {
                return CopyProgressResult.Cancel;
            }
            var fileName = _importDataInfo.SourceFileName;
            // StreamSwitch arrives when a stream starts, before any of its bytes are counted, so
            // the per-file counter is reset and the start event raised here.
            if (dwCallbackReason == CopyProgressCallbackReason.StreamSwitch)
            {
                _importDataInfo.CurrentFileBytesProgress = 0;
                FireCopyStarted(fileName);
            }
            else if (dwCallbackReason == CopyProgressCallbackReason.ChunkFinished)
            {
                // The chunk that finishes the file moves its full size into BytesTotalProgress and
                // clears the current-file counter instead of raising progress. For a 10 MB file
                // copied in 1 MB chunks, progress is reported at 1 through 9 MB and the tenth
                // chunk adds 10 MB to the total.
                if (TotalFileSize == TotalBytesTransferred)
                {
                    _importDataInfo.BytesTotalProgress += TotalFileSize;
                    _importDataInfo.CurrentFileBytesProgress = 0;
                }
                else
                {
                    // Stores the running count so CalculateImportProgress can add it to the
                    // finished bytes.
                    _importDataInfo.CurrentFileBytesProgress = TotalBytesTransferred;
                    FireFileCopyProgress(fileName, (ulong)_importDataInfo.CurrentFileBytesProgress, (ulong)TotalFileSize);
                }
            }
            return CopyProgressResult.Continue;
        }

        /// <summary>
        /// Checks every planned target against its indexed source size. A missing target throws
        /// from Length and ends in the catch, so any missing or short file makes the result false;
        /// only sizes are compared, not contents or dates. Example: a target of 1000 bytes against
        /// an expected 1024 logs both numbers and returns false.
        /// </summary>
        public virtual bool CopyVerify()
        {
            try
            {
                foreach (var file in _importDataInfo.Files)
                {
                    var fileInfo = new FileInfo(file.Key);
                    if (fileInfo.Length != file.Value.SizeBytes)
                    {
                        _logger.ErrorFormat("Import files failed - {0}. Expected/Actual sizes {1}/{2}", fileInfo.FullName, file.Value.SizeBytes, fileInfo.Length);
                        return false;
                    }
                }
                // Placeholder {0} appears twice, so the file total is logged as both the verified
                // count and the total.
                _logger.DebugFormat("Imported files verified - {0} of {0} file(s) / {1} Bytes were imported successfully!", _importDataInfo.FilesTotal, _importDataInfo.BytesTotal);
                return true;
            }
            catch (Exception e)
            {
                _logger.DebugFormat("File verification failed!! {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// DriveInfo takes the root of _mediaFilePath, so the capacity is that of the whole volume
        /// holding the DCIM folder.
        /// </summary>
        public virtual long GetCapacityBytes()
        {
            var driveInfo = new DriveInfo(_mediaFilePath);
            return driveInfo.TotalSize;
        }

        public virtual int GetStorageType()
        {
            return 10;
        }

        /// <summary>
        /// Builds the target folder for one source file under _importRootPath with day folders,
        /// using a new FileSystemIOUtils each call rather than the FileSystemIo field.
        /// CameraFolderName starts empty, not null, so the camera-name branch runs unless a caller
        /// sets it to null.
        /// </summary>
        public virtual string GetDestinationPath(string sourceFile)
        {
            var fileSystemIo = new FileSystemIOUtils();
            fileSystemIo.SetDestinationDirectory(_importRootPath);
            fileSystemIo.SetDirectoryStructureType(FileSystemIOUtils.DirectoryStructureType.DayFolders);
            string destinationPath;
            if (CameraFolderName != null)
            {
                // Pictures and videos are kept in camera name sub-folders under the day folders
                destinationPath = fileSystemIo.GetDirectoryNameForFileWithCameraName(sourceFile, CameraFolderName);
            }
            else
            {
                destinationPath = fileSystemIo.GetDirectoryNameForFile(sourceFile);
            }
            return destinationPath;
        }

        /// <summary>
        /// These counters read the totals that indexing stored in _importDataInfo; nothing is
        /// recalculated here.
        /// </summary>
        public virtual uint GetFileCount()
        {
            return (uint)_importDataInfo.FilesTotal;
        }

        public virtual uint GetVideoFileCount()
        {
            return (uint)_importDataInfo.FilesTotalVideos.Count;
        }

        public virtual uint GetPictureFileCount()
        {
            return (uint)_importDataInfo.FilesTotalPictures.Count;
        }

        public virtual long GetTotalFileSizeBytes()
        {
            return _importDataInfo.BytesTotal;
        }

        /// <summary>
        /// Integer division truncates at each step: 1,610,612,736 bytes gives 1536 MB here and 1 GB
        /// in GetTotalFileSizeGB.
        /// </summary>
        public virtual long GetTotalFileSizeMB()
        {
            return _importDataInfo.BytesTotal / 1024L / 1024L;
        }

        public virtual long GetTotalFileSizeGB()
        {
            return _importDataInfo.BytesTotal / 1024L / 1024L / 1024L;
        }

        public virtual uint GetTotalNumberOfObjects()
        {
            return 0;
        }

        /// <summary>
        /// Reads the creation time from the local file system; indexing and every same-file check
        /// go through this method, so an override changes all of them together.
        /// </summary>
        public virtual DateTime GetFileCreationDate(string sourceFile)
        {
            var localFileInfo = new FileInfo(sourceFile);
            return localFileInfo.CreationTime;
        }

        /// <summary>
        /// Length throws FileNotFoundException for a missing file; indexing and
        /// HasSameFileSizeAndCreationDate both read sizes through here.
        /// </summary>
        public virtual long GetFileSizeBytes(string sourceFile)
        {
            var localFileInfo = new FileInfo(sourceFile);
            return localFileInfo.Length;
        }

        /// <summary>
        /// Free space of the volume holding DCIM, measured the same way as GetCapacityBytes.
        /// </summary>
        public virtual long GetFreeSpaceBytes()
        {
            var driveInfo = new DriveInfo(_mediaFilePath);
            return driveInfo.TotalFreeSpace;
        }

        public virtual bool MemCardDetected()
        {
            return true;
        }

        public abstract List<string> GetImportedFiles();

        public abstract List<string> GetFileNames();

        public abstract int GetAnalyticsInfo(ref uint size);

        public abstract int GetAnalyticsData(ref byte[] data, uint size);

        public abstract int GetAnalytics(ref byte[] data);

        /// <summary>
        /// Indexes into _importDataInfo and then raises SearchCanceled or SearchDone according to
        /// State when CalculateImportDataInfo returns. An exception thrown while indexing leads to
        /// SearchInterrupted.
        /// </summary>
        public void SearchAllFiles()
        {
            try
            {
                CalculateImportDataInfo(_importDataInfo);
                if (State == DeviceState.SearchingCanceled)
                {
                    FireSearchCanceled(this);
                }
                else
                {
                    FireSearchDone(this);
                }
            }
            catch (Exception e)
            {
                FireSearchInterrupted(this);
                _logger.ErrorFormat("Could not complete SearchAllFiles: {0}", e.Message);
            }
        }

        /// <summary>
        /// Splits a dotted model-and-firmware string: the first two parts form CameraCode and the
        /// rest, rejoined with dots, form FirmwareVersion. Example: "A.B.06.02.03" gives CameraCode
        /// "A.B" and FirmwareVersion "06.02.03".
        /// </summary>
        public virtual void SetModelAndFirmware(string modelAndFirmwareVersion)
        {
            if (string.IsNullOrEmpty(modelAndFirmwareVersion))
            {
                CameraCode = string.Empty;
                FirmwareVersion = string.Empty;
                _logger.ErrorFormat("Firmware version string is empty.");
                return;
            }
            var splitStrings = modelAndFirmwareVersion.Split('.'); // Brick_C.NTSC.06.02.03.00.00
            // A short string is only logged and processing continues, so two parts give an empty
            // FirmwareVersion and a single part makes splitStrings[1] throw
            // IndexOutOfRangeException.
            if (splitStrings.Length < 4)
            {
                _logger.ErrorFormat("Firmware version string too short: {0}", modelAndFirmwareVersion);
            }
            CameraCode = splitStrings[0] + '.' + splitStrings[1];
            FirmwareVersion = string.Empty;
            // A dot is added before every part but the first, so the result has no leading or
            // trailing dot.
            for (var x = 2; x < splitStrings.Length; x++)
            {
                if (FirmwareVersion != string.Empty)
                {
                    FirmwareVersion += ".";
                }
                FirmwareVersion += splitStrings[x];
            }
        }

        public abstract void UpdateDevice(string id);

        public abstract bool UpdateFirmware(string pathToUpdatePackage);

        public virtual void UpdateFirmwareCancel()
        {
        }

        /// <summary>
        /// Optional operations return DEVICE_UNSUPPORTED (12035) unless a derived class overrides
        /// them; SynchronizeCameraClock and MemCardDetected instead report success by default.
        /// </summary>
        public virtual int UnlockCard()
        {
            return DEVICE_UNSUPPORTED;
        }

        public virtual int LockCard()
        {
            return DEVICE_UNSUPPORTED;
        }

        public virtual int CreateFirmwareUpdateFolder(ref uint handle)
        {
            return DEVICE_UNSUPPORTED;
        }

        public virtual int SendObjectInfo(uint handle, uint fileSize, string filePath)
        {
            return DEVICE_UNSUPPORTED;
        }

        public virtual int SendObjectData(byte[] data)
        {
            return DEVICE_UNSUPPORTED;
        }

        public virtual int Reboot()
        {
            return DEVICE_UNSUPPORTED;
        }

        public virtual bool SynchronizeCameraClock()
        {
            return true;
        }

        #endregion

        #region Callback Imports
        // Register callbacks
        public virtual void RegisterFirmwareUpdateCallbacks(IntPtr firmwareUpdateProgressCallback, IntPtr firmwareUpdateCancelledCallback)
        {
            // Convert callback _ptrs into .Net delegates 
            var firmwareUpdateProgressHandler = (FirmwareUpdateProgressHandler)Marshal.GetDelegateForFunctionPointer(firmwareUpdateProgressCallback, typeof(FirmwareUpdateProgressHandler));
            // GetDelegateForFunctionPointer wraps the native function in a delegate of the given
            // type, so its signature must match that delegate; once subscribed, every later
            // FireFirmwareUpdateProgress calls into native code. The wrapper is kept alive by the
            // event field that holds it.
            FirmwareUpdateProgress += firmwareUpdateProgressHandler;
            var firmwareUpdateCancelledHandler = (FirmwareUpdateHandler)Marshal.GetDelegateForFunctionPointer(firmwareUpdateCancelledCallback, typeof(FirmwareUpdateHandler));
            FirmwareUpdateCancelled += firmwareUpdateCancelledHandler;
        }

        /// <summary>
        /// Hooks native functions to the indexing events: the progress pointer receives the six
        /// values from FireFileIndexingProgress and the complete pointer the device id. Registering
        /// twice subscribes twice, so each event then reaches the native function twice.
        /// </summary>
        public virtual void RegisterIndexFilesNativeCallbacks(IntPtr fileIndexingProgressCallback, IntPtr fileIndexingCompleteCallback)
        {
            // Convert callback _ptrs into .Net delegates 
            var fileIndexingProgressHandler = (DeviceFileToNativeHandler)Marshal.GetDelegateForFunctionPointer(fileIndexingProgressCallback, typeof(DeviceFileToNativeHandler));
            FileIndexingProgress += fileIndexingProgressHandler;
            var fileIndexingCompleteHandler = (StringBuilderHandler)Marshal.GetDelegateForFunctionPointer(fileIndexingCompleteCallback, typeof(StringBuilderHandler));
            FileIndexingComplete += fileIndexingCompleteHandler;
        }

        /// <summary>
        /// Maps the six native pointers onto the StringBuilder copy events in parameter order:
        /// started, byte progress, completed, interrupted, canceled and failed. None goes to the
        /// string-only or device-object events, which stay managed.
        /// </summary>
        public virtual void RegisterCopyFilesNativeCallbacks(IntPtr copyStartedCallback, IntPtr copyProgressCallback, IntPtr copyCompleteCallback, IntPtr copyInterruptedCallback, IntPtr copyCanceledCallback, IntPtr copyFailedCallback)
        {
            // Convert callback _ptrs into .Net delegates 
            var fileCopyStartedHandler = (StringBuildersHandler)Marshal.GetDelegateForFunctionPointer(copyStartedCallback, typeof(StringBuildersHandler));
            FileCopyStarted += fileCopyStartedHandler;
            var fileCopyProgressHandler = (FileProgressHandler)Marshal.GetDelegateForFunctionPointer(copyProgressCallback, typeof(FileProgressHandler));
            FileCopyProgress += fileCopyProgressHandler;
            var fileCopyCompleteHandler = (StringBuildersHandler)Marshal.GetDelegateForFunctionPointer(copyCompleteCallback, typeof(StringBuildersHandler));
            FileCopyCompleted += fileCopyCompleteHandler;
            var fileCopyInterruptedHandler = (StringBuilderHandler)Marshal.GetDelegateForFunctionPointer(copyInterruptedCallback, typeof(StringBuilderHandler));
            FileCopyInterrupted += fileCopyInterruptedHandler;
            var fileCopyCanceledHandler = (StringBuilderHandler)Marshal.GetDelegateForFunctionPointer(copyCanceledCallback, typeof(StringBuilderHandler));
            FileCopyCanceled += fileCopyCanceledHandler;
            var fileCopyFailedHandler = (FileCopyFailedHandler)Marshal.GetDelegateForFunctionPointer(copyFailedCallback, typeof(FileCopyFailedHandler));
            FileCopyFailed += fileCopyFailedHandler;
        }

        /// <summary>
        /// Parameter names differ from the events they feed: deleteProgressCallback goes to
        /// FileDeleteProgress, deleteCompleteCallback to FilesDeleteDone, deleteCanceledCallback to
        /// FileDeleteCanceled, deleteFileFailedCallback to FileDeleteFailed and
        /// deleteFileCompletedCallback to FileDeleteCompleted.
        /// </summary>
        public virtual void RegisterDeleteFilesNativeCallbacks(IntPtr deleteStartedCallback, IntPtr deleteProgressCallback, IntPtr deleteCompleteCallback, IntPtr deleteCanceledCallback, IntPtr deleteFileFailedCallback, IntPtr deleteFileCompletedCallback)
        {
            // Convert callback _ptrs into .Net delegates 
            var deleteStartedHandler = (StringBuilderHandler)Marshal.GetDelegateForFunctionPointer(deleteStartedCallback, typeof(StringBuilderHandler));
            DeleteStarted += deleteStartedHandler;
            var deleteProgressHandler = (FileProgressHandler)Marshal.GetDelegateForFunctionPointer(deleteProgressCallback, typeof(FileProgressHandler));
            FileDeleteProgress += deleteProgressHandler;
            var deleteCompleteHandler = (StringBuilderHandler)Marshal.GetDelegateForFunctionPointer(deleteCompleteCallback, typeof(StringBuilderHandler));
            FilesDeleteDone += deleteCompleteHandler;
            var deleteCanceledHandler = (StringBuilderHandler)Marshal.GetDelegateForFunctionPointer(deleteCanceledCallback, typeof(StringBuilderHandler));
            FileDeleteCanceled += deleteCanceledHandler;
            var deleteFileFailedHandler = (StringBuildersHandler)Marshal.GetDelegateForFunctionPointer(deleteFileFailedCallback, typeof(StringBuildersHandler));
            FileDeleteFailed += deleteFileFailedHandler;
            var deleteFileCompletedHandler = (StringBuildersHandler)Marshal.GetDelegateForFunctionPointer(deleteFileCompletedCallback, typeof(StringBuildersHandler));
            FileDeleteCompleted += deleteFileCompletedHandler;
        }
        #endregion

        #region Camera Identification
        /// <summary>
        /// Only the extension is tested, upper-cased so ".jpg" and ".JPG" both match; any JPEG name
        /// returns true.
        /// </summary>
        public static bool IsMultiJpeg(string filename)
        {
            if (Path.GetExtension(filename).ToUpper() != ".JPG")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only for a JPEG extension together with a base name starting with the prefix tested
        /// below; that prefix test is case-sensitive.
        /// </summary>
        public static bool IsSingleJpeg(string filename)
        {
            if (Path.GetExtension(filename).ToUpper() != ".JPG")
            {
                return false;
            }
            var fileName = Path.GetFileNameWithoutExtension(filename);
            if (fileName.StartsWith("GOPR"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when a MISC folder exists at the drive root and holds no version.txt.
        /// drivePath is joined by concatenation, so it must end with a separator: "E:\" gives
        /// "E:\MISC".
        /// </summary>
        public static bool IsHeroOrHero2(string deviceId, string drivePath)
        {
            var miscPath = string.Format("{0}MISC", drivePath);
            if (!Directory.Exists(miscPath))
            {
                return false;
            }
            var versionFilePath = string.Format(@"{0}MISC\version.txt", drivePath);
            if (File.Exists(versionFilePath))
            {
                return false;
            }
            return true;
        }

        public static bool IsHero3PlusMscCamera(JalteTorDevice device)
        {
            if (device == null)
            {
                return false;
            }
            if (!device.CameraName.Contains("HERO3+"))
            {
                return false;
            }
            if (string.IsNullOrEmpty(device.FirmwareVersion))
            {
                return false;
            }
            // Only major.minor is compared, so "02.00.00" reads as 2.0.
            var firmwareVersion = Convert.ToDouble(string.Join(".", device.FirmwareVersion.Split('.').Take(2)), System.Globalization.CultureInfo.InvariantCulture);
            if (firmwareVersion > 2d)
            {
                return false;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Fields keep their declared defaults; a derived constructor sets identity, paths and the
        /// logger.
        /// </summary>
        protected JalteTorDevice()
        {
        }

        /// <summary>
        /// Starts a copy of every planned file. Only Win32Exception is caught and written to the
        /// console; the DirectoryNotFoundException raised for a missing source folder and any other
        /// exception reach the caller.
        /// </summary>
        protected void DirectoryCopyWithProgress(string sourceDirName)
        {
            FireImportFileCopyProgressCurrentFile(0, 1);    // Files copied are tracked within CopyProgressCallback

            try
            {
                DoDirectoryCopyWithProgress(sourceDirName);
            }
            catch (Win32Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Share of all planned bytes already handled: finished files plus the running count of the
        /// file in flight, over BytesTotal. Example: 300 MB finished and 50 MB of the current file
        /// out of 1000 MB gives 0.35 and returns 35; the cast truncates, so 35.9 also returns 35.
        /// </summary>
        protected int CalculateImportProgress()
        {
            var progress = Convert.ToDouble(_importDataInfo.BytesTotalProgress + _importDataInfo.CurrentFileBytesProgress) /
                Convert.ToDouble(_importDataInfo.BytesTotal);
            return (int)(progress * 100);
        }

        /// <summary>
        /// Deletes supported files at the top of sourceDirName, then handles each immediate
        /// subdirectory. currentFile is passed by reference so numbering continues across folders,
        /// the cancel flag is tested before and after each subdirectory's files, and subfolder
        /// paths are built by concatenation, so sourceDirName must end with a separator.
        /// </summary>
        protected void DirectoryDelete(string sourceDirName, int currentFile)
        {
            DeleteDirectoryFiles(sourceDirName, ref currentFile);
           var targetDirInfo = new DirectoryInfo(sourceDirName);
            foreach (var subdirectory in targetDirInfo.GetDirectories())
            {
                if (Convert.ToBoolean(_cancelDelete))
                {
                    break;
                }
                DeleteDirectoryFiles((sourceDirName + subdirectory.Name), ref currentFile);  // Purge each subdirectory individually
                if (Convert.ToBoolean(_cancelDelete))
                {
                    break;
                }
                // The recursive delete removes whatever DeleteDirectoryFiles left, so unsupported
                // files and nested folders inside a subdirectory go too, while unsupported files
                // at the top level remain.
                subdirectory.Delete(true);
            }
        }

        #region Directory Copy, Delete

        /// <summary>
        /// Checks that sourceDirName exists but copies the entries of _importDataInfo.Files rather
        /// than the folder's contents: each value's Name is the source and each key the target.
        /// </summary>
        private void DoDirectoryCopyWithProgress(string sourceDirName)
        {
            var dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
            }

            foreach (var file in _importDataInfo.Files)
            {
                // The key is the lowercased target path, so copied files and any folders created
                // for them get lowercase names.
                CopySingleFile(file.Value.Name, file.Key);
            }
        }

        /// <summary>
        /// Hook called with old target, new target and source path whenever a target is set during
        /// indexing or changed by UpdateFileDestinationLocation; during indexing the source path is
        /// passed as the old target. The base version does nothing.
        /// </summary>
        protected virtual void DestinationPathUpdate(string oldTargetFullName, string newTargetFullName, string sourceFullName) { }

        private void DeleteDirectoryFiles(string sourceDirName, ref int currentFile)
        {
            var dir = new DirectoryInfo(sourceDirName);
            // The total comes from the indexed file count, while every file in this folder is
            // visited and counted, including unsupported ones.
            var totalFiles = (int)GetFileCount();
            foreach (var file in dir.GetFiles())
            {
                DeleteSingleFile(file);
                // Percent is computed before incrementing: with currentFile starting at 0 and 20
                // planned files the reports run 0, 5, 10 and so on; with none planned, 0.
                var percentDone = totalFiles == 0 ? 0 : (int)(currentFile / Convert.ToDouble(totalFiles) * 100);
                FireDeleteProgressAllFiles(percentDone, currentFile, totalFiles);
                currentFile++;
            }
        }

        /// <summary>
        /// Missing or unsupported files are skipped silently; the cancel flag is checked after
        /// those tests, so only supported, present files raise DeleteCanceled.
        /// </summary>
        private void DeleteSingleFile(FileInfo file)
        {
            if (!file.Exists)
            {
                return;
            }

            if (!SourceMediaFile.IsSupportedMediaType(file.Name))
            {
                return;
            }

            if (Convert.ToBoolean(_cancelDelete))
            {
                FireDeleteCanceled(this);
                return;
            }

            try
            {
                // Deletes the whole base-name group before reporting success; any exception from
                // that group becomes FileDeleteFailed and the caller's loop continues.
                DeleteFilesWithIdenticalRoot(file);
                FireFileDeleteCompleted(file.FullName);
            }
            catch (Exception)
            {
                FireFileDeleteFailed(file.FullName);
            }
        }

        /// <summary>
        /// Deletes every file in the same folder whose name without extension equals the root
        /// file's, so deleting clip.MP4 also removes clip.JPG and clip.TXT beside it. The
        /// comparison is ordinal and case-sensitive, and the root file itself is in the list.
        /// </summary>
        private void DeleteFilesWithIdenticalRoot(FileInfo rootFile)
        {
            var directory = Path.GetDirectoryName(rootFile.FullName);
            var baseName = Path.GetFileNameWithoutExtension(rootFile.FullName);
            var directoryInfo = new DirectoryInfo(directory);
            var files = directoryInfo.GetFiles().Where(f => Path.GetFileNameWithoutExtension(f.FullName) == baseName).ToList();
            foreach (var file in files)
            {
                file.Delete();
            }
        }
        #endregion

        #region Files Indexing

        /// <summary>
        /// Adds a sequence file to the group for its sequence id, creating and registering the
        /// group the first time the id appears. Only the creation date, group and file id are set
        /// here; target folders are named later, once group sizes are final.
        /// </summary>
        private void ImportDataHandleSequenceFiles(SourceMediaFile sourceMediaFile, ref Dictionary<int, SourceMediaGroup> groups)
        {
            var groupId = PicturesUtils.GetSequenceGroupId(sourceMediaFile.Name);
            var group = new SourceMediaGroup();
            if (groups.ContainsKey(groupId))
            {
                groups.TryGetValue(groupId, out group);
            }
            else
            {
                group.Id = groupId;
                groups.Add(groupId, group);
            }
            sourceMediaFile.CreationDateTime = GetFileCreationDate(sourceMediaFile.Name);
            sourceMediaFile.Group = group;
            sourceMediaFile.FileId = PicturesUtils.GetFileId(sourceMediaFile.Name);
            group.Files.Add(sourceMediaFile);
        }

        /// <summary>
        /// Adds a plain still or video to group 0 and settles its target now, since such files do
        /// not depend on other files: day folder from the creation date, then CameraFolderName
        /// beneath it.
        /// </summary>
        private void ImportDataHandleStillImagesAndVideos(Dictionary<int, SourceMediaGroup> groups, string sourceFile, SourceMediaFile sourceMediaFile)
        {
            SourceMediaGroup mediaGroup;
            if (groups.ContainsKey(0))
            {
                groups.TryGetValue(0, out mediaGroup);
            }
            else
            {
                mediaGroup = new SourceMediaGroup();
                groups.Add(0, mediaGroup);
            }
            sourceMediaFile.CreationDateTime = GetFileCreationDate(sourceMediaFile.Name);
            // Path.Combine with an empty CameraFolderName returns the day folder alone.
            sourceMediaFile.TargetDirectory = Path.Combine(FileSystemIOUtils.GetDirectoryNameForGivenDateTime(sourceMediaFile.CreationDateTime), CameraFolderName);
            sourceMediaFile.Type = SourceMediaHelper.GetCameraMediaType(sourceMediaFile.Name);
            sourceMediaFile.FileId = PicturesUtils.GetFileId(sourceMediaFile.Name);
            var potentialTargetFile = new FileInfo(sourceMediaFile.TargetFullName);
            // An existing file at the target keeps the planned name when it matches in size and
            // creation time, so the copy step later skips it; otherwise a numbered name such as
            // "clip (1).MP4" is chosen.
            if (potentialTargetFile.Exists)
            {
                if (!HasSameFileSizeAndCreationDate(sourceFile, potentialTargetFile))
                {
                    sourceMediaFile.TargetName = GetUniqueFileName(sourceFile, potentialTargetFile);
                }
            }
            mediaGroup.Files.Add(sourceMediaFile);
        }

        /// <summary>
        /// Names a folder for every sequence group, skipping group 0. Bursts become "Burst Sequence
        /// n" and the rest "Time Lapse n", each under the day folder of the group's first file. The
        /// two counters start at 1 per indexing run and are shared across all groups and days, so
        /// two bursts on different days get numbers 1 and 2.
        /// </summary>
        private void ImportDataFinalizeBurstsAndTimeLapseGroupsTargetFileNames(Dictionary<int, SourceMediaGroup> groups)
        {
            var nextAvailBurstDir = 1;
            var nextAvailTimeLapseDir = 1;
            foreach (var group in groups.Values)
            {
                if (group.Id != 0)
                {
                    // The first file's creation date decides the day folder for the whole group,
                    // even if later files fall on another day.
                    var groupDestinationPath = Path.Combine(FileSystemIOUtils.GetDirectoryNameForGivenDateTime(group.Files[0].CreationDateTime), CameraFolderName);
                    if (IsPhotoBurst(group))
                    {
                        group.TargetDirectory = GetUniqueDirectoryNameForSequence(groupDestinationPath, "Burst Sequence", ref nextAvailBurstDir, group.Files[0].Name);
                        group.Type = SourceMediaType.PhotoBurst;
                        ImportDataFinalizeBurstAndTimeLapseFilesTargetFileNames(group);
                    }
                    else
                    {
                        group.TargetDirectory = GetUniqueDirectoryNameForSequence(groupDestinationPath, "Time Lapse", ref nextAvailTimeLapseDir, group.Files[0].Name);
                        group.Type = SourceMediaType.TimeLapse;
                        ImportDataFinalizeBurstAndTimeLapseFilesTargetFileNames(group);
                    }
                }
            }
        }

        /// <summary>
        /// With the group folder fixed, each file is checked for a collision there and renamed only
        /// when an existing file differs in size or creation time.
        /// </summary>
        private void ImportDataFinalizeBurstAndTimeLapseFilesTargetFileNames(SourceMediaGroup group)
        {
            foreach (var file in group.Files)
            {
                var potentialTargetFile = new FileInfo(file.TargetFullName);
                if (potentialTargetFile.Exists)
                {
                    if (!HasSameFileSizeAndCreationDate(file.Name, potentialTargetFile))
                    {
                        file.TargetName = GetUniqueFileName(file.Name, potentialTargetFile);
                    }
                }
            }
        }

        /// <summary>
        /// Walks every file in every group: notifies DestinationPathUpdate, files its lowercased
        /// target path as picture or video, reads its source size, adds it to Files and BytesTotal,
        /// and reports it. Supported files that are neither picture nor video still count in Files
        /// and BytesTotal.
        /// </summary>
        private void ImportDataCalculateTotals(ImportDataInfo importDataInfo, Dictionary<int, SourceMediaGroup> groups)
        {
            foreach (var group in groups.Values)
            {
                foreach (var file in group.Files)
                {
                    DestinationPathUpdate(file.Name, file.TargetFullName, file.Name);
                    if (PicturesUtils.IsJalteTorPicture(file.Extension))
                    {
                        importDataInfo.FilesTotalPictures.Add(file.TargetFullName.ToLower());
                    }
                    else if (VideosUtils.IsJalteTorVideo(file.Extension))
                    {
                        importDataInfo.FilesTotalVideos.Add(file.TargetFullName.ToLower());
                    }

                    // Size is read from the source path here, and CopyVerify later compares each
                    // copy's length against this value.
                    file.SizeBytes = GetFileSizeBytes(file.Name);
                    // Add throws ArgumentException when two files map to the same lowercased
                    // target, which ends indexing through the caller's catch.
                    importDataInfo.Files.Add(file.TargetFullName.ToLower(), file);
                    importDataInfo.BytesTotal += file.SizeBytes;
                    FireFileIndexingProgress(this, file);
                }
            }
        }

        // This method sets up name of folder for the burst or time lapse group   .
        private string GetUniqueDirectoryNameForSequence(string groupDestinationPath, string groupFolderName, ref int nextAvailableNumber, string firstFileInGroupSourceName)
        {
            // Tries "<name> 1", "<name> 2" and so on under groupDestinationPath until
            // IsUniqueDirectory accepts one. The counter is incremented after every attempt,
            // including the accepted one, so the caller's next group starts one past it: accepting
            // "Burst Sequence 1" leaves the counter at 2.
            var candidateDirectory = string.Empty;

            do
            {
                candidateDirectory = Path.Combine(groupDestinationPath, string.Format("{0} {1}", groupFolderName, nextAvailableNumber));
                nextAvailableNumber++;
            } while (!IsUniqueDirectory(candidateDirectory, firstFileInGroupSourceName));
            return candidateDirectory;
        }

        // This method makes the filename unique 
        private string GetUniqueFileName(string sourceFile, FileInfo targetFile)
        {
            // Tries "<name> (1)<ext>", "<name> (2)<ext>" and so on in the target's folder until
            // IsUniqueFile accepts one, and returns only the file name. Example: clip.MP4 becomes
            // clip (1).MP4, or clip (2).MP4 if clip (1).MP4 already exists with a different size
            // or date.
            var targetFileWithoutExtension = Path.GetFileNameWithoutExtension(targetFile.Name);
            var uniqueFilename = string.Empty;
            var index = 1;

            do
            {
                uniqueFilename = string.Format(@"{0}\{1} ({2}){3}", targetFile.DirectoryName, targetFileWithoutExtension, index++, targetFile.Extension);   // Start at 1. 
            } while (!IsUniqueFile(sourceFile, uniqueFilename));
            return Path.GetFileName(uniqueFilename);
        }

        /// <summary>
        /// A folder is usable when it does not exist yet, or when it already holds the group's
        /// first file with matching size and creation time, so a group imported before reuses its
        /// folder. An existing folder without that file, or with a differing copy, is rejected.
        /// </summary>
        private bool IsUniqueDirectory(string candidateDirectory, string sourceNameOfFirstFileInGroup)
        {
            if (!Directory.Exists(candidateDirectory))
            {
                return true;
            }
            var fileName = Path.GetFileName(sourceNameOfFirstFileInGroup);
            var potentialTargetFile = new FileInfo(Path.Combine(candidateDirectory, fileName));
            if (!potentialTargetFile.Exists)
            {
                return false;
            }
            if (!HasSameFileSizeAndCreationDate(sourceNameOfFirstFileInGroup, potentialTargetFile))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A name is usable when nothing exists there or the existing file matches in size and
        /// creation time, so re-importing the same file lands on the same name.
        /// </summary>
        private bool IsUniqueFile(string sourceFile, string targetFullFileName)
        {
            var potentialTargetFile = new FileInfo(targetFullFileName);
            if (!potentialTargetFile.Exists)
            {
                return true;
            }
            if (!HasSameFileSizeAndCreationDate(sourceFile, potentialTargetFile))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Defines the same file for every skip and rename decision: exact DateTime equality of
        /// creation times, then equal length. The size is read only when the times match.
        /// </summary>
        private bool HasSameFileSizeAndCreationDate(string sourceFile, FileInfo targetFile)
        {
            var sourceCreationTime = GetFileCreationDate(sourceFile);
            if (sourceCreationTime != targetFile.CreationTime)
            {
                return false;
            }
            var sourceFileSizeBytes = GetFileSizeBytes(sourceFile);
            if (sourceFileSizeBytes != targetFile.Length)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A group is a burst only when it has exactly 3, 5, 10 or 30 files, so groups of 9 or 11
        /// files are handled as time lapses.
        /// </summary>
        private bool IsPhotoBurst(SourceMediaGroup photoSequenceGroup)
        {
            if (photoSequenceGroup.Files.Count == 3)
            {
                return true;
            }
            if (photoSequenceGroup.Files.Count == 5)
            {
                return true;
            }
            if (photoSequenceGroup.Files.Count == 10)
            {
                return true;
            }
            if (photoSequenceGroup.Files.Count == 30)
            {
                return true;
            }
            return false;    // Returning false will send them to the folder for time lapse groups.
        }
        #endregion
        #region Change Destination
        /// <summary>
        /// Re-targets every planned file under a new location: each entry gets a new key from
        /// SwapPaths, the picture and video lists are updated in place, and the hook is told of the
        /// move. The new dictionary replaces Files only at the end, so if Add throws on a repeated
        /// key Files is left unchanged while the lists may already hold some new paths.
        /// </summary>
        public virtual void UpdateFileDestinationLocation(string location)
        {
            _importRootPath = location;
            FileSystemIo.SetDestinationDirectory(location);
            var updatedFiles = new Dictionary<string, SourceMediaFile>();
            foreach (var file in _importDataInfo.Files)
            {
                var oldTargetFullFileName = file.Key;
                // New keys keep the casing SwapPaths returns and are not lowercased as indexing's
                // keys are.
                var newTargetFullFileName = SwapPaths(file.Value, oldTargetFullFileName);
                updatedFiles.Add(newTargetFullFileName, file.Value);
                // IndexOf compares exact strings, so a list entry is updated only when it equals
                // the old key.
                var pictureIndex = _importDataInfo.FilesTotalPictures.IndexOf(oldTargetFullFileName);
                if (pictureIndex >= 0)
                {
                    _importDataInfo.FilesTotalPictures[pictureIndex] = newTargetFullFileName;
                }
                var videoIndex = _importDataInfo.FilesTotalVideos.IndexOf(oldTargetFullFileName);
                if (videoIndex >= 0)
                {
                   _importDataInfo.FilesTotalVideos[videoIndex]= newTargetFullFileName;
                }

                DestinationPathUpdate(oldTargetFullFileName, newTargetFullFileName, file.Value.Name);
            }
            _importDataInfo.Files = updatedFiles;
        }

        /// <summary>
        /// Keeps the planned file name, including any " (n)" suffix from GetUniqueFileName, and
        /// rebuilds the folder from CameraFolderName and the source's creation time.
        /// </summary>
        private string SwapPaths(SourceMediaFile source, string oldDestination)
        {
            var justTheFileName = Path.GetFileName(oldDestination);
            var newDestinationPathForNormalFile = FileSystemIOUtils.GetDirectoryNameForFileWithCameraNameAndDateTime(justTheFileName, CameraFolderName, source.CreationDateTime);
            var newFullTargetPathAndFileName = Path.Combine(newDestinationPathForNormalFile, justTheFileName);
            return newFullTargetPathAndFileName;
        }
        #endregion
    }
}
