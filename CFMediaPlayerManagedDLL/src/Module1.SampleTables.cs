/*
 * Computes serialized byte sizes for sample-table atoms and their entries, copies table entries,
 * and attaches caller-supplied table contents to a sample table, reading every field through fixed
 * byte offsets into unmanaged structures. The Parse functions create a child atom on first use in
 * one of four 32-bit slots of the SampleTableAtom (offsets 280, 284, 288 and 292). They then copy
 * contents into it and, for tables of 12-byte entries, reset the entry count at offset 32 from the
 * copied list's begin and end pointers. Most size functions derive their entry counts from those
 * same pointers, so the list and the count must change together. Video media-information functions
 * forward to the sample table whose address sits at offset 124, while the base media-information
 * queries that return an error code all report UnsupportedAtom.
 */
using System.Runtime.InteropServices;
using RalneRioQuickTime64Atom;

internal unsafe partial class Module1
{
    /// <summary>
    /// Returns the serialized size as four bytes per entry, using the 32-bit count at offset 64,
    /// plus a header term and eight more bytes. The header term is 16 when the 64-bit value at
    /// offset 8 exceeds uint.MaxValue and 8 otherwise. Example: 10 entries with a small value at
    /// offset 8 give 40 + 8 + 8 = 56, and the same entries with a large value give 64.
    /// </summary>
    internal static ulong GetSyncSampleAtomSize(SyncSampleAtom* ssa)
    {
        uint num2;
        // Every size function in this file with a header term uses this same 8-versus-16 rule, so
        // keep them in step if it changes.
        if ((ulong)*(long*)((byte*)ssa + 8) > uint.MaxValue)
        {
            num2 = 12U;
        }
        else
        {
            num2 = 4U;
        }
        return (ulong)(uint)(*(int*)((byte*)ssa + 64) << 2) + (ulong)(num2 + 4U) + 8UL;
    }

    /// <summary>
    /// Orders sync-sample entries by plain unsigned less-than. The operators pointer is never read,
    /// so any value, null included, is accepted, and the result is marshalled as a one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CompareLessThan(SyncSampleAtom.SyncSampleTableEntryOperators* ops, uint val1, uint val2)
    {
        bool result = val1 < val2;
        return result;
    }

    /// <summary>
    /// Copies source into target through AssignMap on their shared EntryListBase view and returns
    /// target, as the other Assign helpers here do.
    /// </summary>
    internal static std.EntryList* AssignEntryList(std.EntryList* target, std.EntryList* source)
    {
        AssignMap((std.EntryListBase*)target, (std.EntryListBase*)source);
        return target;
    }

    /// <summary>
    /// Measures the in-memory list as the byte distance from the begin pointer at offset 48 to the
    /// end pointer at offset 52. Shifting right by four gives the number of 16-byte in-memory
    /// entries, and each entry counts as 12 serialized bytes. Example: begin 0x1000 and end 0x1040
    /// give 4 entries, or 48 bytes, plus the header term 8 and 8 more, for 64.
    /// </summary>
    internal static ulong GetSampleToChunkAtomSize(SampleToChunkAtom* stsc)
    {
        uint num2;
        if ((ulong)*(long*)((byte*)stsc + 8) > uint.MaxValue)
        {
            num2 = 12U;
        }
        else
        {
            num2 = 4U;
        }
        return (uint)((*(int*)((byte*)stsc + 52) - *(int*)((byte*)stsc + 48)) >> 4) * 12UL + (num2 + 4U) + 8UL;
    }

    /// <summary>
    /// Copies only the three 32-bit fields at offsets 4, 8 and 12, which are the 12 bytes
    /// GetSampleToChunkEntrySize reports, and leaves the field at offset 0 of target as it was.
    /// When both pointers are the same entry, it returns at once.
    /// </summary>
    internal static SampleToChunkAtom.SampleToChunkTableEntry* AssignSampleToChunkEntry(
        SampleToChunkAtom.SampleToChunkTableEntry* target,
        SampleToChunkAtom.SampleToChunkTableEntry* stce)
    {
        if (target == stce)
            return target;
        *(int*)((byte*)target + 4) = *(int*)((byte*)stce + 4);
        *(int*)((byte*)target + 8) = *(int*)((byte*)stce + 8);
        *(int*)((byte*)target + 12) = *(int*)((byte*)stce + 12);
        return target;
    }

    /// <summary>
    /// Returns a fixed serialized entry size without reading the entry; GetSampleToChunkAtomSize
    /// multiplies by the same 12 inline.
    /// </summary>
    internal static ulong GetSampleToChunkEntrySize(SampleToChunkAtom.SampleToChunkTableEntry* stce)
    {
        return 12UL;
    }

    /// <summary>
    /// Divides the distance between the pointers at offsets 52 and 48 by the 12-byte in-memory
    /// entry size, adds one, multiplies by eight serialized bytes, then adds the 8- or 16-byte
    /// header term. Unlike the sync and sample-to-chunk sizes, no fixed eight is added at the end.
    /// Example: 36 bytes of entries give (3 + 1) × 8 = 32, plus 8, for 40.
    /// </summary>
    internal static ulong GetCompositionOffsetsAtomSize(CompositionOffsetsAtom* coa64)
    {
        uint num2;
        if ((ulong)*(long*)((byte*)coa64 + 8) > uint.MaxValue)
        {
            num2 = 12U;
        }
        else
        {
            num2 = 4U;
        }
        return ((uint)((*(int*)((byte*)coa64 + 52) - *(int*)((byte*)coa64 + 48)) / 12) + 1UL) * 8UL + (num2 + 4U);
    }

    /// <summary>
    /// Copies the two 32-bit fields at offsets 4 and 8, the eight bytes
    /// GetCompositionOffsetsEntrySize reports, and leaves offset 0 of target unchanged. When target
    /// and cote are the same entry, it returns immediately.
    /// </summary>
    internal static CompositionOffsetsAtom.CompositionOffsetsTableEntry* AssignCompositionOffsetsEntry(
        CompositionOffsetsAtom.CompositionOffsetsTableEntry* target,
        CompositionOffsetsAtom.CompositionOffsetsTableEntry* cote)
    {
        if (target == cote)
            return target;
        *(int*)((byte*)target + 4) = *(int*)((byte*)cote + 4);
        *(int*)((byte*)target + 8) = *(int*)((byte*)cote + 8);
        return target;
    }

    internal static ulong GetCompositionOffsetsEntrySize(CompositionOffsetsAtom.CompositionOffsetsTableEntry* cote64)
    {
        return 8UL;
    }

    /// <summary>
    /// Copies contents into the list embedded at offset 36 of the atom, then rewrites the entry
    /// count at offset 32. Null contents returns UndefinedInputValue before anything changes, but
    /// coa itself is not checked.
    /// </summary>
    internal static QuickTimeAtom.Error ParseCompositionOffsets(CompositionOffsetsAtom* coa, std.CompositionOffsetList* contents)
    {
        std.CompositionOffsetList* table;

        if (contents == null)
            return QuickTimeAtom.Error.UndefinedInputValue;
        table = (std.CompositionOffsetList*)((byte*)coa + 36);
        // After the copy, the count becomes the list's end pointer minus its begin pointer (table
        // offsets 16 and 12, atom offsets 52 and 48) divided by 12, so a 36-byte list yields 3.
        // GetCompositionOffsetsAtomSize reads these same pointers.
        AssignCompositionOffsetList(table, contents);
        *(int*)((byte*)coa + 32) = (*(int*)((byte*)table + 16) - *(int*)((byte*)table + 12)) / 12;
        return QuickTimeAtom.Error.Success;
    }

    /// <summary>
    /// Sample-dependency entries are one byte each. The size is the byte distance from the begin
    /// pointer at offset 44 to the end pointer at offset 48, plus the header term and four more
    /// bytes. Example: a 10-byte span with a small value at offset 8 gives 10 + 8 + 4 = 22.
    /// </summary>
    internal static ulong GetSampleDependenciesAtomSize(SampleDependenciesAtom* sda)
    {
        uint num2;
        if ((ulong)*(long*)((byte*)sda + 8) > uint.MaxValue)
        {
            num2 = 12U;
        }
        else
        {
            num2 = 4U;
        }
        return (ulong)(uint)(*(int*)((byte*)sda + 48) - *(int*)((byte*)sda + 44)) + (ulong)(num2 + 4U) + 4UL;
    }

    /// <summary>
    /// Copies contents into the byte span at offset 32 and stores no separate count, because
    /// GetSampleDependenciesAtomSize measures the span directly. Null contents returns
    /// UndefinedInputValue.
    /// </summary>
    internal static QuickTimeAtom.Error ParseSampleDependencies(
        SampleDependenciesAtom* sda,
        std.ByteSpan* contents)
    {
        if (contents == null)
            return QuickTimeAtom.Error.UndefinedInputValue;
        AssignByteSpan((std.ByteSpan*)((byte*)sda + 32), contents);
        return QuickTimeAtom.Error.Success;
    }

    /// <summary>
    /// Makes sure the sample table owns a sync-sample atom, creating one in the slot at offset 284
    /// on first use, then hands contents to SetSyncSampleTable. This function does not check
    /// contents itself.
    /// </summary>
    internal static QuickTimeAtom.Error ParseSyncSamples(
        SampleTableAtom* sta,
        std.SoundContents* contents)
    {
        SyncSampleAtom* memory;
        uint syncSampleAtom;
        if (*(int*)((byte*)sta + 284) == 0)
        {
            // Requests 72 bytes. If AllocateMemory returns null, created becomes null and the slot
            // is written as 0.
            memory = (SyncSampleAtom*)AllocateMemory(0x48);

            bool constructed = false;
            SyncSampleAtom* created;
            // The flag is set only after construction returns, so the finally block frees the raw
            // block only when ConstructSyncSampleAtom throws; the exception then still propagates.
            // On success, the slot holds the atom.
            try
            {
                if (memory != null)
                {
                    created = ConstructSyncSampleAtom(memory);
                    constructed = true;
                }
                else
                {
                    created = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)memory);
                }
            }

            *(int*)((byte*)sta + 284) = (int)created;
        }
        // Re-reading the slot covers both an existing atom and a newly created one. A zero slot
        // after a failed allocation means the next call tries to allocate again.
        syncSampleAtom = (uint)*(int*)((byte*)sta + 284);
        if (syncSampleAtom == 0u)
            return QuickTimeAtom.Error.NoMemory;
        return SetSyncSampleTable((SyncSampleAtom*)syncSampleAtom, contents);
    }

    /// <summary>
    /// Creates a 64-byte composition offsets atom in the slot at offset 288 on first use, the same
    /// way ParseSyncSamples does, then does the same copy and count reset as
    /// ParseCompositionOffsets. The atom is created before contents is checked, so a call with null
    /// contents still leaves an empty atom attached and returns UndefinedInputValue.
    /// </summary>
    internal static QuickTimeAtom.Error ParseSampleTableCompositionOffsets(
        SampleTableAtom* sta,
        std.CompositionOffsetList* contents)
    {
        std.CompositionOffsetList* table;
        CompositionOffsetsAtom* coa;

        CompositionOffsetsAtom* created;
        uint coaAddress;

        if (*(int*)((byte*)sta + 288) == 0)
        {
            var memory = (CompositionOffsetsAtom*)AllocateMemory(0x40);
            bool constructed = false;
            try
            {

                if (memory != null)
                {
                    created = ConstructCompositionOffsetsAtom(memory);
                    constructed = true;
                }
                else
                {
                    created = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)memory);
                }
            }
            *(int*)((byte*)sta + 288) = (int)created;
        }
        coaAddress = (uint)*(int*)((byte*)sta + 288);
        if (coaAddress == 0u)
            return QuickTimeAtom.Error.NoMemory;
        coa = (CompositionOffsetsAtom*)coaAddress;
        if (contents == null)
        {
            return QuickTimeAtom.Error.UndefinedInputValue;
        }
        else
        {
            table = (std.CompositionOffsetList*)((byte*)coa + 36);
            // After this copy the count at offset 32 is set to (end − begin) / 12, just as in
            // ParseCompositionOffsets, so a 24-byte list gives 2.
            AssignCompositionOffsetList(table, contents);

            *(int*)((byte*)coa + 32) = (*(int*)((byte*)table + 16) - *(int*)((byte*)table + 12)) / 12;
            return QuickTimeAtom.Error.Success;
        }
    }

    /// <summary>
    /// Creates a 56-byte sample dependencies atom in the slot at offset 292 on first use, then
    /// copies contents into its byte span at offset 32. As with composition offsets, creation
    /// happens before the null check on contents.
    /// </summary>
    internal static QuickTimeAtom.Error ParseSampleTableDependencies(
        SampleTableAtom* sta,
        std.ByteSpan* contents)
    {
        SampleDependenciesAtom* memory;
        uint sdaAddress;
        SampleDependenciesAtom* created;
        if (*(int*)((byte*)sta + 292) == 0)
        {
            memory = (SampleDependenciesAtom*)AllocateMemory(0x38);
            bool constructed = false;
            try
            {

                if (memory != null)
                {
                    created = ConstructSampleDependenciesAtom(memory);
                    constructed = true;
                }
                else
                {
                    created = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)memory);
                }
            }

            *(int*)((byte*)sta + 292) = (int)created;
        }
        sdaAddress = (uint)*(int*)((byte*)sta + 292);
        if (sdaAddress == 0u)
            return QuickTimeAtom.Error.NoMemory;
        if (contents == null)
        {
            return QuickTimeAtom.Error.UndefinedInputValue;
        }
        else
        {
            // The span's address is formed with 32-bit unsigned arithmetic on the slot value,
            // matching the 32-bit form in which the slot holds the address.
            AssignByteSpan((std.ByteSpan*)(sdaAddress + 32u), contents);
            return QuickTimeAtom.Error.Success;
        }
    }

    /// <summary>
    /// Creates a 64-byte time-to-sample atom in the slot at offset 280 on first use and copies
    /// contents into the SpanView at offset 36 through AssignTimeToSampleVector. It then sets the
    /// count at offset 32 to the view's end pointer minus its begin pointer, divided by the 12-byte
    /// entry size. Example: a 24-byte view gives 2 entries.
    /// </summary>
    internal static QuickTimeAtom.Error ParseSampleTableTimeToSample(
        SampleTableAtom* sta,
        std.SpanView* contents)
    {
        TimeToSampleAtom* memory;
        std.SpanView* table;
        TimeToSampleAtom* tsa;

        TimeToSampleAtom* created;
        uint tsaAddress;
        if (*(int*)((byte*)sta + 280) == 0)
        {
            memory = (TimeToSampleAtom*)AllocateMemory(0x40);
            var constructed = false;
            try
            {
                if (memory != null)
                {
                    created = ConstructTimeToSampleAtom(memory);
                    constructed = true;
                }
                else
                {
                    created = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)memory);
                }
            }

            *(int*)((byte*)sta + 280) = (int)created;
        }
        // A zero slot means the allocation failed; that is reported as NoMemory before contents is
        // looked at.
        tsaAddress = (uint)*(int*)((byte*)sta + 280);
        if (tsaAddress == 0u)
            return QuickTimeAtom.Error.NoMemory;
        tsa = (TimeToSampleAtom*)tsaAddress;
        if (contents == null)
        {
            return QuickTimeAtom.Error.UndefinedInputValue;
        }
        else
        {
            table = (std.SpanView*)((byte*)tsa + 36);
            AssignTimeToSampleVector(table, contents);
            *(int*)((byte*)tsa + 32) = (*(int*)((byte*)table + 16) - *(int*)((byte*)table + 12)) / 12;
            return QuickTimeAtom.Error.Success;
        }
    }

    /// <summary>
    /// Copies both 32-bit fields of an optimization entry, at offsets 0 and 4, without an aliasing
    /// check. Copying an entry onto itself leaves it unchanged anyway, because each field is read
    /// before it is written.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static SampleTableAtom.SampleAccessOptimizationEntry* AssignSampleAccessEntry(
        SampleTableAtom.SampleAccessOptimizationEntry* target,
        SampleTableAtom.SampleAccessOptimizationEntry* oe)
    {
        *(int*)target = *(int*)oe;
        *(int*)((byte*)target + 4) = *(int*)((byte*)oe + 4);
        return target;
    }

    /// <summary>
    /// Does the same two-field copy as AssignSampleAccessEntry but returns at once when target and
    /// oe point to the same entry.
    /// </summary>
    internal static SampleTableAtom.SampleAccessOptimizationEntry* AssignSampleAccessEntryChecked(
        SampleTableAtom.SampleAccessOptimizationEntry* target,
        SampleTableAtom.SampleAccessOptimizationEntry* oe)
    {
        if (target == oe)
            return target;
        *(int*)target = *(int*)oe;
        *(int*)((byte*)target + 4) = *(int*)((byte*)oe + 4);
        return target;
    }

    /// <summary>
    /// The serialized size is the header term (8 or 16) plus the 64-bit data length at offset 40
    /// plus four bytes. Example: a 20-byte reference with a small value at offset 8 gives 8 + 20 +
    /// 4 = 32, and after ClearDataReference the same reference gives 12.
    /// </summary>
    internal static ulong GetDataReferenceSize(DataReferenceAtom.DataReference* dr)
    {
        int v1;

        if ((ulong)*(long*)((byte*)dr + 8) > uint.MaxValue)
        {
            v1 = 12;
        }
        else
        {
            v1 = 4;
        }
        return (uint)(v1 + 4) + (ulong)*(long*)((byte*)dr + 40) + 4UL;
    }

    /// <summary>
    /// Frees the data block whose 32-bit address is at offset 32, if there is one, then zeroes both
    /// that address and the length at offset 40. Zeroing stops a second call from freeing the same
    /// block and makes GetDataReferenceSize count no data. Always returns Success.
    /// </summary>
    internal static QuickTimeAtom.Error ClearDataReference(DataReferenceAtom.DataReference* dr)
    {
        uint data = (uint)*(int*)((byte*)dr + 32);
        if (data != 0)
            FreeBlock((void*)data);

        *(int*)((byte*)dr + 32) = 0;
        *(long*)((byte*)dr + 40) = 0L;
        return QuickTimeAtom.Error.Success;
    }

    /// <summary>
    /// Reports no flags for a base media information atom; mia is not read.
    /// </summary>
    internal static uint GetMediaInformationFlags(MediaInformationAtom* mia)
    {
        return 0;
    }

    /// <summary>
    /// Returns UnsupportedAtom whatever construct is; ConstructVideoMediaInformation handles the
    /// video case.
    /// </summary>
    internal static QuickTimeAtom.Error TryConstructMediaInformation(MediaInformationAtom* mia, [MarshalAs(UnmanagedType.U1)] bool construct)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    /// <summary>
    /// Returns only the header term, 16 when the 64-bit value at offset 8 exceeds uint.MaxValue and
    /// 8 otherwise, with no payload added.
    /// </summary>
    internal static ulong GetMediaInformationHeaderSize(MediaInformationAtom* mia64)
    {

        int v1;
        if ((ulong)*(long*)((byte*)mia64 + 8) > uint.MaxValue)
        {
            v1 = 12;
        }
        else
        {
            v1 = 4;
        }
        return (uint)(v1 + 4);
    }



    /// <summary>
    /// This and each later MediaInformationAtom query here that returns an error code, through
    /// GetFramesPerSecond, returns UnsupportedAtom without reading mia or writing any output
    /// pointer, so callers must test the result before using outputs.
    /// </summary>
    internal static QuickTimeAtom.Error GetSampleLocationByTime(MediaInformationAtom* mia, long sample_time, ulong* chunk_file_offset, uint* chunk_size, ulong* sample_offset_in_chunk, uint* sample_size)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetSampleFileOffsetByTime(MediaInformationAtom* mia, long sample_time, ulong* sample_file_offset, uint* sample_size)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetSampleLocationByNumber(MediaInformationAtom* mia, ulong sample_index, ulong* chunk_file_offset, uint* chunk_size, ulong* sample_offset_in_chunk, uint* sample_size)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetSampleFileOffsetByNumber(MediaInformationAtom* mia, ulong sample_index, ulong* sample_file_offset, uint* sample_size)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetFrameLocation(MediaInformationAtom* mia, ulong frame_index, ulong* chunk_file_offset, uint* chunk_size, ulong* frame_offset_in_chunk, uint* frame_size)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetFrameFileOffset(MediaInformationAtom* mia, ulong frame_index, ulong* frame_file_offset, uint* frame_size)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetAudioChunkLocation(MediaInformationAtom* mia, int audio_track_index, ulong chunk_index, ulong* chunk_file_offset, uint* chunk_size)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    /// <summary>
    /// bool_out is not written either, so whatever the caller stored there stays.
    /// </summary>
    internal static QuickTimeAtom.Error GetSampleIsSync(MediaInformationAtom* mia, uint sample_index, byte* bool_out)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    /// <summary>
    /// These Read functions for sync samples, composition offsets, dependencies and time-to-sample
    /// copy nothing into contents; the video versions further down forward to the sample table.
    /// </summary>
    internal static QuickTimeAtom.Error ReadSyncSampleEntries(MediaInformationAtom* mia, std.SoundContents* contents)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error ReadSyncSampleData(MediaInformationAtom* mia, std.SoundContents* contents)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error ReadCompositionOffsetTable(MediaInformationAtom* mia, std.CompositionOffsetList* contents)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error ReadCompositionOffsetData(MediaInformationAtom* mia, std.CompositionOffsetList* contents)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error ReadSampleDependencyTable(MediaInformationAtom* mia, std.ByteSpan* contents)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error ReadSampleDependencyData(MediaInformationAtom* mia, std.ByteSpan* contents)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error ReadTimeToSampleTable(MediaInformationAtom* mia, std.SpanView* contents)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error ReadTimeToSampleData(MediaInformationAtom* mia, std.SpanView* contents)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetSampleIndexByTime(MediaInformationAtom* mia, long sample_time, uint* sample_index)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetSampleTimeByIndex(MediaInformationAtom* mia, uint sample_index, long* sample_time)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetSampleDurationRange(MediaInformationAtom* mia, uint* minimum_duration, uint* maximum_duration)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetDataFormat(MediaInformationAtom* mia, uint* data_format)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetSampleSizeByIndex(MediaInformationAtom* mia, uint sample_index, uint* sample_size_out)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetSampleCount(MediaInformationAtom* mia, uint* num_samples)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetSamplesPerChunk(MediaInformationAtom* mia, uint* samples_per_chunk)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetChannelCount(MediaInformationAtom* mia, uint* num_channels)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetSampleRate(MediaInformationAtom* mia, uint* sample_rate)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetSampleSize(MediaInformationAtom* mia, uint* sample_size)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetSampleSizeShort(MediaInformationAtom* mia, ushort* sample_size)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetFrameSize(MediaInformationAtom* mia, uint* frame_size)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetColorInformation(MediaInformationAtom* mia, ushort* primaries, ushort* transfer_function, ushort* matrix)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetFrameDimensions(MediaInformationAtom* mia, uint* width, uint* height)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetAudioEndian(MediaInformationAtom* mia, ushort* audio_endian)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    /// <summary>
    /// Neither the name buffer nor name_buffer_len is touched, so the buffer keeps whatever the
    /// caller put in it.
    /// </summary>
    internal static QuickTimeAtom.Error GetTimeCodeInformation(MediaInformationAtom* mia, uint* time_code_scale, uint* time_code_frame_duration, byte* time_code_fps, sbyte* name, uint name_buffer_len)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetChunkLocation(MediaInformationAtom* mia, ulong* chunk_file_offset, uint* chunk_size, ulong* sample_offset_in_chunk, uint* sample_size)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetSampleLocationByIndex(MediaInformationAtom* mia, ulong sample_index, ulong* chunk_file_offset, uint* chunk_size, ulong* sample_offset_in_chunk, uint* sample_size)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetSampleFileOffsetByIndex(MediaInformationAtom* mia, ulong sample_index, ulong* sample_file_offset, uint* sample_size)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    /// <summary>
    /// Returns false whatever mia holds.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasExtendedSampleInfo(MediaInformationAtom* mia)
    {
        return false;
    }

    internal static QuickTimeAtom.Error GetTimeScale(MediaInformationAtom* mia, uint* time_scale)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetFrameDuration(MediaInformationAtom* mia, uint* frame_duration)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetFramesPerSecond(MediaInformationAtom* mia, byte* fps)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    /// <summary>
    /// Validates the sample table whose 32-bit address sits at offset 124 of the video atom,
    /// passing construct through to ValidateSampleTableAtom. With no sample table, the atom counts
    /// as valid and Success is returned.
    /// </summary>
    internal static QuickTimeAtom.Error ConstructVideoMediaInformation(VideoMediaInformationAtom* vmi, [MarshalAs(UnmanagedType.U1)] bool construct)
    {
        uint sampleTable;
        QuickTimeAtom.Error result;

        sampleTable = (uint)*(int*)((byte*)vmi + 124);
        if (sampleTable != 0)
            result = ValidateSampleTableAtom((SampleTableAtom*)sampleTable, construct);
        else
            result = QuickTimeAtom.Error.Success;
        return result;
    }

    /// <summary>
    /// Resolves a media time to chunk file offset, chunk size, offset within the chunk and sample
    /// size through GetSampleOffsetAndSize. Unlike the video Read functions, a missing sample table
    /// here returns UnsupportedAtom, and no output is written.
    /// </summary>
    internal static QuickTimeAtom.Error GetVideoSampleLocationByTime(
        VideoMediaInformationAtom* vmia64,
        long sample_time,
        ulong* chunk_file_offset,
        uint* chunk_size,
        ulong* sample_offset_in_chunk,
        uint* sample_size)
    {
        uint sampleTable;

        sampleTable = (uint)*(int*)((byte*)vmia64 + 124);
        if (sampleTable == 0)
            return QuickTimeAtom.Error.UnsupportedAtom;
        return GetSampleOffsetAndSize(
            (SampleTableAtom*)sampleTable,
            sample_time,
            chunk_file_offset,
            chunk_size,
            sample_offset_in_chunk,
            sample_size);
    }

    /// <summary>
    /// Looks up a time and returns only the sample's file offset and size, through GetSampleOffset;
    /// a missing table gives UnsupportedAtom.
    /// </summary>
    internal static QuickTimeAtom.Error GetVideoSampleFileOffsetByTime(VideoMediaInformationAtom* vmia64, long sample_time, ulong* sample_file_offset, uint* sample_size)
    {
        uint sampleTable;
        sampleTable = (uint)*(int*)((byte*)vmia64 + 124);
        if (sampleTable == 0)
            return QuickTimeAtom.Error.UnsupportedAtom;
        return GetSampleOffset((SampleTableAtom*)sampleTable, sample_time, sample_file_offset, sample_size);
    }

    /// <summary>
    /// The index counterpart of GetVideoSampleLocationByTime, passing sample_index unchanged to
    /// GetChunkOffsetAndSize.
    /// </summary>
    internal static QuickTimeAtom.Error GetVideoSampleLocationByIndex(
        VideoMediaInformationAtom* vmia64,
        ulong sample_index,
        ulong* chunk_file_offset,
        uint* chunk_size,
        ulong* sample_offset_in_chunk,
        uint* sample_size)
    {
        uint sampleTable;

        sampleTable = (uint)*(int*)((byte*)vmia64 + 124);
        if (sampleTable == 0)
            return QuickTimeAtom.Error.UnsupportedAtom;
        return GetChunkOffsetAndSize((SampleTableAtom*)sampleTable, sample_index, chunk_file_offset, chunk_size, sample_offset_in_chunk, sample_size);
    }

    /// <summary>
    /// Looks up a sample's file offset and size by index through GetChunkOffset, and returns
    /// UnsupportedAtom when offset 124 holds zero.
    /// </summary>
    internal static QuickTimeAtom.Error GetVideoSampleFileOffsetByIndex(
        VideoMediaInformationAtom* vmi64,
        ulong sample_index,
        ulong* sample_file_offset,
        uint* sample_size)
    {
        uint sampleTable;
        sampleTable = (uint)*(int*)((byte*)vmi64 + 124);
        if (sampleTable == 0)
            return QuickTimeAtom.Error.UnsupportedAtom;
        return GetChunkOffset((SampleTableAtom*)sampleTable, sample_index, sample_file_offset, sample_size);
    }

    /// <summary>
    /// Forwards to ParseSyncSamples when a sample table exists. With none, Success is returned and
    /// contents is ignored, even when null, so Success alone does not show that anything was
    /// stored.
    /// </summary>
    internal static QuickTimeAtom.Error ReadVideoSyncSamples(
        VideoMediaInformationAtom* vmi,
        std.SoundContents* contents)
    {
        uint sampleTable;

        sampleTable = (uint)*(int*)((byte*)vmi + 124);
        if (sampleTable != 0)
            return ParseSyncSamples((SampleTableAtom*)sampleTable, contents);
        return QuickTimeAtom.Error.Success;
    }

    /// <summary>
    /// Forwards the same way for composition offsets; a missing table gives Success, not an error.
    /// </summary>
    internal static QuickTimeAtom.Error ReadVideoCompositionOffsets(VideoMediaInformationAtom* vmia64, std.CompositionOffsetList* contents)
    {
        uint sampleTable = (uint)*(int*)((byte*)vmia64 + 124);
        if (sampleTable != 0)
        {
            return ParseSampleTableCompositionOffsets((SampleTableAtom*)sampleTable, contents);
        }
        return QuickTimeAtom.Error.Success;
    }

    /// <summary>
    /// Forwards dependency contents to ParseSampleTableDependencies and likewise returns Success
    /// when no table is attached.
    /// </summary>
    internal static QuickTimeAtom.Error ReadVideoSampleDependencies(
        VideoMediaInformationAtom* vmi,
        std.ByteSpan* contents)
    {
        uint sampleTable;

        sampleTable = (uint)*(int*)((byte*)vmi + 124);
        if (sampleTable != 0)
            return ParseSampleTableDependencies((SampleTableAtom*)sampleTable, contents);
        return QuickTimeAtom.Error.Success;
    }

    /// <summary>
    /// Forwards time-to-sample contents to ParseSampleTableTimeToSample and returns Success with no
    /// table.
    /// </summary>
    internal static QuickTimeAtom.Error ReadVideoTimeToSample(
        VideoMediaInformationAtom* vmi,
        std.SpanView* contents)
    {
        uint sampleTable;

        sampleTable = (uint)*(int*)((byte*)vmi + 124);
        if (sampleTable != 0)
            return ParseSampleTableTimeToSample((SampleTableAtom*)sampleTable, contents);
        return QuickTimeAtom.Error.Success;
    }

    /// <summary>
    /// The sample description atom is embedded at byte 24 of the sample table rather than pointed
    /// to, so its address is computed, not loaded, before GetDescriptionDataFormat reads the
    /// format.
    /// </summary>
    internal static QuickTimeAtom.Error GetVideoDataFormat(VideoMediaInformationAtom* vmia64, uint* data_format)
    {
        uint sampleTable;
        QuickTimeAtom.Error result;

        sampleTable = (uint)*(int*)((byte*)vmia64 + 124);
        if (sampleTable != 0)
            result = GetDescriptionDataFormat((SampleDescriptionAtom*)(sampleTable + 24u), data_format);
        else
            result = QuickTimeAtom.Error.UnsupportedAtom;
        return result;
    }

    /// <summary>
    /// Gets the sample count from GetSampleTableCount, or returns UnsupportedAtom when no table is
    /// attached.
    /// </summary>
    internal static QuickTimeAtom.Error GetVideoSampleCount(VideoMediaInformationAtom* vmia64, uint* num_samples)
    {
        uint sampleTable;
        QuickTimeAtom.Error result;

        sampleTable = (uint)*(int*)((byte*)vmia64 + 124);
        if (sampleTable != 0)
            result = GetSampleTableCount((SampleTableAtom*)sampleTable, num_samples);
        else
            result = QuickTimeAtom.Error.UnsupportedAtom;
        return result;
    }

    /// <summary>
    /// Passes the sample_duration pointer to GetSampleTableSize on the sample table, and returns
    /// UnsupportedAtom when no table is attached.
    /// </summary>
    internal static QuickTimeAtom.Error GetVideoSampleDuration(VideoMediaInformationAtom* vmia64, uint* sample_duration)
    {
        uint sampleTable;
        QuickTimeAtom.Error result;

        sampleTable = (uint)*(int*)((byte*)vmia64 + 124);
        if (sampleTable != 0)
            result = GetSampleTableSize((SampleTableAtom*)sampleTable, sample_duration);
        else
            result = QuickTimeAtom.Error.UnsupportedAtom;
        return result;
    }

    /// <summary>
    /// Returns UnsupportedAtom even when a sample table is present, and writes none of its outputs.
    /// </summary>
    internal static QuickTimeAtom.Error GetVideoFrameLocation(VideoMediaInformationAtom* vmia, ulong frame_index, ulong* chunk_file_offset, uint* chunk_size, ulong* frame_offset_in_chunk, uint* frame_size)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetVideoFrameFileOffset(VideoMediaInformationAtom* vmia, ulong frame_index, ulong* frame_file_offset, uint* frame_size)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    /// <summary>
    /// The audio chunk, channel count and sample rate queries likewise return UnsupportedAtom for
    /// video atoms, whether or not a sample table is attached.
    /// </summary>
    internal static QuickTimeAtom.Error GetVideoAudioChunkLocation(VideoMediaInformationAtom* vmia, int audio_track_index, ulong chunk_index, ulong* chunk_file_offset, uint* chunk_size)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetVideoChannelCount(VideoMediaInformationAtom* vmia, uint* num_channels)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }

    internal static QuickTimeAtom.Error GetVideoSampleRate(VideoMediaInformationAtom* vmia, uint* sample_rate)
    {
        return QuickTimeAtom.Error.UnsupportedAtom;
    }


}
