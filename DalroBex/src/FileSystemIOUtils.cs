using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace DalroBex
{
    /// <summary>
    /// Names the folders imported files go to and copies files with progress. Files go under the
    /// destination directory (by default the user's JalteTor videos folder) into a folder per day
    /// (yyyy-MM-dd) or per month (yyyy-MM), with an optional camera folder beneath it. The
    /// destination directory is shared by all instances and the static helpers, since indexing
    /// names its folders through the static helpers, which take no root of their own.
    /// </summary>
    public class FileSystemIOUtils
    {
        public enum DirectoryStructureType
        {
            DayFolders,
            YearMonth
        }

        /// <summary>
        /// Called by CopyFileEx when a stream starts and after each chunk; its answer continues or
        /// cancels the copy.
        /// </summary>
        public delegate CopyProgressResult CopyProgressRoutine(long TotalFileSize, long TotalBytesTransferred, long StreamSize, long StreamBytesTransferred, uint dwStreamNumber, CopyProgressCallbackReason dwCallbackReason, IntPtr hSourceFile, IntPtr hDestinationFile, IntPtr lpData);

        /// <summary>
        /// Copies a file, reporting progress to the routine. The copy stops and returns false when
        /// the routine answers Cancel or cancel becomes non-zero.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CopyFileExW", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CopyFileEx(string lpExistingFileName, string lpNewFileName, CopyProgressRoutine lpProgressRoutine, IntPtr lpData, ref int pbCancel, CopyFileFlags dwCopyFlags);

        private static string _destinationDirectory;
        private DirectoryStructureType _directoryStructureType = DirectoryStructureType.DayFolders;

        /// <summary>
        /// Null or empty goes back to the user's JalteTor videos folder.
        /// </summary>
        public void SetDestinationDirectory(string destinationDirectory)
        {
            _destinationDirectory = destinationDirectory;
        }

        public void SetDirectoryStructureType(DirectoryStructureType directoryStructureType)
        {
            _directoryStructureType = directoryStructureType;
        }

        /// <summary>
        /// The folder for a file on disk, dated by its creation time.
        /// </summary>
        public string GetDirectoryNameForFile(string sourceFile)
        {
            return GetDirectoryName(File.GetCreationTime(sourceFile), _directoryStructureType);
        }

        public string GetDirectoryNameForFileWithCameraName(string sourceFile, string cameraName)
        {
            return Path.Combine(GetDirectoryNameForFile(sourceFile), cameraName);
        }

        /// <summary>
        /// For a file that is not on disk, such as one on a camera, whose date is known.
        /// </summary>
        public string GetDirectoryNameForFileWithCameraName(string sourceFile, string cameraName, DateTime fileDateTime)
        {
            return Path.Combine(GetDirectoryName(fileDateTime, _directoryStructureType), cameraName);
        }

        public static string GetDirectoryNameForGivenDateTime(DateTime dateTime)
        {
            return GetDirectoryName(dateTime, DirectoryStructureType.DayFolders);
        }

        public static string GetDirectoryNameForFileWithCameraNameAndDateTime(string fileName, string cameraName, DateTime dateTime)
        {
            return Path.Combine(GetDirectoryNameForGivenDateTime(dateTime), cameraName);
        }

        private static string GetDirectoryName(DateTime dateTime, DirectoryStructureType directoryStructureType)
        {
            string root = String.IsNullOrEmpty(_destinationDirectory) ? EnvironmentUtils.Folder(JalteTorFolder.VIDEOS) : _destinationDirectory;
            string folder = dateTime.ToString(directoryStructureType == DirectoryStructureType.YearMonth ? "yyyy-MM" : "yyyy-MM-dd", CultureInfo.InvariantCulture);
            return Path.Combine(root, folder);
        }
    }
}
