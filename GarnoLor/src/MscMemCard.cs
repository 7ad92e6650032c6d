/*
 * Represents a mass-storage memory card as a device whose media sits under a folder path. It lists
 * video and image files, copies or deletes that folder tree, and reports each outcome through base
 * class events. UpdateDevice reads the device details from a JSON file on the card and hooks the
 * per-file copy events, which turn into overall import progress. After a copy or delete returns,
 * State tells a cancel apart from a normal finish. Analytics and firmware updates are not
 * supported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalroBex;
using Newtonsoft.Json.Linq;

namespace GarnoLor
{
    public class MscMemCard : JalteTorDevice
    {
        public MscMemCard()
        {
            _logger = new NorsaTec.Logger();

            DeviceType = DeviceType.MscCard;
            ImportDataInfo = new ImportDataInfo();
        }

        /// <summary>
        /// Empties the import details and the imported-name list that the progress handlers below
        /// read, so the next import starts counting again.
        /// </summary>
        public override void ClearCachedData()
        {
            ImportDataInfo.Clear();
            ImportedFiles.Clear();
        }

        /// <summary>
        /// Always reports false, and no update is attempted on this kind of device.
        /// </summary>
        public override bool UpdateFirmware(string pathToUpdatePackage)
        {
            return false;
        }

        /// <summary>
        /// Returns full paths of every .mp4 file and then every .jpg file anywhere under the media
        /// folder. An unset or missing folder gives an empty list rather than an exception.
        /// </summary>
        public override List<string> GetFileNames()
        {
            List<string> allFiles = new List<string>();

            if (string.IsNullOrEmpty(_mediaFilePath))
                return allFiles;
            if (!Directory.Exists(_mediaFilePath))
                return allFiles;

            string[] videoFiles = Directory.GetFiles(_mediaFilePath, "*.mp4", SearchOption.AllDirectories);
            allFiles.AddRange(videoFiles);

            string[] imageFiles = Directory.GetFiles(_mediaFilePath, "*.jpg", SearchOption.AllDirectories);
            allFiles.AddRange(imageFiles);

            return allFiles;
        }

        public override List<string> GetImportedFiles()
        {
            return ImportedFiles;
        }


        public override void CopyAllFilesToDesktop()
        {
            try
            {
                DirectoryCopyWithProgress(this._mediaFilePath);
                // The copy helper returns normally on cancel, so State is what separates a
                // canceled copy from a finished one. Only a finished copy is checked by
                // CopyVerify.
                if (State == DeviceState.CopyingCanceled)
                {
                    FireCopyCanceled(this);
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
            catch (Exception e)
            {
                // Any exception during the copy or the verify is reported as an interrupted copy,
                // not a failed one.
                _logger.Error("General error copying MSC files", e);
                FireCopyInterrupted(this);
            }
           
        }
        /// <summary>
        /// FireDeleteDone is raised on success and also after a logged exception, which first
        /// reports the media folder as failed; only a cancel skips it.
        /// </summary>
        public override void DeleteAllFiles()
        {
            try
            {
                DirectoryDelete(this._mediaFilePath, 1);
                if (State == DeviceState.DeletingCanceled)
                {
                    FireDeleteCanceled(this);
                    return;
                }

            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
                FireFileDeleteFailed(_mediaFilePath);

            }
            FireDeleteDone(this);

        }

        /// <summary>
        /// None of the analytics calls touch their ref arguments, and each returns
        /// DEVICE_UNSUPPORTED.
        /// </summary>
        public override int GetAnalyticsInfo(ref uint size)
        {
            return DEVICE_UNSUPPORTED;
        }

        public override int GetAnalyticsData(ref byte[] data, uint size)
        {
            return DEVICE_UNSUPPORTED;
        }

        public override int GetAnalytics(ref byte[] data)
        {
            return DEVICE_UNSUPPORTED;
        }

        public override int ClearAnalytics()
        {
            return DEVICE_UNSUPPORTED;
        }

        public override UInt32 GetTotalNumberOfObjects()
        {
            if (string.IsNullOrWhiteSpace(_mediaFilePath))//guard against the initial look ups
            {
                return 0;
            }
            // Counts files of every extension, so the result can exceed the count from
            // GetFileNames: a folder with 3 .mp4, 2 .jpg and 1 .txt gives 6 here and 5 there.
            return (UInt32)Directory.EnumerateFiles(_mediaFilePath, "*", SearchOption.AllDirectories).Count();
        }

        public override void UpdateDevice(string id)
        {
            // The id is used as a drive letter, so id "E" reads E:\MISC\version.txt. Without that
            // file the method returns before any property is set or any handler is attached.
            id = string.Format(@"{0}:\MISC\version.txt", id);
            if (!File.Exists(id)) return;
            string json = File.ReadAllText(id);
            // Every space is stripped before parsing, including spaces inside string values, so no
            // value read below contains a space.
            json = json.Replace(" ", string.Empty);
            dynamic item = JToken.Parse(json);
            string infoVersion = item.infoversion;

            string firmwareId = item.firmwareversion;

            string wifiVersion = item.wifiversion;

            string wifiBootloader = item.wifibootloader;

            string macAddress = item.wifimac;

            string model = item.cameratype;

            string serialNumber = item.cameraserialnumber;

            // The MAC value is appended to whatever DeviceId already holds rather than replacing
            // it.
            DeviceId += macAddress;
            CameraName = model;
            // The serial number from the file is used when present, else the MAC value. If both
            // are blank, SerialNumber keeps its earlier value.
            if (!string.IsNullOrWhiteSpace(serialNumber))
            {
                SerialNumber = serialNumber;
            }
            else if (!string.IsNullOrWhiteSpace(macAddress))
            {
                SerialNumber = macAddress;
            }

            SetModelAndFirmware(firmwareId);

            // The handlers are attached only here, so import progress is reported only once
            // UpdateDevice has found the version file.
            ImportProgressFileCopyProgress += MscMemCard_ImportProgressFileCopyProgress;
            ImportProgressFileCopyCompleted += MscMemCard_ImportProgressFileCopyCompleted;
        }

        private void MscMemCard_ImportProgressFileCopyProgress(string fileName)
        {
            // Reports the file in hand by its one-based position: with 2 files already imported,
            // progress on the third file reports 3 of FilesTotal.
            FireImportFileCopyProgressAllFiles(this.CalculateImportProgress(), ImportedFiles.Count + 1, ImportDataInfo.FilesTotal);
        }

        private void MscMemCard_ImportProgressFileCopyCompleted(string fileName)
        {
            FireImportFileCopyProgressAllFiles(this.CalculateImportProgress(), ImportedFiles.Count + 1, ImportDataInfo.FilesTotal);
            // The name is added after the progress report, so completing the third file also
            // reports 3 before the count becomes 3.
            ImportedFiles.Add(fileName);
        }
    }
}
