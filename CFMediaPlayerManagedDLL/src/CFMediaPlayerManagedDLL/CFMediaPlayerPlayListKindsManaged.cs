/*
 * Managed wrappers for three playlist kinds: an asset-editing playlist, an asset-editing
 * storyboard derived from it, and a storyboard. Each keeps its native object in the base class's
 * nativeHandle pointer. Constructors leave the handle null. A later InitManaged call either adopts
 * an existing native object or, for the storyboard, builds one through Module1. Every class
 * overrides Dispose the same way: its own cleanup step, then the base Dispose with the same flag
 * inside a finally.
 */
using System;

namespace CFMediaPlayerManagedDLL
{
    //  wrapper around CFMediaPlayerPlayListAssetEditing.  
    public unsafe partial class CFMediaPlayerPlayListAssetEditingManaged: CFMediaPlayerPlayListManaged
    {
        public unsafe CFMediaPlayerPlayListAssetEditingManaged () : base ()
        {
            // If the body throws, base.Dispose(true) runs before the exception is rethrown, so the
            // base part is disposed even though construction failed.
            try
            {
                this.nativeHandle = null;
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // True takes the Dispose1 path and false the Dispose2 path, as from a finalizer in the
            // standard pattern; the finally makes the base Dispose run even if that step throws.
            if (disposing)
            {
                try
                {
                    Dispose1();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    Dispose2();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }

    //  wrapper around CFMediaPlayerPlayListAssetEditingStoryboard.  
    public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardManaged : CFMediaPlayerPlayListAssetEditingManaged
    {
        public unsafe CFMediaPlayerPlayListAssetEditingStoryboardManaged () : base ()
        {
            try
            {
                this.nativeHandle = null;
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        /*  The tricky thing about construction/destruction for native code is that
            the native class may have already been created by some other context 
            which manages the extant native object. So we have to allow for this.  */
        public virtual unsafe int InitManaged(CFMediaPlayerPlayListAssetEditingStoryboard** aepl) // use this version if aepl is already allocated
        {
            // A second call while a handle is set keeps the existing object and returns the
            // already-created code, so InitManaged can succeed only once per instance.
            if (this.nativeHandle != null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_MediaPlayerAlreadyCreated;
            }

            if (aepl == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_ArgBadOrNull;
            }

            // Ownership moves here: the storyboard pointer is stored as a base playlist pointer
            // and the caller's pointer is set to null.
            this.nativeHandle = (CFMediaPlayerPlayList*)*aepl;
            *aepl = null;

            return (int)CFMediaPlayerError.kCFMediaPlayerError_NoError;
        }

        public virtual unsafe int GetThumbnail (UInt32 width, UInt32 height, int cSpc, int bd, CFMediaPlayerImageManaged imgm)
        {
            return (this.nativeHandle != null) ? (int)CFMediaPlayerError.kCFMediaPlayerError_FeatureNotYetImplemented : (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
        }

        /// <summary>
        /// Because base.Dispose is the parent's override, one Dispose(true) call runs this class's
        /// Dispose1, then the parent's Dispose1, then the grandparent's Dispose(true).
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Dispose1();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    Dispose2();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }


    public unsafe partial class CFMediaPlayerPlayListStoryboardManaged: CFMediaPlayerPlayListManaged 
        {
        public unsafe CFMediaPlayerPlayListStoryboardManaged ()  : base ()
        {
            try
            {
                this.nativeHandle = null;
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }
  
        /*  The tricky thing about construction/destruction for native code is that
            the native class may have already been created by some other context 
            which manages the extant native object. So we have to allow for this.  */
        public virtual unsafe int InitManaged(void *storyboard) // use this version if pl is already allocated
        {
            if (this.nativeHandle != null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_MediaPlayerAlreadyCreated;
            }

            if (storyboard == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_ArgBadOrNull;
            }

            // Unlike the double-pointer overload, the caller's pointer is left unchanged; the
            // handle simply refers to the given storyboard.
            this.nativeHandle = (CFMediaPlayerPlayList *)storyboard;

            return (int)CFMediaPlayerError.kCFMediaPlayerError_NoError;
        }
        public virtual unsafe int InitManaged (uint width, uint height, uint rate, uint scale, uint audioSampleRate, double pasp)
        {
            if (this.nativeHandle != null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_MediaPlayerAlreadyCreated;
            }

            CFMediaPlayerPlayListStoryboard *sb;

            // If Module1 returns null, the handle stays null and the result below is
            // NotInitialized; a non-null storyboard is stored as a base playlist pointer and
            // yields NoError.
            if ((sb = Module1.CreateStoryboardFromParameters(width, height, rate, scale, audioSampleRate, pasp)) != null)
            {
                this.nativeHandle = (CFMediaPlayerPlayList*)sb;
            }

            return (this.nativeHandle != null) ? (int)CFMediaPlayerError.kCFMediaPlayerError_NoError : (int)CFMediaPlayerError.kCFMediaPlayerError_NotInitialized ;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposal mirrors the other classes: Dispose1 or Dispose2 by flag, then the base
            // Dispose with that flag in a finally.
            if (disposing)
            {
                try
                {
                    Dispose1();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    Dispose2();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
