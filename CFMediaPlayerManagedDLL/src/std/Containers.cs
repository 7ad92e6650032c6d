using System.Runtime.InteropServices;

// The std containers, iterators and allocator shells of the inlined C++ runtime, as the helpers lay
// them out: a vector is 24 bytes (allocator +8, first +12, last +16, end +20), an iterator 8.
namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct SpanView { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct SampleChunkSpan { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct UInt64Storage { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct CompositionOffsetList { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct ByteSpan { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct ReferenceSpan { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct AccessSpan { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct TrackSpan { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct EditListStorage { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct PointerVector { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct PointerAllocatorAkl { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct NodeStorage { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TimeToSampleIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct UInt64Iterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct SampleAccessIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct DataRefIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TrackIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct EditListIterator { }
    internal struct EntryListBase { internal struct iterator { } internal struct const_iterator { } }
    internal struct ElementVector { internal struct iterator { } internal struct const_iterator { } }
    internal struct FlagVector { internal struct iterator { } internal struct const_iterator { } }
    internal struct ListNode { internal struct _Node { } }
    internal struct SetNode { internal struct _Node { } }
    internal struct ListNodeHolder { internal struct _Node { } }
    internal struct EntryList { }
    internal struct ListBaseAnv { } internal struct ListBaseAos { } internal struct ListBaseAot { } internal struct ListBaseAou { }
    internal struct NativeSlotA { } internal struct NativeSlotB { } internal struct NativeSlotC { } internal struct NativeSlotD { }
    internal struct NativeSlotE { } internal struct NativeSlotF { } internal struct NativeSlotG { } internal struct NativeSlotH { }
    internal struct NativeSlotI { } internal struct NativeSlotJ { } internal struct NativeSlotK { } internal struct NativeSlotL { }
    internal struct NativeSlotM { }
    internal struct AuxAllocator { } internal struct SetAllocator { } internal struct NodeAllocatorAux { }
    internal struct ByteAllocatorRef { } internal struct CompositionOffsetsAllocatorRef { } internal struct DataReferenceAllocatorRef { }
    internal struct EditListAllocatorRef { } internal struct SampleAccessAllocatorRef { } internal struct SampleToChunkAllocatorRef { }
    internal struct TimeToSampleAllocatorRef { } internal struct TrackAllocatorRef { } internal struct UInt64AllocatorRef { }
    internal struct AtomCell { } internal struct NodeCell { } internal struct OffsetCell { } internal struct TableCell { }
    internal struct ByteAuxHolder { } internal struct CompositionOffsetsAuxHolder { } internal struct DataReferenceAuxHolder { }
    internal struct SampleAccessAuxHolder { }
    internal struct AtomPair { } internal struct IndexedString { }
    internal struct EmptyStorageA { } internal struct EmptyStorageB { } internal struct SoundContents { }
    internal struct _Aux_cont { } internal struct _Container_base_aux { } internal struct _Iterator_base_aux { }
    internal struct random_access_iterator_tag { } internal struct _Nonscalar_ptr_iterator_tag { }
    internal struct _Scalar_ptr_iterator_tag { } internal struct _Range_checked_iterator_tag { }
    internal struct logic_error { } internal struct runtime_error { }
    internal struct locale { internal struct facet { } }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct _Fac_node { }
}
