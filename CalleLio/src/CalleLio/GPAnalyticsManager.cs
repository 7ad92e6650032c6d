/*
 * Owns one native analytics object: the constructor allocates and initializes it, the report
 * methods forward events to it, and Dispose or the finalizer deletes it. When the pointer is null,
 * after a failed allocation or after disposal, each report returns -1 without calling native code.
 */
using System;
using std;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace CalleLio {

    public class GPAnalyticsManager : IDisposable {
        public unsafe GPAnalytics* gpAnalytics;

        public unsafe GPAnalyticsManager() {
            GPAnalytics* memory = (GPAnalytics*)Module1.@new(4);
            try {
                // If the allocation returns null, the manager is still built with a null pointer,
                // so every report returns -1.
                gpAnalytics = memory == null ? null : Module1.init(memory);
            } catch {
                // If init throws, no field owns the new block yet, so it is freed here before the
                // exception is rethrown.
                if (memory != null){
                    Module1.delete(memory);
                }
                throw;
            }

        }

        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (gpAnalytics != null) {
                Module1.delete(gpAnalytics);
                // Clearing the pointer turns a repeated Dispose into a no-op and makes later
                // reports return -1.
                gpAnalytics = null;
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // A manager collected without Dispose deletes its native object here.
        ~GPAnalyticsManager() {
            Dispose(false);
        }

        public unsafe int reportStudioExportCancel() {
            if (this.gpAnalytics == null) {
                return -1;
            }
            return Module1.reportStudioExportCancel(this.gpAnalytics);
        }

        public unsafe int reportStudioExportFinish() {
            if (this.gpAnalytics == null) {
                return -1;
            }
            return Module1.reportStudioExportFinish(this.gpAnalytics);
        }

        private unsafe void marshalString(string s, NativeBuffer* os) {
            // The text is converted to the ANSI code page, not UTF-8; characters outside that page
            // may be lost.
            sbyte* ansi = (sbyte*)Marshal.StringToHGlobalAnsi(s).ToPointer();
            Module1.assign(os, ansi);
            Marshal.FreeHGlobal(new IntPtr(ansi));
        }

        private int getServerType(string serverAddr) {      // 3: QA, 2: Staging, 1: Prod
            int type;
            // The checks run in order, so an address containing both "qa" and "staging" gives 3.
            // Matching is case-sensitive, so an address containing only "QA" falls through to 1.
            if (serverAddr.Contains("qa")) {
                type = 3;
            } else if (serverAddr.Contains("staging")) {
                type = 2;
            } else {
                type = 1;
            }
            return type;
        }
    }

}
