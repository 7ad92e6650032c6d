using System;
using System.Runtime.InteropServices;

namespace CFMediaPlayerManagedDLL
{


    public partial class CFMediaPlayerExporterEncoderFileWriterManaged : IDisposable
    {
        /// <summary>
        /// Points to whichever writer an Init method created, held through its base type; null
        /// until one of them succeeds.
        /// </summary>
        private unsafe CFMediaPlayerExporterEncoderFileWriter* uo;

        public unsafe CFMediaPlayerExporterEncoderFileWriterManaged()
        {
            this.uo = null;
        }

        /// <summary>
        /// Builds an intermediate MOV writer in an 88-byte block. The int arguments are cast to
        /// native enums without validation. Calling any Init method a second time returns
        /// AlreadyInitialized.
        /// </summary>
        public unsafe int InitManagedToCFHDIntermediateMOV(int pixelFormat, int encodedFormat, int encodingFlags, int encodingQuality, int bitDepthAudio, uint numChannelsAudio, uint numTracksAudio, int endianAudio)
        {
            int code;
            if (this.uo != null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorAlreadyInitialized;
            else
            {
                var ptr = Module1.AllocateMemory(88u);
                var a1 = (CFMediaPlayerEnums.BitDepth)bitDepthAudio;
                var a2 = (CFMediaPlayerEnums.Endian)endianAudio;
                CFMediaPlayerExporterEncoderFileWriterCFHDIntermediateMOV* c = null;
                try
                {
                    if (ptr != null) c = Module1.CreateCFHDIntermediateMovWriter((CFMediaPlayerExporterEncoderFileWriterCFHDIntermediateMOV*)ptr, (CFHD_PixelFormat)pixelFormat, (CFHD_EncodedFormat)encodedFormat, (uint)encodingFlags, (CFHD_EncodingQuality)encodingQuality, a1, numChannelsAudio, numTracksAudio, a2);
                }
                finally
                {
                    // Frees the block when the constructor returns null or throws; on success the
                    // native writer owns the memory.
                    if (c == null) Module1.delete((void*)ptr);
                }
                // Assigned even on failure, but c is null then, so uo stays null and a retry is
                // possible.
                this.uo = (CFMediaPlayerExporterEncoderFileWriter*)c;
                if (c != null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
                else code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorAllocationError;
            }
            return code;
        }

        /// <summary>
        /// Same as the MOV initializer except for the native factory it calls, including the
        /// 88-byte block and the cleanup on failure.
        /// </summary>
        public unsafe int InitManagedToCFHDIntermediateAVI(int pixelFormat, int encodedFormat, int encodingFlags, int encodingQuality, int bitDepthAudio, uint numChannelsAudio, uint numTracksAudio, int endianAudio)
        {
            int code;
            if (this.uo != null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorAlreadyInitialized;
            else
            {
                var ptr = Module1.AllocateMemory(88u);
                var a1 = (CFMediaPlayerEnums.BitDepth)bitDepthAudio;
                var a2 = (CFMediaPlayerEnums.Endian)endianAudio;
                CFMediaPlayerExporterEncoderFileWriterCFHDIntermediateAVI* c = null;
                try
                {
                    if (ptr != null) c = Module1.CreateCFHDIntermediateAviWriter((CFMediaPlayerExporterEncoderFileWriterCFHDIntermediateAVI*)ptr, (CFHD_PixelFormat)pixelFormat, (CFHD_EncodedFormat)encodedFormat, (uint)encodingFlags, (CFHD_EncodingQuality)encodingQuality, a1, numChannelsAudio, numTracksAudio, a2);
                }
                finally
                {
                    if (c == null) Module1.delete((void*)ptr);
                }
                this.uo = (CFMediaPlayerExporterEncoderFileWriter*)c;
                if (c != null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
                else code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorAllocationError;
            }
            return code;
        }

        /// <summary>
        /// Builds the H.264 MP4 writer from bitrate and GOP length plus the audio layout; uo is set
        /// only when creation succeeds.
        /// </summary>
        public unsafe int InitManagedToH264MP4IntelDirect(uint bitrateArg, uint GOPLengthArg, int bitDepthAudioArg, uint numChannelsAudioArg, uint numTracksAudioArg, int endianAudioArg)
        {
            int code;
            if (this.uo != null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorAlreadyInitialized;
            else
            {
                var ptr = Module1.AllocateMemory(88u);
                var a1 = (CFMediaPlayerEnums.BitDepth)bitDepthAudioArg;
                var a2 = (CFMediaPlayerEnums.Endian)endianAudioArg;
                CFMediaPlayerExporterEncoderFileWriterH264MP4DirectComponents* sa = null;
                try
                {
                    if (ptr != null) sa = Module1.CreateH264DirectComponentsWriter((CFMediaPlayerExporterEncoderFileWriterH264MP4DirectComponents*)ptr, bitrateArg, GOPLengthArg, a1, numChannelsAudioArg, numTracksAudioArg, a2);
                }
                finally
                {
                    if (sa == null) Module1.delete((void*)ptr);
                }
                if (sa == null) code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterErrorAllocationError;
                else
                {
                    this.uo = (CFMediaPlayerExporterEncoderFileWriter*)sa;
                    code = (int)CFMediaPlayerExporterEncoderFileWriterError.CFMediaPlayerExporterEncoderFileWriterNoError;
                }
            }
            return code;
        }

        /// <summary>
        /// Returns the raw writer without passing ownership; the pointer becomes invalid once this
        /// wrapper is disposed.
        /// </summary>
        public unsafe int GetUnmanaged(CFMediaPlayerExporterEncoderFileWriter** eefw)
        {
            int code;
            var u = this.uo;
            if (u == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else if (eefw == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNullPointer;
            else
            {
                *eefw = (CFMediaPlayerExporterEncoderFileWriter*)u; code = (int)CFMediaPlayerError.CFMediaPlayerNoError;
            }
            return code;
        }

        public unsafe int SetResolution(int res)
        {
            int code;
            var u = this.uo;
            if (u == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.SetWriterResolution((CFMediaPlayerExporterEncoderFileWriter*)u, (CFMediaPlayerEnums.Resolution)res);
            }
            return code;
        }

        public unsafe int SetSwapChannels([MarshalAs(UnmanagedType.U1)] bool b)
        {
            int code;
            var u = this.uo;
            if (u == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.SetWriterSwapChannels((CFMediaPlayerExporterEncoderFileWriter*)u, b);
            }
            return code;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
