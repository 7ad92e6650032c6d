/*
 * Bridges a native media library and managed code in two ways. It forwards native callbacks to a
 * managed exporter stub through GCHandles, and it reads or sizes QuickTime atoms that live in
 * unmanaged memory, using fixed byte offsets. Every atom accessor takes a raw pointer and reads
 * fields directly, so these offsets must match the layout the native side builds; vector begin and
 * end fields are read as 4-byte integers at offsets 12 and 16. Size getters share one header rule,
 * plus a payload that is fixed or taken from a stored length or vector. The rest are fixed-point
 * converters, placement new and delete, iterator bookkeeping and exit-handler registration.
 */
using System;
using std;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;
using char16_t = System.UInt16;
using char32_t = System.UInt32;
using int8_t = System.SByte;
using int16_t = System.Int16;
using int32_t = System.Int32;
using int64_t = System.Int64;
using intmax_t = System.Int64;
using intptr_t = System.Int32;
using uint8_t = System.Byte;
using uint16_t = System.UInt16;
using uint32_t = System.UInt32;
using uint64_t = System.UInt64;
using uintmax_t = System.UInt64;
using uintptr_t = System.UInt32;

internal unsafe partial class Module1 {
	/// <summary>
	/// Imported from the native library with the C calling convention; this one-argument overload
	/// is separate from the two-argument managed delete below, which does nothing.
	/// </summary>
	[SuppressUnmanagedCodeSecurity, DllImport(@"CFMediaPlayerLibCS.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void delete(void* pointer);
	/// <summary>
	/// Native callback entry point: the first argument is a GCHandle turned into a pointer, and
	/// every other argument goes unchanged to the stub object the handle refers to. The pointer
	/// must come from a handle still allocated for a
	/// CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged; a handle to another type makes the
	/// cast throw. The handle is not freed here, so whoever allocated it must still release it.
	/// </summary>
	internal static unsafe void InvokeEncodeAndWrite(void* targetOfInvocation, void* pixelBuffer, uint32_t width, uint32_t height, int32_t cSpcEnum, int32_t bdEnum, uint32_t numAC, uint64_t pixelBufferSize, void* audioBuffer, uint32_t numFrames, uint32_t numChannels, uint32_t sampleRate, int32_t audioBdEnum, int32_t audioEndianEnum, int64_t audioBufferSize) {
		var handle = (GCHandle)new IntPtr(targetOfInvocation);
		((CFMediaPlayerManagedDLL.CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged)handle.Target).CallEncodeAndWrite(pixelBuffer, width, height, cSpcEnum, bdEnum, numAC, pixelBufferSize, audioBuffer, numFrames, numChannels, sampleRate, audioBdEnum, audioEndianEnum, audioBufferSize);
	}
	/// <summary>
	/// This getter and the five after it repeat the same handle-to-stub forwarding, passing their
	/// single output pointer through untouched; only the stub method called differs.
	/// </summary>
	internal static unsafe void InvokeGetColorSpace(void* targetOfInvocation, int32_t* cSpc) {
		var handle = (GCHandle)new IntPtr(targetOfInvocation);
		((CFMediaPlayerManagedDLL.CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged)handle.Target).CallGetColorSpace(cSpc);
	}
	internal static unsafe void InvokeGetBitDepth(void* targetOfInvocation, int32_t* bd) {
		var handle = (GCHandle)new IntPtr(targetOfInvocation);
		((CFMediaPlayerManagedDLL.CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged)handle.Target).CallGetBitDepth(bd);
	}
	internal static unsafe void InvokeGetAudioBitDepth(void* targetOfInvocation, int32_t* bd) {
		var handle = (GCHandle)new IntPtr(targetOfInvocation);
		((CFMediaPlayerManagedDLL.CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged)handle.Target).CallGetAudioBitDepth(bd);
	}
	internal static unsafe void InvokeGetAudioNumTracks(void* targetOfInvocation, uint32_t* numTracks) {
		var handle = (GCHandle)new IntPtr(targetOfInvocation);
		((CFMediaPlayerManagedDLL.CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged)handle.Target).CallGetAudioNumTracks(numTracks);
	}
	internal static unsafe void InvokeGetAudioNumChannels(void* targetOfInvocation, uint32_t* numChannels) {
		var handle = (GCHandle)new IntPtr(targetOfInvocation);
		((CFMediaPlayerManagedDLL.CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged)handle.Target).CallGetAudioNumChannels(numChannels);
	}
	internal static unsafe void InvokeGetAudioEndian(void* targetOfInvocation, int32_t* endian) {
		var handle = (GCHandle)new IntPtr(targetOfInvocation);
		((CFMediaPlayerManagedDLL.CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged)handle.Target).CallGetAudioEndian(endian);
	}
	/// <summary>
	/// Hands CleanupOnExitF to _atexit_m as an unmanaged-style function pointer so it is called
	/// when exit handlers run; the second and third Register methods do the same for CleanupOnExitG
	/// and CleanupOnExitH.
	/// </summary>
	internal static unsafe void RegisterFirstExitHandler() {
		_atexit_m((delegate*<void>)&CleanupOnExitF);
	}
	[SpecialName]
	internal static unsafe NativeRecord* AssignNativeRecord(NativeRecord* self, NativeRecord* other) {
		return self;
	}
	internal static unsafe void RegisterSecondExitHandler() {
		_atexit_m((delegate*<void>)&CleanupOnExitG);
	}
	/// <summary>
	/// Treats any nonzero byte at offset 1146 of the exporter structure as true; the U1 marshalling
	/// keeps the returned bool one byte wide for native callers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsExporterOptionEnabled(CFMediaPlayerExporter* self) {
		return *((byte*)self + 1146) != 0;
	}
	/// <summary>
	/// Placement form of new: nothing is allocated and size is ignored, and the caller's buffer
	/// _Where is returned so a constructor can run in place.
	/// </summary>
	internal static unsafe void* @new(uint32_t size, void* _Where) {
		return (_Where);
	}
	/// <summary>
	/// Placement delete pairs with the placement new above and does nothing, since that new
	/// allocated nothing.
	/// </summary>
	internal static unsafe void delete(void* pointer, void* place) {
	}
	/// <summary>
	/// The auxiliary container holds just one pointer, at offset 0, to its container base;
	/// GetAuxContainer reads the same slot back.
	/// </summary>
	internal static unsafe std._Aux_cont* ConstructAuxContainer(std._Aux_cont* self, std._Container_base_aux* _Pcont) {
		*(std._Container_base_aux**)self = _Pcont;
		return (self);
	}
	internal static unsafe std._Container_base_aux* GetAuxContainer(std._Aux_cont* self) {
		return *(std._Container_base_aux**)self;
	}
	internal static unsafe std._Container_base_aux* ConstructContainerBase(std._Container_base_aux* self) {
		return (self);
	}
	internal static unsafe void DestroyContainerBase(std._Container_base_aux* self) {
	}
	/// <summary>
	/// An iterator base starts detached, with null in its first pointer-sized field;
	/// IteratorHasContainer tests exactly that field.
	/// </summary>
	internal static unsafe std._Iterator_base_aux* ConstructIteratorBase(std._Iterator_base_aux* self) {
		*(void**)self = null;
		return (self);
	}
	/// <summary>
	/// Copies the container base's first pointer-sized field into the iterator, so iterators
	/// adopted from the same container compare equal in IteratorBasesEqual.
	/// </summary>
	internal static unsafe void AdoptContainer(std._Iterator_base_aux* self, std._Container_base_aux* _Pcont) {
		*(void**)self = *(void**)_Pcont;
	}
	/// <summary>
	/// Equality looks only at the stored container pointers, so two detached iterators, both null,
	/// also compare equal.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IteratorBasesEqual(std._Iterator_base_aux* self, std._Iterator_base_aux* _Other) {
		return *(void**)self == *(void**)_Other;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IteratorHasContainer(std._Iterator_base_aux* self) {
		return *(void**)self != null;
	}
	internal static unsafe void RegisterThirdExitHandler() {
		_atexit_m((delegate*<void>)&CleanupOnExitH);
	}
	/// <summary>
	/// Copies the int32 fields at offsets 16, 0, 4 and 8 and the byte at 12 from that into self,
	/// then sets that's byte at 12 to 1. The source therefore keeps its other fields but always
	/// ends with that byte set, whatever value was moved.
	/// </summary>
	[SpecialName]
	internal static unsafe GenericBuffer* MoveGenericBuffer(GenericBuffer* self, GenericBuffer* that) {
		*(int32_t*)((byte*)self + 16) = *(int32_t*)((byte*)that + 16);
		*(int32_t*)self = *(int32_t*)that;
		*(int32_t*)((byte*)self + 4) = *(int32_t*)((byte*)that + 4);
		*(int32_t*)((byte*)self + 8) = *(int32_t*)((byte*)that + 8);
		*((byte*)self + 12) = *((byte*)that + 12);
		*((sbyte*)that + 12) = 1;
		return (self);
	}
	internal static unsafe void CheckGenericBuffer(GenericBuffer* self) {
		DestroyGenericBuffer(self);
	}
	/// <summary>
	/// Builds a 16.16 fixed-point value: the fractional part of the magnitude times 65536 fills the
	/// low 16 bits, and the integer part of f shifted left 16 fills the high bits. For 1.5 the
	/// fraction gives 0.5 * 65536 = 0x8000 and the integer gives 1 &lt;&lt; 16 = 0x10000, so the
	/// result is 0x18000.
	/// </summary>
	internal static int32_t ToFixed16Dot16(float f) {
		// The fraction is taken from the magnitude so it stays non-negative; the sign can reach
		// the result only through the integer part.
		float magnitude = (f > 0f) ? f : -f;
		return (int32_t)(uint32_t)(((double)magnitude - (double)(float)(int32_t)(double)magnitude) * 65536d) & 0xFFFF | (int32_t)(uint32_t)(double)f << 16;
	}
	/// <summary>
	/// Same scheme in 8.8 form with a 256 scale and an 8-bit shift, truncated to 16 bits: 2.25
	/// gives fraction 0.25 * 256 = 0x40 and integer 2 &lt;&lt; 8 = 0x200, so 0x240.
	/// </summary>
	internal static int16_t ToFixed8Dot8(float f) {
		float magnitude = (f > 0f) ? f : -f;
		return (int16_t)((int16_t)(int32_t)(((double)magnitude - (double)(int16_t)(int32_t)(double)magnitude) * 256d) & 0xFF | (int16_t)((int16_t)(int32_t)(double)f << 8));
	}
	/// <summary>
	/// 2.30 form: the fraction times 2^30 is masked to 30 bits and the integer part is shifted left
	/// 30, so only its low two bits survive. 1.0 gives 0x40000000 and 0.5 gives 0x20000000.
	/// </summary>
	internal static uint32_t ToFixed2Dot30(float f) {
		float magnitude = (f > 0f) ? f : -f;
		return (uint32_t)(((double)magnitude - (double)(float)(int32_t)(double)magnitude) * 1073741824d) & 0x3FFFFFFFu | (uint32_t)(double)f << 30;
	}
	/// <summary>
	/// Copies the 64-bit size at offset 8 and the type at offset 16; assigning an atom to itself
	/// returns at once.
	/// </summary>
	internal static unsafe RalneRioQuickTime64Atom.QuickTimeAtom* AssignQuickTimeAtom(RalneRioQuickTime64Atom.QuickTimeAtom* self, RalneRioQuickTime64Atom.QuickTimeAtom* qta) {
		if ((self == qta))
			return (self);
		*(int64_t*)((byte*)self + 8) = *(int64_t*)((byte*)qta + 8);
		*(int32_t*)((byte*)self + 16) = *(int32_t*)((byte*)qta + 16);
		return (self);
	}
	/// <summary>
	/// The header is 12 + 4 = 16 bytes when the 64-bit size at offset 8 exceeds 0xFFFFFFFF,
	/// otherwise 4 + 4 = 8. A size of 100 gives 8; a size of 5,000,000,000 gives 16. Each size
	/// getter below starts from this expression.
	/// </summary>
	internal static unsafe uint64_t GetQuickTimeAtomHeaderSize(RalneRioQuickTime64Atom.QuickTimeAtom* self) {
		return (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4);
	}
	/// <summary>
	/// The type is stored as int32 at offset 16 and reinterpreted as unsigned without any range
	/// check.
	/// </summary>
	internal static unsafe uint32_t GetQuickTimeAtomType(RalneRioQuickTime64Atom.QuickTimeAtom* self) {
		return (uint32_t)(*(int32_t*)((byte*)self + 16));
	}
	/// <summary>
	/// Header plus a fixed 4 bytes, so 12 for an atom with the short header.
	/// </summary>
	internal static unsafe uint64_t GetFlagsAtomSize(RalneRioQuickTime64Atom.QuickTimeAtomStandardToFlags* self) {
		return (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + 4ul;
	}
	/// <summary>
	/// Header plus a fixed 12 bytes, so 20 with the short header.
	/// </summary>
	internal static unsafe uint64_t GetModificationTimeAtomSize(RalneRioQuickTime64Atom.QuickTimeAtomStandardToModificationTime* self) {
		return (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + 12ul;
	}
	/// <summary>
	/// Header plus the 64-bit payload length at offset 32; a 50-byte payload with the short header
	/// gives 58.
	/// </summary>
	internal static unsafe uint64_t GetUnparsedAtomSize(RalneRioQuickTime64Atom.UnparsedAtom* self) {
		return (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + *(uint64_t*)((byte*)self + 32);
	}
	/// <summary>
	/// Same pattern with the payload length at offset 24 instead of 32.
	/// </summary>
	internal static unsafe uint64_t GetFreeAtomSize(RalneRioQuickTime64Atom.FreeAtom* self) {
		return (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + *(uint64_t*)((byte*)self + 24);
	}
	/// <summary>
	/// Fixed 100-byte body, so 108 or 116 depending on the header form.
	/// </summary>
	internal static unsafe uint64_t GetMovieHeaderAtomSize(RalneRioQuickTime64Atom.MovieHeaderAtom* self) {
		return (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + 100ul;
	}
	/// <summary>
	/// Fixed 84-byte body, so 92 or 100.
	/// </summary>
	internal static unsafe uint64_t GetTrackHeaderAtomSize(RalneRioQuickTime64Atom.TrackHeaderAtom* self) {
		return (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + 84ul;
	}
	/// <summary>
	/// Self-assignment returns before anything is copied, so the base-class copy never runs on a
	/// single object.
	/// </summary>
	internal static unsafe RalneRioQuickTime64Atom.MediaHeaderAtom* AssignMediaHeaderAtom(RalneRioQuickTime64Atom.MediaHeaderAtom* self, RalneRioQuickTime64Atom.MediaHeaderAtom* mha) {
		if ((self == mha))
			return (self);
		// The base-class fields are copied first through CopyModificationTimeAtom, and then the fields specific to this
		// atom are copied.
		CopyModificationTimeAtom(((RalneRioQuickTime64Atom.QuickTimeAtomStandardToModificationTime*)self), ((RalneRioQuickTime64Atom.QuickTimeAtomStandardToModificationTime*)mha));
		*(int32_t*)((byte*)self + 16) = *(int32_t*)((byte*)mha + 16);
		*(int32_t*)((byte*)self + 40) = *(int32_t*)((byte*)mha + 40);
		*(int32_t*)((byte*)self + 44) = *(int32_t*)((byte*)mha + 44);
		*(uint16_t*)((byte*)self + 48) = *(uint16_t*)((byte*)mha + 48);
		*(uint16_t*)((byte*)self + 50) = *(uint16_t*)((byte*)mha + 50);
		return (self);
	}
	/// <summary>
	/// Fixed 24-byte body, so 32 with the short header.
	/// </summary>
	internal static unsafe uint64_t GetMediaHeaderAtomSize(RalneRioQuickTime64Atom.MediaHeaderAtom* self) {
		return (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + 24ul;
	}
	/// <summary>
	/// Header plus a payload length stored as int32 at offset 28 and read as unsigned; a 40-byte
	/// payload with the short header gives 48. The lens, LENS, FOV, settings and media unique ID
	/// getters below use the same rule on their own types.
	/// </summary>
	internal static unsafe uint64_t GetCameraIdAtomSize(RalneRioQuickTime64Atom.JalteTorCameraIDAtom* self) {
		return (uint64_t)(uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + (uint32_t)(*(int32_t*)((byte*)self + 28));
	}
	internal static unsafe uint64_t GetCameraLensAtomSize(RalneRioQuickTime64Atom.JalteTorCameraLensAtom* self) {
		return (uint64_t)(uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + (uint32_t)(*(int32_t*)((byte*)self + 28));
	}
	internal static unsafe uint64_t GetCameraLensUpperAtomSize(RalneRioQuickTime64Atom.JalteTorCameraLENSAtom* self) {
		return (uint64_t)(uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + (uint32_t)(*(int32_t*)((byte*)self + 28));
	}
	internal static unsafe uint64_t GetCameraFovAtomSize(RalneRioQuickTime64Atom.JalteTorCameraFOVAtom* self) {
		return (uint64_t)(uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + (uint32_t)(*(int32_t*)((byte*)self + 28));
	}
	internal static unsafe uint64_t GetCameraSettingsAtomSize(RalneRioQuickTime64Atom.JalteTorCameraSettingsAtom* self) {
		return (uint64_t)(uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + (uint32_t)(*(int32_t*)((byte*)self + 28));
	}
	/// <summary>
	/// The int32 at offset 24 counts 4-byte entries, and 4 more bytes are added after the header. A
	/// count of 3 with the short header gives 12 + 8 + 4 = 24. The shift runs in 32-bit arithmetic,
	/// so a count of 2^30 or more wraps before widening.
	/// </summary>
	internal static unsafe uint64_t GetHiLightTagAtomSize(RalneRioQuickTime64Atom.JalteTorHiLightTagAtom* self) {
		return (uint64_t)(uint32_t)(*(int32_t*)((byte*)self + 24) << 2) + (uint64_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12u : 4u) + 4u) + 4ul;
	}
	internal static unsafe uint64_t GetMediaUniqueIdAtomSize(RalneRioQuickTime64Atom.JalteTorMediaUniqueIdAtom* self) {
		return (uint64_t)(uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + (uint32_t)(*(int32_t*)((byte*)self + 28));
	}
	/// <summary>
	/// Copies the three int32 fields at offsets 4, 8 and 12 and leaves offset 0 alone;
	/// GetEditListTableEntrySize reports 12, one 4-byte field each.
	/// </summary>
	internal static unsafe RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry* AssignEditListTableEntry(RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry* self, RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry* elte) {
		if ((self == elte))
			return (self);
		*(int32_t*)((byte*)self + 4) = *(int32_t*)((byte*)elte + 4);
		*(int32_t*)((byte*)self + 8) = *(int32_t*)((byte*)elte + 8);
		*(int32_t*)((byte*)self + 12) = *(int32_t*)((byte*)elte + 12);
		return (self);
	}
	internal static unsafe uint64_t GetEditListTableEntrySize(RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry* self) {
		return (12ul);
	}
	/// <summary>
	/// Copies size and type as AssignQuickTimeAtom does, then rebuilds the reference list. The
	/// destination vector at offset 24 is emptied with TidyUInt32Vector, and each source element is
	/// then appended in order, so the copy ends with the same count and order.
	/// </summary>
	internal static unsafe RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom* AssignTrackReferenceTypeAtom(RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom* self, RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom* trta) {
		if ((self == trta))
			return (self);
		*(int64_t*)((byte*)self + 8) = *(int64_t*)((byte*)trta + 8);
		*(int32_t*)((byte*)self + 16) = *(int32_t*)((byte*)trta + 16);
		*(int32_t*)((byte*)self + 16) = *(int32_t*)((byte*)trta + 16);
		TidyUInt32Vector(((PointerVector*)(((byte*)self) + 24)));
		PointerVector* source = (PointerVector*)((byte*)trta + 24);
		// The element count is (end - begin) >> 2, read from the source vector's fields at offsets
		// 16 and 12; a 12-byte span gives 3. It is recomputed on every pass, but the source is not
		// changed inside the loop.
		for (uint32_t index = 0u; index < (uint32_t)(*(int32_t*)((byte*)source + 16) - *(int32_t*)((byte*)source + 12) >> 2); index++) {
			// Mirrors an indexed bounds check; given the loop condition, the index is always below
			// the count when this runs.
			if (index >= (uint32_t)(*(int32_t*)((byte*)source + 16) - *(int32_t*)((byte*)source + 12) >> 2)) {
				_invalid_parameter_noinfo();
			}
			// The address of the index-th source element, begin plus index * 4, is what
			// PushBackUInt32 receives.
			PushBackUInt32(((PointerVector*)(((byte*)self) + 24)), (int32_t)(index * 4u) + *(int32_t*)((byte*)source + 12));
		}
		return (self);
	}
	/// <summary>
	/// Header plus the reference vector's byte length rounded down to whole 4-byte entries; three
	/// references add 12, giving 20 with the short header.
	/// </summary>
	internal static unsafe uint64_t GetTrackReferenceTypeAtomSize(RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom* self) {
		uint64_t referencesSize = (uint32_t)(*(int32_t*)((byte*)self + 24 + 16) - *(int32_t*)((byte*)self + 24 + 12) >> 2 << 2);
		return (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + referencesSize;
	}
	/// <summary>
	/// Fixed 16-byte body, so 24 with the short header.
	/// </summary>
	internal static unsafe uint64_t GetBaseMediaInfoAtomSize(RalneRioQuickTime64Atom.BaseMediaInfoAtom* self) {
		return (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + 16ul;
	}
	/// <summary>
	/// Fixed 12-byte body, so 20 with the short header.
	/// </summary>
	internal static unsafe uint64_t GetVideoMediaInformationHeaderAtomSize(RalneRioQuickTime64Atom.VideoMediaInformationHeaderAtom* self) {
		return (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + 12ul;
	}
	/// <summary>
	/// Fixed 8-byte body, so 16 with the short header.
	/// </summary>
	internal static unsafe uint64_t GetSoundMediaInformationHeaderAtomSize(RalneRioQuickTime64Atom.SoundMediaInformationHeaderAtom* self) {
		return (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + 8ul;
	}
	/// <summary>
	/// Always 16, whatever the description holds.
	/// </summary>
	internal static unsafe uint64_t GetSampleDescriptionSize(RalneRioQuickTime64Atom.SampleDescriptionCF* self) {
		return (16ul);
	}
	/// <summary>
	/// A null output yields AtomError_Parameter and nothing is written; otherwise the int32 at
	/// offset 8 is returned as unsigned.
	/// </summary>
	internal static unsafe RalneRioQuickTime64Atom.QuickTimeAtom.Error GetDataFormat(RalneRioQuickTime64Atom.SampleDescriptionCF* self, uint32_t* data_format_out) {
		if ((data_format_out == null))
			return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_Parameter);
		*data_format_out = (uint32_t)(*(int32_t*)((byte*)self + 8));
		return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
	}
	/// <summary>
	/// Only the header is counted unless both the int32 at offset 24 and the 64-bit length at
	/// offset 32 are nonzero. A 30-byte body with the short header gives 38, while a zero flag
	/// gives 8 whatever the length holds. GetSoundCompressionAtomSize uses identical logic.
	/// </summary>
	internal static unsafe uint64_t GetAvccAtomSize(RalneRioQuickTime64Atom.AVCCAtom* self) {
		uint64_t size = (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4);
		if (*(int32_t*)((byte*)self + 24) != 0) {
			var dataSize = *(uint64_t*)((byte*)self + 32);
			if ((dataSize != 0ul)) {
				size = size + dataSize;
			}
		}
		return (size);
	}
	/// <summary>
	/// The color atom pointer lives at offset 100 of the video description. When it is null, each
	/// non-null output receives 1 and success is still returned. Null output pointers are simply
	/// skipped, so a caller can ask for any subset of the three values.
	/// </summary>
	internal static unsafe RalneRioQuickTime64Atom.QuickTimeAtom.Error GetColorParameters(RalneRioQuickTime64Atom.VideoSampleDescription* self, ushort* primaries, ushort* transfer, ushort* matrix) {
		var colorAtom = *(RalneRioQuickTime64Atom.VideoSampleDescription.ColorAtom**)((byte*)self + 100);
		if (colorAtom == null) {
			if ((primaries != null))
				*primaries = 1;
			if ((transfer != null))
				*transfer = 1;
			if ((matrix != null))
				*matrix = 1;
			return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
		}
		if ((primaries != null))
			*primaries = *(ushort*)((byte*)colorAtom + 28);
		if ((transfer != null))
			*transfer = *(ushort*)((byte*)colorAtom + 30);
		if ((matrix != null))
			*matrix = *(ushort*)((byte*)colorAtom + 32);
		return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
	}
	/// <summary>
	/// The pixel aspect atom pointer lives at offset 92; when it is missing, a 1:1 ratio is
	/// reported with success.
	/// </summary>
	internal static unsafe RalneRioQuickTime64Atom.QuickTimeAtom.Error GetPixelAspectRatio(RalneRioQuickTime64Atom.VideoSampleDescription* self, uint32_t* width_out, uint32_t* height_out) {
		var pixelAspectAtom = *(RalneRioQuickTime64Atom.VideoSampleDescription.PixelAspectAtom**)((byte*)self + 92);
		if (pixelAspectAtom == null) {
			if ((width_out != null))
				*width_out = 1u;
			if ((height_out != null))
				*height_out = 1u;
			return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
		}
		if ((width_out != null))
			*width_out = (uint32_t)(*(int32_t*)((byte*)pixelAspectAtom + 24));
		if ((height_out != null))
			*height_out = (uint32_t)(*(int32_t*)((byte*)pixelAspectAtom + 28));
		return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
	}
	/// <summary>
	/// Reads the same offsets, 24 and 28, as GetPixelAspectRatio, but needs no defaults because the
	/// atom itself is passed in.
	/// </summary>
	internal static unsafe RalneRioQuickTime64Atom.QuickTimeAtom.Error GetPixelAspectAtomRatio(RalneRioQuickTime64Atom.VideoSampleDescription.PixelAspectAtom* self, uint32_t* width_out, uint32_t* height_out) {
		if ((width_out != null))
			*width_out = (uint32_t)(*(int32_t*)((byte*)self + 24));
		if ((height_out != null))
			*height_out = (uint32_t)(*(int32_t*)((byte*)self + 28));
		return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
	}
	/// <summary>
	/// Fixed 8-byte body, matching the two 4-byte values read at offsets 24 and 28.
	/// </summary>
	internal static unsafe uint64_t GetPixelAspectAtomSize(RalneRioQuickTime64Atom.VideoSampleDescription.PixelAspectAtom* self) {
		return (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + 8ul;
	}
	/// <summary>
	/// Fixed 4-byte body, so 12 with the short header.
	/// </summary>
	internal static unsafe uint64_t GetGammaAtomSize(RalneRioQuickTime64Atom.VideoSampleDescription.GammaAtom* self) {
		return (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + 4ul;
	}
	/// <summary>
	/// Reads the same offsets, 28, 30 and 32, as GetColorParameters uses after following the atom
	/// pointer.
	/// </summary>
	internal static unsafe RalneRioQuickTime64Atom.QuickTimeAtom.Error GetColorAtomParameters(RalneRioQuickTime64Atom.VideoSampleDescription.ColorAtom* self, ushort* p, ushort* t, ushort* m) {
		if ((p != null))
			*p = *(ushort*)((byte*)self + 28);
		if ((t != null))
			*t = *(ushort*)((byte*)self + 30);
		if ((m != null))
			*m = *(ushort*)((byte*)self + 32);
		return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
	}
	/// <summary>
	/// Header plus 10 bytes. When the int32 at offset 24 equals one specific four-byte code, one
	/// more byte is counted, giving 18 or 19 with the short header.
	/// </summary>
	internal static unsafe uint64_t GetColorAtomSize(RalneRioQuickTime64Atom.VideoSampleDescription.ColorAtom* self) {
		uint64_t size = (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + 10ul;
		if (*(int32_t*)((byte*)self + 24) == 1852009592) {
			size = size + 1ul;
		}
		return (size);
	}
	/// <summary>
	/// Fixed 2-byte body, so 10 with the short header.
	/// </summary>
	internal static unsafe uint64_t GetFieldsAtomSize(RalneRioQuickTime64Atom.VideoSampleDescription.FieldsAtom* self) {
		return (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + 2ul;
	}
	/// <summary>
	/// Fixed 32-byte body, so 40 with the short header.
	/// </summary>
	internal static unsafe uint64_t GetClearApertureAtomSize(RalneRioQuickTime64Atom.VideoSampleDescription.ClearApertureAtom* self) {
		return (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + 32ul;
	}
	internal static unsafe uint64_t GetSoundCompressionAtomSize(RalneRioQuickTime64Atom.GenericSoundCompressionAtom* self) {
		uint64_t size = (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4);
		if (*(int32_t*)((byte*)self + 24) != 0) {
			var dataSize = *(uint64_t*)((byte*)self + 32);
			if ((dataSize != 0ul)) {
				size = size + dataSize;
			}
		}
		return (size);
	}
	/// <summary>
	/// The channel count is a 16-bit value at offset 28 widened to 32 bits; a null output yields
	/// AtomError_Parameter.
	/// </summary>
	internal static unsafe RalneRioQuickTime64Atom.QuickTimeAtom.Error GetNumChannels(RalneRioQuickTime64Atom.SoundSampleDescription* self, uint32_t* num_channels) {
		if ((num_channels == null))
			return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_Parameter);
		*num_channels = *(ushort*)((byte*)self + 28);
		return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
	}
	/// <summary>
	/// Reads the int32 at offset 36 as unsigned; a null output yields AtomError_Parameter.
	/// </summary>
	internal static unsafe RalneRioQuickTime64Atom.QuickTimeAtom.Error GetSampleRate(RalneRioQuickTime64Atom.SoundSampleDescription* self, uint32_t* sample_rate_out) {
		if ((sample_rate_out == null))
			return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_Parameter);
		*sample_rate_out = (uint32_t)(*(int32_t*)((byte*)self + 36));
		return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
	}
	/// <summary>
	/// Unlike the channel and rate getters, a null output returns AtomError_None. A nonzero int32
	/// at offset 44 is used as is; otherwise the result is the channel count at offset 28 times the
	/// int32 at offset 52, for example 2 * 2 = 4.
	/// </summary>
	internal static unsafe RalneRioQuickTime64Atom.QuickTimeAtom.Error GetBytesPerSample(RalneRioQuickTime64Atom.SoundSampleDescription* self, uint32_t* bytes_per_sample_out) {
		if ((bytes_per_sample_out == null))
			return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
		var bytesPerFrame = (uint32_t)(*(int32_t*)((byte*)self + 44));
		if (bytesPerFrame != 0u) {
			*bytes_per_sample_out = bytesPerFrame;
		} else {
			*bytes_per_sample_out = (uint32_t)(*(ushort*)((byte*)self + 28) * *(int32_t*)((byte*)self + 52));
		}
		return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
	}
	/// <summary>
	/// A null output returns AtomError_None. For one specific format code at offset 8 the answer is
	/// fixed at 24; for every other code it is the 16-bit value at offset 30.
	/// </summary>
	internal static unsafe RalneRioQuickTime64Atom.QuickTimeAtom.Error GetBitsPerSample(RalneRioQuickTime64Atom.SoundSampleDescription* self, ushort* bits_per_sample_out) {
		if ((bits_per_sample_out == null))
			return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
		if (*(int32_t*)((byte*)self + 8) != 1768829492) {
			*bits_per_sample_out = *(ushort*)((byte*)self + 30);
		} else {
			*bits_per_sample_out = 24;
		}
		return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
	}
	/// <summary>
	/// A null output returns AtomError_None. If the 16-bit value at offset 20 is 0, AtomError_Data
	/// is returned and the output is left untouched; otherwise the int32 at offset 48 is written.
	/// </summary>
	internal static unsafe RalneRioQuickTime64Atom.QuickTimeAtom.Error GetFrameSize(RalneRioQuickTime64Atom.SoundSampleDescription* self, uint32_t* frame_size) {
		if ((frame_size == null))
			return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
		if (*(ushort*)((byte*)self + 20) < 1u)
			return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_Data);
		*frame_size = (uint32_t)(*(int32_t*)((byte*)self + 48));
		return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
	}
	/// <summary>
	/// Reads the 16-bit value at offset 80; a null output is skipped rather than reported.
	/// </summary>
	internal static unsafe RalneRioQuickTime64Atom.QuickTimeAtom.Error GetWaveEndian(RalneRioQuickTime64Atom.SoundSampleDescription.WaveAtom* self, ushort* endian) {
		if ((endian != null))
			*endian = *(ushort*)((byte*)self + 80);
		return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
	}
	/// <summary>
	/// Fixed 4-byte body, so 12 with the short header.
	/// </summary>
	internal static unsafe uint64_t GetFormatAtomSize(RalneRioQuickTime64Atom.SoundSampleDescription.WaveAtom.FormatAtom* self) {
		return (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + 4ul;
	}
	/// <summary>
	/// Fixed 2-byte body, matching the 16-bit value GetEndian reads at offset 24.
	/// </summary>
	internal static unsafe uint64_t GetEndianAtomSize(RalneRioQuickTime64Atom.SoundSampleDescription.WaveAtom.EndianAtom* self) {
		return (uint32_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12 : 4) + 4) + 2ul;
	}
	internal static unsafe RalneRioQuickTime64Atom.QuickTimeAtom.Error GetEndian(RalneRioQuickTime64Atom.SoundSampleDescription.WaveAtom.EndianAtom* self, ushort* endian_out) {
		if ((endian_out != null))
			*endian_out = *(ushort*)((byte*)self + 24);
		return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
	}
	/// <summary>
	/// Reads the int32 at offset 28 as unsigned; the frame duration getter uses offset 32 and the
	/// frames-per-second getter a single byte at offset 36.
	/// </summary>
	internal static unsafe RalneRioQuickTime64Atom.QuickTimeAtom.Error GetTimeScale(RalneRioQuickTime64Atom.TimeCodeSampleDescription* self, uint32_t* ts) {
		if ((ts == null))
			return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_Parameter);
		*ts = (uint32_t)(*(int32_t*)((byte*)self + 28));
		return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
	}
	internal static unsafe RalneRioQuickTime64Atom.QuickTimeAtom.Error GetFrameDuration(RalneRioQuickTime64Atom.TimeCodeSampleDescription* self, uint32_t* fd) {
		if ((fd == null))
			return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_Parameter);
		*fd = (uint32_t)(*(int32_t*)((byte*)self + 32));
		return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
	}
	internal static unsafe RalneRioQuickTime64Atom.QuickTimeAtom.Error GetFramesPerSecond(RalneRioQuickTime64Atom.TimeCodeSampleDescription* self, byte* fps) {
		if ((fps == null))
			return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_Parameter);
		*fps = *((byte*)self + 36);
		return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
	}
	/// <summary>
	/// The sample size vector at offset 40 adds its byte length rounded down to 4, plus the header,
	/// plus 12. Ten entries with the short header give 40 + 8 + 12 = 60.
	/// </summary>
	internal static unsafe uint64_t GetSampleSizeAtomSize(RalneRioQuickTime64Atom.SampleSizeAtom* self) {
		return (uint64_t)(uint32_t)(*(int32_t*)((byte*)self + 40 + 16) - *(int32_t*)((byte*)self + 40 + 12) >> 2 << 2) + (uint64_t)(((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12u : 4u) + 4u) + 12ul;
	}
	internal static unsafe uint64_t GetTimeToSampleAtomSize(RalneRioQuickTime64Atom.TimeToSampleAtom* self) {
		// The vector at offset 36 holds 12-byte entries in memory, counted as (end - begin) / 12.
		// The size is (count + 1) * 8 plus the header, so two entries with the short header give 3
		// * 8 + 8 = 32.
		return ((uint32_t)((*(int32_t*)((byte*)self + 36 + 16) - *(int32_t*)((byte*)self + 36 + 12)) / 12) + 1ul) * 8ul + (((*(uint64_t*)((byte*)self + 8) > 0xFFFFFFFFul) ? 12u : 4u) + 4u);
	}
	/// <summary>
	/// Copies the int32 fields at offsets 4 and 8 and leaves offset 0 alone; these two fields are
	/// the 8 bytes GetTimeToSampleTableEntrySize reports, though the entry spans 12 bytes in
	/// memory.
	/// </summary>
	internal static unsafe RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry* AssignTimeToSampleTableEntry(RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry* self, RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry* ttste) {
		if ((self == ttste))
			return (self);
		*(int32_t*)((byte*)self + 4) = *(int32_t*)((byte*)ttste + 4);
		*(int32_t*)((byte*)self + 8) = *(int32_t*)((byte*)ttste + 8);
		return (self);
	}
	internal static unsafe uint64_t GetTimeToSampleTableEntrySize(RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry* self) {
		return (8ul);
	}
	/// <summary>
	/// A null table yields AtomError_Parameter and leaves the atom unchanged.
	/// </summary>
	internal static unsafe RalneRioQuickTime64Atom.QuickTimeAtom.Error SetTimeToSampleTable(RalneRioQuickTime64Atom.TimeToSampleAtom* self, SpanView* contents) {
		if ((contents == null))
			return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_Parameter);
		SpanView* entries = (SpanView*)((byte*)self + 36);
		// The vector is replaced first so that the count stored at offset 32 is computed from the
		// new contents; a 24-byte span gives 2.
		AssignTimeToSampleVector(entries, contents);
		*(int32_t*)((byte*)self + 32) = (*(int32_t*)((byte*)entries + 16) - *(int32_t*)((byte*)entries + 12)) / 12;
		return (RalneRioQuickTime64Atom.QuickTimeAtom.Error.AtomError_None);
	}
}
