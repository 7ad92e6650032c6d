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
            CFMediaPlayerPlayList *u;

            if ((u = nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            if (pl == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_ArgBadOrNull;
            }

            *pl = u;

            return (int)CFMediaPlayerError.kCFMediaPlayerError_NoError;
        }

        public virtual unsafe bool IsValid()
        {
            bool v;

            v = (nativeHandle != null) ? true : false;
            return v;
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
