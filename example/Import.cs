using System;
using System.IO;
using System.Threading;
using GarnoLor;

namespace Example
{
    public static partial class Program
    {
        // import <card folder> <destination folder>: index the card, import it with progress lines, verify.
        private static int Import(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: example import <card folder> <destination folder>");
                return 2;
            }
            JalteTorDevice device = OpenCard(args[0]);
            device.UpdateFileDestinationLocation(Path.GetFullPath(args[1]));
            IndexCard(device);

            string result = null;
            device.FileCopyCompleted += (id, file) => Console.WriteLine("copied {0}", file);
            device.FileCopyFailed += (id, file, code) => Console.WriteLine("failed {0} ({1})", file, code);
            device.ImportFileCopyProgressAllFiles += (percent, current, total) => Console.WriteLine("{0}% file {1} of {2}", percent, current, total);
            device.CopyDone += d => result = "done";
            device.CopyFailed += d => result = "failed";
            device.CopyCanceled += d => result = "canceled";
            device.CopyInterrupted += d => result = "interrupted";
            device.CopyAllFilesToDesktop();
            Console.WriteLine("import {0}, verified: {1}", result, device.CopyVerify());
            return result == "done" ? 0 : 1;
        }

        // Linux has no drive letters: the card folder stands for the drive, and becomes the device's DrivePath in
        // place of the factory's "<letter>:\". Its MISC/version.txt, when there, names the camera.
        private static JalteTorDevice OpenCard(string folder)
        {
            string card = Path.GetFullPath(folder).TrimEnd('/');
            JalteTorDevice device = DeviceFactory.CreateDevice(DeviceType.MscCamera, "MSC", card, Path.Combine(card, "MISC", "version.txt"));
            device.DrivePath = card + "/";
            Console.WriteLine("camera {0} {1} firmware {2}", device.CameraName, device.CameraCode, device.FirmwareVersion);
            return device;
        }

        private static void IndexCard(JalteTorDevice device)
        {
            var indexed = new ManualResetEvent(false);
            device.FileIndexingComplete += id => indexed.Set();
            device.SearchAllFiles();
            indexed.WaitOne();
            Console.WriteLine("{0} files ({1} pictures, {2} videos), {3} bytes",
                device.GetFileCount(), device.GetPictureFileCount(), device.GetVideoFileCount(), device.GetTotalFileSizeBytes());
        }
    }
}
