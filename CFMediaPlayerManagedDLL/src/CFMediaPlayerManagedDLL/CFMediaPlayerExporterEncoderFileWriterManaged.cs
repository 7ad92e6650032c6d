/*
 * Holds one native encoder file writer. Whichever Init method succeeds first decides the kind: a
 * CFHD intermediate MOV writer, a CFHD intermediate AVI writer, or an H.264 MP4 writer. Each Init
 * allocates a raw block and passes it to the matching Create function. If creation returns null or
 * throws, the finally block frees the block, so only a successful Init sets nativeHandle, and any
 * later Init returns AlreadyInitialized. GetUnmanaged hands out the base writer pointer, and
 * SetResolution and SetSwapChannels forward to it, returning general CFMediaPlayerError codes when
 * it is not initialised.
 */
using System;
using System.Runtime.InteropServices;

namespace CFMediaPlayerManagedDLL
{


    public partial class CFMediaPlayerExporterEncoderFileWriterManaged : IDisposable
    {
        /// <summary>
        /// Base-writer view of whichever concrete writer an Init method created, and null until one
        /// succeeds.
        /// </summary>
        private unsafe CFMediaPlayerExporterEncoderFileWriter* nativeHandle;

        public unsafe CFMediaPlayerExporterEncoderFileWriterManaged()
        {
            this.nativeHandle = null;
        }

        /// <summary>
        /// The integer arguments are cast to the CFHD pixel format, encoded format and quality
        /// enums and to the audio bit depth and endian enums, all without validation. encodingFlags
        /// is reinterpreted as unsigned, so -1 becomes 0xFFFFFFFF and sets every flag bit.
        /// </summary>
        public unsafe int InitManagedToCFHDIntermediateMOV(int pixelFormat, int encodedFormat, int encodingFlags, int encodingQuality, int bitDepthAudio, uint numChannelsAudio, uint numTracksAudio, int endianAudio)
        {
            int code;
            if (this.nativeHandle != null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorAlreadyInitialized;
            else
            {
                // When this allocation returns null, the Create call is skipped, writer stays
                // null, and the result is AllocationError.
                var ptr = Module1.AllocateMemory(88u);
                CFMediaPlayerExporterEncoderFileWriterCFHDIntermediateMOV* writer = null;
                try
                {
                    if (ptr != null) writer = Module1.CreateCFHDIntermediateMovWriter((CFMediaPlayerExporterEncoderFileWriterCFHDIntermediateMOV*)ptr, (CFHD_PixelFormat)pixelFormat, (CFHD_EncodedFormat)encodedFormat, (uint)encodingFlags, (CFHD_EncodingQuality)encodingQuality, (CFMediaPlayerEnums.BitDepth)bitDepthAudio, numChannelsAudio, numTracksAudio, (CFMediaPlayerEnums.Endian)endianAudio);
                }
                finally
                {
                    if (writer == null) Module1.delete(ptr);
                }
                // Assigned even on failure, but writer is null then, so nativeHandle stays null and a
                // retry is possible.
                this.nativeHandle = (CFMediaPlayerExporterEncoderFileWriter*)writer;
                if (writer != null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
                else code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorAllocationError;
            }
            return code;
        }

        /// <summary>
        /// Follows the same flow and argument casts as the MOV variant and requests the same block
        /// size. Only the Create function and the concrete writer type differ.
        /// </summary>
        public unsafe int InitManagedToCFHDIntermediateAVI(int pixelFormat, int encodedFormat, int encodingFlags, int encodingQuality, int bitDepthAudio, uint numChannelsAudio, uint numTracksAudio, int endianAudio)
        {
            int code;
            if (this.nativeHandle != null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorAlreadyInitialized;
            else
            {
                var ptr = Module1.AllocateMemory(88u);
                CFMediaPlayerExporterEncoderFileWriterCFHDIntermediateAVI* writer = null;
                try
                {
                    if (ptr != null) writer = Module1.CreateCFHDIntermediateAviWriter((CFMediaPlayerExporterEncoderFileWriterCFHDIntermediateAVI*)ptr, (CFHD_PixelFormat)pixelFormat, (CFHD_EncodedFormat)encodedFormat, (uint)encodingFlags, (CFHD_EncodingQuality)encodingQuality, (CFMediaPlayerEnums.BitDepth)bitDepthAudio, numChannelsAudio, numTracksAudio, (CFMediaPlayerEnums.Endian)endianAudio);
                }
                finally
                {
                    if (writer == null) Module1.delete(ptr);
                }
                this.nativeHandle = (CFMediaPlayerExporterEncoderFileWriter*)writer;
                if (writer != null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
                else code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorAllocationError;
            }
            return code;
        }

        /// <summary>
        /// Builds the H.264 MP4 writer from bitrate and GOP length plus the audio layout;
        /// nativeHandle is set only when creation succeeds.
        /// </summary>
        public unsafe int InitManagedToH264MP4IntelDirect(uint bitrateArg, uint GOPLengthArg, int bitDepthAudioArg, uint numChannelsAudioArg, uint numTracksAudioArg, int endianAudioArg)
        {
            // Takes no pixel format or quality settings. bitrateArg and GOPLengthArg pass through
            // unchanged, and only the audio bit depth and endian are cast to enums.
            int code;
            if (this.nativeHandle != null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorAlreadyInitialized;
            else
            {
                var ptr = Module1.AllocateMemory(88u);
                CFMediaPlayerExporterEncoderFileWriterH264MP4DirectComponents* writer = null;
                try
                {
                    if (ptr != null) writer = Module1.CreateH264DirectComponentsWriter((CFMediaPlayerExporterEncoderFileWriterH264MP4DirectComponents*)ptr, bitrateArg, GOPLengthArg, (CFMediaPlayerEnums.BitDepth)bitDepthAudioArg, numChannelsAudioArg, numTracksAudioArg, (CFMediaPlayerEnums.Endian)endianAudioArg);
                }
                finally
                {
                    if (writer == null) Module1.delete(ptr);
                }
                // Unlike the two CFHD variants, nativeHandle is assigned only in the success
                // branch. The outcome is the same, because a failed creation leaves writer null in
                // both cases.
                if (writer == null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorAllocationError;
                else
                {
                    this.nativeHandle = (CFMediaPlayerExporterEncoderFileWriter*)writer;
                    code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
                }
            }
            return code;
        }

        /// <summary>
        /// Writes a copy of the pointer and leaves nativeHandle set, so the wrapper still refers to
        /// the same writer afterwards.
        /// </summary>
        public unsafe int GetUnmanaged(CFMediaPlayerExporterEncoderFileWriter** writer)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else if (writer == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNullPointer;
            else
            {
                *writer = this.nativeHandle; code = (int)CFMediaPlayerError.CFMediaPlayerNoError;
            }
            return code;
        }

        /// <summary>
        /// res is cast to Resolution unchecked, and the native result is returned as the code.
        /// </summary>
        public unsafe int SetResolution(int res)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.SetWriterResolution(this.nativeHandle, (CFMediaPlayerEnums.Resolution)res);
            }
            return code;
        }

        /// <summary>
        /// The flag goes to SetWriterSwapChannels as given, and the native result is returned as
        /// the code.
        /// </summary>
        public unsafe int SetSwapChannels([MarshalAs(UnmanagedType.U1)] bool swapChannels)
        {
            int code;
            if (this.nativeHandle == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.SetWriterSwapChannels(this.nativeHandle, swapChannels);
            }
            return code;
        }

        /// <summary>
        /// Runs the disposing overload, then suppresses finalization so the runtime does not
        /// finalize this object later.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
