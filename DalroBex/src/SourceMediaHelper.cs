using System;
using System.IO;

namespace DalroBex
{
    /// <summary>
    /// Classifies camera files by extension and name prefix. All checks are case-insensitive, since
    /// the extension is upper-cased and prefixes are compared with ignoreCase true.
    /// </summary>
    public class SourceMediaHelper
    {
        public static SourceMediaType GetCameraMediaType(string filePath)
        {
            SourceMediaType mediaType = SourceMediaType.Unknown;

            string fileName = Path.GetFileNameWithoutExtension(filePath);
            string fileExtension = Path.GetExtension(filePath).ToUpper();

            if (fileExtension == ".MP4")
            {
                mediaType = SourceMediaType.GPVideoSource;
            }
            else if (fileExtension == ".LRV")
            {
                mediaType = SourceMediaType.GPVideoLowRes;
            }
            else if (fileExtension == ".JPG")
            {
                // A JPG that starts with neither G0 nor GOPR stays Unknown.
                if (fileName.StartsWith("G0", true, System.Globalization.CultureInfo.InvariantCulture))
                {
                    mediaType = SourceMediaType.GPImageSequence;
                }
                else if (fileName.StartsWith("GOPR", true, System.Globalization.CultureInfo.InvariantCulture))
                {
                    mediaType = SourceMediaType.GPStillImage;
                }
            }
            else if (fileExtension == ".THM")
            {
                mediaType = SourceMediaType.GPThumb;
            }

            return mediaType;
        }

        /// <summary>
        /// Maps the extension to a uniform type identifier string. Any extension not listed,
        /// including none, gives "public.item".
        /// </summary>
        public static string GetUTI(string filePath)
        {
            string fileExtension = Path.GetExtension(filePath).ToUpper();
            switch (fileExtension)
            {
                case ".JPG":
                case ".THM":
                    return "public.image";
                case ".MP4":
                case ".LRV":
                    return "public.movie";
                default:
                    return "public.item";
            }
        }

        public static bool IsPartOfChapteredVideo(string filePath)
        {
            string fileName = Path.GetFileNameWithoutExtension(filePath);
            string fileExtension = Path.GetExtension(filePath).ToUpper();

            if (fileExtension == ".MP4")
            {
                // A name that already starts with GP is taken to be a chapter with no file check.
                if (fileName.StartsWith("GP", true, System.Globalization.CultureInfo.InvariantCulture))
                {
                    return true;
                }
                else
                {
                    // Otherwise the first four characters are dropped and the rest is probed as
                    // chapter 01. For example, GOPR1234.MP4 looks for GP011234.MP4 beside it. A
                    // name shorter than four characters throws here.
                    string baseName = fileName.Substring(4);
                    string firstChapterFileName = "GP01" + baseName;
                    // Replace swaps every occurrence of the name in the full path, so a folder
                    // with the same text is rewritten too.
                    string firstChapterPath = filePath.Replace(fileName, firstChapterFileName);
                    if (File.Exists(firstChapterPath))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static bool IsPartOf3DPair(string filePath)
        {
            return false;
        }

        public static string Get3DPartner(string filePath)
        {
            return null;
        }

        public static string[] GetCollectionOfFiles(string filePath)
        {
            return null;
        }
    }
}
