using System;
using ManagedPreviewPlayer;

namespace Example
{
    public static partial class Program
    {
        private static unsafe int Preview(string[] args)
        {
            using (var player = new ManagedPlayer())
            {
                if (args.Length < 1 || !player.LoadFile(args[0]))
                {
                    Console.Error.WriteLine("cannot load: " + (args.Length > 0 ? args[0] : "(no file)"));
                    return 1;
                }
                int width = 0, height = 0;
                player.GetImageSize(&width, &height);
                Console.WriteLine("picture " + width + "x" + height + ", play " + player.Play());
                return 0;
            }
        }
    }
}
