using System;

namespace CFMediaPlayerManagedDLL
{
    //  wrapper around CFMediaPlayerVisualizer
    public unsafe partial class CFMediaPlayerVisualizerManaged: IDisposable
    {
        /// <summary>
        /// Unlike the other wrappers, the handle field is private, so derived classes cannot reach
        /// it.
        /// </summary>
        unsafe CFMediaPlayerVisualizer *nativeHandle;

        public CFMediaPlayerVisualizerManaged ()
        {
            nativeHandle = null;
        }

        public unsafe int GetUnmanaged (CFMediaPlayerVisualizer **viz)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            if (viz == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_ArgBadOrNull;
            }

            *viz = this.nativeHandle;

            return (int)CFMediaPlayerError.kCFMediaPlayerError_NoError;
        } 

        protected virtual void Dispose (bool disposing)
        {
            if (disposing)
            {
                Dispose1();
            }
            else
            {
                Dispose2();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }        
    }
}
