using System;
using System.IO;

namespace DalroBex
{
    /// <summary>
    /// Where the JalteTor folders of the current user are, and the facts about this machine that
    /// decide the default conversion settings.
    /// </summary>
    public class EnvironmentUtils
    {
        /// <summary>
        /// The full path of the given JalteTor folder; the folder need not exist yet. Root is the
        /// per-user local application data folder that holds the settings files; videos and
        /// pictures go to a JalteTor folder in the user's own Videos and Pictures folders, and logs
        /// to the logger's default folder under the temporary folder.
        /// </summary>
        public static string Folder(JalteTorFolder folder)
        {
            string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "JalteTor");
            string temp = Path.Combine(Path.GetTempPath(), "JalteTor");
            switch (folder)
            {
                case JalteTorFolder.APP_DATA:
                    return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "JalteTor");
                case JalteTorFolder.DATABASE:
                    return Path.Combine(root, "Database");
                case JalteTorFolder.DEBUG:
                    return Path.Combine(root, "Debug");
                case JalteTorFolder.FIRMWARE:
                    return Path.Combine(root, "Firmware");
                case JalteTorFolder.LOGS:
                    return Path.Combine(temp, "Logs");
                case JalteTorFolder.PICTURES:
                    return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "JalteTor");
                case JalteTorFolder.TEMP:
                    return temp;
                case JalteTorFolder.TRANSCODES:
                    return Path.Combine(root, "Transcodes");
                case JalteTorFolder.VIDEOS:
                    return Path.Combine(VideosUtils.GetVideosFolder(), "JalteTor");
                default:
                    return root;
            }
        }

        public static bool IsDualCore()
        {
            return Environment.ProcessorCount == 2;
        }

        /// <summary>
        /// Reads the vendor from the processor identifier Windows keeps in the environment, for
        /// example "AMD64 Family 23 Model 113 Stepping 0, AuthenticAMD".
        /// </summary>
        public static bool IsAmdProcessor()
        {
            string identifier = Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? string.Empty;
            return identifier.Contains("AuthenticAMD");
        }
    }
}
