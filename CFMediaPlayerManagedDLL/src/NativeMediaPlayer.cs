using System.Runtime.InteropServices;

// The media-player library's native objects, error codes and enums, as the wrappers use them.
// Each struct stands for a native object the wrappers only point at; where the code shows the size
// a wrapper allocates for it, the layout says so.

[StructLayout(LayoutKind.Sequential, Size = 1424)] public struct CFMediaPlayer { public enum CFMediaPlayerLoopType { } }
[StructLayout(LayoutKind.Sequential, Size = 1152)] public struct CFMediaPlayerExporter { }
[StructLayout(LayoutKind.Sequential, Size = 136)] public struct CFMediaPlayerImage { }
public struct CFMediaPlayerAudiblizer { }
internal struct CFMediaPlayerAudiblizerOpenAL { }
public struct CFMediaPlayerExporterEncoderFileWriter { }
[StructLayout(LayoutKind.Sequential, Size = 88)] internal struct CFMediaPlayerExporterEncoderFileWriterCFHDIntermediateMOV { }
[StructLayout(LayoutKind.Sequential, Size = 88)] internal struct CFMediaPlayerExporterEncoderFileWriterCFHDIntermediateAVI { }
[StructLayout(LayoutKind.Sequential, Size = 88)] internal struct CFMediaPlayerExporterEncoderFileWriterH264MP4DirectComponents { }
[StructLayout(LayoutKind.Sequential, Size = 408)] internal struct CFMediaPlayerExporterEncoderFileWriterDotNetStub { }
public struct CFMediaPlayerPlayList { }
internal struct CFMediaPlayerPlayListStoryboard { }
public struct CFMediaPlayerPlayListAssetEditingStoryboard { }
public struct CFMediaPlayerPlayListEntryVisual { public enum AutoFit { } }
public struct CFMediaPlayerPlayListEntryAudible { }
internal struct CFMediaPlayerPlayListEntryTransition { }
public struct CFMediaPlayerPlayListEntryTransitionVisual { }
public struct CFMediaPlayerPlayListEntryTransitionAudible { }
internal struct CFMediaPlayerPlayListUIControlStoryboardOpenGL { }
public struct CFMediaPlayerPlayListUIControlStoryboardOpenGLWin { }
public struct CFMediaPlayerStringAttribute { }
[StructLayout(LayoutKind.Sequential)] internal struct CFMediaPlayerStringColor { public float r, g, b, a; }
public struct CFMediaPlayerVisualizer { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CFMediaPlayerVisualizerWindowsDefaultInitArgs { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct OpenGLPlayerOSInitArgs_SpecificLocation { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct OpenGLPlayerOSInitArgs_Prepackaged { }
internal struct CFMediaPlayerFilePropertyAccesser { }
public struct CFMediaPlayerImporterUserData { }
internal struct CFMediaPlayerImporterUserDataCFHD { }
public struct CFMediaPlayerSerializationObject { }
public struct CFMediaPlayerClipboardRepresentationRalneRioMetadata { }
public struct CFMediaPlayerClipboardRepresentationPlayListEntry { }
public struct CFMediaPlayerClipboardRepresentationPlayListEntryTransition { }
internal struct CFMediaPlayerPlayListRenderInfoVisualNodeVideo { [StructLayout(LayoutKind.Sequential, Size = 184)] internal struct ImportProperties { } }
internal struct CFMediaPlayerPlayListRenderInfoVisualNodePixelGenerator { [StructLayout(LayoutKind.Sequential, Size = 212)] internal struct GenerationProperties { } }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct CFMEDIAPLAYERLIB_LOCK { }
internal struct QuickTimeMediaSampleBuffer { }
internal struct FileBuffer { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct GenericBuffer { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ByteCountHolder { }
internal struct NativeRecord { }

/// <summary>The library's status codes. Two name sets are in use; the ones of equal meaning share a value.</summary>
internal struct CFMediaPlayerError
{
    internal enum Type { NoError = 0, NullUnmanagedObject = 1, ArgBadOrNull = 2, CreationFailed = 5, NotInitialized = 6, FeatureNotYetImplemented = 7, AlreadyCreated = 8 }
    internal const Type kCFMediaPlayerError_NoError = Type.NoError, CFMediaPlayerNoError = Type.NoError;
    internal const Type kCFMediaPlayerError_NullUnmanagedObject = Type.NullUnmanagedObject, CFMediaPlayerErrorNotInitialized = Type.NullUnmanagedObject;
    internal const Type kCFMediaPlayerError_ArgBadOrNull = Type.ArgBadOrNull, CFMediaPlayerErrorNullPointer = Type.ArgBadOrNull;
    internal const Type kCFMediaPlayerError_MediaPlayerAlreadyCreated = Type.AlreadyCreated, CFMediaPlayerErrorAlreadyInitialized = Type.AlreadyCreated;
    internal const Type kCFMediaPlayerError_NotInitialized = Type.NotInitialized;
    internal const Type kCFMediaPlayerError_FeatureNotYetImplemented = Type.FeatureNotYetImplemented;
}

internal enum CFMediaPlayerExporterEncoderFileWriterError
{
    CFMediaPlayerExporterEncoderFileWriterNoError = 0, CFMediaPlayerExporterEncoderFileWriterErrorNotInitialized = 1,
    CFMediaPlayerExporterEncoderFileWriterErrorAllocationError = 5, CFMediaPlayerExporterEncoderFileWriterErrorAlreadyInitialized = 8
}

internal struct CFMediaPlayerEnums
{
    internal enum BitDepth { }
    internal enum ColorSpace { }
    internal enum Endian { }
    internal enum MonitorState { }
    internal enum RenderRequirements { }
    internal enum Resolution { }
}

internal enum CFHD_PixelFormat { }
internal enum CFHD_EncodedFormat { }
internal enum CFHD_EncodingQuality { }
internal enum CFMEDIAPLAYERLIB_THREAD_ERROR { CFMEDIAPLAYERLIB_THREAD_ERROR_NONE = 0 }
