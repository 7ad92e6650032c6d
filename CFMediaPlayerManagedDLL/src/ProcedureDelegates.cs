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
