using System;

namespace CFMediaPlayerManagedDLL
{
    public unsafe partial class CFMediaPlayerPlayListManaged : IDisposable
    {
        /// <summary>
        /// Base for the playlist wrappers; derived classes store their own native playlist kinds in
        /// this one handle.
        /// </summary>
        protected unsafe CFMediaPlayerPlayList *nativeHandle;

        public unsafe CFMediaPlayerPlayListManaged ()
        {
            nativeHandle = null;
        }

        public virtual unsafe int GetUnmanaged (CFMediaPlayerPlayList **pl)
        {
            if (nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            if (pl == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_ArgBadOrNull;
            }

            *pl = nativeHandle;

            return (int)CFMediaPlayerError.kCFMediaPlayerError_NoError;
        }

        public virtual unsafe bool IsValid()
        {
            return nativeHandle != null;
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
