using System;

namespace CFMediaPlayerManagedDLL
{
	public class CFMediaPlayerQuickTimeSupportManaged: IDisposable
	{
		public CFMediaPlayerQuickTimeSupportManaged ()
		{
		}

		/// <summary>
		/// This is static and process-wide. Pair it with Terminate, and call
		/// IsPresentAndInitialized to check the result.
		/// </summary>
		public static void Initialize ()
		{
			Module1.InitializeOpenGLContext();
		}
		
		public static void Terminate ()
		{
			Module1.ShutdownOpenGLContext();
		}
		
		/// <summary>
		/// The result is marshalled as a one-byte boolean, so native callers see 0 or 1.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static Boolean IsPresentAndInitialized ()
		{
			return Module1.IsOpenGLContextReady();
		}
		
		/// <summary>
		/// This class holds no resources, so there is nothing to release. Dispose exists only to
		/// fit the IDisposable pattern.
		/// </summary>
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
		}
		
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this); 
		}
	}
}
namespace CFMediaPlayerManagedDLL
{
	public class CFMediaPlayerUILayerEnabledImageAccessManaged
	{
		public CFMediaPlayerUILayerEnabledImageAccessManaged ()
		{}

		/// <summary>
		/// These static callbacks are shared by every instance of this class.
		/// </summary>
		private static CFMediaPlayer_ImagePropertiesQuery_ProcedureDelegate imgPropertiesQueryDelegate = null;
		private static CFMediaPlayer_ImageLoadPixelData_ProcedureDelegate imgLoadPixelDataDelegate = null;

	}

}

public unsafe delegate void CFMediaPlayer_ExtractAssetEditingPlayListNotification_ProcedureDelegate(void* primaryEntryAddress, int playListType);
/// <summary>
/// The callback writes the replacement path into newFileName. The engine then uses that path for
/// the referenced file.
/// </summary>
public delegate void CFMediaPlayer_FileNameQuery_ProcedureDelegate(string fileName, ref string newFileName);
/// <summary>
/// Both the font path and the platform font token can be replaced through the ref parameters.
/// </summary>
public delegate void CFMediaPlayer_FontPropertiesQuery_ProcedureDelegate(string fontPath, string OSSpecificFontToken, ref string newFontPath, ref string newOSSpecificFontToken);
/// <summary>
/// The callback fills pixelBuffer, whose size is pixelBufferSize bytes, and reports failure through
/// the error pointer.
/// </summary>
public unsafe delegate void CFMediaPlayer_ImageLoadPixelData_ProcedureDelegate(string str, void* pixelBuffer, uint width, uint height, int cSpcEnum, int bdEnum, uint numAC, uint pixelBufferSize, int* error);
/// <summary>
/// Every property goes out through a pointer, including the buffer size the caller must allocate
/// before asking for pixel data.
/// </summary>
public unsafe delegate void CFMediaPlayer_ImagePropertiesQuery_ProcedureDelegate(string str, uint* width, uint* height, int* cSpcEnum, int* bdEnum, uint* numAC, uint* imgBufferSize, int* error);
public delegate void CFMediaPlayer_double_ProcedureDelegate(double arg);
public delegate void CFMediaPlayer_uint32_t_ProcedureDelegate(uint arg);
public unsafe delegate void CFMediaPlayer_uint32_tptr_ProcedureDelegate(uint* arg);
public unsafe delegate void CFMediaPlayer_voidptr_ProcedureDelegate(void* arg);
public delegate void CFMediaPlayerProcedureDelegate();

namespace CFMediaPlayerManagedDLL
{
	/// <summary>
	/// This is the encoder contract used during export. Each method returns an int status code.
	/// </summary>
	public interface CFMediaPlayerExporterEncoderFileWriterDotNetStubObject
	{
		int Start();

		int Stop();

		int Cancel();

		int ErrorOut(int explicitError);

		/// <summary>
		/// One call carries both a video frame and its audio block. Each buffer comes with its own
		/// format enums and byte size.
		/// </summary>
		unsafe int EncodeAndWrite(void* pixelBuffer, uint width, uint height, int cSpcEnum, int bdEnum, uint numAC, ulong pixelBufferSize, void* audioBuffer, uint numFrames, uint numChannels, uint sampleRate, int audioBdEnum, int audioEndianEnum, long audioBufferSize);

		unsafe int GetColorSpace(int* cSpc);

		unsafe int GetBitDepth(int* bd);

		unsafe int GetAudioBitDepth(int* bd);

		unsafe int GetAudioNumTracks(uint* numTracks);

		unsafe int GetAudioNumChannels(uint* numChannels);

		unsafe int GetAudioEndian(int* endian);

		/// <summary>
		/// The result is marshalled as a one-byte boolean for native callers.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool SupportsAudio();
	}
}
