using System;
using ManagedFirmwareUpdaterNamespace;

namespace Example
{
    public static partial class Program
    {
        private static int Accessories(string[] args)
        {
            using (var updater = new ManagedFirmwareUpdater())
            {
                for (ManagedBacPac bp = updater.GetBacPacs(); bp != null; bp = bp.next)
                {
                    Console.WriteLine(bp.id + "\t" + bp.name + "\t" + bp.serial + "\t" + bp.version_major + "."
                        + bp.version_minor + "." + bp.version_subminor + (bp.remote_connected ? "\tremote " + bp.remote_id
                        + " " + bp.remote_version_major + "." + bp.remote_version_minor + "." + bp.remote_version_subminor : ""));
                }
                return 0;
            }
        }
    }
}
