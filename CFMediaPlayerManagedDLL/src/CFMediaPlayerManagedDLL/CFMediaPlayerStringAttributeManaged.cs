using System;

namespace CFMediaPlayerManagedDLL
{
    /// <summary>
    /// Owns at most one native string attribute through nativeHandle, and every accessor returns a
    /// status code instead of throwing. A null handle always yields NullUnmanagedObject, so a call
    /// made before InitManaged or after Dispose fails without touching native memory.
    /// </summary>
    public unsafe class CFMediaPlayerStringAttributeManaged: IDisposable
    {
        private unsafe CFMediaPlayerStringAttribute *nativeHandle;

        public unsafe CFMediaPlayerStringAttributeManaged ()
        {
            nativeHandle = null;
        }

        //  function uses unmanaged resources
        private unsafe void Dispose1()
        {
            CFMediaPlayerStringAttribute *v;

            // The handle is read once into a local, so the null test and the destroy-and-delete
            // steps act on the same pointer.
            if ((v = nativeHandle) != null)
            {
                // The native object is torn down first and its memory released second; the order
                // matters because the memory must still be valid while it is destroyed.
                Module1.DestroyStringAttribute(v);
                Module1.delete(v);
            }

            // Clearing the handle makes a second Dispose a no-op rather than a second delete of
            // the same memory.
            nativeHandle = null;
        }

        /*  The tricky thing about construction/destruction for native code is that
            the native class may have already been created by some other context 
            which manages the extant native object. So we have to allow for this.  */
        public unsafe int InitManaged (CFMediaPlayerStringAttribute **sa) // used this version if stringAttributePtr is already allocated
        {
            // A wrapper takes ownership once only; a second InitManaged is refused, so the first
            // native object is neither replaced nor leaked.
            if (nativeHandle != null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_MediaPlayerAlreadyCreated;
            }

            // Only the outer pointer is checked; if *sa itself is null the wrapper stays
            // uninitialized yet the call still reports NoError.
            if (sa == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_ArgBadOrNull;
            }

            // Ownership moves to this wrapper: the caller's pointer is nulled so it cannot also
            // destroy the object, and Dispose will free it from here on.
            nativeHandle = *sa;
            *sa = null;

            return (int)CFMediaPlayerError.kCFMediaPlayerError_NoError;
        }
        /// <summary>
        /// Lends the raw pointer out and keeps ownership, so the caller must not delete it and must
        /// stop using it once this wrapper is disposed.
        /// </summary>
        public unsafe int GetUnmanaged (CFMediaPlayerStringAttribute **sa)
        {
            if (nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            if (sa == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_ArgBadOrNull;
            }

            *sa = nativeHandle;

            return (int)CFMediaPlayerError.kCFMediaPlayerError_NoError;
        }

        public unsafe int SetPixelHeight (float pixelHeight)
        {
            if (nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            // Each accessor passes the native status through as an int; these wrappers add no
            // range checks of their own.
            return (int)Module1.SetStringAttributePixelHeight (nativeHandle, pixelHeight);
        }

        public unsafe int GetPixelHeight (float *pixelHeight)
        {
            if (nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            // The output pointer goes to native code unchecked, so a null pixelHeight is handled
            // only as far as the native getter handles it.
            return (int)Module1.GetStringAttributePixelHeight (nativeHandle, pixelHeight);
        }

        public unsafe int SetPixelWidthOutline (float pixelWidthOutline)
        {
            if (nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetStringAttributePixelWidthOutline (nativeHandle, pixelWidthOutline);
        }

        public unsafe int GetPixelWidthOutline (float *pixelWidthOutline)
        {
            if (nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetStringAttributePixelWidthOutline (nativeHandle, pixelWidthOutline);
        }

        public unsafe int SetKerning (float kerningInPixels)
        {
            if (nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetStringAttributeKerning (nativeHandle, kerningInPixels);
        }

        public unsafe int GetKerning (float *kerningInPixels)
        {
            if (nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetStringAttributeKerning (nativeHandle, kerningInPixels);
        }

        public unsafe int SetBaselineOffset (float baselineOffset)
        {
            if (nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetStringAttributeBaselineOffset (nativeHandle, baselineOffset);
        }

        public unsafe int GetBaselineOffset (float *baselineOffset)
        {
            if (nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetStringAttributeBaselineOffset (nativeHandle, baselineOffset);
        }

        /// <summary>
        /// Takes no value; whatever the native reset restores comes from the native side.
        /// </summary>
        public unsafe int SetBaselineOffsetToDefault ()
        {
            if (nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetStringAttributeBaselineOffsetToDefault (nativeHandle);
        }

        public unsafe int SetIsIndividuallyOutlined (bool b)
        {
            if (nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetStringAttributeIsIndividuallyOutlined (nativeHandle, b);
        }

        public unsafe int GetIsIndividuallyOutlined (bool *b)
        {
            if (nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetStringAttributeIsIndividuallyOutlined (nativeHandle, b);
        }

        /// <summary>
        /// Returns 1 while a native object is owned and 0 otherwise, as an int rather than the bool
        /// used by the other wrappers.
        /// </summary>
        public unsafe int IsValid()
        {
            return nativeHandle != null ? 1 : 0;
        }

        /// <summary>
        /// Finalizer path; it frees exactly the same way as Dispose1, so ownership is released
        /// whether or not Dispose was called.
        /// </summary>
        private unsafe void Dispose2()
        {
            if (nativeHandle != null)
            {
                Module1.DestroyStringAttribute(nativeHandle);
                Module1.delete(nativeHandle);
            }

            nativeHandle = null;
        }
        /// <summary>
        /// disposing is true from Dispose and false from a finalizer; both branches free the native
        /// object.
        /// </summary>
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
            // The native object is already freed, so finalization is suppressed to keep the
            // release step from running again.
            GC.SuppressFinalize(this);
        }
        ~CFMediaPlayerStringAttributeManaged ()
        {
            Dispose(false);
        }
    }
}
