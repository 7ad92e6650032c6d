using System;
using RalneRioQuickTime64Atom;

/// <summary>
/// The QuickTime-atom library internals the inlined atom helpers call: atom copies and constructors,
/// and the sample-description getters, which read the first description of a sample-description atom
/// through the helpers already here. Sample-table look-ups need the chunk and size tables, whose
/// layout no code here shows; they report NotImplemented.
/// </summary>
internal unsafe partial class Module1
{
    private static void CopyBlock(void* dest, void* src, int size) {
        if (dest != src) Buffer.MemoryCopy(src, dest, size, size);
    }

    // Copy-assignments; an atom that owns a payload (pointer +24 or +32, length +32 or +40) gets its own copy.
    internal static void CopyModificationTimeAtom(QuickTimeAtomStandardToModificationTime* a, QuickTimeAtomStandardToModificationTime* b) { CopyBlock(a, b, 36); }
    /// <summary>A file buffer is assigned by moving its generic buffer: the source gives up ownership.</summary>
    internal static void MoveFileBuffer(FileBuffer* a, FileBuffer* b) { if (a != b) MoveGenericBuffer((GenericBuffer*)a, (GenericBuffer*)b); }
    internal static void CopyTrackReferenceTypeAtom(TrackReferenceAtom.TrackReferenceTypeAtom* a, TrackReferenceAtom.TrackReferenceTypeAtom* b) { AssignTrackReferenceTypeAtom(a, b); }
    internal static void CopyTrackAtom(TrackAtom* a, TrackAtom* b) { CopyBlock(a, b, 240); }

    private static void CopyPayloadAtom(byte* a, byte* b, int dataOffset, int lengthOffset, int size) {
        if (a == b) return;
        CopyBlock(a, b, size);
        long length = *(long*)(b + lengthOffset);
        void* source = (void*)(IntPtr)(*(int*)(b + dataOffset));
        if (source == null || length == 0) return;
        void* copy = AllocateMemory((uint)length);
        Buffer.MemoryCopy(source, copy, length, length);
        *(int*)(a + dataOffset) = (int)(IntPtr)copy;
    }

    internal static void CopyUnparsedAtom(UnparsedAtom* a, UnparsedAtom* b) { CopyPayloadAtom((byte*)a, (byte*)b, 24, 32, 40); }
    internal static void CopyDataReference(DataReferenceAtom.DataReference* a, DataReferenceAtom.DataReference* b) { CopyPayloadAtom((byte*)a, (byte*)b, 32, 40, 48); }

    internal static void FreeBlock(void* block) { delete(block); }

    /// <summary>
    /// The generic buffer's teardown (DisposeFileBuffer calls it): the data block at +0 is freed unless
    /// ownership was handed on (flag at +12, set by MoveGenericBuffer).
    /// </summary>
    internal static void DestroyGenericBuffer(GenericBuffer* buffer) {
        if (*((byte*)buffer + 12) == 0 && *(int*)buffer != 0) delete((void*)(IntPtr)(*(int*)buffer));
        *(int*)buffer = 0;
    }

    // Constructors in place: a zeroed atom of the block's size with its type code at +16.
    private static T* ConstructAtom<T>(T* block, int size, string type) where T : unmanaged {
        for (int i = 0; i < size; i++) ((byte*)block)[i] = 0;
        *(uint*)((byte*)block + 16) = (uint)(type[0] << 24 | type[1] << 16 | type[2] << 8 | type[3]);
        return block;
    }

    internal static TimeToSampleAtom* ConstructTimeToSampleAtom(TimeToSampleAtom* a) { return ConstructAtom(a, 0x40, "stts"); }
    internal static SyncSampleAtom* ConstructSyncSampleAtom(SyncSampleAtom* a) { return ConstructAtom(a, 0x48, "stss"); }
    internal static CompositionOffsetsAtom* ConstructCompositionOffsetsAtom(CompositionOffsetsAtom* a) { return ConstructAtom(a, 0x40, "ctts"); }
    internal static SampleDependenciesAtom* ConstructSampleDependenciesAtom(SampleDependenciesAtom* a) { return ConstructAtom(a, 0x38, "sdtp"); }

    /// <summary>Sets the sync-sample table (vector at +40) and its count (+64) from the given entries.</summary>
    internal static QuickTimeAtom.Error SetSyncSampleTable(SyncSampleAtom* a, std.SoundContents* contents) {
        if (contents == null) return QuickTimeAtom.Error.UndefinedInputValue;
        AssignUInt32Vector((std.PointerVector*)((byte*)a + 40), (std.PointerVector*)contents);
        *(uint*)((byte*)a + 64) = GetUInt32Count((std.PointerVector*)((byte*)a + 40));
        return QuickTimeAtom.Error.Success;
    }

    // Sample-description getters: the first description of the atom's list (a pointer vector, taken to sit
    // at +32, after the atom header and its version and entry count).
    private static SampleDescriptionCF* FirstDescription(SampleDescriptionAtom* a) {
        std.PointerAllocatorAkl* list = (std.PointerAllocatorAkl*)((byte*)a + 32);
        // The list holds 4-byte pointer slots.
        return a == null || GetSampleDescriptionCount(list) == 0 ? null : (SampleDescriptionCF*)(IntPtr)(*(int*)GetSampleDescriptionAt(list, 0));
    }

    internal static QuickTimeAtom.Error GetDescriptionDataFormat(SampleDescriptionAtom* a, uint* format) {
        SampleDescriptionCF* d = FirstDescription(a);
        return d == null ? QuickTimeAtom.Error.NotFound : GetDataFormat(d, format);
    }

    internal static QuickTimeAtom.Error GetDescriptionNumChannels(SampleDescriptionAtom* a, uint* v) { SampleDescriptionCF* d = FirstDescription(a); return d == null ? QuickTimeAtom.Error.NotFound : GetNumChannels((SoundSampleDescription*)d, v); }
    internal static QuickTimeAtom.Error GetDescriptionSampleRate(SampleDescriptionAtom* a, uint* v) { SampleDescriptionCF* d = FirstDescription(a); return d == null ? QuickTimeAtom.Error.NotFound : GetSampleRate((SoundSampleDescription*)d, v); }
    internal static QuickTimeAtom.Error GetDescriptionBytesPerSample(SampleDescriptionAtom* a, uint* v) { SampleDescriptionCF* d = FirstDescription(a); return d == null ? QuickTimeAtom.Error.NotFound : GetBytesPerSample((SoundSampleDescription*)d, v); }
    internal static QuickTimeAtom.Error GetDescriptionBitsPerSample(SampleDescriptionAtom* a, ushort* v) { SampleDescriptionCF* d = FirstDescription(a); return d == null ? QuickTimeAtom.Error.NotFound : GetBitsPerSample((SoundSampleDescription*)d, v); }
    internal static QuickTimeAtom.Error GetDescriptionFrameSize(SampleDescriptionAtom* a, uint* v) { SampleDescriptionCF* d = FirstDescription(a); return d == null ? QuickTimeAtom.Error.NotFound : GetFrameSize((SoundSampleDescription*)d, v); }
    internal static QuickTimeAtom.Error GetDescriptionColorParameters(SampleDescriptionAtom* a, ushort* p, ushort* t, ushort* m) { SampleDescriptionCF* d = FirstDescription(a); return d == null ? QuickTimeAtom.Error.NotFound : GetColorParameters((VideoSampleDescription*)d, p, t, m); }
    internal static QuickTimeAtom.Error GetDescriptionTimeScale(SampleDescriptionAtom* a, uint* v) { SampleDescriptionCF* d = FirstDescription(a); return d == null ? QuickTimeAtom.Error.NotFound : GetTimeScale((TimeCodeSampleDescription*)d, v); }
    internal static QuickTimeAtom.Error GetDescriptionFrameDuration(SampleDescriptionAtom* a, uint* v) { SampleDescriptionCF* d = FirstDescription(a); return d == null ? QuickTimeAtom.Error.NotFound : GetFrameDuration((TimeCodeSampleDescription*)d, v); }
    internal static QuickTimeAtom.Error GetDescriptionFramesPerSecond(SampleDescriptionAtom* a, byte* v) { SampleDescriptionCF* d = FirstDescription(a); return d == null ? QuickTimeAtom.Error.NotFound : GetFramesPerSecond((TimeCodeSampleDescription*)d, v); }

    /// <summary>The endianness from the wave atom (pointer at +80) of the first sound description; big-endian when there is none.</summary>
    internal static QuickTimeAtom.Error GetDescriptionEndian(SampleDescriptionAtom* a, ushort* v) {
        SampleDescriptionCF* d = FirstDescription(a);
        if (d == null) return QuickTimeAtom.Error.NotFound;
        SoundSampleDescription.WaveAtom* wave = (SoundSampleDescription.WaveAtom*)(IntPtr)(*(int*)((byte*)d + 80));
        if (wave == null) { *v = 0; return QuickTimeAtom.Error.Success; }
        return GetWaveEndian(wave, v);
    }

    // The video width and height and the raw description bytes sit in fields no code here shows.
    internal static QuickTimeAtom.Error GetDescriptionDimensions(SampleDescriptionAtom* a, uint* w, uint* h) { return QuickTimeAtom.Error.NotImplemented; }
    internal static QuickTimeAtom.Error ReadDescriptionBytes(SampleDescriptionAtom* a, uint format, byte* buffer, ulong size, ulong* used) { return QuickTimeAtom.Error.NotImplemented; }

    // Sample-table look-ups (chunk offsets, sample sizes, sync samples).
    internal static QuickTimeAtom.Error GetChunkOffset(SampleTableAtom* t, ulong i, ulong* o, uint* s) { return QuickTimeAtom.Error.NotImplemented; }
    internal static QuickTimeAtom.Error GetChunkOffsetAndSize(SampleTableAtom* t, ulong i, ulong* o, uint* s, ulong* o2, uint* s2) { return QuickTimeAtom.Error.NotImplemented; }
    internal static QuickTimeAtom.Error GetSampleByIndex(SampleTableAtom* t, int k, ulong i, ulong* o, uint* s) { return QuickTimeAtom.Error.NotImplemented; }
    internal static QuickTimeAtom.Error GetSampleChunk(SampleTableAtom* t, ulong i, ulong* o, uint* s) { return QuickTimeAtom.Error.NotImplemented; }
    internal static QuickTimeAtom.Error GetSampleChunkRange(SampleTableAtom* t, ulong i, ulong* o, uint* s, ulong* o2, uint* s2) { return QuickTimeAtom.Error.NotImplemented; }
    internal static QuickTimeAtom.Error GetSampleDescription(SampleTableAtom* t, uint* a, uint* b, byte* c, sbyte* d, uint n) { return QuickTimeAtom.Error.NotImplemented; }
    internal static QuickTimeAtom.Error GetSampleOffset(SampleTableAtom* t, long time, ulong* o, uint* s) { return QuickTimeAtom.Error.NotImplemented; }
    internal static QuickTimeAtom.Error GetSampleOffsetAndSize(SampleTableAtom* t, long time, ulong* o, uint* s, ulong* o2, uint* s2) { return QuickTimeAtom.Error.NotImplemented; }
    internal static QuickTimeAtom.Error GetSampleSizes(SampleTableAtom* t, ulong* o, uint* s, ulong* o2, uint* s2) { return QuickTimeAtom.Error.NotImplemented; }
    internal static QuickTimeAtom.Error GetSampleTableCount(SampleTableAtom* t, uint* n) { return QuickTimeAtom.Error.NotImplemented; }
    internal static QuickTimeAtom.Error GetSampleTableSize(SampleTableAtom* t, uint* n) { return QuickTimeAtom.Error.NotImplemented; }
    internal static QuickTimeAtom.Error GetSyncSample(SampleTableAtom* t, ulong i, ulong* o, uint* s) { return QuickTimeAtom.Error.NotImplemented; }
    internal static QuickTimeAtom.Error GetSyncSampleRange(SampleTableAtom* t, ulong i, ulong* o, uint* s, ulong* o2, uint* s2) { return QuickTimeAtom.Error.NotImplemented; }

    /// <summary>A sample table is usable when it has a sample description; a sound table (handler 'soun' at +296) also needs its time-to-sample atom (+280).</summary>
    internal static QuickTimeAtom.Error ValidateSampleTableAtom(SampleTableAtom* t, bool strict) {
        if (t == null) return QuickTimeAtom.Error.UndefinedInputValue;
        if (FirstDescription((SampleDescriptionAtom*)((byte*)t + 24)) == null) return QuickTimeAtom.Error.NotFound;
        if (strict && *(uint*)((byte*)t + 296) == 0x736F756Eu && *(int*)((byte*)t + 280) == 0) return QuickTimeAtom.Error.NotFound;
        return QuickTimeAtom.Error.Success;
    }
}
