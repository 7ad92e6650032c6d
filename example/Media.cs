using System;
using System.IO;
using DalroBex;

namespace Example
{
    public static partial class Program
    {
        private static int Media(string[] args)
        {
            foreach (string file in args)
            {
                SourceMediaType type = SourceMediaHelper.GetCameraMediaType(file);
                Console.WriteLine("{0}: {1} ({2})", file, type, SourceMediaHelper.GetUTI(file));
                if (type == SourceMediaType.GPVideoSource)
                {
                    Console.WriteLine("  chaptered: {0}, index: {1}", SourceMediaHelper.IsPartOfChapteredVideo(file), VideosUtils.GetChapteredVideoIndex(file));
                    for (int chapter = 1; File.Exists(VideosUtils.GetChapteredVideoFilename(file, chapter)); chapter++)
                    {
                        Console.WriteLine("  chapter {0}: {1}", chapter, VideosUtils.GetChapteredVideoFilename(file, chapter));
                    }
                }
            }
            return 0;
        }
    }
}
