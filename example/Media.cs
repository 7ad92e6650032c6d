using System;
using System.IO;
using DalroBex;

namespace Example
{
    public static partial class Program
    {
        private static int Media(string[] args)
        {
            foreach (string arg in args)
            {
                string file = Path.GetFullPath(arg); // the chapter names are built with a backslash, which Mono maps only in a path with a slash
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
