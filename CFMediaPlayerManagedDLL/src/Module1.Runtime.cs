using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using std;

/// <summary>
/// The C runtime and STL helpers the inlined native code calls: memory, memmove, critical sections,
/// std::string, vector storage and tree iterators. Native blocks come from the process heap
/// (Marshal.AllocHGlobal, malloc here) and go back through <c>delete</c>, which CFMediaPlayerManagedDLL.dll.config
/// maps to the C library's free, so an allocation and its free stay paired.
/// </summary>
internal unsafe partial class Module1
{
    internal static void* AllocateMemory(uint size) {
        return Marshal.AllocHGlobal((IntPtr)(long)size).ToPointer();
    }

    internal static void CopyMemorySafe(void* dest, uint destSize, void* src, uint count) {
        memmove_s(dest, destSize, src, count);
    }

    internal static void memmove_s(void* dest, uint destSize, void* src, uint count) {
        if (count == 0) return;
        if (dest == null || src == null || count > destSize) {
            _invalid_parameter_noinfo();
            return;
        }
        Buffer.MemoryCopy(src, dest, destSize, count);
    }

    internal static void _invalid_parameter_noinfo() {
        throw new ArgumentException("Invalid parameter passed to a C runtime function.");
    }

    // Critical sections: the 24-byte block holds a GCHandle to a monitor object, which is re-entrant
    // for its owning thread as a Win32 critical section is.
    internal static void InitializeCriticalSection(_RTL_CRITICAL_SECTION* cs) {
        *(IntPtr*)cs = GCHandle.ToIntPtr(GCHandle.Alloc(new object()));
    }

    internal static void DeleteCriticalSection(_RTL_CRITICAL_SECTION* cs) {
        if (*(IntPtr*)cs == IntPtr.Zero) return;
        GCHandle.FromIntPtr(*(IntPtr*)cs).Free();
        *(IntPtr*)cs = IntPtr.Zero;
    }

    internal static void EnterCriticalSection(_RTL_CRITICAL_SECTION* cs) {
        Monitor.Enter(GCHandle.FromIntPtr(*(IntPtr*)cs).Target);
    }

    internal static void LeaveCriticalSection(_RTL_CRITICAL_SECTION* cs) {
        Monitor.Exit(GCHandle.FromIntPtr(*(IntPtr*)cs).Target);
    }

    // std::string (28 bytes): characters inline at +4 while the capacity at +24 is below 16, else a
    // heap pointer at +4; length at +20.
    internal static sbyte* GetStringData(ContainerBase* s) {
        return *(uint*)((byte*)s + 24) < 16u ? (sbyte*)((byte*)s + 4) : *(sbyte**)((byte*)s + 4);
    }

    private static void AssignStringBytes(ContainerBase* s, sbyte* chars, uint length) {
        uint capacity = *(uint*)((byte*)s + 24);
        if (length < 16u) {
            // Short strings live inline; a heap buffer held so far is given back.
            if (capacity >= 16u) delete(*(void**)((byte*)s + 4));
            *(uint*)((byte*)s + 24) = 15u;
            Buffer.MemoryCopy(chars, (byte*)s + 4, 16, length);
        }
        else if (capacity < length || capacity < 16u) {
            sbyte* grown = (sbyte*)AllocateMemory(length + 1u);
            Buffer.MemoryCopy(chars, grown, length + 1u, length);
            if (capacity >= 16u) delete(*(void**)((byte*)s + 4));
            *(sbyte**)((byte*)s + 4) = grown;
            *(uint*)((byte*)s + 24) = length;
        }
        else {
            Buffer.MemoryCopy(chars, GetStringData(s), capacity + 1u, length);
        }
        GetStringData(s)[length] = 0;
        *(uint*)((byte*)s + 20) = length;
    }

    /// <summary>operator=: this string becomes a copy of the other.</summary>
    internal static void AssignString(ContainerBase* self, ContainerBase* other) {
        if (self == other) return;
        uint length = *(uint*)((byte*)other + 20);
        sbyte* copy = stackalloc sbyte[(int)length + 1];
        Buffer.MemoryCopy(GetStringData(other), copy, length, length);
        AssignStringBytes(self, copy, length);
    }

    /// <summary>operator=(char): the string becomes that one character.</summary>
    internal static void AssignChar(ContainerBase* self, sbyte ch) {
        AssignStringBytes(self, &ch, 1u);
    }

    /// <summary>Frees the heap buffer, leaving an empty inline string.</summary>
    internal static void ReleaseString(ContainerBase* s) {
        if (*(uint*)((byte*)s + 24) >= 16u) {
            delete(*(void**)((byte*)s + 4));
        }
        *(uint*)((byte*)s + 24) = 15u;
        *(uint*)((byte*)s + 20) = 0u;
        *((byte*)s + 4) = 0;
    }

    // Vector storage (allocator +8, first +12, last +16, end +20), with addresses held as ints.
    private static void ThrowLengthError() {
        throw new InvalidOperationException("vector<T> too long");
    }

    internal static void ThrowTimeToSampleLengthError() { ThrowLengthError(); }
    internal static void ThrowSampleToChunkLengthError() { ThrowLengthError(); }
    internal static void ThrowUInt64LengthError() { ThrowLengthError(); }
    internal static void ThrowCompositionOffsetsLengthError() { ThrowLengthError(); }
    internal static void ThrowByteLengthError() { ThrowLengthError(); }
    internal static void ThrowSampleAccessLengthError() { ThrowLengthError(); }
    internal static void ThrowDataReferenceLengthError() { ThrowLengthError(); }
    internal static void ThrowTrackLengthError() { ThrowLengthError(); }

    internal static RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry* AllocateTimeToSampleEntries(NativeSlotE* al, uint n) { return (RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry*)AllocateMemory(n * 12u); }
    internal static RalneRioQuickTime64Atom.SampleToChunkAtom.SampleToChunkTableEntry* AllocateSampleToChunkEntries(NativeSlotF* al, uint n) { return (RalneRioQuickTime64Atom.SampleToChunkAtom.SampleToChunkTableEntry*)AllocateMemory(n * 16u); }
    internal static ulong* AllocateUInt64Entries(NativeSlotG* al, uint n) { return (ulong*)AllocateMemory(n * 8u); }
    internal static RalneRioQuickTime64Atom.CompositionOffsetsAtom.CompositionOffsetsTableEntry* AllocateCompositionOffsetsEntries(NativeSlotH* al, uint n) { return (RalneRioQuickTime64Atom.CompositionOffsetsAtom.CompositionOffsetsTableEntry*)AllocateMemory(n * 12u); }
    internal static byte* AllocateByteEntries(NativeSlotI* al, uint n) { return (byte*)AllocateMemory(n); }
    internal static RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry* AllocateSampleAccessEntries(NativeSlotJ* al, uint n) { return (RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry*)AllocateMemory(n * 8u); }
    internal static RalneRioQuickTime64Atom.DataReferenceAtom.DataReference* AllocateDataReferenceEntries(NativeSlotK* al, uint n) { return (RalneRioQuickTime64Atom.DataReferenceAtom.DataReference*)AllocateMemory(n * 48u); }
    internal static RalneRioQuickTime64Atom.TrackAtom* AllocateTrackEntries(NativeSlotL* al, uint n) { return (RalneRioQuickTime64Atom.TrackAtom*)AllocateMemory(n * 240u); }

    private static int* VectorField(void* v, int offset) { return (int*)((byte*)v + offset); }

    /// <summary>Frees the storage and empties the vector (first, last and end become null).</summary>
    private static void TidyVector(void* v) {
        if (*VectorField(v, 12) != 0) delete((void*)*VectorField(v, 12));
        *VectorField(v, 12) = 0; *VectorField(v, 16) = 0; *VectorField(v, 20) = 0;
    }

    internal static void TidyEditListVector(EditListStorage* v) { TidyVector(v); }
    internal static void TidyUInt32Vector(PointerVector* v) { TidyVector(v); }
    internal static void TidyTimeToSampleVector(SpanView* v) { TidyVector(v); }

    /// <summary>_Buy: reserves room for n elements of the given size; false when n is 0.</summary>
    private static bool BuyVector(void* v, uint n, uint size) {
        *VectorField(v, 12) = 0; *VectorField(v, 16) = 0; *VectorField(v, 20) = 0;
        if (n == 0) return false;
        if (uint.MaxValue / size < n) ThrowLengthError();
        int buffer = (int)(IntPtr)AllocateMemory(n * size);
        *VectorField(v, 12) = buffer; *VectorField(v, 16) = buffer; *VectorField(v, 20) = buffer + (int)(n * size);
        return true;
    }

    internal static bool BuyEditListVector(EditListStorage* v, uint n) { return BuyVector(v, n, 16u); }
    internal static bool BuyUInt32Vector(PointerVector* v, uint n) { return BuyVector(v, n, 4u); }

    // Range copies between int addresses: [first, last) to dest; the uninitialized forms return the new end.
    private static int CopyRange(int first, int last, int dest) {
        long bytes = last - first;
        if (bytes > 0) Buffer.MemoryCopy((void*)(IntPtr)first, (void*)(IntPtr)dest, bytes, bytes);
        return dest + (int)bytes;
    }

    internal static void CopyEditListRange(int first, int last, int dest) { CopyRange(first, last, dest); }
    internal static void CopyUInt32Range(int first, int last, int dest) { CopyRange(first, last, dest); }
    internal static void CopyTimeToSampleRange(int first, int last, int dest) { CopyRange(first, last, dest); }
    internal static int UninitializedCopyEditListRange(EditListStorage* v, int first, int last, int dest) { return CopyRange(first, last, dest); }
    internal static int UninitializedCopyUInt32Range(PointerVector* v, int first, int last, int dest) { return CopyRange(first, last, dest); }
    internal static int UninitializedCopyTimeToSampleRange(SpanView* v, int first, int last, int dest) { return CopyRange(first, last, dest); }

    /// <summary>push_back of the uint found at the given address, growing the storage as needed.</summary>
    internal static void PushBackUInt32(PointerVector* v, int valueAddress) {
        uint value = *(uint*)(IntPtr)valueAddress;
        int first = *VectorField(v, 12), last = *VectorField(v, 16), end = *VectorField(v, 20);
        if (last == end) {
            int count = (last - first) >> 2;
            int capacity = count == 0 ? 1 : count * 2;
            int grown = (int)(IntPtr)AllocateMemory((uint)capacity * 4u);
            CopyRange(first, last, grown);
            if (first != 0) delete((void*)first);
            *VectorField(v, 12) = grown; last = grown + count * 4; *VectorField(v, 20) = grown + capacity * 4;
        }
        *(uint*)(IntPtr)last = value;
        *VectorField(v, 16) = last + 4;
    }

    /// <summary>Vector operator=: element bytes are copied into storage sized to the source.</summary>
    private static void AssignVector(void* dest, void* src) {
        if (dest == src) return;
        int first = *VectorField(src, 12), last = *VectorField(src, 16);
        TidyVector(dest);
        if (last == first) return;
        int buffer = (int)(IntPtr)AllocateMemory((uint)(last - first));
        *VectorField(dest, 12) = buffer;
        *VectorField(dest, 16) = CopyRange(first, last, buffer);
        *VectorField(dest, 20) = *VectorField(dest, 16);
    }

    internal static void AssignCompositionOffsetList(CompositionOffsetList* a, CompositionOffsetList* b) { AssignVector(a, b); }
    internal static void AssignByteSpan(ByteSpan* a, ByteSpan* b) { AssignVector(a, b); }

    // Trees: node links left +0, parent +4, right +8; the nil flag's offset depends on the node type.
    // An iterator holds its container +0 and its node +4.
    private static int TreeStep(int node, int nilOffset, bool forward) {
        int near = forward ? 8 : 0, far = forward ? 0 : 8;
        if (*(sbyte*)(IntPtr)(node + nilOffset) != 0) {
            // From the head (end), stepping back gives the rightmost node; forward stays invalid.
            if (!forward) return *(int*)(IntPtr)(node + 8);
            _invalid_parameter_noinfo();
            return node;
        }
        int next = *(int*)(IntPtr)(node + near);
        if (*(sbyte*)(IntPtr)(next + nilOffset) == 0) {
            while (*(sbyte*)(IntPtr)(*(int*)(IntPtr)(next + far) + nilOffset) == 0) next = *(int*)(IntPtr)(next + far);
            return next;
        }
        int parent = *(int*)(IntPtr)(node + 4);
        while (*(sbyte*)(IntPtr)(parent + nilOffset) == 0 && node == *(int*)(IntPtr)(parent + near)) {
            node = parent;
            parent = *(int*)(IntPtr)(node + 4);
        }
        return parent;
    }

    private static void StepIterator(void* it, int nilOffset, bool forward) {
        int* node = (int*)((byte*)it + 4);
        *node = TreeStep(*node, nilOffset, forward);
    }

    internal static void StepMapIteratorForward(EntryListBase.const_iterator* it) { StepIterator(it, 17, true); }
    internal static void StepMapIteratorBack(EntryListBase.const_iterator* it) { StepIterator(it, 17, false); }
    internal static void StepSetIteratorForward(ElementVector.const_iterator* it) { StepIterator(it, 21, true); }
    internal static void StepSetIteratorBack(ElementVector.const_iterator* it) { StepIterator(it, 21, false); }
    internal static void StepFlagListIteratorForward(FlagVector.const_iterator* it) { StepIterator(it, 65, true); }
    internal static void ListIteratorIncrement(ListContainer.const_iterator* it) { StepIterator(it, 33, true); }
    internal static void ListIteratorDecrement(ListContainer.const_iterator* it) { StepIterator(it, 33, false); }
    internal static void TreeIteratorIncrement(TreeContainer.const_iterator* it) { StepIterator(it, 45, true); }
    internal static void TreeIteratorDecrement(TreeContainer.const_iterator* it) { StepIterator(it, 45, false); }

    /// <summary>Map lower_bound: the first node whose uint key (at +12) is not less than the key; the head when none.</summary>
    internal static ListNode._Node* MapLowerBound(EntryListBase* map, uint* key) {
        int head = *(int*)((byte*)map + 24);
        int node = *(int*)(IntPtr)(head + 4), result = head;
        while (*(sbyte*)(IntPtr)(node + 17) == 0) {
            if (*(uint*)(IntPtr)(node + 12) < *key) node = *(int*)(IntPtr)(node + 8);
            else { result = node; node = *(int*)(IntPtr)node; }
        }
        return (ListNode._Node*)(IntPtr)result;
    }

    /// <summary>Map operator=: the target's nodes are erased, then the source's keys and values copied in order.</summary>
    internal static void AssignMap(EntryListBase* a, EntryListBase* b) {
        if (a == b) return;
        int headA = *(int*)((byte*)a + 24);
        EraseMapSubtree(a, (ListNode._Node*)(IntPtr)(*(int*)(IntPtr)(headA + 4)));
        *(int*)(IntPtr)(headA + 4) = headA; *(int*)(IntPtr)headA = headA; *(int*)(IntPtr)(headA + 8) = headA;
        *(int*)((byte*)a + 28) = 0;
        int headB = *(int*)((byte*)b + 24);
        int previous = headA;
        for (int node = *(int*)(IntPtr)headB; node != headB && *(sbyte*)(IntPtr)(node + 17) == 0; node = TreeStep(node, 17, true)) {
            // Copied nodes are chained as a right spine, which keeps the in-order sequence.
            int copy = (int)(IntPtr)AllocateMemory(20u);
            *(int*)(IntPtr)copy = headA; *(int*)(IntPtr)(copy + 8) = headA; *(int*)(IntPtr)(copy + 4) = previous;
            *(uint*)(IntPtr)(copy + 12) = *(uint*)(IntPtr)(node + 12);
            *(sbyte*)(IntPtr)(copy + 16) = 1; *(sbyte*)(IntPtr)(copy + 17) = 0;
            if (previous == headA) { *(int*)(IntPtr)(headA + 4) = copy; *(int*)(IntPtr)headA = copy; }
            else *(int*)(IntPtr)(previous + 8) = copy;
            *(int*)(IntPtr)(headA + 8) = copy;
            previous = copy;
            *(int*)((byte*)a + 28) += 1;
        }
    }

    /// <summary>Destroys a node's value: the unparsed atom's payload is freed.</summary>
    internal static void DestroyUnparsedAtomNodeValue(ListNodeHolder._Node* node) {
        void** data = (void**)((byte*)node + 16 + 8 + 24);
        if (*data != null) delete(*data);
        *data = null;
    }
}
