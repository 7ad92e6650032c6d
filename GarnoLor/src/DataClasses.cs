/*
 * Holds the data model for importing pictures and videos from a device: enums for the kind of
 * device and the stages of the import flow, a per-file record, a group of files, and a progress
 * snapshot. A SourceMediaFile keeps its own group id, target directory and type. Once its Group
 * field is set, those properties read from the group instead, so every file in a group shares one
 * destination and type. ImportDataInfo collects file records keyed by string and counts pictures
 * and videos in two separate name lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DalroBex;

namespace GarnoLor
{
    public enum DeviceType { MscCamera, MtpCamera, MscCard, Unknown };
    /// <summary>
    /// Values mix connection status, each window of the import flow, and the running, canceled and
    /// failed states of the search, copy and delete steps.
    /// </summary>
    public enum DeviceState { 
        Connected,
        Disconnected,
        WelcomeWindow,
        LoginCreateAccountWindow,
        SaveLocationWindow,
        CameraFolderNameWindow,
        Searching,
        SearchingCanceled,
        NoFilesWindow,
        InsufficientDiskSpaceWindow,
        CopyingFiles,
        CopyingCanceled,
        DeleteOrKeepWindow,
        DeletingFiles,
        DeletingCanceled,
        CopyingFailed,
        ImportingDoneWindow
    };

    /// <summary>
    /// Numeric fields start at their type's MinValue until a setter assigns them.
    /// </summary>
    public class SourceMediaFile
    {
        DateTime _creationDateTime;
        string _targetName;
        string _name = string.Empty;
        string _extension = string.Empty;
        int _groupId = int.MinValue;
        int _fileId = int.MinValue;
        long _sizeBytes = long.MinValue;
        string _targetDirectory = string.Empty;
        SourceMediaType _type = SourceMediaType.Unknown;

        public SourceMediaGroup Group;

        public DateTime CreationDateTime { get { return _creationDateTime; } set { _creationDateTime = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string Extension { get { return _extension; } set { _extension = value; } }
        /// <summary>
        /// The setter always writes _groupId, but while a Group is attached the getter returns
        /// Group.Id, so the written value is not read back.
        /// </summary>
        public int GroupId { get { return Group != null ? Group.Id : _groupId;  } set { _groupId = value; } }
        public int FileId { get { return _fileId; } set { _fileId = value; } }
        public long SizeBytes { get { return _sizeBytes; } set { _sizeBytes = value; } }
        public string TargetDirectory { get { return Group != null ? Group.TargetDirectory : _targetDirectory; } set { _targetDirectory = value; } }
        public string TargetName { get { return _targetName; } set { _targetName = value; } }
        /// <summary>
        /// Joins the directory, which may come from the group, with the target name; e.g.
        /// "D:\Photos" and "IMG_1.jpg" give "D:\Photos\IMG_1.jpg".
        /// </summary>
        public string TargetFullName { get { return Path.Combine(TargetDirectory, _targetName) ; } }
        public SourceMediaType Type { get { return Group != null ? Group.Type : _type; } set { _type = value; } }
        public string UTI { get; set; }

        public SourceMediaFile(string fileName)
        {
            _name = fileName;
            // Keeps the leading dot and lowercases the extension, e.g. "a.JPG" gives ".jpg", the
            // same form IsSupportedMediaType checks.
            _extension = Path.GetExtension(fileName).ToLower();
            _targetName = Path.GetFileName(fileName);
            UTI = SourceMediaHelper.GetUTI(fileName);
        }

        /// <summary>
        /// Supported means the lowercased extension passes either the picture or the video check; a
        /// name without an extension passes an empty string to both checks.
        /// </summary>
        public static bool IsSupportedMediaType(string fileName)
        {
            if (PicturesUtils.IsJalteTorPicture(Path.GetExtension(fileName).ToLower()))
                return true;

            if (VideosUtils.IsJalteTorVideo(Path.GetExtension(fileName).ToLower()))
                return true;

            return false;
        }
    }
        
    public class SourceMediaGroup
    {
        SourceMediaType _type = SourceMediaType.Unknown;

        public int Id;
        public SourceMediaType Type { get { return _type; } set { _type = value; } }

        public string TargetDirectory = string.Empty;
        public List<SourceMediaFile> Files = new List<SourceMediaFile>();

        /// <summary>
        /// Decides by file count alone: exactly 3, 5, 10 or 30 files counts as a burst, so 4 or 6
        /// files gives false.
        /// </summary>
        public bool IsBurst()
        {
            if (Files.Count == 3)
                return true;

            if (Files.Count == 5)
                return true;

            if (Files.Count == 10)
                return true;

            if (Files.Count == 30)
                return true;

            return false;
        }
   }

    public class ImportDataInfo
    {
        public long BytesTotalProgress;
        public long BytesTotal;
        public string CurrentFileName;
        public string SourceFileName;
        public long CurrentFileBytesProgress;
        public Dictionary<string, SourceMediaFile> Files;

        public List<string> FilesTotalPictures;
        public List<string> FilesTotalVideos;
        /// <summary>
        /// Sums only the two name lists; entries in Files are not counted.
        /// </summary>
        public int FilesTotal { get { return FilesTotalPictures.Count + FilesTotalVideos.Count; } }

        public ImportDataInfo()
        {
            Files = new Dictionary<string, SourceMediaFile>();
            FilesTotalPictures = new List<string>();
            FilesTotalVideos = new List<string>();
        }

        /// <summary>
        /// Empties the collections in place rather than replacing them, so any code holding these
        /// lists sees them cleared.
        /// </summary>
        public void Clear()
        {
            BytesTotalProgress = 0;
            BytesTotal = 0;
            CurrentFileName = string.Empty;
            SourceFileName = string.Empty;
            CurrentFileBytesProgress = 0;
            Files.Clear();
            FilesTotalPictures.Clear();
            FilesTotalVideos.Clear();
        }
    }

}
