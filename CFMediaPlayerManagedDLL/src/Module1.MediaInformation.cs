/*
 * Reads a 32-bit address from inside sound, video or base media information atoms and passes it to
 * Module1 helpers as a SampleTableAtom, or passes the SampleDescriptionAtom 24 bytes into it, so
 * those helpers produce the real values; a zero address becomes an error code instead of a
 * dereference. Sound and video accessors read that address at offset 124 and base accessors at
 * offset 112, so the two families are not interchangeable. The remaining helpers work on vectors
 * held as begin, end and capacity-end words at offsets 12, 16 and 20. They derive element counts
 * from the byte distance between begin and end, and assign one vector to another by overwriting,
 * by appending into spare capacity or by reallocating. The iterator helpers pair a container word
 * with a position word, and the comparison helpers check that both iterators carry the same
 * nonzero container word before comparing positions.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualC;
using System;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;
using RalneRioQuickTime64Atom;
using std;

internal partial class Module1
{
	internal unsafe static QuickTimeAtom.Error GetVideoSampleSize(VideoMediaInformationAtom* a, uint* sample_size)
	{
		return QuickTimeAtom.Error.NotSupported;
	}

	internal unsafe static QuickTimeAtom.Error GetVideoSampleSize(VideoMediaInformationAtom* a, ushort* sample_size)
	{
		return QuickTimeAtom.Error.NotSupported;
	}

	internal unsafe static QuickTimeAtom.Error GetVideoFrameSize(VideoMediaInformationAtom* a, uint* frame_size)
	{
		return QuickTimeAtom.Error.NotSupported;
	}

	internal unsafe static QuickTimeAtom.Error GetVideoEndianness(VideoMediaInformationAtom* a, ushort* audio_endian)
	{
		return QuickTimeAtom.Error.NotSupported;
	}

	/// <summary>
	/// Reads the word at offset 124 as a sample table address; when it is nonzero,
	/// GetDescriptionColorParameters fills all three outputs from the description 24 bytes into
	/// that table and its result is returned, while a zero address yields NotSupported and leaves
	/// the outputs untouched.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetVideoColorInfo(VideoMediaInformationAtom* a, ushort* primaries, ushort* transfer_function, ushort* matrix)
	{
		int sampleTable = *(int*)((IntPtr)a + 124);
		if (sampleTable != 0)
		{
			return Module1.GetDescriptionColorParameters((SampleDescriptionAtom*)(sampleTable + 24), primaries, transfer_function, matrix);
		}
		return QuickTimeAtom.Error.NotSupported;
	}

	/// <summary>
	/// Follows the same offset-124 lookup as GetVideoColorInfo, but GetDescriptionDimensions fills
	/// width and height from the table's description.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetVideoDimensions(VideoMediaInformationAtom* a, uint* width, uint* height)
	{
		int sampleTable = *(int*)((IntPtr)a + 124);
		if (sampleTable != 0)
		{
			return Module1.GetDescriptionDimensions((SampleDescriptionAtom*)(sampleTable + 24), width, height);
		}
		return QuickTimeAtom.Error.NotSupported;
	}

	/// <summary>
	/// A zero table address counts as success here: NoError is returned and no validation runs,
	/// unlike the neighbouring accessors, which report NotSupported. With a table present,
	/// construct goes to ValidateSampleTableAtom unchanged and its result is returned; the U1
	/// marshalling passes the flag as a single byte.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetSoundMediaHandle(SoundMediaInformationAtom* a, [MarshalAs(UnmanagedType.U1)] bool construct)
	{
		int sampleTable = *(int*)((IntPtr)a + 124);
		if (sampleTable != 0)
		{
			return Module1.ValidateSampleTableAtom((SampleTableAtom*)sampleTable, construct);
		}
		return QuickTimeAtom.Error.NoError;
	}

	/// <summary>
	/// Two gates come before any copy: a nonzero table address, and the matching word at table
	/// offset 296. If either fails, NotSupported is returned and neither buffer nor actual_size is
	/// written. Only after both does ReadDescriptionBytes receive fourcc, the buffer, its size and
	/// actual_size from the description 24 bytes into the table.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error ReadSampleDescription(SoundMediaInformationAtom* a, uint fourcc, byte* buffer, ulong size, ulong* actual_size)
	{
		int sampleTable = *(int*)((IntPtr)a + 124);
		if (sampleTable == 0)
		{
			return QuickTimeAtom.Error.NotSupported;
		}
		// Handler type must be 'soun'.
		if (*(int*)((IntPtr)sampleTable + 296) != 0x736F756E)
		{
			return QuickTimeAtom.Error.NotSupported;
		}
		return Module1.ReadDescriptionBytes((SampleDescriptionAtom*)(sampleTable + 24), fourcc, buffer, size, actual_size);
	}

	internal unsafe static QuickTimeAtom.Error GetSoundChunkLocation(SoundMediaInformationAtom* a, long sample_time, ulong* chunk_file_offset, uint* chunk_size, ulong* sample_offset_in_chunk, uint* sample_size)
	{
		return QuickTimeAtom.Error.NotSupported;
	}

	internal unsafe static QuickTimeAtom.Error GetSoundSampleLocation(SoundMediaInformationAtom* a, long sample_time, ulong* sample_file_offset, uint* sample_size)
	{
		return QuickTimeAtom.Error.NotSupported;
	}

	internal unsafe static QuickTimeAtom.Error GetSoundSampleChunkLocation(SoundMediaInformationAtom* a, ulong sample_index, ulong* chunk_file_offset, uint* chunk_size, ulong* sample_offset_in_chunk, uint* sample_size)
	{
		return QuickTimeAtom.Error.NotSupported;
	}

	internal unsafe static QuickTimeAtom.Error GetSoundSampleLocationByIndex(SoundMediaInformationAtom* a, ulong sample_index, ulong* sample_file_offset, uint* sample_size)
	{
		return QuickTimeAtom.Error.NotSupported;
	}

	/// <summary>
	/// The table itself, not its description, goes to GetSyncSampleRange together with frame_index
	/// and the four outputs, and that call's error code is returned as is.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetSoundFrameChunkLocation(SoundMediaInformationAtom* a, ulong frame_index, ulong* chunk_file_offset, uint* chunk_size, ulong* frame_offset_in_chunk, uint* frame_size)
	{
		int sampleTable = *(int*)((IntPtr)a + 124);
		if (sampleTable == 0)
		{
			return QuickTimeAtom.Error.NotSupported;
		}
		return Module1.GetSyncSampleRange((SampleTableAtom*)sampleTable, frame_index, chunk_file_offset, chunk_size, frame_offset_in_chunk, frame_size);
	}

	/// <summary>
	/// Forwards frame_index and both outputs to GetSyncSample on the table found at offset 124; a
	/// zero address returns NotSupported first.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetSoundFrameLocation(SoundMediaInformationAtom* a, ulong frame_index, ulong* frame_file_offset, uint* frame_size)
	{
		int sampleTable = *(int*)((IntPtr)a + 124);
		if (sampleTable == 0)
		{
			return QuickTimeAtom.Error.NotSupported;
		}
		return Module1.GetSyncSample((SampleTableAtom*)sampleTable, frame_index, frame_file_offset, frame_size);
	}

	/// <summary>
	/// Passes audio_track_index and chunk_index through to GetSampleByIndex on the sample table,
	/// which fills the offset and size outputs.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetSoundChunkInfo(SoundMediaInformationAtom* a, int audio_track_index, ulong chunk_index, ulong* chunk_file_offset, uint* chunk_size)
	{
		int sampleTable = *(int*)((IntPtr)a + 124);
		if (sampleTable == 0)
		{
			return QuickTimeAtom.Error.NotSupported;
		}
		return Module1.GetSampleByIndex((SampleTableAtom*)sampleTable, audio_track_index, chunk_index, chunk_file_offset, chunk_size);
	}

	internal unsafe static QuickTimeAtom.Error FillSoundContents(SoundMediaInformationAtom* a, SoundContents* contents)
	{
		return QuickTimeAtom.Error.NotImplemented;
	}

	internal unsafe static QuickTimeAtom.Error FillSoundContents2(SoundMediaInformationAtom* a, SoundContents* contents)
	{
		return QuickTimeAtom.Error.NotImplemented;
	}

	internal unsafe static QuickTimeAtom.Error FillSoundDescriptionContents(SoundMediaInformationAtom* a, CompositionOffsetList* contents)
	{
		return QuickTimeAtom.Error.NotImplemented;
	}

	internal unsafe static QuickTimeAtom.Error FillSoundDescriptionContents2(SoundMediaInformationAtom* a, CompositionOffsetList* contents)
	{
		return QuickTimeAtom.Error.NotImplemented;
	}

	internal unsafe static QuickTimeAtom.Error FillSoundFrameContents(SoundMediaInformationAtom* a, ByteSpan* contents)
	{
		return QuickTimeAtom.Error.NotImplemented;
	}

	internal unsafe static QuickTimeAtom.Error FillSoundFrameContents2(SoundMediaInformationAtom* a, ByteSpan* contents)
	{
		return QuickTimeAtom.Error.NotImplemented;
	}

	internal unsafe static QuickTimeAtom.Error FillSoundTimeTableContents(SoundMediaInformationAtom* a, SpanView* contents)
	{
		return QuickTimeAtom.Error.NotImplemented;
	}

	internal unsafe static QuickTimeAtom.Error FillSoundTimeTableContents2(SoundMediaInformationAtom* a, SpanView* contents)
	{
		return QuickTimeAtom.Error.NotImplemented;
	}

	/// <summary>
	/// Looks up the table at offset 124 and lets GetDescriptionDataFormat write the format code
	/// from the description 24 bytes in.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetSoundDataFormat(SoundMediaInformationAtom* a, uint* data_format)
	{
		int sampleTable = *(int*)((IntPtr)a + 124);
		if (sampleTable != 0)
		{
			return Module1.GetDescriptionDataFormat((SampleDescriptionAtom*)(sampleTable + 24), data_format);
		}
		return QuickTimeAtom.Error.NotSupported;
	}

	internal unsafe static QuickTimeAtom.Error GetSoundSampleSizeAt(SoundMediaInformationAtom* a, uint sample_index, uint* sample_size_out)
	{
		return QuickTimeAtom.Error.NotSupported;
	}

	/// <summary>
	/// Uses the same GetSampleTableCount helper as GetBaseSampleCount; only the offset of the table
	/// address differs (124 here, 112 there).
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetSoundSampleCount(SoundMediaInformationAtom* a, uint* num_samples)
	{
		int sampleTable = *(int*)((IntPtr)a + 124);
		if (sampleTable != 0)
		{
			return Module1.GetSampleTableCount((SampleTableAtom*)sampleTable, num_samples);
		}
		return QuickTimeAtom.Error.NotSupported;
	}

	/// <summary>
	/// sample_duration is filled by GetSampleTableSize on the whole table, not by a description
	/// helper.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetSoundSampleDuration(SoundMediaInformationAtom* a, uint* sample_duration)
	{
		int sampleTable = *(int*)((IntPtr)a + 124);
		if (sampleTable != 0)
		{
			return Module1.GetSampleTableSize((SampleTableAtom*)sampleTable, sample_duration);
		}
		return QuickTimeAtom.Error.NotSupported;
	}

	/// <summary>
	/// This accessor and the five after it share one shape: the table address at offset 124, the
	/// description 24 bytes into it, a single GetDescription call, and NotSupported when the
	/// address is zero.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetSoundChannelCount(SoundMediaInformationAtom* a, uint* num_channels)
	{
		int sampleTable = *(int*)((IntPtr)a + 124);
		if (sampleTable != 0)
		{
			return Module1.GetDescriptionNumChannels((SampleDescriptionAtom*)(sampleTable + 24), num_channels);
		}
		return QuickTimeAtom.Error.NotSupported;
	}

	/// <summary>
	/// Writes sample_rate through GetDescriptionSampleRate.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetSoundSampleRate(SoundMediaInformationAtom* a, uint* sample_rate)
	{
		int sampleTable = *(int*)((IntPtr)a + 124);
		if (sampleTable != 0)
		{
			return Module1.GetDescriptionSampleRate((SampleDescriptionAtom*)(sampleTable + 24), sample_rate);
		}
		return QuickTimeAtom.Error.NotSupported;
	}

	/// <summary>
	/// Writes bytes_per_sample through GetDescriptionBytesPerSample.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetSoundBytesPerSample(SoundMediaInformationAtom* a, uint* bytes_per_sample)
	{
		int sampleTable = *(int*)((IntPtr)a + 124);
		if (sampleTable != 0)
		{
			return Module1.GetDescriptionBytesPerSample((SampleDescriptionAtom*)(sampleTable + 24), bytes_per_sample);
		}
		return QuickTimeAtom.Error.NotSupported;
	}

	/// <summary>
	/// The output here is 16 bits wide, unlike the uint outputs of the accessors around it.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetSoundBitsPerSample(SoundMediaInformationAtom* a, ushort* bits_per_sample)
	{
		int sampleTable = *(int*)((IntPtr)a + 124);
		if (sampleTable != 0)
		{
			return Module1.GetDescriptionBitsPerSample((SampleDescriptionAtom*)(sampleTable + 24), bits_per_sample);
		}
		return QuickTimeAtom.Error.NotSupported;
	}

	/// <summary>
	/// Writes frame_size through GetDescriptionFrameSize.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetSoundFrameSize(SoundMediaInformationAtom* a, uint* frame_size)
	{
		int sampleTable = *(int*)((IntPtr)a + 124);
		if (sampleTable != 0)
		{
			return Module1.GetDescriptionFrameSize((SampleDescriptionAtom*)(sampleTable + 24), frame_size);
		}
		return QuickTimeAtom.Error.NotSupported;
	}

	/// <summary>
	/// Fills audio_endian through GetDescriptionEndian when the table address is nonzero.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetSoundEndianness(SoundMediaInformationAtom* a, ushort* audio_endian)
	{
		int sampleTable = *(int*)((IntPtr)a + 124);
		if (sampleTable != 0)
		{
			return Module1.GetDescriptionEndian((SampleDescriptionAtom*)(sampleTable + 24), audio_endian);
		}
		return QuickTimeAtom.Error.NotSupported;
	}

	internal unsafe static QuickTimeAtom.Error GetSoundDimensions(SoundMediaInformationAtom* a, uint* width, uint* height)
	{
		return QuickTimeAtom.Error.NotSupported;
	}

	/// <summary>
	/// Base media atoms hold the table address at offset 112 rather than 124. The name buffer and
	/// its length go together to GetSampleDescription, which also fills the scale, frame duration
	/// and fps outputs.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetTimeCodeInfo(BaseMediaInformationAtom* a, uint* time_code_scale, uint* time_code_frame_duration, byte* time_code_fps, sbyte* name, uint name_buffer_len)
	{
		int sampleTable = *(int*)((IntPtr)a + 112);
		if (sampleTable != 0)
		{
			return Module1.GetSampleDescription((SampleTableAtom*)sampleTable, time_code_scale, time_code_frame_duration, time_code_fps, name, name_buffer_len);
		}
		return QuickTimeAtom.Error.NotSupported;
	}

	/// <summary>
	/// Takes no sample index and passes the four outputs straight to GetSampleSizes on the table.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetBaseChunkLocation(BaseMediaInformationAtom* a, ulong* chunk_file_offset, uint* chunk_size, ulong* sample_offset_in_chunk, uint* sample_size)
	{
		int sampleTable = *(int*)((IntPtr)a + 112);
		if (sampleTable != 0)
		{
			return Module1.GetSampleSizes((SampleTableAtom*)sampleTable, chunk_file_offset, chunk_size, sample_offset_in_chunk, sample_size);
		}
		return QuickTimeAtom.Error.NotSupported;
	}

	/// <summary>
	/// A missing table returns NotFound here, not NotSupported as in the other accessors, so a
	/// caller that tells the two codes apart sees a different result for the same zero address.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetBaseTimeScale(BaseMediaInformationAtom* a, uint* time_scale)
	{
		int sampleTable = *(int*)((IntPtr)a + 112);
		if (sampleTable != 0)
		{
			return Module1.GetDescriptionTimeScale((SampleDescriptionAtom*)(sampleTable + 24), time_scale);
		}
		return QuickTimeAtom.Error.NotFound;
	}

	/// <summary>
	/// Also returns NotFound on a zero address; otherwise GetDescriptionFrameDuration fills
	/// frame_duration.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetBaseFrameDuration(BaseMediaInformationAtom* a, uint* frame_duration)
	{
		int sampleTable = *(int*)((IntPtr)a + 112);
		if (sampleTable != 0)
		{
			return Module1.GetDescriptionFrameDuration((SampleDescriptionAtom*)(sampleTable + 24), frame_duration);
		}
		return QuickTimeAtom.Error.NotFound;
	}

	/// <summary>
	/// Also returns NotFound on a zero address; the fps output is a single byte.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetBaseFramesPerSecond(BaseMediaInformationAtom* a, byte* fps)
	{
		int sampleTable = *(int*)((IntPtr)a + 112);
		if (sampleTable != 0)
		{
			return Module1.GetDescriptionFramesPerSecond((SampleDescriptionAtom*)(sampleTable + 24), fps);
		}
		return QuickTimeAtom.Error.NotFound;
	}

	/// <summary>
	/// Forwards sample_index and the four chunk outputs to GetSampleChunkRange.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetBaseSampleChunkLocation(BaseMediaInformationAtom* a, ulong sample_index, ulong* chunk_file_offset, uint* chunk_size, ulong* sample_offset_in_chunk, uint* sample_size)
	{
		int sampleTable = *(int*)((IntPtr)a + 112);
		if (sampleTable != 0)
		{
			return Module1.GetSampleChunkRange((SampleTableAtom*)sampleTable, sample_index, chunk_file_offset, chunk_size, sample_offset_in_chunk, sample_size);
		}
		return QuickTimeAtom.Error.NotSupported;
	}

	/// <summary>
	/// Forwards sample_index to GetSampleChunk, which yields a direct file offset and size rather
	/// than chunk-relative values.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetBaseSampleLocation(BaseMediaInformationAtom* a, ulong sample_index, ulong* sample_file_offset, uint* sample_size)
	{
		int sampleTable = *(int*)((IntPtr)a + 112);
		if (sampleTable != 0)
		{
			return Module1.GetSampleChunk((SampleTableAtom*)sampleTable, sample_index, sample_file_offset, sample_size);
		}
		return QuickTimeAtom.Error.NotSupported;
	}

	/// <summary>
	/// Same as GetSoundSampleCount but with the table address taken from offset 112.
	/// </summary>
	internal unsafe static QuickTimeAtom.Error GetBaseSampleCount(BaseMediaInformationAtom* a, uint* num_samples)
	{
		int sampleTable = *(int*)((IntPtr)a + 112);
		if (sampleTable != 0)
		{
			return Module1.GetSampleTableCount((SampleTableAtom*)sampleTable, num_samples);
		}
		return QuickTimeAtom.Error.NotSupported;
	}

	/// <summary>
	/// Treats both sample buffers as FileBuffer and moves buffer's contents into a through
	/// MoveFileBuffer, then returns a so the call can be chained like an assignment.
	/// </summary>
	internal unsafe static QuickTimeMediaSampleBuffer* AssignSampleBuffer(QuickTimeMediaSampleBuffer* a, QuickTimeMediaSampleBuffer* buffer)
	{
		Module1.MoveFileBuffer((FileBuffer*)a, (FileBuffer*)buffer);
		return a;
	}

	/// <summary>
	/// Releases the buffer by handing it to DestroyGenericBuffer as a GenericBuffer.
	/// </summary>
	internal unsafe static void DisposeFileBuffer(FileBuffer* a)
	{
		Module1.DestroyGenericBuffer((GenericBuffer*)a);
	}

	/// <summary>
	/// Builds a two-word iterator. The container's first word goes into slot 0 and the word at
	/// container offset 24 into slot 4; the comparison helpers below check slot 0 of both iterators
	/// before comparing slot 4.
	/// </summary>
	internal unsafe static ElementVector.iterator* GetFirstIterator(ElementVector* a, ElementVector.iterator* b)
	{
		*(int*)((IntPtr)b + 4) = *(int*)((IntPtr)a + 24);
		*(int*)b = *(int*)a;
		return b;
	}

	/// <summary>
	/// Returns the word at offset 28 read as unsigned; no bounds or null check is made on a.
	/// </summary>
	internal unsafe static uint GetElementSize(ElementVector* a)
	{
		return (uint)(*(int*)((IntPtr)a + 28));
	}

	/// <summary>
	/// Same two-word construction as the ElementVector overload: slot 0 from the container's first
	/// word and slot 4 from offset 24.
	/// </summary>
	internal unsafe static FlagVector.iterator* GetFirstIterator(FlagVector* a, FlagVector.iterator* b)
	{
		*(int*)((IntPtr)b + 4) = *(int*)((IntPtr)a + 24);
		*(int*)b = *(int*)a;
		return b;
	}

	/// <summary>
	/// Empty exactly when the word at offset 28 is zero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsFlagVectorEmpty(FlagVector* a)
	{
		return *(int*)((IntPtr)a + 28) == 0;
	}

	/// <summary>
	/// Zeroes both words; a reset iterator has container word 0, which the comparison helpers treat
	/// as an invalid parameter.
	/// </summary>
	internal unsafe static FlagVector.iterator* ResetIterator(FlagVector.iterator* a)
	{
		*(int*)a = 0;
		*(int*)((IntPtr)a + 4) = 0;
		return a;
	}

	/// <summary>
	/// Precondition: a must carry a nonzero container word equal to _Right's. If that fails,
	/// _invalid_parameter_noinfo is called before the position words at offset 4 are compared.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ConstIteratorEquals(FlagVector.const_iterator* a, FlagVector.const_iterator* _Right)
	{
		if (*(int*)a == 0 || *(int*)a != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((IntPtr)a + 4) == *(int*)((IntPtr)_Right + 4);
	}

	/// <summary>
	/// The same container check as ConstIteratorEquals, with the position comparison negated.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ConstIteratorNotEquals(FlagVector.const_iterator* a, FlagVector.const_iterator* _Right)
	{
		if (*(int*)a == 0 || *(int*)a != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		return !(*(int*)((IntPtr)a + 4) == *(int*)((IntPtr)_Right + 4));
	}

	/// <summary>
	/// Copies *_Val1 into the first word and the UnparsedAtom into offset 8 through
	/// CopyUnparsedAtom; bytes 4 to 7 of the pair are not written here.
	/// </summary>
	internal unsafe static AtomPair* ConstructAtomPair(AtomPair* a, uint* _Val1, UnparsedAtom* _Val2)
	{
		*(int*)a = *(int*)_Val1;
		Module1.CopyUnparsedAtom((UnparsedAtom*)((IntPtr)a + 8), _Val2);
		return a;
	}

	/// <summary>
	/// Copies 16-byte entries from _Right into a and returns a; self-assignment does nothing. The
	/// path depends on sizes: a source no larger than the destination's live count overwrites in
	/// place; one that fits in capacity overwrites, then appends; anything larger frees the old
	/// storage and buys new space.
	/// </summary>
	internal unsafe static EditListStorage* AssignEditListVector(EditListStorage* a, EditListStorage* _Right)
	{
		if (a != _Right)
		{
			int sourceEnd = *(int*)((IntPtr)_Right + 16);
			int sourceBegin = *(int*)((IntPtr)_Right + 12);
			// Example: begin 0x2000 and end 0x2030 give 48 bytes, and 48 >> 4 gives 3 entries.
			int sourceCount = sourceEnd - sourceBegin >> 4;
			// An empty source clears the destination through TidyEditListVector rather than copying zero
			// elements, so no allocation is touched.
			if (sourceCount == 0)
			{
				Module1.TidyEditListVector(a);
			}
			else
			{
				int destBegin = *(int*)((IntPtr)a + 12);
				int destCount = *(int*)((IntPtr)a + 16) - destBegin >> 4;
				// When the source fits within the live elements, they are overwritten and end
				// becomes begin + sourceCount * 16. With 5 live entries and 3 incoming, end moves
				// to begin + 48.
				if ((uint)sourceCount <= (uint)destCount)
				{
					Module1.CopyEditListRange(sourceBegin, sourceEnd, destBegin);
					*(int*)((IntPtr)a + 16) = (*(int*)((IntPtr)_Right + 16) - *(int*)((IntPtr)_Right + 12) >> 4) * 16 + *(int*)((IntPtr)a + 12);
				}
				else
				{
					int destCapacity;
					// A zero begin means no storage is held, so capacity counts as 0 and any
					// nonempty source takes the reallocation path.
					if (destBegin == 0)
					{
						destCapacity = 0;
					}
					else
					{
						// Capacity in entries is (capacity end − begin) / 16; a capacity end of
						// begin + 128 allows 8 entries.
						destCapacity = *(int*)((IntPtr)a + 20) - destBegin >> 4;
					}
					if ((uint)sourceCount <= (uint)destCapacity)
					{
						int copyBegin = *(int*)((IntPtr)_Right + 12);
						// The first destCount source entries overwrite live elements; the rest,
						// from copyMid to the source end, go through UninitializedCopyEditListRange into the unused capacity
						// and the returned pointer becomes the new end.
						int copyMid = copyBegin + destCount * 16;
						Module1.CopyEditListRange(copyBegin, copyMid, destBegin);
						*(int*)((IntPtr)a + 16) = Module1.UninitializedCopyEditListRange(a, copyMid, *(int*)((IntPtr)_Right + 16), *(int*)((IntPtr)a + 16));
					}
					else
					{
						// Example for this path: 3 entries of capacity and 5 incoming. The old
						// block is deleted, BuyEditListVector is asked for 5, and the source is
						// then built into the new block from its begin.
						if (destBegin != 0)
						{
							delete((void*)destBegin);
						}
						uint count = (uint)(*(int*)((IntPtr)_Right + 16) - *(int*)((IntPtr)_Right + 12) >> 4);
						// The end pointer is only updated if BuyEditListVector reports that space for count
						// entries was reserved.
						if (Module1.BuyEditListVector(a, count))
						{
							*(int*)((IntPtr)a + 16) = Module1.UninitializedCopyEditListRange(a, *(int*)((IntPtr)_Right + 12), *(int*)((IntPtr)_Right + 16), *(int*)((IntPtr)a + 12));
						}
					}
				}
			}
		}
		return a;
	}

	/// <summary>
	/// Entry count from the begin and end words at offsets 12 and 16, using 16-byte entries.
	/// </summary>
	internal unsafe static uint GetEditListCount(EditListStorage* a)
	{
		return (uint)(*(int*)((IntPtr)a + 16) - *(int*)((IntPtr)a + 12) >> 4);
	}

	/// <summary>
	/// Same three-way assignment as AssignEditListVector, but with 4-byte elements, so counts use
	/// &gt;&gt; 2. For example, 2 live values, capacity 4 and 3 incoming: 2 are overwritten from
	/// copyBegin, and 1 is appended from copyBegin + 8.
	/// </summary>
	internal unsafe static PointerVector* AssignUInt32Vector(PointerVector* a, PointerVector* _Right)
	{
		if (a != _Right)
		{
			int sourceEnd = *(int*)((IntPtr)_Right + 16);
			int sourceBegin = *(int*)((IntPtr)_Right + 12);
			int sourceCount = sourceEnd - sourceBegin >> 2;
			if (sourceCount == 0)
			{
				Module1.TidyUInt32Vector(a);
			}
			else
			{
				int destBegin = *(int*)((IntPtr)a + 12);
				int destCount = *(int*)((IntPtr)a + 16) - destBegin >> 2;
				// In-place overwrite; the new end is begin + sourceCount * 4, which drops any
				// excess destination values from the counted range.
				if ((uint)sourceCount <= (uint)destCount)
				{
					Module1.CopyUInt32Range(sourceBegin, sourceEnd, destBegin);
					*(int*)((IntPtr)a + 16) = (*(int*)((IntPtr)_Right + 16) - *(int*)((IntPtr)_Right + 12) >> 2) * 4 + *(int*)((IntPtr)a + 12);
				}
				else
				{
					// Capacity is 0 when no storage exists, so the comparison below sends an empty
					// vector straight to reallocation.
					int destCapacity;
					if (destBegin == 0)
					{
						destCapacity = 0;
					}
					else
					{
						destCapacity = *(int*)((IntPtr)a + 20) - destBegin >> 2;
					}
					if ((uint)sourceCount <= (uint)destCapacity)
					{
						int copyBegin = *(int*)((IntPtr)_Right + 12);
						// Values up to the current size are overwritten and the remainder is
						// appended from copyMid through UninitializedCopyUInt32Range.
						int copyMid = copyBegin + destCount * 4;
						Module1.CopyUInt32Range(copyBegin, copyMid, destBegin);
						*(int*)((IntPtr)a + 16) = Module1.UninitializedCopyUInt32Range(a, copyMid, *(int*)((IntPtr)_Right + 16), *(int*)((IntPtr)a + 16));
					}
					else
					{
						// Storage is released before BuyUInt32Vector reserves room for the full source count.
						if (destBegin != 0)
						{
							delete((void*)destBegin);
						}
						uint count = (uint)(*(int*)((IntPtr)_Right + 16) - *(int*)((IntPtr)_Right + 12) >> 2);
						if (Module1.BuyUInt32Vector(a, count))
						{
							*(int*)((IntPtr)a + 16) = Module1.UninitializedCopyUInt32Range(a, *(int*)((IntPtr)_Right + 12), *(int*)((IntPtr)_Right + 16), *(int*)((IntPtr)a + 12));
						}
					}
				}
			}
		}
		return a;
	}

	/// <summary>
	/// Element count as (end − begin) &gt;&gt; 2, for 4-byte values.
	/// </summary>
	internal unsafe static uint GetUInt32Count(PointerVector* a)
	{
		return (uint)(*(int*)((IntPtr)a + 16) - *(int*)((IntPtr)a + 12) >> 2);
	}

	/// <summary>
	/// Bounds-checked element address: _Pos must be below the count, or _invalid_parameter_noinfo
	/// is called. With _Pos 3 the result is begin + 12, and _Pos equal to the count fails the
	/// check.
	/// </summary>
	internal unsafe static uint* GetUInt32At(PointerVector* a, uint _Pos)
	{
		if (_Pos >= (uint)(*(int*)((IntPtr)a + 16) - *(int*)((IntPtr)a + 12) >> 2))
		{
			_invalid_parameter_noinfo();
		}
		return (uint*)((int)(_Pos * 4U) + *(int*)((IntPtr)a + 12));
	}

	/// <summary>
	/// Identical check and address arithmetic to GetUInt32At.
	/// </summary>
	internal unsafe static uint* GetUInt32At2(PointerVector* a, uint _Pos)
	{
		if (_Pos >= (uint)(*(int*)((IntPtr)a + 16) - *(int*)((IntPtr)a + 12) >> 2))
		{
			_invalid_parameter_noinfo();
		}
		return (uint*)((int)(_Pos * 4U) + *(int*)((IntPtr)a + 12));
	}

	/// <summary>
	/// Entries are 48 bytes, which is not a power of two, so the count uses division rather than a
	/// shift; 144 bytes between begin and end give 3.
	/// </summary>
	internal unsafe static uint GetTrackReferenceCount(NodeStorage* a)
	{
		return (uint)((*(int*)((IntPtr)a + 16) - *(int*)((IntPtr)a + 12)) / 48);
	}

	/// <summary>
	/// Bounds-checked like GetUInt32At, but the address is begin + _Pos * 48; _Pos 2 gives begin +
	/// 96.
	/// </summary>
	internal unsafe static TrackReferenceAtom.TrackReferenceTypeAtom* GetTrackReferenceAt(NodeStorage* a, uint _Pos)
	{
		if (_Pos >= (uint)((*(int*)((IntPtr)a + 16) - *(int*)((IntPtr)a + 12)) / 48))
		{
			_invalid_parameter_noinfo();
		}
		return (TrackReferenceAtom.TrackReferenceTypeAtom*)((int)(_Pos * 48U) + *(int*)((IntPtr)a + 12));
	}

	/// <summary>
	/// Counts 4-byte slots between the words at offsets 12 and 16; each slot holds one
	/// SampleDescriptionCF pointer.
	/// </summary>
	internal unsafe static uint GetSampleDescriptionCount(PointerAllocatorAkl* a)
	{
		return (uint)(*(int*)((IntPtr)a + 16) - *(int*)((IntPtr)a + 12) >> 2);
	}

	/// <summary>
	/// Returns the address of the slot, not the pointer stored in it, so the caller dereferences
	/// once more to reach the description.
	/// </summary>
	internal unsafe static SampleDescriptionCF** GetSampleDescriptionAt(PointerAllocatorAkl* a, uint _Pos)
	{
		if (_Pos >= (uint)(*(int*)((IntPtr)a + 16) - *(int*)((IntPtr)a + 12) >> 2))
		{
			_invalid_parameter_noinfo();
		}
		return (SampleDescriptionCF**)((int)(_Pos * 4U) + *(int*)((IntPtr)a + 12));
	}

	/// <summary>
	/// Identical to GetSampleDescriptionAt.
	/// </summary>
	internal unsafe static SampleDescriptionCF** GetSampleDescriptionAt2(PointerAllocatorAkl* a, uint _Pos)
	{
		if (_Pos >= (uint)(*(int*)((IntPtr)a + 16) - *(int*)((IntPtr)a + 12) >> 2))
		{
			_invalid_parameter_noinfo();
		}
		return (SampleDescriptionCF**)((int)(_Pos * 4U) + *(int*)((IntPtr)a + 12));
	}

	/// <summary>
	/// Three-way vector assignment over 12-byte entries, using division by 12 in place of a shift.
	/// Example: 2 live entries, capacity 4 and 3 incoming. The first 2 are overwritten, then
	/// UninitializedCopyTimeToSampleRange appends the third from copyMid = copyBegin + 24, and its
	/// return value becomes the new end.
	/// </summary>
	internal unsafe static SpanView* AssignTimeToSampleVector(SpanView* a, SpanView* _Right)
	{
		if (a != _Right)
		{
			int sourceEnd = *(int*)((IntPtr)_Right + 16);
			int sourceBegin = *(int*)((IntPtr)_Right + 12);
			int sourceCount = (sourceEnd - sourceBegin) / 12;
			if (sourceCount == 0)
			{
				Module1.TidyTimeToSampleVector(a);
			}
			else
			{
				int destBegin = *(int*)((IntPtr)a + 12);
				int destCount = (*(int*)((IntPtr)a + 16) - destBegin) / 12;
				// On this path the new end is recomputed as (source bytes / 12) * 12 past begin;
				// 36 source bytes move end to begin + 36.
				if ((uint)sourceCount <= (uint)destCount)
				{
					Module1.CopyTimeToSampleRange(sourceBegin, sourceEnd, destBegin);
					*(int*)((IntPtr)a + 16) = (*(int*)((IntPtr)_Right + 16) - *(int*)((IntPtr)_Right + 12)) / 12 * 12 + *(int*)((IntPtr)a + 12);
				}
				else
				{
					int destCapacity;
					if (destBegin == 0)
					{
						destCapacity = 0;
					}
					else
					{
						destCapacity = (*(int*)((IntPtr)a + 20) - destBegin) / 12;
					}
					if ((uint)sourceCount <= (uint)destCapacity)
					{
						int copyBegin = *(int*)((IntPtr)_Right + 12);
						int copyMid = copyBegin + destCount * 12;
						Module1.CopyTimeToSampleRange(copyBegin, copyMid, destBegin);
						*(int*)((IntPtr)a + 16) = Module1.UninitializedCopyTimeToSampleRange(a, copyMid, *(int*)((IntPtr)_Right + 16), *(int*)((IntPtr)a + 16));
					}
					else
					{
						// The old block is freed before ReserveTimeToSampleEntries is asked for
						// the full source count, and end is written only when that call reports
						// success.
						if (destBegin != 0)
						{
							delete((void*)destBegin);
						}
						uint count = (uint)((*(int*)((IntPtr)_Right + 16) - *(int*)((IntPtr)_Right + 12)) / 12);
						if (Module1.ReserveTimeToSampleEntries(a, count))
						{
							*(int*)((IntPtr)a + 16) = Module1.UninitializedCopyTimeToSampleRange(a, *(int*)((IntPtr)_Right + 12), *(int*)((IntPtr)_Right + 16), *(int*)((IntPtr)a + 12));
						}
					}
				}
			}
		}
		return a;
	}

	/// <summary>
	/// The iterator's container word is cleared first. Begin must not exceed end when compared as
	/// unsigned, or _invalid_parameter_noinfo is called. Only then are the container word (from a's
	/// first word) and the position (begin) stored.
	/// </summary>
	internal unsafe static TimeToSampleIterator* CreateTimeToSampleIterator(SpanView* a, TimeToSampleIterator* b)
	{
		int first = *(int*)((IntPtr)a + 12);
		*(int*)b = 0;
		if ((uint)first > (uint)(*(int*)((IntPtr)a + 16)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)b = *(int*)a;
		*(int*)((IntPtr)b + 4) = first;
		return b;
	}

	/// <summary>
	/// Entry count as (end − begin) / 12, for 12-byte time-to-sample entries.
	/// </summary>
	internal unsafe static uint GetTimeToSampleCount(SpanView* a)
	{
		return (uint)((*(int*)((IntPtr)a + 16) - *(int*)((IntPtr)a + 12)) / 12);
	}

	/// <summary>
	/// Same two-word iterator construction as the ElementVector and FlagVector overloads.
	/// </summary>
	internal unsafe static EntryListBase.iterator* GetFirstIterator(EntryListBase* a, EntryListBase.iterator* b)
	{
		*(int*)((IntPtr)b + 4) = *(int*)((IntPtr)a + 24);
		*(int*)b = *(int*)a;
		return b;
	}

	/// <summary>
	/// Returns the word at offset 28 as unsigned.
	/// </summary>
	internal unsafe static uint GetSampleVectorSize(EntryListBase* a)
	{
		return (uint)(*(int*)((IntPtr)a + 28));
	}

	/// <summary>
	/// Requires matching nonzero container words, then reports whether the position words differ.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ConstIteratorNotEquals2(EntryListBase.const_iterator* a, EntryListBase.const_iterator* _Right)
	{
		if (*(int*)a == 0 || *(int*)a != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		return !(*(int*)((IntPtr)a + 4) == *(int*)((IntPtr)_Right + 4));
	}

	/// <summary>
	/// Same container check and negated position comparison, applied to ElementVector const
	/// iterators.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ConstIteratorNotEquals3(ElementVector.const_iterator* a, ElementVector.const_iterator* _Right)
	{
		if (*(int*)a == 0 || *(int*)a != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		return !(*(int*)((IntPtr)a + 4) == *(int*)((IntPtr)_Right + 4));
	}
}
