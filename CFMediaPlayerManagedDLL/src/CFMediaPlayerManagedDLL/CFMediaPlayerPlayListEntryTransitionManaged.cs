using System;
using System.Runtime.InteropServices;

namespace CFMediaPlayerManagedDLL
{
    public partial class CFMediaPlayerPlayListEntryTransitionVisualManaged : IDisposable
    {
        /// <summary>
        /// Null until something assigns the native transition; every method returns NotInitialized
        /// while it is null.
        /// </summary>
        private unsafe CFMediaPlayerPlayListEntryTransitionVisual* nativeHandle;

        public unsafe CFMediaPlayerPlayListEntryTransitionVisualManaged()
        {
            this.nativeHandle = null;
        }

        /// <summary>
        /// Hands out the native pointer without passing ownership; a null destination returns
        /// NullPointer.
        /// </summary>
        public unsafe int GetUnmanaged(CFMediaPlayerPlayListEntryTransitionVisual** t)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else if (t == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNullPointer;
            else
            {
                *t = this.nativeHandle; code = (int)CFMediaPlayerError.CFMediaPlayerNoError;
            }
            return code;
        }

        public unsafe int SetDurationSeconds(double duration)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                // The visual transition is cast to the common transition base so the audible and
                // visual wrappers share one native duration setter.
                code = (int)Module1.SetTransitionDuration((CFMediaPlayerPlayListEntryTransition*)this.nativeHandle, duration);
            }
            return code;
        }

        /// <summary>
        /// The output pointer is passed through unchecked, so a null pointer reaches native code.
        /// </summary>
        public unsafe int GetDurationSeconds(double* duration)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.GetTransitionDuration((CFMediaPlayerPlayListEntryTransition*)this.nativeHandle, duration);
            }
            return code;
        }

        /// <summary>
        /// True only while a native transition is held; it does not check whether that transition
        /// is usable.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsValid()
        {
            return this.nativeHandle != null;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool a)
        {
            if (a) this.AfterDestruct();
            else this.AfterDestructFinalDelete();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class CFMediaPlayerPlayListEntryTransitionAudibleManaged : IDisposable
    {
        private unsafe CFMediaPlayerPlayListEntryTransitionAudible* nativeHandle;

        public unsafe CFMediaPlayerPlayListEntryTransitionAudibleManaged()
        {
            this.nativeHandle = null;
        }

        /// <summary>
        /// Same contract as the visual wrapper: returns the pointer without passing ownership.
        /// </summary>
        public unsafe int GetUnmanaged(CFMediaPlayerPlayListEntryTransitionAudible** t)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else if (t == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNullPointer;
            else
            {
                *t = this.nativeHandle; code = (int)CFMediaPlayerError.CFMediaPlayerNoError;
            }
            return code;
        }

        public unsafe int SetDurationSeconds(double duration)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                // Casts to the shared transition base, like the visual wrapper does.
                code = (int)Module1.SetTransitionDuration((CFMediaPlayerPlayListEntryTransition*)this.nativeHandle, duration);
            }
            return code;
        }

        public unsafe int GetDurationSeconds(double* duration)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.GetTransitionDuration((CFMediaPlayerPlayListEntryTransition*)this.nativeHandle, duration);
            }
            return code;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsValid()
        {
            return this.nativeHandle != null;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool a)
        {
            if (a) this.AfterDestruct();
            else this.AfterDestructFinalDelete();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
