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
            CFMediaPlayerStringAttribute *v;

            if ((v = nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            if (sa == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_ArgBadOrNull;
            }

            *sa = v;

            return (int)CFMediaPlayerError.kCFMediaPlayerError_NoError;
        }

        public unsafe int SetPixelHeight (float pixelHeight)
        {
            CFMediaPlayerStringAttribute *v;

            if ((v = nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            // Each accessor passes the native status through as an int; these wrappers add no
            // range checks of their own.
            return (int)Module1.SetStringAttributeSize (v, pixelHeight);
        }

        public unsafe int GetPixelHeight (float *pixelHeight)
        {
            CFMediaPlayerStringAttribute *v;

            if ((v = nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            // The output pointer goes to native code unchecked, so a null pixelHeight is handled
            // only as far as the native getter handles it.
            return (int)Module1.GetStringAttributeSize (v, pixelHeight);
        }

        public unsafe int SetPixelWidthOutline (float pixelWidthOutline)
        {
            CFMediaPlayerStringAttribute *v;

            if ((v = nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetStringAttributeSpacing (v, pixelWidthOutline);
        }

        public unsafe int GetPixelWidthOutline (float *pixelWidthOutline)
        {
            CFMediaPlayerStringAttribute *v;

            if ((v = nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetStringAttributeSpacing (v, pixelWidthOutline);
        }

        public unsafe int SetKerning (float kerningInPixels)
        {
            CFMediaPlayerStringAttribute *v;

            if ((v = nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetStringAttributeOutline (v, kerningInPixels);
        }

        public unsafe int GetKerning (float *kerningInPixels)
        {
            CFMediaPlayerStringAttribute *v;

            if ((v = nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetStringAttributeOutline (v, kerningInPixels);
        }

        public unsafe int SetBaselineOffset (float baselineOffset)
        {
            CFMediaPlayerStringAttribute *v;

            if ((v = nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetStringAttributeShadow (v, baselineOffset);
        }

        public unsafe int GetBaselineOffset (float *baselineOffset)
        {
            CFMediaPlayerStringAttribute *v;

            if ((v = nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetStringAttributeShadow (v, baselineOffset);
        }

        /// <summary>
        /// Takes no value; whatever the native reset restores comes from the native side.
        /// </summary>
        public unsafe int SetBaselineOffsetToDefault ()
        {
            CFMediaPlayerStringAttribute *v;

            if ((v = nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.ResetStringAttribute (v);
        }

        public unsafe int SetIsIndividuallyOutlined (bool b)
        {
            CFMediaPlayerStringAttribute *v;

            if ((v = nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetStringAttributeBold (v, b);
        }

        public unsafe int GetIsIndividuallyOutlined (bool *b)
        {
            CFMediaPlayerStringAttribute *v;

            if ((v = nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetStringAttributeBold (v, b);
        }

        /// <summary>
        /// Returns 1 while a native object is owned and 0 otherwise, as an int rather than the bool
        /// used by the other wrappers.
        /// </summary>
        public unsafe int IsValid()
        {
            bool v;

            v = (nativeHandle != null) ? true : false;
            return v ? 1 : 0;
        }

        /// <summary>
        /// Finalizer path; it frees exactly the same way as Dispose1, so ownership is released
        /// whether or not Dispose was called.
        /// </summary>
        private unsafe void Dispose2()
        {
            CFMediaPlayerStringAttribute *v;

            if ((v = nativeHandle) != null)
            {
                Module1.DestroyStringAttribute(v);
                Module1.delete(v);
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

    //  wrapper around CFMediaPlayerPlayListEntryVisual.  
    public unsafe partial class CFMediaPlayerPlayListEntryVisualManaged: IDisposable
    {
        /// <summary>
        /// Protected so that derived visual wrappers can see the handle; the ownership and null
        /// rules are the same as for the string attribute wrapper.
        /// </summary>
        protected unsafe CFMediaPlayerPlayListEntryVisual *nativeHandle;

        public unsafe CFMediaPlayerPlayListEntryVisualManaged ()
        {
            nativeHandle = null;
        }

        /*  The tricky thing about construction/destruction for native code is that
            the native class may have already been created by some other context 
            which manages the extant native object. So we have to allow for this.  */
        public unsafe int InitManaged (CFMediaPlayerPlayListEntryVisual **entry) // used this version if entry is already allocated
        {
            if (nativeHandle != null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_MediaPlayerAlreadyCreated;
            }

            if (entry == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_ArgBadOrNull;
            }

            // Ownership is taken over and the caller's pointer is nulled, so only this wrapper
            // frees the entry.
            nativeHandle = *entry;
            *entry = null;

            return (int)CFMediaPlayerError.kCFMediaPlayerError_NoError;
        } 

        /// <summary>
        /// Lends the pointer without giving up ownership.
        /// </summary>
        public unsafe int GetUnmanaged (CFMediaPlayerPlayListEntryVisual **pl)
        {
            CFMediaPlayerPlayListEntryVisual *u;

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

        public unsafe int SetOrigin (double x, double y)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetVisualEntryRange (u, x, y);
        }

        public unsafe int GetOrigin (double *x, double *y)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryTimeRange (u, x, y);
        }

        public unsafe virtual int SetOpacity(double o)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetVisualEntryOpacity(u, o);
        }

        public unsafe virtual int GetOpacity(double* o)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryOpacity(u, o);
        }

        public unsafe virtual int SetAutoFit(int autoFit)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetVisualEntryAutoFit(u, (CFMediaPlayerPlayListEntryVisual.AutoFit)autoFit);
        }

        /// <summary>
        /// Adds one node to the opacity ramp; the position and value are normalized and are passed
        /// on unchecked.
        /// </summary>
        public unsafe virtual int AddRampedOpacityNodeValue(double normedPosition, double normedValue)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetVisualEntryOffset(u, normedPosition, normedValue);
        }

        /// <summary>
        /// nodeIndex is passed to native code unchecked, so an index at or past
        /// GetRampedOpacityNodeCount is handled only by the native status it returns.
        /// </summary>
        public unsafe virtual int SetRampedOpacityNodeValue(UInt32 nodeIndex, double normedPosition, double normedValue)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            // The trailing true is a fixed flag, which this overload always sends and callers
            // cannot change.
            return (int)Module1.SetVisualEntryTrackRange(u, nodeIndex, normedPosition, normedValue, true);
        }

        /// <summary>
        /// Overload that changes only a node's value and leaves its position as it is.
        /// </summary>
        public unsafe virtual int SetRampedOpacityNodeValue (UInt32 nodeIndex, double normedValue)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetVisualEntryTrackDuration(u, nodeIndex, normedValue);
        }

        public unsafe virtual int GetRampedOpacityNodeValue(UInt32 nodeIndex, double* normedPosition, double* normedValue)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryTrackRange(u, nodeIndex, normedPosition, normedValue);
        }

        public unsafe virtual int RemoveRampedOpacityNode(UInt32 nodeIndex)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.ClearVisualEntryTrack(u, nodeIndex);
        }

        public unsafe virtual int GetRampedOpacityNodeCount(UInt32* count)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryTrackTotal(u, count);
        }

        /// <summary>
        /// Samples the ramp at a normalized position, so it can report a value between nodes rather
        /// than only at a node.
        /// </summary>
        public unsafe virtual int GetRampedOpacityValue(double normedPosition, double* normedValue)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryTimeOffset(u, normedPosition, normedValue);
        }

        public unsafe virtual int ClearRampedOpacity()
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.ResetVisualEntry(u);
        }

        public unsafe virtual int SetFadeDuration(double fadeInDurationSeconds, double fadeOutDurationSeconds)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetVisualEntryDuration(u, fadeInDurationSeconds, fadeOutDurationSeconds);
        }

        public unsafe virtual int GetFadeDuration(double* fadeInDurationSeconds, double* fadeOutDurationSeconds)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryDuration(u, fadeInDurationSeconds, fadeOutDurationSeconds);
        }


        /// <summary>
        /// playRate and playScale give the frame timing the fade is evaluated at, in the form
        /// GetFrameRateAndScale returns them.
        /// </summary>
        public unsafe virtual int GetFadeValue(UInt32 playRate, UInt32 playScale, double normedPosition, double* normedFade)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntrySample(u, playRate, playScale, normedPosition, normedFade);
        }

        public unsafe virtual int ClearFade()
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.ClearVisualEntry(u);
        }

        public unsafe int SetParallax (double p)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int) Module1.SetVisualEntryStart(u, p);
        }

        public unsafe int GetParallax (double *p)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryPosition(u, p);
        }

        public unsafe int SetScalingFactors(double h, double v)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetVisualEntryScale(u, h, v);
        }

        public unsafe int GetScalingFactors(double* h, double* v)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryScale(u, h, v);
        }

        /// <summary>
        /// Writes one bool straight into the native object at byte offset 524, so this depends on
        /// the native layout matching exactly; with no native object it silently does nothing.
        /// </summary>
        public unsafe void UseImplicitAlphaForCompositing(bool b)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) != null)
            {
                *(bool*)((byte*)u + 524) = b;
            }
        }

        /// <summary>
        /// Reads the same byte at offset 524 and reports true when there is no native object, so
        /// true here does not prove that an entry exists.
        /// </summary>
        public unsafe bool UsesImplicitAlphaForCompositing()
        {
            bool v;
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                v = true;
            }
            else
            {
                v = *((byte*)u + 524) != 0;
            }

            return v;
        }

        public unsafe int GetOriginalNumFrames (UInt32 *numFramesOut)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            
            return (int)Module1.GetVisualEntryFrameCount (u, numFramesOut);
        }

        public unsafe int GetFrameRateAndScale (UInt32 *frameRateOut, UInt32 *frameScaleOut)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            
            return (int)Module1.GetVisualEntryRange (u, frameRateOut, frameScaleOut);
        }

        public unsafe int GetFrameRate (double *frameRateOut)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            
            return (int)Module1.GetVisualEntryStart (u, frameRateOut);
        }

        public unsafe int GetNumberOfStreams (UInt32 *numStreams)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            
            return (int)Module1.GetVisualEntryTrack (u, numStreams);
        }

        public unsafe bool IsValid()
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


    /// <summary>
    /// Carries raw instance and window handles; IntPtr.Zero becomes a null pointer, as for an
    /// optional parent window.
    /// </summary>
    public unsafe class CFMediaPlayerManagedOpenGLSpecificLocationInitArg
    {
        public unsafe HINSTANCE__ *hInst;
        public unsafe HWND__ *optionalParentHwnd;

        public CFMediaPlayerManagedOpenGLSpecificLocationInitArg (IntPtr hInstArg, IntPtr optionalParentHwndArg)
        {
            hInst = (HINSTANCE__ *)hInstArg.ToPointer();
            optionalParentHwnd = (HWND__ *)optionalParentHwndArg.ToPointer();
        }
    };


    public unsafe class CFMediaPlayerManagedOpenGLPrepackagedInitArg
    {
        public unsafe HINSTANCE__ *hInst;

        public CFMediaPlayerManagedOpenGLPrepackagedInitArg (IntPtr hInstArg)
        {
            hInst = (HINSTANCE__ *)hInstArg.ToPointer();
        }
    };


    public unsafe class CFMediaPlayerManagedOpenGLSuppliedWindowInitArg
    {
        public unsafe HINSTANCE__ *hInst;
        public unsafe HWND__ *externalHwnd;

        public unsafe CFMediaPlayerManagedOpenGLSuppliedWindowInitArg(IntPtr hInstArg, IntPtr externalHwndArg)
        {
            hInst = (HINSTANCE__ *)hInstArg.ToPointer();
            externalHwnd = (HWND__ *)externalHwndArg.ToPointer();
        }
    };


    public unsafe class CFMediaPlayerVisualizerWindowsDefaultInitArgsManaged
    {
        public unsafe HINSTANCE__ *hInst;
        public unsafe HWND__ *externalHwnd;

        public CFMediaPlayerVisualizerWindowsDefaultInitArgsManaged(IntPtr hInstArg, IntPtr externalHwndArg)
        {
            hInst = (HINSTANCE__ *)hInstArg.ToPointer();
            externalHwnd = (HWND__ *)externalHwndArg.ToPointer();
        }
    };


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
            CFMediaPlayerVisualizer *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            if (viz == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_ArgBadOrNull;
            }

            *viz = u;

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
                ex = (mem != null) ? Module1.GetExporter(mem) : null;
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
            CFMediaPlayerExporter *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            if (e == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_ArgBadOrNull;
            }

            *e = u;

            return (int)CFMediaPlayerError.kCFMediaPlayerError_NoError;
        }

        public unsafe int Export ()
        {
            CFMediaPlayerExporter *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            else
            {
                return (int)Module1.StartExport(u);
            }
        }

        public unsafe int CancelExport ()
        {
            CFMediaPlayerExporter *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            else
            {
                return (int)Module1.StopExport(u);
            }
        }

        public unsafe int ExportAudio (bool b)
        {
            CFMediaPlayerExporter *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            else
            {
                return (int)Module1.SetExporterEnabled(u, b);
            }
        }

        /// <summary>
        /// Each of these remove-all calls is only as good as the native function it maps to; the
        /// wrapper passes the status through unchanged.
        /// </summary>
        public unsafe int RemoveAllNormalizedExportProgressNotificationRequests ()
        {
            CFMediaPlayerExporter *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            else
            {
                return (int)Module1.ResetExporter(u);
            }
        }


        public unsafe int RemoveAllFrameIndexExportProgressNotificationRequests ()
        {
            CFMediaPlayerExporter *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            else
            {
                return (int)Module1.PauseExporter(u);
            }
        }


        public unsafe int RemoveAllExportFinishedNotificationRequests ()
        {
            CFMediaPlayerExporter *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            else
            {
                return (int)Module1.ResumeExporter(u);
            }
        }


        /// <summary>
        /// queueDepth reaches native code with no bounds check, so zero or a very large depth is
        /// left to the native side.
        /// </summary>
        public unsafe int SetAsyncRenderPipelineQueueDepth (uint queueDepth)
        {
            CFMediaPlayerExporter *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            else
            {
                return (int)Module1.SetExporterFrameRate(u, queueDepth);
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public unsafe partial class CFMediaPlayerFileInfoManaged : IDisposable
        /*	wrapper around CFMediaPlayerFilePropertyAccesser.	*/	
    {
        /// <summary>
        /// Private handle; freeing follows the same Dispose1 and Dispose2 pattern as the other
        /// wrappers.
        /// </summary>
        private unsafe CFMediaPlayerFilePropertyAccesser *nativeHandle;

        public unsafe CFMediaPlayerFileInfoManaged()
        {
            this.nativeHandle = null;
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
