using System;
using CFMediaPlayerManagedDLL;

namespace Example
{
    public static partial class Program
    {
        private static unsafe int Player(string[] args)
        {
            using (var player = new CFMediaPlayerManaged())
            using (var image = new CFMediaPlayerImageManaged())
            using (var storyboard = new CFMediaPlayerPlayListStoryboardManaged())
            using (var exporter = new CFMediaPlayerExporterManaged())
            {
                Console.WriteLine("player init: {0}", player.InitManaged());
                Console.WriteLine("image init: {0}", image.InitManaged());
                Console.WriteLine("storyboard 1920x1080 30000/1001 init: {0}", storyboard.InitManaged(1920, 1080, 30000, 1001, 48000, 1.0));
                Console.WriteLine("exporter init: {0}", exporter.InitManaged());

                int speed;
                double location;
                uint titles, quantity;
                player.SetPlaySpeed(2);
                player.SetNormalizedPlayHeadLocation(0.5);
                player.SetMaxPrerenderedTitles(3);
                player.SetAsyncRenderPipelineQueueDepth(4);
                player.GetPlaySpeed(&speed);
                player.GetNormalizedPlayHeadLocation(&location);
                player.GetMaxPrerenderedTitles(&titles);
                player.GetRecommendedImageManagerTargetImageQuantity(&quantity);
                Console.WriteLine("play speed {0}, play head {1}, max titles {2}, recommended images {3}", speed, location, titles, quantity);
                Console.WriteLine("storyboard valid: {0}", storyboard.IsValid());
                Console.WriteLine("export: {0}, cancel: {1}", exporter.Export(), exporter.CancelExport());
            }
            Console.WriteLine("disposed");
            return 0;
        }
    }
}
