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
