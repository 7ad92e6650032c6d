using System;

namespace CFMediaPlayerManagedDLL
{
    public unsafe partial class CFMediaPlayerExporterManaged: IDisposable
        {
        unsafe CFMediaPlayerExporter *nativeHandle;

        public unsafe CFMediaPlayerExporterManaged ()
        {
            nativeHandle = null;
        }

        /// <summary>
        /// Allocates and builds a new native exporter that this wrapper then owns.
        /// </summary>
        public unsafe int InitManaged ()
        {
            if (this.nativeHandle != null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_MediaPlayerAlreadyCreated;
            }

            CFMediaPlayerExporter *ex;

            /*  since this is a managed wrapper that has nothing more to do than heap allocate, 
                allocate the memory and then construct the CFMediaPlayerExporter in it  */
            CFMediaPlayerExporter *mem = (CFMediaPlayerExporter*)Module1.AllocateMemory(1152u);

            try
            {
                // A null allocation leaves the handle null, and the method then reports
                // NotInitialized rather than throwing.
                ex = (mem != null) ? Module1.CreateExporter(mem) : null;
            }
            catch
            {
                // If construction throws, the raw memory is freed here, because no wrapper owns it
                // yet.
                Module1.delete(mem);
                throw;
            }

            this.nativeHandle = ex;

            return (this.nativeHandle != null) ? (int)CFMediaPlayerError.kCFMediaPlayerError_NoError : (int)CFMediaPlayerError.kCFMediaPlayerError_NotInitialized ;
        }

        public unsafe int GetUnmanaged (CFMediaPlayerExporter **e)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            if (e == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_ArgBadOrNull;
            }

            *e = this.nativeHandle;

            return (int)CFMediaPlayerError.kCFMediaPlayerError_NoError;
        }

        public unsafe int Export ()
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            else
            {
                return (int)Module1.StartExport(this.nativeHandle);
            }
        }

        public unsafe int CancelExport ()
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            else
            {
                return (int)Module1.CancelExport(this.nativeHandle);
            }
        }

        public unsafe int ExportAudio (bool b)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            else
            {
                return (int)Module1.SetExporterExportAudio(this.nativeHandle, b);
            }
        }

        /// <summary>
        /// Each of these remove-all calls is only as good as the native function it maps to; the
        /// wrapper passes the status through unchanged.
        /// </summary>
        public unsafe int RemoveAllNormalizedExportProgressNotificationRequests ()
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            else
            {
                return (int)Module1.RemoveAllExporterNormalizedExportProgressNotificationRequests(this.nativeHandle);
            }
        }


        public unsafe int RemoveAllFrameIndexExportProgressNotificationRequests ()
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            else
            {
                return (int)Module1.RemoveAllExporterFrameIndexExportProgressNotificationRequests(this.nativeHandle);
            }
        }


        public unsafe int RemoveAllExportFinishedNotificationRequests ()
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            else
            {
                return (int)Module1.RemoveAllExporterExportFinishedNotificationRequests(this.nativeHandle);
            }
        }


        /// <summary>
        /// queueDepth reaches native code with no bounds check, so zero or a very large depth is
        /// left to the native side.
        /// </summary>
        public unsafe int SetAsyncRenderPipelineQueueDepth (uint queueDepth)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            else
            {
                return (int)Module1.SetExporterAsyncRenderPipelineQueueDepth(this.nativeHandle, queueDepth);
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
