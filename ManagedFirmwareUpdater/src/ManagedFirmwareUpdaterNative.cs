using System;
using System.Runtime.InteropServices;

namespace ManagedFirmwareUpdaterNamespace
{
    public unsafe partial class ManagedFirmwareUpdater
    {
        // Held for as long as the native updater may report progress through it.
        private ValueDelegate progress;

        public void initManaged()
        {
            if (this.fwup != null) {
                return;
            }
            this.progress = new ValueDelegate(this.OnProgress);
            this.fwup = FirmwareUpdater.Create(Marshal.GetFunctionPointerForDelegate(this.progress).ToPointer());
        }

        private void OnProgress(int val)
        {
            this.lastPercent = val;
        }

        /// <summary>
        /// Fills a native record from the managed one (the inverse of BPListToManaged), as a list
        /// of that one module.
        /// </summary>
        public void ManagedBacPacToBacPacList(ManagedBacPac mbp, bp_list_t* bplist)
        {
            *bplist = default(bp_list_t);
            bplist->name = (sbyte*)Marshal.StringToHGlobalAnsi(mbp.name).ToPointer();
            bplist->id = (sbyte*)Marshal.StringToHGlobalAnsi(mbp.id).ToPointer();
            bplist->serial = (sbyte*)Marshal.StringToHGlobalAnsi(mbp.serial).ToPointer();
            bplist->version = (mbp.version_major & 3) << 6 | (mbp.version_minor & 7) << 3 | (mbp.version_subminor & 7);
            bplist->remote_id = (sbyte*)Marshal.StringToHGlobalAnsi(mbp.remote_id).ToPointer();
            bplist->remote_connected = mbp.remote_connected ? 1 : 0;
            bplist->next = null;
        }
    }
}
