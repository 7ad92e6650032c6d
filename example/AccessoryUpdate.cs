using System;
using ManagedFirmwareUpdaterNamespace;

namespace Example
{
    public static partial class Program
    {
        private static int AccessoryUpdate(string[] args)
        {
            using (var updater = new ManagedFirmwareUpdater())
            {
                ManagedBacPac bp = updater.GetBacPacs();
                while (bp != null && (args.Length < 1 || bp.id != args[0]))
                    bp = bp.next;
                if (bp == null || args.Length < 2)
                {
                    Console.Error.WriteLine("usage: accessory-update <id> <firmware file>; the id must be attached");
                    return 1;
                }
                updater.UpdateFirmware(bp, args[1]);
                Console.WriteLine(bp.id + " updated: " + updater.GetPercentComplete() + "% complete");
                return 0;
            }
        }
    }
}
