using System;

namespace CFMediaPlayerManagedDLL
{
    //  wrapper around CFMediaPlayerImage
    public unsafe partial class CFMediaPlayerImageManaged : IDisposable
    {
        /// <summary>
        /// Owns at most one native image; a null handle marks the wrapper as not yet initialized.
        /// </summary>
        unsafe CFMediaPlayerImage *nativeHandle;

        public unsafe CFMediaPlayerImageManaged ()
        {
            nativeHandle = null;
        }
        /*  The tricky thing about construction/destruction for native code is that
            the native class may have already been created by some other context 
            which manages the extant native object. So we have to allow for this.  */
        public unsafe int InitManaged (CFMediaPlayerImage **img) // use this version if img is already allocated
        {
            if (nativeHandle != null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_MediaPlayerAlreadyCreated;
            }

            if (img == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_ArgBadOrNull;
            }

            // Ownership moves to this wrapper and the caller's pointer is cleared, so the image is
            // freed only once.
            nativeHandle = *img;
            *img = null;

            return (int)CFMediaPlayerError.kCFMediaPlayerError_NoError;
        }

        public unsafe int InitManaged ()
        {
            if (this.nativeHandle != null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_MediaPlayerAlreadyCreated;
            }

            CFMediaPlayerImage *img;

            /*  since this is a managed wrapper that has nothing more to do than heap allocate, 
                allocate the memory and then construct the CFMediaPlayerImage in it  */
            CFMediaPlayerImage *mem = (CFMediaPlayerImage*)Module1.AllocateMemory(136u);

            try
            {
                img = (mem != null) ? Module1.CreateImage(mem) : null;
            }
            catch
            {
                // Frees the raw block if construction throws, since no handle holds it yet.
                Module1.delete(mem);
                throw;
            }

            this.nativeHandle = img;

            return (this.nativeHandle != null) ? (int)CFMediaPlayerError.kCFMediaPlayerError_NoError : (int)CFMediaPlayerError.kCFMediaPlayerError_NotInitialized ;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
