/*
 * Storage, iterator and node helpers for containers laid out as native memory with 32-bit words,
 * holding RalneRioQuickTime64Atom table entries, 64-bit values, bytes, data references and track
 * atoms. Each vector-like block keeps an allocator slot at +8, a first pointer at +12, a last
 * pointer at +16 and an end-of-storage pointer at +20. A Reserve routine sets these pointers and
 * the matching Free routine deletes the buffer and zeroes them again. Word 0 of a container points
 * to a 4-byte block made by an Allocate*Aux routine, and every iterator copies that word so that
 * its container can be checked. Iterator constructors and comparisons call
 * _invalid_parameter_noinfo on a null container, a pointer out of range or a mismatch between
 * containers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Zeroes first, last and end before any check, so a zero request or a length error leaves an
	/// empty vector. Zero capacity returns false with nothing allocated. Otherwise first and last
	/// both point at the new buffer, since nothing is in use yet, and end is buffer + capacity*12;
	/// for example, 4 entries at 0x1000 give an end of 0x1030.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveTimeToSampleEntries(std.SpanView* self, uint _Capacity)
	{
		*(int*)((nint)((void*)self) + 12) = 0;
		*(int*)((nint)((void*)self) + 16) = 0;
		*(int*)((nint)((void*)self) + 20) = 0;
		if (_Capacity == 0U)
		{
			return false;
		}
		// 357913941 is the largest count whose 12-byte total fits in 32 bits: 357913941*12 =
		// 4294967292, and one more entry would wrap the end-pointer sum.
		if (357913941U < _Capacity)
		{
			Module1.ThrowTimeToSampleLengthError();
		}
		// The allocator is passed as the address of the slot at +8 inside the same block.
		RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry* buffer = Module1.AllocateTimeToSampleEntries((std.NativeSlotE*)((nint)((void*)self) + 8), _Capacity);
		*(int*)((nint)((void*)self) + 12) = (int)buffer;
		*(int*)((nint)((void*)self) + 16) = (int)buffer;
		*(int*)((nint)((void*)self) + 20) = (int)(_Capacity * 12U + (uint)buffer);
		return true;
	}

	/// <summary>
	/// The body is empty, so destroying entries does no per-element work and only
	/// FreeTimeToSampleBuffer returns memory.
	/// </summary>
	internal unsafe static void DestroyTimeToSampleRange(std.SpanView* self, RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry* _First, RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry* _Last)
	{
	}

	/// <summary>
	/// Deletes the buffer only when first is nonzero, and then zeroes all three pointers, so
	/// calling it on an unreserved or already-freed vector deletes nothing.
	/// </summary>
	internal unsafe static void FreeTimeToSampleBuffer(std.SpanView* self)
	{
		uint first = (uint)(*(int*)((nint)((void*)self) + 12));
		if (first != 0U)
		{
			Module1.delete((void*)first);
		}
		*(int*)((nint)((void*)self) + 12) = 0;
		*(int*)((nint)((void*)self) + 16) = 0;
		*(int*)((nint)((void*)self) + 20) = 0;
	}

	/// <summary>
	/// Allocates a 4-byte block, writes self's address into it, and then stores the block's address
	/// in self's first word, so each points at the other. If AllocateMemory returns null, self's
	/// first word becomes null instead. FreeTimeToSampleAux releases the block.
	/// </summary>
	internal unsafe static std.TimeToSampleAllocatorRef* AllocateTimeToSampleAux(std.TimeToSampleAllocatorRef* self, std.NativeSlotE* _Al)
	{
		void* memory = Module1.AllocateMemory(4U);
		void* placement = memory;
		bool constructed = false;
		std._Aux_cont* container;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)self;
				container = (std._Aux_cont*)memory;
				constructed = true;
			}
			else
			{
				container = null;
				constructed = true;
			}
		}
		finally
		{
			// constructed is set on both branches, so the block is deleted here only if the try
			// body exits by an exception before either assignment.
			if (!constructed)
			{
				Module1.delete((void*)placement, memory);
			}
		}
		*(int*)((void*)self) = (int)container;
		return self;
	}

	/// <summary>
	/// Deletes the block whose address is in self's first word, pairing with the aux allocation;
	/// the word itself keeps its old value.
	/// </summary>
	internal unsafe static void FreeTimeToSampleAux(std.NodeCell* self)
	{
		Module1.delete((void*)(*(int*)self));
	}

	/// <summary>
	/// Identity accessor: returns the allocator slot it was given.
	/// </summary>
	internal unsafe static std.NativeSlotE* ReturnSelfAllocator(std.NativeSlotE* self)
	{
		return self;
	}

	/// <summary>
	/// Reads nothing from other and returns self, so assigning one such allocator slot to another
	/// changes no memory.
	/// </summary>
	[SpecialName]
	internal unsafe static std.NativeSlotE* ReturnSelfAllocator(std.NativeSlotE* self, std.NativeSlotE* other)
	{
		return self;
	}

	/// <summary>
	/// count is ignored: the whole block at _Ptr goes back in one delete, matching a buffer made by
	/// a single allocation.
	/// </summary>
	internal unsafe static void DeallocateTimeToSampleEntries(std.NativeSlotE* self, RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry* _Ptr, uint count)
	{
		Module1.delete((void*)_Ptr);
	}

	/// <summary>
	/// An iterator is two words: word 0 is the owner word copied from the vector, and word 4 is the
	/// element pointer.
	/// </summary>
	internal unsafe static std.TimeToSampleIterator* CreateTimeToSampleIterator(std.TimeToSampleIterator* self, RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry* _Ptr, std._Container_base_aux* _Pvector)
	{
		*(int*)((void*)self) = 0;
		// The pointer must lie in the inclusive range first..last, so last itself is accepted and
		// can serve as an end position. A null vector is also rejected, and the compares treat
		// addresses as unsigned 32-bit values.
		if (_Pvector == null || (uint)(*(int*)((nint)((void*)_Pvector) + 12)) > (uint)_Ptr || (uint)_Ptr > (uint)(*(int*)((nint)((void*)_Pvector) + 16)))
		{
			Module1._invalid_parameter_noinfo();
		}
		*(int*)((void*)self) = *(int*)_Pvector;
		*(int*)((nint)((void*)self) + 4) = (int)_Ptr;
		return self;
	}

	/// <summary>
	/// Returns the address of the byte at +17 of a tree node; EraseMapSubtree stops at any node
	/// whose byte there is nonzero.
	/// </summary>
	internal unsafe static sbyte* GetNodeIsNilFlag(std.ListNode._Node* _Pnode)
	{
		return (sbyte*)((void*)_Pnode) + 17;
	}

	/// <summary>
	/// Returns the address of the 32-bit word at +12 of the node.
	/// </summary>
	internal unsafe static uint* GetNodeSizePtr(std.ListNode._Node* _Pnode)
	{
		return (uint*)((nint)((void*)_Pnode) + 12);
	}

	/// <summary>
	/// Views the node's first word as a link; EraseMapSubtree follows this link in its loop rather
	/// than by recursion.
	/// </summary>
	internal unsafe static std.ListNode._Node** GetNodeAsLink(std.ListNode._Node* _Pnode)
	{
		return (std.ListNode._Node**)((void*)_Pnode);
	}

	/// <summary>
	/// Returns the address of the link at +8, the link that EraseMapSubtree recurses into.
	/// </summary>
	internal unsafe static std.ListNode._Node** GetNodeRightLink(std.ListNode._Node* _Pnode)
	{
		return (std.ListNode._Node**)((nint)((void*)_Pnode) + 8);
	}

	/// <summary>
	/// MapLowerBound runs before self is checked for null, so a null self reaches MapLowerBound
	/// first. The resulting iterator holds the found node at +4 and, once self passes the check,
	/// self's first word at 0.
	/// </summary>
	internal unsafe static std.EntryListBase.iterator* CreateMapIteratorAt(std.EntryListBase* self, std.EntryListBase.iterator* result, uint* _Keyval)
	{
		std.ListNode._Node* pNode = Module1.MapLowerBound(self, _Keyval);
		*(int*)((void*)result) = 0;
		*(int*)((nint)((void*)result) + 4) = (int)pNode;
		if (self == null)
		{
			Module1._invalid_parameter_noinfo();
		}
		*(int*)((void*)result) = *(int*)self;
		return result;
	}

	/// <summary>
	/// Frees every node reached from _Rootnode, stopping wherever the flag byte at +17 is nonzero;
	/// if _Rootnode itself is flagged, nothing is freed. For each node it recurses into the +8
	/// subtree and then moves along the +0 link in the loop, so recursion depth grows only with +8
	/// descents.
	/// </summary>
	internal unsafe static void EraseMapSubtree(std.EntryListBase* self, std.ListNode._Node* _Rootnode)
	{
		std.ListNode._Node* node = _Rootnode;
		if (*(sbyte*)((nint)((void*)_Rootnode) + 17) == 0)
		{
			do
			{
				Module1.EraseMapSubtree(self, (std.ListNode._Node*)(*(int*)((nint)((void*)node) + 8)));
				// The +0 link is read before the node is deleted on the next line; reading it
				// afterwards would touch freed memory.
				node = (std.ListNode._Node*)(*(int*)node);
				Module1.delete((void*)_Rootnode);
				_Rootnode = node;
			}
			while (*(sbyte*)((nint)((void*)node) + 17) == 0);
		}
	}

	/// <summary>
	/// The head node's address is the word at +24 of the list; it is returned viewed as a pointer
	/// to the head's offset-0 link.
	/// </summary>
	internal unsafe static std.ListNode._Node** GetMapHeadPtr(std.EntryListBase* self)
	{
		return (std.ListNode._Node**)(*(int*)((nint)self + 24));
	}

	/// <summary>
	/// Returns the address of the head node's link at +8.
	/// </summary>
	internal unsafe static std.ListNode._Node** GetMapHeadRightPtr(std.EntryListBase* self)
	{
		return (std.ListNode._Node**)(*(int*)((nint)self + 24) + 8);
	}

	/// <summary>
	/// Returns the address of the head node's link at +4.
	/// </summary>
	internal unsafe static std.ListNode._Node** GetMapHeadLeftPtr(std.EntryListBase* self)
	{
		return (std.ListNode._Node**)(*(int*)((nint)self + 24) + 4);
	}

	/// <summary>
	/// Returns its argument unchanged.
	/// </summary>
	internal unsafe static uint* AsIs(uint* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Unlike CreateTimeToSampleIterator, this does no range check on _Pnode; only a null list is
	/// rejected before its first word is copied in.
	/// </summary>
	internal unsafe static std.EntryListBase.iterator* CreateMapIterator(std.EntryListBase.iterator* self, std.ListNode._Node* _Pnode, std.EntryListBase* _Plist)
	{
		*(int*)((void*)self) = 0;
		*(int*)((nint)((void*)self) + 4) = (int)_Pnode;
		if (_Plist == null)
		{
			Module1._invalid_parameter_noinfo();
		}
		*(int*)((void*)self) = *(int*)_Plist;
		return self;
	}

	/// <summary>
	/// Stepping is left to StepMapIteratorForward through a const_iterator view of the same memory;
	/// the same iterator is returned, as a pre-increment would.
	/// </summary>
	internal unsafe static std.EntryListBase.iterator* IncrementMapIterator(std.EntryListBase.iterator* self)
	{
		Module1.StepMapIteratorForward((std.EntryListBase.const_iterator*)self);
		return self;
	}

	/// <summary>
	/// Steps back through StepMapIteratorBack and returns the same iterator.
	/// </summary>
	internal unsafe static std.EntryListBase.iterator* DecrementMapIterator(std.EntryListBase.iterator* self)
	{
		Module1.StepMapIteratorBack((std.EntryListBase.const_iterator*)self);
		return self;
	}

	/// <summary>
	/// Both iterators must carry the same nonzero owner word, or _invalid_parameter_noinfo is
	/// called. Only then are the node pointers at +4 compared. For example, owners 0x2000 and
	/// 0x2000 with nodes 0x3000 and 0x3000 give true, while owners 0x2000 and 0x2400 fail the
	/// check.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool MapIteratorEquals(std.EntryListBase.const_iterator* self, std.EntryListBase.const_iterator* _Right)
	{
		uint container = (uint)(*(int*)((void*)self));
		int hasContainer;
		if (container == 0U)
		{
			hasContainer = 0;
		}
		else
		{
			hasContainer = 1;
		}
		if (hasContainer == 0 || (int)container != *(int*)((void*)_Right))
		{
			Module1._invalid_parameter_noinfo();
		}
		return *(int*)((nint)((void*)self) + 4) == *(int*)((nint)((void*)_Right) + 4);
	}

	/// <summary>
	/// Returns the node pointer held at +4 of the iterator.
	/// </summary>
	internal unsafe static std.ListNode._Node* GetMapIteratorNode(std.EntryListBase.const_iterator* self)
	{
		return (std.ListNode._Node*)(*(int*)((nint)((void*)self) + 4));
	}

	/// <summary>
	/// Same layout as the map iterator; _Pnode is stored unchecked, and only a null container is
	/// rejected.
	/// </summary>
	internal unsafe static std.ElementVector.iterator* CreateSetIterator(std.ElementVector.iterator* self, std.SetNode._Node* _Pnode, std.ElementVector* _Plist)
	{
		*(int*)((void*)self) = 0;
		*(int*)((nint)((void*)self) + 4) = (int)_Pnode;
		if (_Plist == null)
		{
			Module1._invalid_parameter_noinfo();
		}
		*(int*)((void*)self) = *(int*)_Plist;
		return self;
	}

	/// <summary>
	/// Delegates to StepSetIteratorForward and returns the same iterator.
	/// </summary>
	internal unsafe static std.ElementVector.iterator* IncrementSetIterator(std.ElementVector.iterator* self)
	{
		Module1.StepSetIteratorForward((std.ElementVector.const_iterator*)self);
		return self;
	}

	/// <summary>
	/// Delegates to StepSetIteratorBack and returns the same iterator.
	/// </summary>
	internal unsafe static std.ElementVector.iterator* DecrementSetIterator(std.ElementVector.iterator* self)
	{
		Module1.StepSetIteratorBack((std.ElementVector.const_iterator*)self);
		return self;
	}

	/// <summary>
	/// Same owner check as MapIteratorEquals: a zero or different owner word calls
	/// _invalid_parameter_noinfo before the node pointers at +4 are compared.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SetIteratorEquals(std.ElementVector.const_iterator* self, std.ElementVector.const_iterator* _Right)
	{
		uint container = (uint)(*(int*)((void*)self));
		int hasContainer;
		if (container == 0U)
		{
			hasContainer = 0;
		}
		else
		{
			hasContainer = 1;
		}
		if (hasContainer == 0 || (int)container != *(int*)((void*)_Right))
		{
			Module1._invalid_parameter_noinfo();
		}
		return *(int*)((nint)((void*)self) + 4) == *(int*)((nint)((void*)_Right) + 4);
	}

	/// <summary>
	/// Returns the node pointer held at +4.
	/// </summary>
	internal unsafe static std.SetNode._Node* GetSetIteratorNode(std.ElementVector.const_iterator* self)
	{
		return (std.SetNode._Node*)(*(int*)((nint)((void*)self) + 4));
	}

	/// <summary>
	/// Measures from first (+12) to the end-of-storage word at +20 that ReserveSampleToChunkEntries
	/// sets, shifting right by 4 for 16-byte entries; for example, 0x1000 to 0x1080 gives 128
	/// &gt;&gt; 4 = 8. A zero first returns 0 without reading +20.
	/// </summary>
	internal unsafe static uint GetSampleToChunkCount(std.SampleChunkSpan* self)
	{
		uint first = (uint)(*(int*)((nint)((void*)self) + 12));
		uint result;
		if (first == 0U)
		{
			result = 0U;
		}
		else
		{
			result = (uint)(*(int*)((nint)((void*)self) + 20) - (int)first >> 4);
		}
		return result;
	}

	/// <summary>
	/// Follows the same steps as ReserveTimeToSampleEntries, but with 16-byte entries, so end is
	/// buffer + capacity*16.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveSampleToChunkEntries(std.SampleChunkSpan* self, uint _Capacity)
	{
		*(int*)((nint)((void*)self) + 12) = 0;
		*(int*)((nint)((void*)self) + 16) = 0;
		*(int*)((nint)((void*)self) + 20) = 0;
		if (_Capacity == 0U)
		{
			return false;
		}
		// 268435455*16 = 4294967280, the largest 16-byte total within 32 bits.
		if (268435455U < _Capacity)
		{
			Module1.ThrowSampleToChunkLengthError();
		}
		RalneRioQuickTime64Atom.SampleToChunkAtom.SampleToChunkTableEntry* buffer = Module1.AllocateSampleToChunkEntries((std.NativeSlotF*)((nint)((void*)self) + 8), _Capacity);
		*(int*)((nint)((void*)self) + 12) = (int)buffer;
		*(int*)((nint)((void*)self) + 16) = (int)buffer;
		*(int*)((nint)((void*)self) + 20) = (int)(_Capacity * 16U + (uint)buffer);
		return true;
	}

	/// <summary>
	/// The body is empty; these entries need no per-element teardown here.
	/// </summary>
	internal unsafe static void DestroySampleToChunkRange(std.SampleChunkSpan* self, RalneRioQuickTime64Atom.SampleToChunkAtom.SampleToChunkTableEntry* _First, RalneRioQuickTime64Atom.SampleToChunkAtom.SampleToChunkTableEntry* _Last)
	{
	}

	/// <summary>
	/// Deletes a nonzero buffer and zeroes first, last and end, so a repeated call deletes nothing.
	/// </summary>
	internal unsafe static void FreeSampleToChunkBuffer(std.SampleChunkSpan* self)
	{
		uint first = (uint)(*(int*)((nint)((void*)self) + 12));
		if (first != 0U)
		{
			Module1.delete((void*)first);
		}
		*(int*)((nint)((void*)self) + 12) = 0;
		*(int*)((nint)((void*)self) + 16) = 0;
		*(int*)((nint)((void*)self) + 20) = 0;
	}

	/// <summary>
	/// Creates the 4-byte back-pointing block and stores it in self's first word, or stores null if
	/// allocation fails; FreeSampleToChunkAux deletes it.
	/// </summary>
	internal unsafe static std.SampleToChunkAllocatorRef* AllocateSampleToChunkAux(std.SampleToChunkAllocatorRef* self, std.NativeSlotF* _Al)
	{
		void* memory = Module1.AllocateMemory(4U);
		void* placement = memory;
		bool constructed = false;
		std._Aux_cont* container;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)self;
				container = (std._Aux_cont*)memory;
				constructed = true;
			}
			else
			{
				container = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				Module1.delete((void*)placement, memory);
			}
		}
		*(int*)((void*)self) = (int)container;
		return self;
	}

	/// <summary>
	/// Deletes the block addressed by self's first word.
	/// </summary>
	internal unsafe static void FreeSampleToChunkAux(std.OffsetCell* self)
	{
		Module1.delete((void*)(*(int*)self));
	}

	/// <summary>
	/// Returns the allocator slot unchanged.
	/// </summary>
	internal unsafe static std.NativeSlotF* ReturnSelfSampleToChunkAllocator(std.NativeSlotF* self)
	{
		return self;
	}

	/// <summary>
	/// Takes nothing from other and returns self.
	/// </summary>
	[SpecialName]
	internal unsafe static std.NativeSlotF* ReturnSelfSampleToChunkAllocator(std.NativeSlotF* self, std.NativeSlotF* other)
	{
		return self;
	}

	/// <summary>
	/// Ignores count and deletes the whole buffer at once.
	/// </summary>
	internal unsafe static void DeallocateSampleToChunkEntries(std.NativeSlotF* self, RalneRioQuickTime64Atom.SampleToChunkAtom.SampleToChunkTableEntry* _Ptr, uint count)
	{
		Module1.delete((void*)_Ptr);
	}

	/// <summary>
	/// Divides the bytes from first to the word at +20 by 8 using a right shift; for example, 64
	/// bytes gives 8 values. A zero first yields 0.
	/// </summary>
	internal unsafe static uint GetUInt64Count(std.UInt64Storage* self)
	{
		uint first = (uint)(*(int*)((nint)((void*)self) + 12));
		uint result;
		if (first == 0U)
		{
			result = 0U;
		}
		else
		{
			result = (uint)(*(int*)((nint)((void*)self) + 20) - (int)first >> 3);
		}
		return result;
	}

	/// <summary>
	/// Builds the iterator at the last pointer (+16), which a fresh ReserveUInt64Entries makes
	/// equal to first. It first checks that first is not past that position.
	/// </summary>
	internal unsafe static std.UInt64Iterator* BeginUInt64(std.UInt64Storage* self, std.UInt64Iterator* result)
	{
		ulong* position = (ulong*)(*(int*)((nint)((void*)self) + 16));
		*(int*)((void*)result) = 0;
		if ((uint)(*(int*)((nint)((void*)self) + 12)) > (uint)position)
		{
			Module1._invalid_parameter_noinfo();
		}
		*(int*)((void*)result) = *(int*)self;
		*(int*)((nint)((void*)result) + 4) = (int)position;
		return result;
	}

	/// <summary>
	/// Uses 8-byte entries; for example, capacity 3 at 0x2000 gives end 0x2018.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveUInt64Entries(std.UInt64Storage* self, uint _Capacity)
	{
		*(int*)((nint)((void*)self) + 12) = 0;
		*(int*)((nint)((void*)self) + 16) = 0;
		*(int*)((nint)((void*)self) + 20) = 0;
		if (_Capacity == 0U)
		{
			return false;
		}
		// 536870911*8 = 4294967288, the largest 8-byte total that fits in 32 bits.
		if (536870911U < _Capacity)
		{
			Module1.ThrowUInt64LengthError();
		}
		ulong* buffer = Module1.AllocateUInt64Entries((std.NativeSlotG*)((nint)((void*)self) + 8), _Capacity);
		*(int*)((nint)((void*)self) + 12) = (int)buffer;
		*(int*)((nint)((void*)self) + 16) = (int)buffer;
		*(int*)((nint)((void*)self) + 20) = (int)(_Capacity * 8U + (uint)buffer);
		return true;
	}

	/// <summary>
	/// The body is empty; releasing memory is left to FreeUInt64Buffer.
	/// </summary>
	internal unsafe static void DestroyUInt64Range(std.UInt64Storage* self, ulong* _First, ulong* _Last)
	{
	}

	/// <summary>
	/// Deletes a nonzero buffer, then zeroes the three pointers.
	/// </summary>
	internal unsafe static void FreeUInt64Buffer(std.UInt64Storage* self)
	{
		uint first = (uint)(*(int*)((nint)((void*)self) + 12));
		if (first != 0U)
		{
			Module1.delete((void*)first);
		}
		*(int*)((nint)((void*)self) + 12) = 0;
		*(int*)((nint)((void*)self) + 16) = 0;
		*(int*)((nint)((void*)self) + 20) = 0;
	}

	/// <summary>
	/// Creates the back-pointing aux block, or records null when allocation fails.
	/// </summary>
	internal unsafe static std.UInt64AllocatorRef* AllocateUInt64Aux(std.UInt64AllocatorRef* self, std.NativeSlotG* _Al)
	{
		void* memory = Module1.AllocateMemory(4U);
		void* placement = memory;
		bool constructed = false;
		std._Aux_cont* container;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)self;
				container = (std._Aux_cont*)memory;
				constructed = true;
			}
			else
			{
				container = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				Module1.delete((void*)placement, memory);
			}
		}
		*(int*)((void*)self) = (int)container;
		return self;
	}

	/// <summary>
	/// Deletes the block held in self's first word.
	/// </summary>
	internal unsafe static void FreeUInt64Aux(std.TableCell* self)
	{
		Module1.delete((void*)(*(int*)self));
	}

	/// <summary>
	/// Divides by 12 with signed int division rather than a shift, since 12 is not a power of two;
	/// for example, 36 bytes from first to +20 gives 3. A zero first yields 0.
	/// </summary>
	internal unsafe static uint GetCompositionOffsetsCount(std.CompositionOffsetList* self)
	{
		uint first = (uint)(*(int*)((nint)((void*)self) + 12));
		uint result;
		if (first == 0U)
		{
			result = 0U;
		}
		else
		{
			result = (uint)((*(int*)((nint)((void*)self) + 20) - (int)first) / 12);
		}
		return result;
	}

	/// <summary>
	/// Uses 12-byte entries: end = buffer + capacity*12.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveCompositionOffsetsEntries(std.CompositionOffsetList* self, uint _Capacity)
	{
		*(int*)((nint)((void*)self) + 12) = 0;
		*(int*)((nint)((void*)self) + 16) = 0;
		*(int*)((nint)((void*)self) + 20) = 0;
		if (_Capacity == 0U)
		{
			return false;
		}
		// Uses the same 32-bit bound as the other 12-byte table: 357913941*12 = 4294967292.
		if (357913941U < _Capacity)
		{
			Module1.ThrowCompositionOffsetsLengthError();
		}
		RalneRioQuickTime64Atom.CompositionOffsetsAtom.CompositionOffsetsTableEntry* buffer = Module1.AllocateCompositionOffsetsEntries((std.NativeSlotH*)((nint)((void*)self) + 8), _Capacity);
		*(int*)((nint)((void*)self) + 12) = (int)buffer;
		*(int*)((nint)((void*)self) + 16) = (int)buffer;
		*(int*)((nint)((void*)self) + 20) = (int)(_Capacity * 12U + (uint)buffer);
		return true;
	}

	/// <summary>
	/// The body is empty; no entry teardown happens.
	/// </summary>
	internal unsafe static void DestroyCompositionOffsetsRange(std.CompositionOffsetList* self, RalneRioQuickTime64Atom.CompositionOffsetsAtom.CompositionOffsetsTableEntry* _First, RalneRioQuickTime64Atom.CompositionOffsetsAtom.CompositionOffsetsTableEntry* _Last)
	{
	}

	/// <summary>
	/// Deletes a nonzero buffer and zeroes first, last and end.
	/// </summary>
	internal unsafe static void FreeCompositionOffsetsBuffer(std.CompositionOffsetList* self)
	{
		uint first = (uint)(*(int*)((nint)((void*)self) + 12));
		if (first != 0U)
		{
			Module1.delete((void*)first);
		}
		*(int*)((nint)((void*)self) + 12) = 0;
		*(int*)((nint)((void*)self) + 16) = 0;
		*(int*)((nint)((void*)self) + 20) = 0;
	}

	/// <summary>
	/// Creates the aux block pointing back at self and stores it in self's first word.
	/// </summary>
	internal unsafe static std.CompositionOffsetsAllocatorRef* AllocateCompositionOffsetsAux(std.CompositionOffsetsAllocatorRef* self, std.NativeSlotH* _Al)
	{
		void* memory = Module1.AllocateMemory(4U);
		void* placement = memory;
		bool constructed = false;
		std._Aux_cont* container;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)self;
				container = (std._Aux_cont*)memory;
				constructed = true;
			}
			else
			{
				container = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				Module1.delete((void*)placement, memory);
			}
		}
		*(int*)((void*)self) = (int)container;
		return self;
	}

	/// <summary>
	/// Releases the aux block addressed by self's first word.
	/// </summary>
	internal unsafe static void FreeCompositionOffsetsAux(std.CompositionOffsetsAuxHolder* self)
	{
		Module1.delete((void*)(*(int*)self));
	}

	/// <summary>
	/// Returns the allocator slot unchanged.
	/// </summary>
	internal unsafe static std.NativeSlotH* ReturnSelfCompositionOffsetsAllocator(std.NativeSlotH* self)
	{
		return self;
	}

	/// <summary>
	/// Copies nothing from other and returns self.
	/// </summary>
	[SpecialName]
	internal unsafe static std.NativeSlotH* ReturnSelfCompositionOffsetsAllocator(std.NativeSlotH* self, std.NativeSlotH* other)
	{
		return self;
	}

	/// <summary>
	/// count is unused; the buffer is deleted as a single block.
	/// </summary>
	internal unsafe static void DeallocateCompositionOffsetsEntries(std.NativeSlotH* self, RalneRioQuickTime64Atom.CompositionOffsetsAtom.CompositionOffsetsTableEntry* _Ptr, uint count)
	{
		Module1.delete((void*)_Ptr);
	}

	/// <summary>
	/// Elements are single bytes, so the distance from first to +20 is the count with no division;
	/// for example, 0x4000 to 0x4010 gives 16.
	/// </summary>
	internal unsafe static uint GetByteCount(std.ByteSpan* self)
	{
		uint first = (uint)(*(int*)((nint)((void*)self) + 12));
		uint result;
		if (first == 0U)
		{
			result = 0U;
		}
		else
		{
			result = (uint)(*(int*)((nint)((void*)self) + 20) - (int)first);
		}
		return result;
	}

	/// <summary>
	/// With one byte per element, end is simply buffer + capacity.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveByteEntries(std.ByteSpan* self, uint _Capacity)
	{
		*(int*)((nint)((void*)self) + 12) = 0;
		*(int*)((nint)((void*)self) + 16) = 0;
		*(int*)((nint)((void*)self) + 20) = 0;
		if (_Capacity == 0U)
		{
			return false;
		}
		if (uint.MaxValue < _Capacity)
		{
			Module1.ThrowByteLengthError();
		}
		byte* buffer = Module1.AllocateByteEntries((std.NativeSlotI*)((nint)((void*)self) + 8), _Capacity);
		*(int*)((nint)((void*)self) + 12) = (int)buffer;
		*(int*)((nint)((void*)self) + 16) = (int)buffer;
		*(int*)((nint)((void*)self) + 20) = (int)((uint)buffer + _Capacity);
		return true;
	}

	/// <summary>
	/// The body is empty; bytes need no destruction.
	/// </summary>
	internal unsafe static void DestroyByteRange(std.ByteSpan* self, byte* _First, byte* _Last)
	{
	}

	/// <summary>
	/// Deletes a nonzero buffer, then zeroes all three pointers.
	/// </summary>
	internal unsafe static void FreeByteBuffer(std.ByteSpan* self)
	{
		uint first = (uint)(*(int*)((nint)((void*)self) + 12));
		if (first != 0U)
		{
			Module1.delete((void*)first);
		}
		*(int*)((nint)((void*)self) + 12) = 0;
		*(int*)((nint)((void*)self) + 16) = 0;
		*(int*)((nint)((void*)self) + 20) = 0;
	}

	/// <summary>
	/// Creates the aux block, or stores null in self's first word when allocation fails.
	/// </summary>
	internal unsafe static std.ByteAllocatorRef* AllocateByteAux(std.ByteAllocatorRef* self, std.NativeSlotI* _Al)
	{
		void* memory = Module1.AllocateMemory(4U);
		void* placement = memory;
		bool constructed = false;
		std._Aux_cont* container;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)self;
				container = (std._Aux_cont*)memory;
				constructed = true;
			}
			else
			{
				container = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				Module1.delete((void*)placement, memory);
			}
		}
		*(int*)((void*)self) = (int)container;
		return self;
	}

	/// <summary>
	/// Deletes the block held in self's first word.
	/// </summary>
	internal unsafe static void FreeByteAux(std.ByteAuxHolder* self)
	{
		Module1.delete((void*)(*(int*)self));
	}

	/// <summary>
	/// Returns the allocator slot unchanged.
	/// </summary>
	internal unsafe static std.NativeSlotI* ReturnSelfByteAllocator(std.NativeSlotI* self)
	{
		return self;
	}

	/// <summary>
	/// Returns self without reading other.
	/// </summary>
	[SpecialName]
	internal unsafe static std.NativeSlotI* ReturnSelfByteAllocator(std.NativeSlotI* self, std.NativeSlotI* other)
	{
		return self;
	}

	/// <summary>
	/// Ignores count and deletes the buffer at _Ptr.
	/// </summary>
	internal unsafe static void DeallocateByteEntries(std.NativeSlotI* self, byte* _Ptr, uint count)
	{
		Module1.delete((void*)_Ptr);
	}

	/// <summary>
	/// Shifts the byte distance from first to +20 right by 3 for 8-byte entries, so this counts
	/// reserved slots rather than the in-use range that GetSampleAccessSize measures.
	/// </summary>
	internal unsafe static uint GetSampleAccessCount(std.ReferenceSpan* self)
	{
		uint first = (uint)(*(int*)((nint)((void*)self) + 12));
		uint result;
		if (first == 0U)
		{
			result = 0U;
		}
		else
		{
			result = (uint)(*(int*)((nint)((void*)self) + 20) - (int)first >> 3);
		}
		return result;
	}

	/// <summary>
	/// Starts at first (+12) and checks that it does not lie past last (+16) before copying the
	/// owner word.
	/// </summary>
	internal unsafe static std.SampleAccessIterator* BeginSampleAccess(std.ReferenceSpan* self, std.SampleAccessIterator* result)
	{
		RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry* position = (RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry*)(*(int*)((nint)((void*)self) + 12));
		*(int*)((void*)result) = 0;
		if ((uint)position > (uint)(*(int*)((nint)((void*)self) + 16)))
		{
			Module1._invalid_parameter_noinfo();
		}
		*(int*)((void*)result) = *(int*)self;
		*(int*)((nint)((void*)result) + 4) = (int)position;
		return result;
	}

	/// <summary>
	/// Ends at last (+16) and checks that first is not beyond it.
	/// </summary>
	internal unsafe static std.SampleAccessIterator* EndSampleAccess(std.ReferenceSpan* self, std.SampleAccessIterator* result)
	{
		RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry* position = (RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry*)(*(int*)((nint)((void*)self) + 16));
		*(int*)((void*)result) = 0;
		if ((uint)(*(int*)((nint)((void*)self) + 12)) > (uint)position)
		{
			Module1._invalid_parameter_noinfo();
		}
		*(int*)((void*)result) = *(int*)self;
		*(int*)((nint)((void*)result) + 4) = (int)position;
		return result;
	}

	/// <summary>
	/// Counts in-use entries as (last - first) &gt;&gt; 3 without a null guard; when both pointers
	/// are zero this still gives 0. For example, 0x1000 to 0x1040 gives 8.
	/// </summary>
	internal unsafe static uint GetSampleAccessSize(std.ReferenceSpan* self)
	{
		return (uint)(*(int*)((nint)((void*)self) + 16) - *(int*)((nint)((void*)self) + 12) >> 3);
	}

	/// <summary>
	/// Uses 8-byte entries: end = buffer + capacity*8.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveSampleAccessEntries(std.ReferenceSpan* self, uint _Capacity)
	{
		*(int*)((nint)((void*)self) + 12) = 0;
		*(int*)((nint)((void*)self) + 16) = 0;
		*(int*)((nint)((void*)self) + 20) = 0;
		if (_Capacity == 0U)
		{
			return false;
		}
		// 536870911*8 = 4294967288 keeps the end-pointer sum within 32 bits.
		if (536870911U < _Capacity)
		{
			Module1.ThrowSampleAccessLengthError();
		}
		RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry* buffer = Module1.AllocateSampleAccessEntries((std.NativeSlotJ*)((nint)((void*)self) + 8), _Capacity);
		*(int*)((nint)((void*)self) + 12) = (int)buffer;
		*(int*)((nint)((void*)self) + 16) = (int)buffer;
		*(int*)((nint)((void*)self) + 20) = (int)(_Capacity * 8U + (uint)buffer);
		return true;
	}

	/// <summary>
	/// The body is empty, so no per-entry work is done.
	/// </summary>
	internal unsafe static void DestroySampleAccessRange(std.ReferenceSpan* self, RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry* _First, RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry* _Last)
	{
	}

	/// <summary>
	/// Deletes a nonzero buffer and clears first, last and end.
	/// </summary>
	internal unsafe static void FreeSampleAccessBuffer(std.ReferenceSpan* self)
	{
		uint first = (uint)(*(int*)((nint)((void*)self) + 12));
		if (first != 0U)
		{
			Module1.delete((void*)first);
		}
		*(int*)((nint)((void*)self) + 12) = 0;
		*(int*)((nint)((void*)self) + 16) = 0;
		*(int*)((nint)((void*)self) + 20) = 0;
	}

	/// <summary>
	/// Creates the back-pointing aux block for this vector.
	/// </summary>
	internal unsafe static std.SampleAccessAllocatorRef* AllocateSampleAccessAux(std.SampleAccessAllocatorRef* self, std.NativeSlotJ* _Al)
	{
		void* memory = Module1.AllocateMemory(4U);
		void* placement = memory;
		bool constructed = false;
		std._Aux_cont* container;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)self;
				container = (std._Aux_cont*)memory;
				constructed = true;
			}
			else
			{
				container = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				Module1.delete((void*)placement, memory);
			}
		}
		*(int*)((void*)self) = (int)container;
		return self;
	}

	/// <summary>
	/// Deletes the aux block addressed by self's first word.
	/// </summary>
	internal unsafe static void FreeSampleAccessAux(std.SampleAccessAuxHolder* self)
	{
		Module1.delete((void*)(*(int*)self));
	}

	/// <summary>
	/// Returns the allocator slot unchanged.
	/// </summary>
	internal unsafe static std.NativeSlotJ* ReturnSelfSampleAccessAllocator(std.NativeSlotJ* self)
	{
		return self;
	}

	/// <summary>
	/// Returns self; other is not read.
	/// </summary>
	[SpecialName]
	internal unsafe static std.NativeSlotJ* ReturnSelfSampleAccessAllocator(std.NativeSlotJ* self, std.NativeSlotJ* other)
	{
		return self;
	}

	/// <summary>
	/// count is ignored; one delete frees the buffer.
	/// </summary>
	internal unsafe static void DeallocateSampleAccessEntries(std.NativeSlotJ* self, RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry* _Ptr, uint count)
	{
		Module1.delete((void*)_Ptr);
	}

	/// <summary>
	/// Divides the reserved byte span by 48, the per-entry size this vector uses; for example, 144
	/// bytes gives 3.
	/// </summary>
	internal unsafe static uint GetDataReferenceCount(std.AccessSpan* self)
	{
		uint first = (uint)(*(int*)((nint)((void*)self) + 12));
		uint result;
		if (first == 0U)
		{
			result = 0U;
		}
		else
		{
			result = (uint)((*(int*)((nint)((void*)self) + 20) - (int)first) / 48);
		}
		return result;
	}

	/// <summary>
	/// Begin iterator at first, after checking that first does not exceed last.
	/// </summary>
	internal unsafe static std.DataRefIterator* BeginDataReference(std.AccessSpan* self, std.DataRefIterator* result)
	{
		RalneRioQuickTime64Atom.DataReferenceAtom.DataReference* position = (RalneRioQuickTime64Atom.DataReferenceAtom.DataReference*)(*(int*)((nint)((void*)self) + 12));
		*(int*)((void*)result) = 0;
		if ((uint)position > (uint)(*(int*)((nint)((void*)self) + 16)))
		{
			Module1._invalid_parameter_noinfo();
		}
		*(int*)((void*)result) = *(int*)self;
		*(int*)((nint)((void*)result) + 4) = (int)position;
		return result;
	}

	/// <summary>
	/// End iterator at last, after checking that first does not exceed it.
	/// </summary>
	internal unsafe static std.DataRefIterator* EndDataReference(std.AccessSpan* self, std.DataRefIterator* result)
	{
		RalneRioQuickTime64Atom.DataReferenceAtom.DataReference* position = (RalneRioQuickTime64Atom.DataReferenceAtom.DataReference*)(*(int*)((nint)((void*)self) + 16));
		*(int*)((void*)result) = 0;
		if ((uint)(*(int*)((nint)((void*)self) + 12)) > (uint)position)
		{
			Module1._invalid_parameter_noinfo();
		}
		*(int*)((void*)result) = *(int*)self;
		*(int*)((nint)((void*)result) + 4) = (int)position;
		return result;
	}

	/// <summary>
	/// Uses 48-byte entries: end = buffer + 48*capacity.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveDataReferenceEntries(std.AccessSpan* self, uint _Capacity)
	{
		*(int*)((nint)((void*)self) + 12) = 0;
		*(int*)((nint)((void*)self) + 16) = 0;
		*(int*)((nint)((void*)self) + 20) = 0;
		if (_Capacity == 0U)
		{
			return false;
		}
		// 89478485*48 = 4294967280, the largest 48-byte total within 32 bits.
		if (89478485U < _Capacity)
		{
			Module1.ThrowDataReferenceLengthError();
		}
		RalneRioQuickTime64Atom.DataReferenceAtom.DataReference* buffer = Module1.AllocateDataReferenceEntries((std.NativeSlotK*)((nint)((void*)self) + 8), _Capacity);
		*(int*)((nint)((void*)self) + 12) = (int)buffer;
		*(int*)((nint)((void*)self) + 16) = (int)buffer;
		*(int*)((nint)((void*)self) + 20) = (int)(48U * _Capacity + (uint)buffer);
		return true;
	}

	/// <summary>
	/// Creates the aux block pointing back at self, or null when allocation fails.
	/// </summary>
	internal unsafe static std.DataReferenceAllocatorRef* AllocateDataReferenceAux(std.DataReferenceAllocatorRef* self, std.NativeSlotK* _Al)
	{
		void* memory = Module1.AllocateMemory(4U);
		void* placement = memory;
		bool constructed = false;
		std._Aux_cont* container;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)self;
				container = (std._Aux_cont*)memory;
				constructed = true;
			}
			else
			{
				container = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				Module1.delete((void*)placement, memory);
			}
		}
		*(int*)((void*)self) = (int)container;
		return self;
	}

	/// <summary>
	/// Deletes the block addressed by self's first word.
	/// </summary>
	internal unsafe static void FreeDataReferenceAux(std.DataReferenceAuxHolder* self)
	{
		Module1.delete((void*)(*(int*)self));
	}

	/// <summary>
	/// Returns the allocator slot unchanged.
	/// </summary>
	internal unsafe static std.NativeSlotK* ReturnSelfDataReferenceAllocator(std.NativeSlotK* self)
	{
		return self;
	}

	/// <summary>
	/// Returns self; other is not read.
	/// </summary>
	[SpecialName]
	internal unsafe static std.NativeSlotK* ReturnSelfDataReferenceAllocator(std.NativeSlotK* self, std.NativeSlotK* other)
	{
		return self;
	}

	/// <summary>
	/// Divides the reserved byte span by 240; for example, 720 bytes from first to +20 gives 3. A
	/// zero first yields 0.
	/// </summary>
	internal unsafe static uint GetTrackCount(std.TrackSpan* self)
	{
		uint first = (uint)(*(int*)((nint)((void*)self) + 12));
		uint result;
		if (first == 0U)
		{
			result = 0U;
		}
		else
		{
			result = (uint)((*(int*)((nint)((void*)self) + 20) - (int)first) / 240);
		}
		return result;
	}

	/// <summary>
	/// Begin iterator at first, after checking that first does not exceed last.
	/// </summary>
	internal unsafe static std.TrackIterator* BeginTrack(std.TrackSpan* self, std.TrackIterator* result)
	{
		RalneRioQuickTime64Atom.TrackAtom* position = (RalneRioQuickTime64Atom.TrackAtom*)(*(int*)((nint)((void*)self) + 12));
		*(int*)((void*)result) = 0;
		if ((uint)position > (uint)(*(int*)((nint)((void*)self) + 16)))
		{
			Module1._invalid_parameter_noinfo();
		}
		*(int*)((void*)result) = *(int*)self;
		*(int*)((nint)((void*)result) + 4) = (int)position;
		return result;
	}

	/// <summary>
	/// End iterator at last, after checking that first does not exceed it.
	/// </summary>
	internal unsafe static std.TrackIterator* EndTrack(std.TrackSpan* self, std.TrackIterator* result)
	{
		RalneRioQuickTime64Atom.TrackAtom* position = (RalneRioQuickTime64Atom.TrackAtom*)(*(int*)((nint)((void*)self) + 16));
		*(int*)((void*)result) = 0;
		if ((uint)(*(int*)((nint)((void*)self) + 12)) > (uint)position)
		{
			Module1._invalid_parameter_noinfo();
		}
		*(int*)((void*)result) = *(int*)self;
		*(int*)((nint)((void*)result) + 4) = (int)position;
		return result;
	}

	/// <summary>
	/// Uses 240-byte entries: end = buffer + capacity*240.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ReserveTrackEntries(std.TrackSpan* self, uint _Capacity)
	{
		*(int*)((nint)((void*)self) + 12) = 0;
		*(int*)((nint)((void*)self) + 16) = 0;
		*(int*)((nint)((void*)self) + 20) = 0;
		if (_Capacity == 0U)
		{
			return false;
		}
		// 17895697*240 = 4294967280, the largest 240-byte total within 32 bits.
		if (17895697U < _Capacity)
		{
			Module1.ThrowTrackLengthError();
		}
		RalneRioQuickTime64Atom.TrackAtom* buffer = Module1.AllocateTrackEntries((std.NativeSlotL*)((nint)((void*)self) + 8), _Capacity);
		*(int*)((nint)((void*)self) + 12) = (int)buffer;
		*(int*)((nint)((void*)self) + 16) = (int)buffer;
		*(int*)((nint)((void*)self) + 20) = (int)(_Capacity * 240U + (uint)buffer);
		return true;
	}

	/// <summary>
	/// Creates the aux block pointing back at self, or records null when allocation fails.
	/// </summary>
	internal unsafe static std.TrackAllocatorRef* AllocateTrackAux(std.TrackAllocatorRef* self, std.NativeSlotL* _Al)
	{
		void* memory = Module1.AllocateMemory(4U);
		void* placement = memory;
		bool constructed = false;
		std._Aux_cont* container;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)self;
				container = (std._Aux_cont*)memory;
				constructed = true;
			}
			else
			{
				container = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				Module1.delete((void*)placement, memory);
			}
		}
		*(int*)((void*)self) = (int)container;
		return self;
	}

	/// <summary>
	/// Deletes the block addressed by self's first word.
	/// </summary>
	internal unsafe static void FreeTrackAux(std.AtomCell* self)
	{
		Module1.delete((void*)(*(int*)self));
	}

	/// <summary>
	/// Returns the allocator slot unchanged.
	/// </summary>
	internal unsafe static std.NativeSlotL* ReturnSelfTrackAllocator(std.NativeSlotL* self)
	{
		return self;
	}

	/// <summary>
	/// Returns self; other is not read.
	/// </summary>
	[SpecialName]
	internal unsafe static std.NativeSlotL* ReturnSelfTrackAllocator(std.NativeSlotL* self, std.NativeSlotL* other)
	{
		return self;
	}

	/// <summary>
	/// Zeroes the single word and returns the same pointer.
	/// </summary>
	internal unsafe static std.EmptyStorageA* InitializeEmptyStorage(std.EmptyStorageA* self)
	{
		*(int*)((void*)self) = 0;
		return self;
	}

	/// <summary>
	/// Same as the other overload: the first word is cleared and self is returned.
	/// </summary>
	internal unsafe static std.EmptyStorageB* InitializeEmptyStorage(std.EmptyStorageB* self)
	{
		*(int*)((void*)self) = 0;
		return self;
	}

	/// <summary>
	/// Returns the address of byte +16 of a set node.
	/// </summary>
	internal unsafe static sbyte* GetSetNodeValuePtr(std.SetNode._Node* _Pnode)
	{
		return (sbyte*)((void*)_Pnode) + 16;
	}

	/// <summary>
	/// Returns the address of the link at +4 of a set node.
	/// </summary>
	internal unsafe static std.SetNode._Node** GetSetNodeLeftLink(std.SetNode._Node* _Pnode)
	{
		return (std.SetNode._Node**)((nint)((void*)_Pnode) + 4);
	}

	/// <summary>
	/// Returns the address of the 32-bit word at +12 of a set node.
	/// </summary>
	internal unsafe static uint* GetSetNodeSizePtr(std.SetNode._Node* _Pnode)
	{
		return (uint*)((nint)((void*)_Pnode) + 12);
	}

	/// <summary>
	/// Returns a fixed 1073741823 without reading self.
	/// </summary>
	internal unsafe static uint GetSetMaxSize(std.ElementVector* self)
	{
		return 1073741823U;
	}

	/// <summary>
	/// Same aux pattern as the vectors: a 4-byte block holding self's address is stored in self's
	/// first word, or null is stored if allocation fails.
	/// </summary>
	internal unsafe static std.NodeAllocatorAux* AllocateNodeAux(std.NodeAllocatorAux* self, std.NativeSlotB* _Al)
	{
		void* memory = Module1.AllocateMemory(4U);
		void* placement = memory;
		bool constructed = false;
		std._Aux_cont* container;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)self;
				container = (std._Aux_cont*)memory;
				constructed = true;
			}
			else
			{
				container = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				Module1.delete((void*)placement, memory);
			}
		}
		*(int*)((void*)self) = (int)container;
		return self;
	}

	/// <summary>
	/// count is ignored; the block is freed with one delete.
	/// </summary>
	internal unsafe static void DeallocateAuxCont(std.AuxAllocator* self, std._Aux_cont* _Ptr, uint count)
	{
		Module1.delete((void*)_Ptr);
	}

	/// <summary>
	/// Deletes the node memory at _Ptr, whatever count is.
	/// </summary>
	internal unsafe static void DeallocateSetNodes(std.SetAllocator* self, std.SetNode._Node* _Ptr, uint count)
	{
		Module1.delete((void*)_Ptr);
	}

	/// <summary>
	/// The body is empty, so destroying a node does nothing before it is deallocated.
	/// </summary>
	internal unsafe static void DestroySetNode(std.SetAllocator* self, std.SetNode._Node* _Ptr)
	{
	}

	/// <summary>
	/// Returns the value at offset +16 of a list node, viewed as an AtomPair.
	/// </summary>
	internal unsafe static std.AtomPair* GetListNodeValuePtr(std.ListNodeHolder._Node* _Pnode)
	{
		return (std.AtomPair*)((nint)((void*)_Pnode) + 16);
	}

	/// <summary>
	/// Returns the same fixed limit that ReserveDataReferenceEntries checks, 89478485, without
	/// reading self.
	/// </summary>
	internal unsafe static uint GetListMaxSize(std.FlagVector* self)
	{
		return 89478485U;
	}

	/// <summary>
	/// Returns self; nothing is copied from other.
	/// </summary>
	[SpecialName]
	internal unsafe static std.NativeSlotM* AssignAllocator(std.NativeSlotM* self, std.NativeSlotM* other)
	{
		return self;
	}

	/// <summary>
	/// The body is empty; neither self nor _Ptr is changed.
	/// </summary>
	internal unsafe static void ResetListHead(std.ListBaseAos* self, std.ListNodeHolder._Node** _Ptr)
	{
	}

	/// <summary>
	/// Stores _Pnode unchecked and rejects only a null list before copying its owner word.
	/// </summary>
	internal unsafe static std.FlagVector.const_iterator* CreateListConstIterator(std.FlagVector.const_iterator* self, std.ListNodeHolder._Node* _Pnode, std.FlagVector* _Plist)
	{
		*(int*)((void*)self) = 0;
		*(int*)((nint)((void*)self) + 4) = (int)_Pnode;
		if (_Plist == null)
		{
			Module1._invalid_parameter_noinfo();
		}
		*(int*)((void*)self) = *(int*)_Plist;
		return self;
	}

	/// <summary>
	/// Steps through StepFlagListIteratorForward and returns the same iterator.
	/// </summary>
	internal unsafe static std.FlagVector.const_iterator* IncrementListConstIterator(std.FlagVector.const_iterator* self)
	{
		Module1.StepFlagListIteratorForward(self);
		return self;
	}

	/// <summary>
	/// Begin iterator at first (+12), after checking that first does not exceed last.
	/// </summary>
	internal unsafe static std.EditListIterator* BeginEditList(std.EditListStorage* self, std.EditListIterator* result)
	{
		RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry* position = (RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry*)(*(int*)((nint)((void*)self) + 12));
		*(int*)((void*)result) = 0;
		if ((uint)position > (uint)(*(int*)((nint)((void*)self) + 16)))
		{
			Module1._invalid_parameter_noinfo();
		}
		*(int*)((void*)result) = *(int*)self;
		*(int*)((nint)((void*)result) + 4) = (int)position;
		return result;
	}

	/// <summary>
	/// Returns a fixed 268435455, the same bound ReserveSampleToChunkEntries uses.
	/// </summary>
	internal unsafe static uint GetEditListMaxSize(std.EditListStorage* self)
	{
		return 268435455U;
	}

	/// <summary>
	/// Creates the aux block pointing back at self, or null when allocation fails.
	/// </summary>
	internal unsafe static std.EditListAllocatorRef* AllocateEditListAux(std.EditListAllocatorRef* self, std.NativeSlotA* _Al)
	{
		void* memory = Module1.AllocateMemory(4U);
		void* placement = memory;
		bool constructed = false;
		std._Aux_cont* container;
		try
		{
			if (memory != null)
			{
				*(int*)memory = (int)self;
				container = (std._Aux_cont*)memory;
				constructed = true;
			}
			else
			{
				container = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				Module1.delete((void*)placement, memory);
			}
		}
		*(int*)((void*)self) = (int)container;
		return self;
	}

	/// <summary>
	/// Returns a fixed 1073741823 without reading self.
	/// </summary>
	internal unsafe static uint GetUInt32MaxSize(std.PointerVector* self)
	{
		return 1073741823U;
	}

	/// <summary>
	/// Returns a fixed 89478485 without reading self.
	/// </summary>
	internal unsafe static uint GetNodeMaxSize(std.NodeStorage* self)
	{
		return 89478485U;
	}
}
