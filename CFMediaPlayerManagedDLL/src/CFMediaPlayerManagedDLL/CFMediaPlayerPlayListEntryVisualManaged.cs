using System;

namespace CFMediaPlayerManagedDLL
{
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

        public unsafe int SetOrigin (double x, double y)
        {
            if (nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetVisualEntryOrigin (nativeHandle, x, y);
        }

        public unsafe int GetOrigin (double *x, double *y)
        {
            if (nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryOrigin (nativeHandle, x, y);
        }

        public unsafe virtual int SetOpacity(double o)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetVisualEntryOpacity(this.nativeHandle, o);
        }

        public unsafe virtual int GetOpacity(double* o)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryOpacity(this.nativeHandle, o);
        }

        public unsafe virtual int SetAutoFit(int autoFit)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetVisualEntryAutoFit(this.nativeHandle, (CFMediaPlayerPlayListEntryVisual.AutoFit)autoFit);
        }

        /// <summary>
        /// Adds one node to the opacity ramp; the position and value are normalized and are passed
        /// on unchecked.
        /// </summary>
        public unsafe virtual int AddRampedOpacityNodeValue(double normedPosition, double normedValue)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.AddVisualEntryRampedOpacityNodeValue(this.nativeHandle, normedPosition, normedValue);
        }

        /// <summary>
        /// nodeIndex is passed to native code unchecked, so an index at or past
        /// GetRampedOpacityNodeCount is handled only by the native status it returns.
        /// </summary>
        public unsafe virtual int SetRampedOpacityNodeValue(UInt32 nodeIndex, double normedPosition, double normedValue)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            // The trailing true is a fixed flag, which this overload always sends and callers
            // cannot change.
            return (int)Module1.SetVisualEntryRampedOpacityNodeValue(this.nativeHandle, nodeIndex, normedPosition, normedValue, true);
        }

        /// <summary>
        /// Overload that changes only a node's value and leaves its position as it is.
        /// </summary>
        public unsafe virtual int SetRampedOpacityNodeValue (UInt32 nodeIndex, double normedValue)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetVisualEntryRampedOpacityNodeValue(this.nativeHandle, nodeIndex, normedValue);
        }

        public unsafe virtual int GetRampedOpacityNodeValue(UInt32 nodeIndex, double* normedPosition, double* normedValue)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryRampedOpacityNodeValue(this.nativeHandle, nodeIndex, normedPosition, normedValue);
        }

        public unsafe virtual int RemoveRampedOpacityNode(UInt32 nodeIndex)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.RemoveVisualEntryRampedOpacityNode(this.nativeHandle, nodeIndex);
        }

        public unsafe virtual int GetRampedOpacityNodeCount(UInt32* count)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryRampedOpacityNodeCount(this.nativeHandle, count);
        }

        /// <summary>
        /// Samples the ramp at a normalized position, so it can report a value between nodes rather
        /// than only at a node.
        /// </summary>
        public unsafe virtual int GetRampedOpacityValue(double normedPosition, double* normedValue)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryRampedOpacityValue(this.nativeHandle, normedPosition, normedValue);
        }

        public unsafe virtual int ClearRampedOpacity()
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.ClearVisualEntryRampedOpacity(this.nativeHandle);
        }

        public unsafe virtual int SetFadeDuration(double fadeInDurationSeconds, double fadeOutDurationSeconds)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetVisualEntryFadeDuration(this.nativeHandle, fadeInDurationSeconds, fadeOutDurationSeconds);
        }

        public unsafe virtual int GetFadeDuration(double* fadeInDurationSeconds, double* fadeOutDurationSeconds)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryFadeDuration(this.nativeHandle, fadeInDurationSeconds, fadeOutDurationSeconds);
        }


        /// <summary>
        /// playRate and playScale give the frame timing the fade is evaluated at, in the form
        /// GetFrameRateAndScale returns them.
        /// </summary>
        public unsafe virtual int GetFadeValue(UInt32 playRate, UInt32 playScale, double normedPosition, double* normedFade)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryFadeValue(this.nativeHandle, playRate, playScale, normedPosition, normedFade);
        }

        public unsafe virtual int ClearFade()
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.ClearVisualEntryFade(this.nativeHandle);
        }

        public unsafe int SetParallax (double p)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int) Module1.SetVisualEntryParallax(this.nativeHandle, p);
        }

        public unsafe int GetParallax (double *p)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryParallax(this.nativeHandle, p);
        }

        public unsafe int SetScalingFactors(double h, double v)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetVisualEntryScale(this.nativeHandle, h, v);
        }

        public unsafe int GetScalingFactors(double* h, double* v)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryScale(this.nativeHandle, h, v);
        }

        /// <summary>
        /// Writes one bool straight into the native object at byte offset 524, so this depends on
        /// the native layout matching exactly; with no native object it silently does nothing.
        /// </summary>
        public unsafe void UseImplicitAlphaForCompositing(bool b)
        {
            if (this.nativeHandle != null)
            {
                *(bool*)((byte*)this.nativeHandle + 524) = b;
            }
        }

        /// <summary>
        /// Reads the same byte at offset 524 and reports true when there is no native object, so
        /// true here does not prove that an entry exists.
        /// </summary>
        public unsafe bool UsesImplicitAlphaForCompositing()
        {
            bool v;
            if (this.nativeHandle == null)
            {
                v = true;
            }
            else
            {
                v = *((byte*)this.nativeHandle + 524) != 0;
            }

            return v;
        }

        public unsafe int GetOriginalNumFrames (UInt32 *numFramesOut)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            
            return (int)Module1.GetVisualEntryFrameCount (this.nativeHandle, numFramesOut);
        }

        public unsafe int GetFrameRateAndScale (UInt32 *frameRateOut, UInt32 *frameScaleOut)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            
            return (int)Module1.GetVisualEntryFrameRateAndScale (this.nativeHandle, frameRateOut, frameScaleOut);
        }

        public unsafe int GetFrameRate (double *frameRateOut)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            
            return (int)Module1.GetVisualEntryFrameRate (this.nativeHandle, frameRateOut);
        }

        public unsafe int GetNumberOfStreams (UInt32 *numStreams)
        {
            if (this.nativeHandle == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            
            return (int)Module1.GetVisualEntryNumberOfStreams (this.nativeHandle, numStreams);
        }

        public unsafe bool IsValid()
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
