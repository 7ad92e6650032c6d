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

            return (int)Module1.SetVisualEntryOrigin (u, x, y);
        }

        public unsafe int GetOrigin (double *x, double *y)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryOrigin (u, x, y);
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

            return (int)Module1.AddVisualEntryRampedOpacityNodeValue(u, normedPosition, normedValue);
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
            return (int)Module1.SetVisualEntryRampedOpacityNodeValue(u, nodeIndex, normedPosition, normedValue, true);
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

            return (int)Module1.SetVisualEntryRampedOpacityNodeValue(u, nodeIndex, normedValue);
        }

        public unsafe virtual int GetRampedOpacityNodeValue(UInt32 nodeIndex, double* normedPosition, double* normedValue)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryRampedOpacityNodeValue(u, nodeIndex, normedPosition, normedValue);
        }

        public unsafe virtual int RemoveRampedOpacityNode(UInt32 nodeIndex)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.RemoveVisualEntryRampedOpacityNode(u, nodeIndex);
        }

        public unsafe virtual int GetRampedOpacityNodeCount(UInt32* count)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryRampedOpacityNodeCount(u, count);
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

            return (int)Module1.GetVisualEntryRampedOpacityValue(u, normedPosition, normedValue);
        }

        public unsafe virtual int ClearRampedOpacity()
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.ClearVisualEntryRampedOpacity(u);
        }

        public unsafe virtual int SetFadeDuration(double fadeInDurationSeconds, double fadeOutDurationSeconds)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.SetVisualEntryFadeDuration(u, fadeInDurationSeconds, fadeOutDurationSeconds);
        }

        public unsafe virtual int GetFadeDuration(double* fadeInDurationSeconds, double* fadeOutDurationSeconds)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryFadeDuration(u, fadeInDurationSeconds, fadeOutDurationSeconds);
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

            return (int)Module1.GetVisualEntryFadeValue(u, playRate, playScale, normedPosition, normedFade);
        }

        public unsafe virtual int ClearFade()
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.ClearVisualEntryFade(u);
        }

        public unsafe int SetParallax (double p)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int) Module1.SetVisualEntryParallax(u, p);
        }

        public unsafe int GetParallax (double *p)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }

            return (int)Module1.GetVisualEntryParallax(u, p);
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
            
            return (int)Module1.GetVisualEntryFrameRateAndScale (u, frameRateOut, frameScaleOut);
        }

        public unsafe int GetFrameRate (double *frameRateOut)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            
            return (int)Module1.GetVisualEntryFrameRate (u, frameRateOut);
        }

        public unsafe int GetNumberOfStreams (UInt32 *numStreams)
        {
            CFMediaPlayerPlayListEntryVisual *u;

            if ((u = this.nativeHandle) == null)
            {
                return (int)CFMediaPlayerError.kCFMediaPlayerError_NullUnmanagedObject;
            }
            
            return (int)Module1.GetVisualEntryNumberOfStreams (u, numStreams);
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
}
