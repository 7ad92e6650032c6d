using System;
using GarnoLor;

namespace Example
{
    public static partial class Program
    {
        // delete <card folder>: delete the card's media, each with its sibling files, with progress lines.
        private static int Delete(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: example delete <card folder>");
                return 2;
            }
            JalteTorDevice device = OpenCard(args[0]);
            IndexCard(device);

            string result = null;
            device.FileDeleteCompleted += (id, file) => Console.WriteLine("deleted {0}", file);
            device.FileDeleteFailed += (id, file) => Console.WriteLine("failed {0}", file);
            device.DeleteProgressAllFiles += (percent, current, total) => Console.WriteLine("{0}% file {1} of {2}", percent, current, total);
            device.DeleteDone += d => result = "done";
            device.DeleteCanceled += d => result = "canceled";
            device.DeleteAllFiles();
            Console.WriteLine("delete {0}", result);
            return result == "done" ? 0 : 1;
        }
    }
}
