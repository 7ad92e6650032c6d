using System;
using System.IO;

namespace DalroBex
{
    /// <summary>
    /// Facts about camera pictures. Burst and time-lapse pictures are numbered JPGs named G, a
    /// three-digit sequence number and a four-digit picture number, e.g. G0010023.JPG is picture 23
    /// of sequence 1; single stills are named GOPR and a four-digit number.
    /// </summary>
    public class PicturesUtils
    {
        public static bool IsJalteTorPicture(string extension)
        {
            if (extension.ToLower() == ".jpg")
            {
                return true;
            }
            return false;
        }

        public static bool IsSequenceFile(string filePath)
        {
            return GetSequenceGroupId(filePath) != 0;
        }

        /// <summary>
        /// The sequence number of a burst or time-lapse picture; 0, the group of single stills
        /// and videos, for any other file.
        /// </summary>
        public static int GetSequenceGroupId(string filePath)
        {
            if (SourceMediaHelper.GetCameraMediaType(filePath) != SourceMediaType.GPImageSequence)
            {
                return 0;
            }
            string fileName = Path.GetFileNameWithoutExtension(filePath);
            int groupId;
            if ((fileName.Length < 8) || !Int32.TryParse(fileName.Substring(1, 3), out groupId))
            {
                return 0;
            }
            return groupId;
        }

        /// <summary>
        /// The four-digit number that ends the file name, e.g. 23 for G0010023.JPG or 42 for
        /// GOPR0042.JPG; -1 when the name does not end in four digits.
        /// </summary>
        public static int GetFileId(string filePath)
        {
            string fileName = Path.GetFileNameWithoutExtension(filePath);
            int fileId;
            if ((fileName.Length < 4) || !Int32.TryParse(fileName.Substring(fileName.Length - 4), out fileId))
            {
                return -1;
            }
            return fileId;
        }
    }
}
