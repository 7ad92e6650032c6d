using System;
using System.Windows;

namespace DalroBex
{
    public class VideosUtils
    {
        /**
          @brief  This method simply returns the location of the users Videos folder
          @return string - the path to the Videos folder
      */
        public static string GetVideosFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
        }

        /**
            @brief  This method simply returns the location of the users JalteTor\Videos folder
            @return string - the full path to the Videos folder on the disk for the JalteTor operations
        */
        public static string GetVideosJalteTorFolder()
        {
            return EnvironmentUtils.Folder(JalteTorFolder.VIDEOS);
        }

        /*****
         * GetChapteredVideoIndex
         * This method extracts the integer representation at the end of the chaptered name provided i.e. JalteTor Hero records chaptered video, GP01xxxx.mp4, GP02xxxx.mp4 so this method ensures it knows what the master file is
         * @param in: String (filename)
         * @Return: int
         * *****/
        public static int GetChapteredVideoIndex(string filename)
        {
            // Reads the four characters just before the last dot, so "GP021234.mp4" gives 1234. A
            // non-numeric run gives -1. With no dot, or fewer than four characters before it,
            // Substring throws.
            int dotIndex = filename.LastIndexOf(".");
            string indexText = filename.Substring(dotIndex - 4, 4);

            Int32 index;
            if (!Int32.TryParse(indexText, out index))
            {
                return -1;
            }
            return index;
        }

        /// <summary>
        /// Builds the path of a given chapter of the same recording. For example, chapter 3 of
        /// C:\v\GOPR0042.MP4 gives C:\v\GP030042.MP4. Chapter numbers outside 1..99 return an empty
        /// string.
        /// </summary>
        public static string GetChapteredVideoFilename(string filename, int chapterNumber)
        {
            if (chapterNumber > 99)
            {
                return "";
            }

            if (chapterNumber < 1)
            {
                return "";
            }

            string pathname = System.IO.Path.GetDirectoryName(filename);
            int index = GetChapteredVideoIndex(filename);

            string ext = System.IO.Path.GetExtension(filename);

            string chapteredName = pathname + "\\";
            string substringStart = "GP";
            // 3D right and left recordings use their own two-letter prefix in place of GP.
            if (filename.Contains("3D_R")) { substringStart = "3R"; }
            else if (filename.Contains("3D_L")) { substringStart = "3L"; }

            if (chapterNumber > 9)
            {
                chapteredName += substringStart + chapterNumber;
            }
            else
            {
                chapteredName += substringStart + "0" + chapterNumber;
            }
            // Zero-pads the index to four digits. An index of -1 from an unparsable name ends up
            // as "000-1".
            if (index > 999)
            {
                chapteredName += index;
            }
            else if (index > 99)
            {
                chapteredName += "0" + index;
            }
            else if (index > 9)
            {
                chapteredName += "00" + index;
            }
            else
            {
                chapteredName += "000" + index;
            }
            chapteredName += ext;
            return chapteredName;
        }

        /// <summary>
        /// Snaps a measured rate to the nearest camera mode label. Some bands have open ends, so
        /// values exactly on a boundary fall through to Unknown. Examples are 33, 54.5, 63, 130,
        /// and anything from 105 to 106.
        /// </summary>
        public static string GetCameraFrameRateFromFrameRate(float frameRate)
        {
            if (frameRate < 0)
            {
                return "Unknown";
            }

            string gpfps = string.Empty;
            // The lower bound is 11.9 so that a rate slightly under 12 still counts as 12 fps.
            if ((11.9 <= frameRate) && (12.5 > frameRate))
            {
                gpfps = "12 fps";
            }
            else if ((12.5 <= frameRate) && (12.6 > frameRate))
            {
                gpfps = "12.5 fps";
            }
            else if ((14.9 < frameRate) && (15.6 > frameRate))
            {
                gpfps = "15 fps";
            }
            else if ((23.9 < frameRate) && (24.6 > frameRate))
            {
                gpfps = "24 fps";
            }
            else if ((24.6 < frameRate) && (27.6 > frameRate))
            {
                gpfps = "25 fps";
            }
            else if (((27.6 < frameRate) && (33 > frameRate)))
            {
                gpfps = "30 fps";
            }
            else if ((33 < frameRate) && (49 > frameRate))
            {
                gpfps = "48 fps";
            }
            else if ((49.3 < frameRate) && (54.5 > frameRate))
            {
                gpfps = "50 fps";
            }
            else if ((54.5 < frameRate) && (63 > frameRate))
            {
                gpfps = "60 fps";
            }
            else if ((63 < frameRate) && (105 > frameRate))
            {
                gpfps = "100 fps";
            }
            else if ((106 < frameRate) && (130 > frameRate))
            {
                gpfps = "120 fps";
            }
            else if ((130 < frameRate) && (250 > frameRate))
            {
                gpfps = "240 fps";
            }
            else
            {
                gpfps = "Unknown";
            }

            return gpfps;
        }

        /// <summary>
        /// Gives the playback label a high-speed mode is converted to. 48 gives 24, 100 gives 25,
        /// and 60, 120 and 240 all give 30. Other labels pass through unchanged.
        /// </summary>
        public static string GetConvertFrameRateAsString(float frameRate)
        {
            string gpfps = GetCameraFrameRateFromFrameRate(frameRate);
            if (gpfps == "48 fps")
            {
                gpfps = "24 fps";
            }
            else if (gpfps == "60 fps")
            {
                gpfps = "30 fps";
            }
            else if (gpfps == "100 fps")
            {
                gpfps = "25 fps";
            }
            else if (gpfps == "120 fps")
            {
                gpfps = "30 fps";
            }
            else if (gpfps == "240 fps")
            {
                gpfps = "30 fps";
            }
            return gpfps;
        }

        /// <summary>
        /// Numeric form of the conversion rate. 100 must be tested exactly before the general check
        /// above 58, or it would become 30 rather than 25.
        /// </summary>
        public static double GetConvertFrameRate(float frameRate)
        {
            double fps = frameRate;
            if ((frameRate > 46) && (frameRate <= 48))
            {
                fps = 24;
            }
            else if (frameRate == 100.0)
            {
                fps = 25;
            }
            else if (frameRate > 58)
            {
                fps = 30;
            }

            return fps;
        }

        /**
            @brief  Returns the ofFps, which is the frame rate you get when you open the video file in the player. This is important for slow-mo 100 fps and 120 fps which play back at 25 and 30 fps and for 48 fps and 60 fps, which play back at 24 and 30 fps. However, what we need back here is the direct translation of a frame rate
            of 100 to a frame rate of 25.
            @param float - frameRate - the value from the metadata - the video stream's frame rate
            @return fps - a double - the conversion
        */
        public static double GetCurrentFrameRate(float frameRate)
        {
            double fps = frameRate;
            if (frameRate == 100.0)
            {
                fps = 25;
            }
            // This is a separate if, not else-if, so only rates strictly above 100 become 30.
            if (frameRate > 100.0)
            {
                fps = 30;
            }
            return fps;
        }

        /****
         * GetVideoModeFromResolution
         * Convert the width and height into the mode label in JalteTor Studio's terms, e.g.: "1440", "2.7k" etc.
         * @param in: width (int) and height (int) for a video
         * @return out: string - the mode name
         * ****/
        public static string GetVideoModeFromResolution(int width, int height)
        {
            string mode = string.Empty;

            // Width decides the 4k and 2.7k bands. Below 2560 both dimensions must reach each
            // threshold, so 1920x1080 gives "1080" and 1920x1200 gives "1080" as well.
            if (width > 2704)
            {
                mode = "4k";
                if ((width == 4096) && (height == 2160))
                {
                    mode = "4k Cin";
                }
            }
            else if ((width) > 2560)
            {
                mode = "2.7k";
                if ((width == 2704) && (height == 1440))
                {
                    mode = "2.7k Cin";
                }
            }
            else if ((width >= 1920) && (height >= 1440))
            {
                mode = "1440";
            }
            else if ((width >= 1440) && (height >= 1080))
            {
                mode = "1080";
            }
            else if ((width >= 1280) && (height >= 960))
            {
                mode = "960";
            }
            else if ((width >= 960) && (height >= 720))
            {
                mode = "720";
            }
            else if ((width >= 640) && (height >= 480))
            {
                mode = "480";
            }
            else
            {
                mode = "240";
            }

            return mode;

        }

        public static bool IsJalteTorVideo(string extension)
        {
            if (extension.ToLower() == ".mp4")
            {
                return true;
            }
            return false;
        }

        public static bool IsSupportedVideoCodec(string videoCodecName)
        {
            if (videoCodecName == "JALTETOR RALNERIO")
            {
                return true;
            }
            else if (videoCodecName == "H264")
            {
                return true;
            }
            return false;
        }

        /**
            @brief  This function takes a value of milliseconds and a frame rate in order to convert it to a Timecode formatted string: hh:mm:ss.
            @param parm[in]: double milliseconds
            @param parm[in]: double rate
            @return String
      */
        public static string GetTimecodeFromMilliseconds(double milliseconds, double rate)
        {
            if (0 == rate)
            {
                return "0:00:00";
            }
            // TimeSpan text is cut to eight characters, which gives hh:mm:ss. The rate is only
            // checked for zero and does not scale the result. A span of a day or more would show
            // its day part instead. The first eight characters of a negative span hold the sign,
            // so they do not form a valid hh:mm:ss.
            string timecode = TimeSpan.FromMilliseconds(milliseconds).ToString().Substring(0, 8);
            return timecode;
        }


        /*****
        * GetTimecodeFromFrames
        * This function basically converts duration value (totalframes) to a time as a timecode string in the format HH:MM:SS
        * param: totalframes:long and rate:double
        * return string
        * ***/
        public static string GetTimecodeFromFrames(long totalframes, double rate)
        {
            string timecode = "0:00:00";
            if (totalframes == 0)
            {
                return timecode;
            }
            try
            {
                // Fractional seconds are truncated before formatting. A zero rate gives infinity,
                // the cast yields an out-of-range value, and the catch then leaves "0:00:00".
                long secsLong = (Int64)(Convert.ToDouble(totalframes) / rate);
                timecode = TimeSpan.FromSeconds(secsLong).ToString().Substring(0, 8);
            }
            catch (Exception)
            {
                // Do nothing
            }

            return timecode;
        }

        /**
            @brief  This function takes as an input a time value in terms of .NET MediaElement reference times and a frame rate in order to convert it to a Timecode formatted string: hh:mm:ss.
            @param parm[in]: long reftime
            @param parm[in]: double rate
            @return String
        */
        public static string GetTimecodeFromReferenceTime(long reftime, double rate)
        {
            // One reference time unit is 100 ns, so dividing by 10000 gives whole milliseconds.
            // The rate is unused.
            string timecode = TimeSpan.FromMilliseconds(reftime / 10000).ToString().Substring(0, 8);
            return timecode;
        }

        /**
            @brief  Given a timecode, convert it to a number representing the frame number in terms of a certain frame rate.
            @param int -- the hours, int minutes, int seconds, int frames, double -- the rate
            @return long
        */
        public static long GetFramesFromTimecode( int h, int m, int s, int f, double rate)
        {
            // f is treated as hundredths of a second, not as frames. For example, 00:00:01.50 at
            // 30 gives 30*0.5+30 = 45.
            return (long)((rate * f / 100.0) + (rate * s) + (rate * 60.0 * m) + (rate * 3600.0 * h));
        }

        /**
          @brief  This method takes an input variable of milliseconds and converts it to the frame number given a certain frame rate.
          @param double - milliseconds
          @param double - rate
          @return long
      */
        public static long MillisecondsToFrames(double milliseconds, double rate)
        {
            return (Convert.ToInt64((milliseconds * rate) / 1000.0));
        }

        /**
            @brief  This method takes an input variable of milliseconds a converts it to the "Reference Time" representation, which is in 100-nanosecond units in terms of a long rather than double and is the
            basis of the MediaElement platform in .Net WPF apps.
            @param double - milliseconds
            @return long
        */
        public static long MillisecondsToReferenceTime(double milliseconds)
        {
            return (Convert.ToInt64(milliseconds * 10000.0));
        }

        /**
           @brief  This method takes an input variable of reftime (reference time in 100-nanosecond units) and a frame rate and converts it to the frame number it is given the frame rate at which the video was produced.
           @param long - reftime - Reference time of milliseconds in ( milliseconds * 10,000 )
           @param double - rate - frame rate given in decimal form, for example, 29.97
           @return long
       */
        public static long ReferenceTimeToFrames(long reftime, double rate)
        {
            // A reference time of 10,000,000 equals 1 s. For example, 5,000,000 at 29.97 gives
            // Convert rounding of 14.985, which is 15.
            return (Convert.ToInt64((Convert.ToDouble(reftime) * rate) / 10000000.0));
        }

        /**
            @brief  Converts Frame number to number of milliseconds given the frame rate at which the video was produced.
            @param double - frames
            @param double - rate - frame rate in decimal form, for example, 29.97
            @return long -  milliseconds
        */
        public static long FramesToMilliseconds( double frames, double rate)
        {
            if ((rate == 0.0) || (frames == 0.0))
            {
                return 0;
            }
            return (Convert.ToInt64((frames / rate) * 1000.0));
        }

        /**
            @brief  Converts Frame number to number of reference time in terms of milliseconds * 10,000, given the frame rate at which the video was produced.
            @param double - frames
            @param double - rate - frame rate in decimal form, for example, 29.97
            @return long -  reftime
        */
        public static long FramesToReferenceTime( double frames, double rate)
        {
            if (rate == 0.0)
            {
                return 0;
            }
            return ( Convert.ToInt64((frames * 10000000.0) / rate) );
        }

        /**
            @brief  Converts height to width depending on aspect ratio and how to properly scale up the width and height at correct aspect and resolution
            @param uint - height and width - the original source width and height
            @param uint - height - the target height
            @return uint - width
         */
        public static uint GetScaledWidthFromScaleHeight(uint srcW, uint srcH, uint dstH, bool force16x9)
        {
            if ((srcH == 0) || (srcW == 0))
            {
                return 0;
            }

            uint width = 1920;

            // Check for 16:9
            if ( ((srcW) * (9) == (srcH) * (16)) || ((srcW == 848) && (srcH == 480)) || (force16x9 == true))
            {
                switch( dstH )
                {
                    case 1440:
                        width = 2560;
                        break;
                    case 1080:
                        width = 1920;
                        break;
                    case 960:
                        width = 1712;
                        break;
                    case 720:
                        width = 1280;
                        break;
                    case 576:
                        width = 1024;
                        break;
                    case 480:
                        width = 848;     // mimic jaltetor studio
                        break;
                    default:
                        width = ((((dstH) * (16) / (9))) / (16)) * (16);
                        break;
                }
            }
            // Check for 4:3
            else if (((srcW)*3 == (srcH) * 4))
            {
                switch (dstH)
                {
                    case 1440:
                        width = 1920;
                        break;
                    case 1080:
                        width = 1440;
                        break;
                    case 960:
                        width = 1280;
                        break;
                    case 720:
                        width = 960;
                        break;
                    case 576:
                        width = 768;
                        break;
                    case 480:
                        width = 640;     // mimic jaltetor studio
                        break;
                    default:
                        // Unlisted 4:3 heights fall back to the 16:9 formula, so 600 gives 1056
                        // rather than 800.
                        width = ((((dstH) * (16) / (9))) / (16)) * (16);
                        break;
                }
            }
            else  // some arbitrary resolution - calc width from src height
            {
                // Rounds down to a multiple of 16. For example, 2704x1524 scaled to 1440 computes
                // 2554 and rounds down to 2544. The 2720 result is replaced with 2704.
                width = ((dstH * srcW) / srcH / 16) * 16;
                if ((dstH == 1440) && (width == 2720))
                {
                    width = 2704;
                }
            }
            return width;
        }

        public static string GetResolutionFromMode(string mode, string aspectRatio)
        {
            int width = 0;
            int height = 0;
            return GetResolutionFromMode(mode, aspectRatio, ref width, ref height);
        }

        /// <summary>
        /// Any aspect other than "16:9" or "17:9" gets the 4:3 width. An unknown mode sets both
        /// outputs to 0 and returns an empty string.
        /// </summary>
        public static string GetResolutionFromMode(string mode, string aspectRatio, ref int width, ref int height)
        {
            string resolution = string.Empty;
            switch (mode)
            {
                case "4k":
                    width = 3840;
                    height = 2160;
                    break;
                case "4k Cin":
                    width = 4096;
                    height = 2160;
                    break;
                case "2.7k":
                    width = 2704;
                    height = 1524;
                    break;
                case "2.7k Cin":
                    width = 2704;
                    height = 1440;
                    break;
                case "1440":
                    if (aspectRatio == "16:9")
                    {
                        width = 2560;
                        height = 1440;
                    }
                    else if (aspectRatio == "17:9")
                    {
                        width = 2704;
                        height = 1440;
                    }
                    else
                    {
                        width = 1920;
                        height = 1440;
                    }
                    break;
                case "1080":
                    if (aspectRatio == "16:9")
                    {
                        width = 1920;
                        height = 1080;
                    }
                    else if (aspectRatio == "17:9")
                    {
                        width = 2048;
                        height = 1080;
                    }
                    else
                    {
                        width = 1440;
                        height = 1080;
                    }
                    break;
                case "960":
                    if (aspectRatio == "16:9")
                    {
                        width = 1696;
                        height = 960;
                    }
                    else if (aspectRatio == "17:9")
                    {
                        width = 1824;
                        height = 960;
                    }
                    else
                    {
                        width = 1280;
                        height = 960;
                    }
                    break;
                case "720":
                    if (aspectRatio == "16:9")
                    {
                        width = 1280;
                        height = 720;
                    }
                    else if (aspectRatio == "17:9")
                    {
                        width = 1344;
                        height = 720;
                    }
                    else
                    {
                        width = 960;
                        height = 720;
                    }
                    break;
                case "480":
                    if (aspectRatio == "16:9")
                    {
                        width = 848;
                        height = 480;
                    }
                    else if (aspectRatio == "17:9")
                    {
                        width = 928;
                        height = 480;
                    }
                    else
                    {
                        width = 640;
                        height = 480;
                    }
                    break;
                case "240":
                    if (aspectRatio == "16:9")
                    {
                        width = 432;
                        height = 240;
                    }
                    else if (aspectRatio == "17:9")
                    {
                        width = 448;
                        height = 240;
                    }
                    else
                    {
                        width = 320;
                        height = 240;
                    }
                    break;
                default:
                    mode = "Unknown";
                    width = 0;
                    height = 0;
                    break;
            }

            if (width > 0)
            {
                resolution = String.Format("{0} x {1}", width, height);
            }
            return resolution;
        }

        /**
            @brief  This function returns the default resolution to convert the video to depending on what kind of computer the user is using, namely dual-core, AMD or quad-core 
            @param  Window - mainWindow - the window whose screen working area is checked
            @return string - the resolution formulated in a string like '1080'
         */
        public static string GetDefaultConvertResolution(Window mainWindow)
        {
            bool isDualCore = EnvironmentUtils.IsDualCore();
            bool isAMD = EnvironmentUtils.IsAmdProcessor();

            double widthScreen = GetScreenWorkingAreaWidth(mainWindow);
            double heightScreen = GetScreenWorkingAreaHeight(mainWindow);

            // Dual-core or AMD machines always get 720, whatever the screen size.
            if (isDualCore || isAMD)
            {
                return "720";
            }

            if ((widthScreen > 2704) && (heightScreen > 1524))
            {
                return "2.7k";
            }
            return "1080";

        }

        public static double GetScreenWorkingAreaWidth(Window mainWindow)
        {
            var screen = System.Windows.Forms.Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(mainWindow).Handle);
            System.Drawing.Rectangle bounds = screen.Bounds;
            // A screen whose left edge is at 0 uses the WPF work area. Any other screen divides
            // device pixels by the main window's DPI scale. For example, 2560 px at a factor of
            // 1.25 gives 2048. This needs Application.Current.MainWindow to already be shown.
            if (bounds.Left == 0)
            {
                return SystemParameters.WorkArea.Width;
            }
            else
            {
                var matrix = PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice;
                var dpiWidthFactor = matrix.M11;

                return (screen.WorkingArea.Width / dpiWidthFactor);
            }
        }
        public static double GetScreenWorkingAreaHeight(Window mainWindow)
        {
            var screen = System.Windows.Forms.Screen.FromHandle(new System.Windows.Interop.WindowInteropHelper(mainWindow).Handle);
            System.Drawing.Rectangle bounds = screen.Bounds;
            if (bounds.Left == 0)
            {
                return SystemParameters.WorkArea.Height;
            }
            else
            {
                var matrix = PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice;
                var dpiHeightFactor = matrix.M22;

                return (screen.WorkingArea.Height / dpiHeightFactor);
            }
        }


    }
}
