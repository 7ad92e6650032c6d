/*
 * Wraps a native file-writer stub so that a managed object can stand behind it. The constructor
 * registers this object in a normal GCHandle and builds a nested chain of critical sections.
 * InitManaged then allocates the native stub and gives it that handle as its target. Each Call*
 * method checks that InitManaged succeeded, enters stubObjectLock and forwards to stubObject when
 * one is set, returning NoError whether or not a forward happened. GetUnmanaged exposes the stub
 * as a plain writer pointer, and SetResolution and SetSwapChannels pass settings to it through the
 * same cast.
 */
using System;
using System.Runtime.InteropServices;

namespace CFMediaPlayerManagedDLL
{


    public partial class CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged : IDisposable
    {
        /// <summary>
        /// Native stub created by InitManaged, and null until then. Every Call*, GetUnmanaged and
        /// setter method returns a not-initialized code while it is null, and InitManaged refuses
        /// to run again once it is set.
        /// </summary>
        private unsafe CFMediaPlayerExporterEncoderFileWriterDotNetStub* nativeHandle;
        /// <summary>
        /// Normal handle taken in the constructor. Its IntPtr form is the opaque pointer registered
        /// with the native stub in InitManaged, and a Normal handle keeps this object from being
        /// collected until the handle is freed.
        /// </summary>
        GCHandle gcHandle;

        /// <summary>
        /// One procedure pointer and one lock per callback kind. The constructor clears all of
        /// them, then allocates the locks in the same order as they are declared here, after
        /// stubObjectLock.
        /// </summary>
        unsafe GlobalCallerCallTypeExplicitObjectProcedure* startProc;
        unsafe CFMEDIAPLAYERLIB_LOCK* startLock;
        unsafe GlobalCallerCallTypeExplicitObjectProcedure* stopProc;
        unsafe CFMEDIAPLAYERLIB_LOCK* stopLock;
        unsafe GlobalCallerCallTypeExplicitObjectProcedure* cancelProc;
        unsafe CFMEDIAPLAYERLIB_LOCK* cancelLock;
        unsafe GlobalCallerCallTypeExplicitObject_uint32_t_Procedure* errorOutProc;
        unsafe CFMEDIAPLAYERLIB_LOCK* errorOutLock;
        unsafe GlobalCallerCallTypeExplicitObject_EncodeAndWrite_Procedure* encodeAndWriteProc;
        unsafe CFMEDIAPLAYERLIB_LOCK* encodeAndWriteLock;
        unsafe GlobalCallerCallTypeExplicitObject_int32_tptr_Procedure* getColorSpaceProc;
        unsafe CFMEDIAPLAYERLIB_LOCK* getColorSpaceLock;
        unsafe GlobalCallerCallTypeExplicitObject_int32_tptr_Procedure* getBitDepthProc;
        unsafe CFMEDIAPLAYERLIB_LOCK* getBitDepthLock;
        unsafe GlobalCallerCallTypeExplicitObject_int32_tptr_Procedure* getAudioBitDepthProc;
        unsafe CFMEDIAPLAYERLIB_LOCK* getAudioBitDepthLock;
        unsafe GlobalCallerCallTypeExplicitObject_uint32_tptr_Procedure* getAudioNumTracksProc;
        unsafe CFMEDIAPLAYERLIB_LOCK* getAudioNumTracksLock;
        unsafe GlobalCallerCallTypeExplicitObject_uint32_tptr_Procedure* getAudioNumChannelsProc;
        unsafe CFMEDIAPLAYERLIB_LOCK* getAudioNumChannelsLock;
        unsafe GlobalCallerCallTypeExplicitObject_int32_tptr_Procedure* getAudioEndianProc;
        unsafe CFMEDIAPLAYERLIB_LOCK* getAudioEndianLock;
        unsafe GlobalCallerCallTypeExplicitObject_uint32_tptr_Procedure* supportsAudioProc;
        unsafe CFMEDIAPLAYERLIB_LOCK* supportsAudioLock;

        /// <summary>
        /// Receiver that each Call* method forwards to. It is read only while stubObjectLock is
        /// held, and while it is null every forward is skipped but NoError is still returned.
        /// </summary>
        private CFMediaPlayerExporterEncoderFileWriterDotNetStubObject stubObject;
        /// <summary>
        /// Critical section guarding stubObject. It is the first lock allocated, so if its
        /// allocation returns null the constructor allocates no other lock.
        /// </summary>
        unsafe CFMEDIAPLAYERLIB_LOCK* stubObjectLock;
        /// <summary>
        /// Clears every pointer field first, so a failure partway through the lock chain leaves the
        /// later fields at null rather than unset.
        /// </summary>
        public unsafe CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged()
        {
            this.nativeHandle = null;
            // The handle exists before any native object does, so InitManaged only converts it and
            // never allocates one itself.
            this.gcHandle = GCHandle.Alloc(this, GCHandleType.Normal);

            this.startProc = null;
            this.stopProc = null;
            this.cancelProc = null;
            this.errorOutProc = null;
            this.encodeAndWriteProc = null;
            this.getColorSpaceProc = null;
            this.getBitDepthProc = null;
            this.getAudioBitDepthProc = null;
            this.getAudioNumTracksProc = null;
            this.getAudioNumChannelsProc = null;
            this.getAudioEndianProc = null;
            this.supportsAudioProc = null;

            this.startLock = null;
            this.stopLock = null;
            this.cancelLock = null;
            this.errorOutLock = null;
            this.encodeAndWriteLock = null;
            this.getColorSpaceLock = null;
            this.getBitDepthLock = null;
            this.getAudioBitDepthLock = null;
            this.getAudioNumTracksLock = null;
            this.getAudioNumChannelsLock = null;
            this.getAudioEndianLock = null;
            this.supportsAudioLock = null;
            this.stubObjectLock = null;

            this.stubObject = null;

            // Each lock is a block from AllocateMemory that is initialised as a critical section.
            // Because of the nesting, an allocation is tried only when the previous one returned
            // non-null. Example: if the fourth allocation (cancelLock) returns null,
            // stubObjectLock, startLock and stopLock are initialised, and cancelLock through
            // supportsAudioLock stay null.
            var stubObjectLockU = Module1.AllocateMemory(24u);
            this.stubObjectLock = (CFMEDIAPLAYERLIB_LOCK*)stubObjectLockU;
            if (stubObjectLockU != null)
            {
                // Each block is initialised before the next allocation starts, so when the
                // constructor returns, any non-null lock field holds an initialised critical
                // section.
                Module1.InitializeCriticalSection((_RTL_CRITICAL_SECTION*)stubObjectLockU);
                var startLockU = Module1.AllocateMemory(24u);
                this.startLock = (CFMEDIAPLAYERLIB_LOCK*)startLockU;
                if (startLockU != null)
                {
                    Module1.InitializeCriticalSection((_RTL_CRITICAL_SECTION*)startLockU);
                    var stopLockU = Module1.AllocateMemory(24u);
                    this.stopLock = (CFMEDIAPLAYERLIB_LOCK*)stopLockU;
                    if (stopLockU != null)
                    {
                        Module1.InitializeCriticalSection((_RTL_CRITICAL_SECTION*)stopLockU);
                        var cancelLockU = Module1.AllocateMemory(24u);
                        this.cancelLock = (CFMEDIAPLAYERLIB_LOCK*)cancelLockU;
                        if (cancelLockU != null)
                        {
                            Module1.InitializeCriticalSection((_RTL_CRITICAL_SECTION*)cancelLockU);
                            var errorOutLockU = Module1.AllocateMemory(24u);
                            this.errorOutLock = (CFMEDIAPLAYERLIB_LOCK*)errorOutLockU;
                            if (errorOutLockU != null)
                            {
                                Module1.InitializeCriticalSection((_RTL_CRITICAL_SECTION*)errorOutLockU);
                                var encodeAndWriteLockU = Module1.AllocateMemory(24u);
                                this.encodeAndWriteLock = (CFMEDIAPLAYERLIB_LOCK*)encodeAndWriteLockU;
                                if (encodeAndWriteLockU != null)
                                {
                                    Module1.InitializeCriticalSection((_RTL_CRITICAL_SECTION*)encodeAndWriteLockU);
                                    var getColorSpaceLockU = Module1.AllocateMemory(24u);
                                    this.getColorSpaceLock = (CFMEDIAPLAYERLIB_LOCK*)getColorSpaceLockU;
                                    if (getColorSpaceLockU != null)
                                    {
                                        Module1.InitializeCriticalSection((_RTL_CRITICAL_SECTION*)getColorSpaceLockU);
                                        var getBitDepthLockU = Module1.AllocateMemory(24u);
                                        this.getBitDepthLock = (CFMEDIAPLAYERLIB_LOCK*)getBitDepthLockU;
                                        if (getBitDepthLockU != null)
                                        {
                                            Module1.InitializeCriticalSection((_RTL_CRITICAL_SECTION*)getBitDepthLockU);
                                            var getAudioBitDepthLockU = Module1.AllocateMemory(24u);
                                            this.getAudioBitDepthLock = (CFMEDIAPLAYERLIB_LOCK*)getAudioBitDepthLockU;
                                            if (getAudioBitDepthLockU != null)
                                            {
                                                Module1.InitializeCriticalSection((_RTL_CRITICAL_SECTION*)getAudioBitDepthLockU);
                                                var getAudioNumTracksLockU = Module1.AllocateMemory(24u);
                                                this.getAudioNumTracksLock = (CFMEDIAPLAYERLIB_LOCK*)getAudioNumTracksLockU;
                                                if (getAudioNumTracksLockU != null)
                                                {
                                                    Module1.InitializeCriticalSection((_RTL_CRITICAL_SECTION*)getAudioNumTracksLockU);
                                                    var getAudioNumChannelsLockU = Module1.AllocateMemory(24u);
                                                    this.getAudioNumChannelsLock = (CFMEDIAPLAYERLIB_LOCK*)getAudioNumChannelsLockU;
                                                    if (getAudioNumChannelsLockU != null)
                                                    {
                                                        Module1.InitializeCriticalSection((_RTL_CRITICAL_SECTION*)getAudioNumChannelsLockU);
                                                        var getAudioEndianLockU = Module1.AllocateMemory(24u);
                                                        this.getAudioEndianLock = (CFMEDIAPLAYERLIB_LOCK*)getAudioEndianLockU;
                                                        if (getAudioEndianLockU != null)
                                                        {
                                                            Module1.InitializeCriticalSection((_RTL_CRITICAL_SECTION*)getAudioEndianLockU);
                                                            var supportsAudioLockU = Module1.AllocateMemory(24u);
                                                            this.supportsAudioLock = (CFMEDIAPLAYERLIB_LOCK*)supportsAudioLockU;
                                                            if (supportsAudioLockU != null)
                                                            {
                                                                // Reaching this point means all thirteen locks,
                                                                // stubObjectLock plus the twelve per-callback locks,
                                                                // were allocated and initialised.
                                                                Module1.InitializeCriticalSection((_RTL_CRITICAL_SECTION*)supportsAudioLockU);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the native writer stub once. A second call returns AlreadyInitialized and leaves
        /// the existing stub untouched. Failure returns AllocationError.
        /// </summary>
        public unsafe int InitManaged()
        {
            int code;
            if (this.nativeHandle != null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorAlreadyInitialized;
            else
            {
                // When AllocateMemory returns null, CreateFileWriterStub is never called, stub
                // stays null, and the method ends with AllocationError.
                var ptr = Module1.AllocateMemory(408u);
                CFMediaPlayerExporterEncoderFileWriterDotNetStub* stub = null;
                try
                {
                    if (ptr != null) stub = Module1.CreateFileWriterStub((CFMediaPlayerExporterEncoderFileWriterDotNetStub*)ptr);
                }
                finally
                {
                    // When creation returns null or throws, the raw block is freed here, so no
                    // memory leaks and nativeHandle stays null. On success the block belongs to the stub.
                    if (stub == null) Module1.delete(ptr);
                }
                // Assigning stub directly keeps nativeHandle null on any failure, so a later
                // InitManaged call can try again.
                this.nativeHandle = stub;
                // The native stub calls back through the relays with this handle as their target.
                if (stub != null) Module1.SetFileWriterStubTarget(stub, GCHandle.ToIntPtr(this.gcHandle).ToPointer());
                // Success is reported only when the stub exists, which is also the only case in
                // which the target was registered on the line above.
                if (stub != null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
                else code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorAllocationError;
            }
            return code;
        }

        /// <summary>
        /// Forwards a start request to stubObject under stubObjectLock. NotInitialized comes back
        /// only when InitManaged has not succeeded. An absent stubObject still gives NoError, so
        /// the code does not show whether Start ran.
        /// </summary>
        public virtual unsafe int CallStart()
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorNotInitialized;
            else
            {
                Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                try
                {
                    if (this.stubObject != null) this.stubObject.Start();
                }
                finally
                {
                    // The lock is left however the callback ends, so an exception from Start does not
                    // keep the other threads' calls waiting.
                    Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                }
                code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
            }
            return code;
        }

        /// <summary>
        /// Has the same guard, lock and forward shape as CallStart, calling Stop. If Stop throws,
        /// finally still releases the lock, but the exception reaches the caller and no code is
        /// returned.
        /// </summary>
        public virtual unsafe int CallStop()
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorNotInitialized;
            else
            {
                Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                try
                {
                    if (this.stubObject != null) this.stubObject.Stop();
                }
                finally
                {
                    Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                }
                code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
            }
            return code;
        }

        /// <summary>
        /// Forwards to Cancel. Holding stubObjectLock means a cancel waits until any other Call*
        /// method that entered the lock has left it.
        /// </summary>
        public virtual unsafe int CallCancel()
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorNotInitialized;
            else
            {
                Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                try
                {
                    if (this.stubObject != null) this.stubObject.Cancel();
                }
                finally
                {
                    Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                }
                code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
            }
            return code;
        }

        /// <summary>
        /// Passes explicitError through unchanged. The returned code only tells whether the wrapper
        /// was initialised, not what ErrorOut did with the value.
        /// </summary>
        public virtual unsafe int CallErrorOut(int explicitError)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorNotInitialized;
            else
            {
                Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                try
                {
                    if (this.stubObject != null) this.stubObject.ErrorOut(explicitError);
                }
                finally
                {
                    Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                }
                code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
            }
            return code;
        }

        /// <summary>
        /// Hands the pixel buffer, the audio buffer and their layout parameters to
        /// stubObject.EncodeAndWrite unchanged. Nothing here checks the pointers or compares
        /// pixelBufferSize or audioBufferSize with width, height, numFrames or numChannels, so the
        /// caller must keep them consistent.
        /// </summary>
        public virtual unsafe int CallEncodeAndWrite(void* pixelBuffer, uint width, uint height, int cSpcEnum, int bdEnum, uint numAC, ulong pixelBufferSize, void* audioBuffer, uint numFrames, uint numChannels, uint sampleRate, int audioBdEnum, int audioEndianEnum, long audioBufferSize)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorNotInitialized;
            else
            {
                Module1.AcquireLock(this.stubObjectLock);
                try
                {
                    if (this.stubObject != null) this.stubObject.EncodeAndWrite(pixelBuffer, width, height, cSpcEnum, bdEnum, numAC, pixelBufferSize, audioBuffer, numFrames, numChannels, sampleRate, audioBdEnum, audioEndianEnum, audioBufferSize);
                }
                finally
                {
                    Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                }
                code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
            }
            return code;
        }

        /// <summary>
        /// Passes cSpc to the receiver without a null check. When stubObject is null, *cSpc is not
        /// written even though NoError is returned, so callers should give it a starting value.
        /// </summary>
        public virtual unsafe int CallGetColorSpace(int* cSpc)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorNotInitialized;
            else
            {
                Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                try
                {
                    if (this.stubObject != null) this.stubObject.GetColorSpace(cSpc);
                }
                finally
                {
                    Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                }
                code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
            }
            return code;
        }

        /// <summary>
        /// Same pattern as CallGetColorSpace for the video bit depth: bd is not checked and is left
        /// unwritten when there is no stubObject.
        /// </summary>
        public virtual unsafe int CallGetBitDepth(int* bd)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorNotInitialized;
            else
            {
                Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                try
                {
                    if (this.stubObject != null) this.stubObject.GetBitDepth(bd);
                }
                finally
                {
                    Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                }
                code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
            }
            return code;
        }

        /// <summary>
        /// Same pattern for the audio bit depth, with bd passed through unchecked.
        /// </summary>
        public virtual unsafe int CallGetAudioBitDepth(int* bd)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorNotInitialized;
            else
            {
                Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                try
                {
                    if (this.stubObject != null) this.stubObject.GetAudioBitDepth(bd);
                }
                finally
                {
                    Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                }
                code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
            }
            return code;
        }

        /// <summary>
        /// Same pattern for the audio track count, with numTracks written only by the receiver.
        /// </summary>
        public virtual unsafe int CallGetAudioNumTracks(uint* numTracks)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorNotInitialized;
            else
            {
                Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                try
                {
                    if (this.stubObject != null) this.stubObject.GetAudioNumTracks(numTracks);
                }
                finally
                {
                    Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                }
                code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
            }
            return code;
        }

        /// <summary>
        /// Same pattern for the audio channel count, with numChannels written only by the receiver.
        /// </summary>
        public virtual unsafe int CallGetAudioNumChannels(uint* numChannels)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorNotInitialized;
            else
            {
                Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                try
                {
                    if (this.stubObject != null) this.stubObject.GetAudioNumChannels(numChannels);
                }
                finally
                {
                    Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                }
                code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
            }
            return code;
        }

        /// <summary>
        /// Same pattern for the audio endianness, with endian written only by the receiver.
        /// </summary>
        public virtual unsafe int CallGetAudioEndian(int* endian)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorNotInitialized;
            else
            {
                Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                try
                {
                    if (this.stubObject != null) this.stubObject.GetAudioEndian(endian);
                }
                finally
                {
                    Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                }
                code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
            }
            return code;
        }

        /// <summary>
        /// This is the only getter that checks its out pointer. A null supportsAudio is rejected
        /// before the lock is taken and yields the same NotInitialized code as a missing stub.
        /// </summary>
        public virtual unsafe int CallSupportsAudio(bool* supportsAudio)
        {
            int code;
            if (this.nativeHandle == null || supportsAudio == null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorNotInitialized;
            else
            {
                Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                try
                {
                    // When no stubObject is set, *supportsAudio is left unchanged yet NoError is still
                    // returned, so callers should preset the value.
                    if (this.stubObject != null) *supportsAudio = this.stubObject.SupportsAudio();
                }
                finally
                {
                    Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
                }
                code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
            }
            return code;
        }

        /// <summary>
        /// Writes the stub through a writer-typed pointer, the same cast SetResolution and
        /// SetSwapChannels use. This method and the two setters return the general
        /// CFMediaPlayerError codes, not the writer-specific codes of the Call* methods.
        /// nativeHandle is kept, so the caller receives only a copy of the pointer.
        /// </summary>
        public unsafe int GetUnmanaged(CFMediaPlayerExporterEncoderFileWriter** writer)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else if (writer == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNullPointer;
            else
            {
                *writer = (CFMediaPlayerExporterEncoderFileWriter*)this.nativeHandle; code = (int)CFMediaPlayerError.CFMediaPlayerNoError;
            }
            return code;
        }

        /// <summary>
        /// res is cast to the Resolution enum without a range check, and the native result becomes
        /// the return code.
        /// </summary>
        public unsafe int SetResolution(int res)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.SetWriterResolution((CFMediaPlayerExporterEncoderFileWriter*)this.nativeHandle, (CFMediaPlayerEnums.Resolution)res);
            }
            return code;
        }

        /// <summary>
        /// The U1 marshalling makes the flag a one-byte boolean for unmanaged callers.
        /// </summary>
        public unsafe int SetSwapChannels([MarshalAs(UnmanagedType.U1)] bool swapChannels)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                // The swap flag is passed to SetWriterSwapChannels and its native result is
                // returned as the error code.
                code = (int)Module1.SetWriterSwapChannels((CFMediaPlayerExporterEncoderFileWriter*)this.nativeHandle, swapChannels);
            }
            return code;
        }

        /// <summary>
        /// disposing is true when called from Dispose(), which runs AfterDestruct. False runs
        /// AfterDestructFinalDelete instead. Exactly one of the two runs per call.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) this.AfterDestruct();
            else this.AfterDestructFinalDelete();
        }

        /// <summary>
        /// After the disposing path has run, GC.SuppressFinalize stops the runtime from finalizing
        /// this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
