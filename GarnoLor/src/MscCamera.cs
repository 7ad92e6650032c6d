/*
 * Models a camera that mounts as a mass-storage drive. UpdateDevice reads the camera's JSON
 * version file to set its id, name and firmware, and it subscribes the import progress handlers
 * that count files into ImportedFiles. Copy and delete work over the media folder through
 * base-class helpers, then read State to choose which outcome event to fire. Firmware update and
 * the analytics calls report no support.
 */
using System;
using System.IO;
using System.Collections.Generic;
using NorsaTec;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GarnoLor
{
    public class MscCamera : JalteTorDevice
    {
        public MscCamera()
        {
            _logger = new Logger();
            DeviceType = DeviceType.MscCamera;
            ImportDataInfo = new ImportDataInfo();
        }

        /// <summary>
        /// Resets both the import totals and the imported-file list, which the progress handlers
        /// below read for their counts.
        /// </summary>
        public override void ClearCachedData()
        {
            ImportDataInfo.Clear();
            ImportedFiles.Clear();
        }

        public override bool UpdateFirmware(string pathToUpdatePackage)
        {
            return false;
        }

        public override List<string> GetFileNames()
        {
            var fileList = new List<string>();
            // A missing or unset media folder gives an empty list rather than an exception.
            if (string.IsNullOrEmpty(_mediaFilePath))
            {
                return fileList;
            }

            if (!Directory.Exists(_mediaFilePath))
            {
                return fileList;
            }

            // Videos come first, then stills, and every subfolder is searched.
            var files = Directory.GetFiles(_mediaFilePath, "*.mp4", SearchOption.AllDirectories);
            fileList.AddRange(files);
            files = Directory.GetFiles(_mediaFilePath, "*.jpg", SearchOption.AllDirectories);
            fileList.AddRange(files);

            return fileList;

        }

        public override List<string> GetImportedFiles()
        {
            return ImportedFiles;
        }

        public override void CopyAllFilesToDesktop()
        {
            try
            {
                DirectoryCopyWithProgress(_mediaFilePath);

                // Cancellation is checked before verification, so a cancelled copy never runs
                // CopyVerify.
                if (State == DeviceState.CopyingCanceled)
                {
                    FireCopyCanceled(this);
                }
                else if (!CopyVerify())
                {
                    FireCopyFailed(this);
                }
                else
                {
                    FireCopyDone(this);
                }
            }
            catch (FileNotFoundException e)
            {
                _logger.Error("Error copying file", e);
                // A missing file fires the interrupted event, and so does any other exception
                // below, after it is logged.
                FireCopyInterrupted(this);
            }
            catch (Exception e)
            {
                _logger.Error("General error copying file", e);
                FireCopyInterrupted(this);
            }
        }

        public override void DeleteAllFiles()
        {
            try
            {
                // The files are numbered from 1 in the delete progress.
                DirectoryDelete(_mediaFilePath, 1);

                if (State == DeviceState.DeletingCanceled)
                {
                    FireDeleteCanceled(this);
                    return;
                }
            }
            catch (Exception e)
            {
                _logger.ErrorFormat("DeleteAllFiles Error: {0}", e.Message);
                FireFileDeleteFailed(_mediaFilePath);
            }

            // Reached after an exception too, so a delete that threw reports the media folder as
            // failed and then done; only a cancelled delete returns early.
            FireDeleteDone(this);
        }

        /// <summary>
        /// Every analytics method returns the same DEVICE_UNSUPPORTED code and leaves its ref
        /// argument untouched.
        /// </summary>
        public override int GetAnalytics(ref byte[] data)
        {
            return DEVICE_UNSUPPORTED;
        }

        public override int GetAnalyticsInfo(ref uint size)
        {
            return DEVICE_UNSUPPORTED;
        }

        public override int GetAnalyticsData(ref byte[] data, uint size)
        {
            return DEVICE_UNSUPPORTED;
        }

        public override int ClearAnalytics()
        {
            return DEVICE_UNSUPPORTED;
        }

        public override void UpdateDevice(string id)
        {
            // The argument is treated as the path to a version file, and the factory passes the
            // version file path here.
            if (File.Exists(id))
            {
                // Parse camera details from version file //
                var jsonStr = File.ReadAllText(id);
                // Every space is stripped before parsing, including spaces inside string values.
                jsonStr = jsonStr.Replace(" ", string.Empty);
                dynamic json = JToken.Parse(jsonStr);
                string infoVersion = json.infoversion;
                string firmwareVersion = json.firmwareversion;
                string wifiVersion = json.wifiversion;
                string wifiBootloaderVersion = json.wifibootloaderversion;
                string wifiMac = json.wifimac;
                string cameraType = json.cameratype;

                // The MAC is appended to the id that is already set, so the caller must assign
                // DeviceId first; an id of X and a MAC of M give XM.
                DeviceId += wifiMac;
                CameraName = cameraType;
                SetModelAndFirmware(firmwareVersion);
            }
            else if (IsHeroOrHero2(DeviceId, DrivePath))
            {
                CameraName = "HD2"; // Its a hero2,but it doesnt have a media file, this way we can distinguish it from a 960 //
            }

            // Each call adds another subscription, so the handlers run once for every call made to
            // this method.
            ImportProgressFileCopyProgress += MscCamera_ImportProgressFileCopyProgress;
            ImportProgressFileCopyCompleted += MscCamera_ImportProgressFileCopyCompleted;
        }

        void MscCamera_ImportProgressFileCopyProgress(string fileName)
        {
            // The current file is not in ImportedFiles yet, hence the plus one: with two files
            // imported, the third is reported as file 3 of FilesTotal.
            FireImportFileCopyProgressAllFiles(CalculateImportProgress(), ImportedFiles.Count + 1, ImportDataInfo.FilesTotal);
        }

        void MscCamera_ImportProgressFileCopyCompleted(string fileName)
        {
            // Reporting before the Add keeps the completed file on the same number as its progress
            // events.
            FireImportFileCopyProgressAllFiles(CalculateImportProgress(), ImportedFiles.Count + 1, ImportDataInfo.FilesTotal);
            ImportedFiles.Add(fileName);
        }
    }
}
