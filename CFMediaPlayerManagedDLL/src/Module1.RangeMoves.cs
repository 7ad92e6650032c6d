/*
 * Supplies the range primitives that the module's native containers use over raw memory: forward
 * and backward moves, fills, reads through an iterator address, and pass-through helpers. Each
 * range is a half-open [_First, _Last) pointer pair. Each routine steps by a fixed element size
 * written into its code: 4 bytes for uint and pointer slots, 8 for ulong, 12 or 16 for table
 * entries, 48 for reference records and 240 for track records. Plain values are copied in one
 * memmove_s call, while record types are copied element by element, either through a per-type copy
 * routine or through direct int stores. Backward moves end the written block at _Dest and return
 * its start; forward moves start at _Dest and return one past the written block.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Security;


internal unsafe partial class Module1
{
   /// <summary>
   /// Copies the uint block [_First, _Last) so that it ends at _Dest and returns where it now
   /// starts. Because memmove_s tolerates overlap, a block can be shifted toward higher addresses
   /// within the same buffer. For example, 3 elements (12 bytes) land at _Dest - 12, and that
   /// address is returned.
   /// </summary>
   internal static uint* MoveBackwardUInt32(uint* @_First, uint* @_Last, uint* @_Dest)
   {
      // The byte distance is shifted right by 2 to count whole elements, so any stray trailing
      // byte is dropped. byteCount is rebuilt from that count, so the copy always covers whole
      // uint values.
      int count = (int)(IntPtr)(void*)@_Last - (int)(IntPtr)(void*)@_First >> 2;
      int byteCount = count * 4;
      uint* result = (uint*)((byte*)@_Dest - byteCount);
      // An empty range skips memmove_s entirely, and result is then _Dest itself because byteCount
      // is 0.
      if (count > 0)
          Module1.memmove_s((void*)result, (uint)byteCount, (void*)@_First, (uint)byteCount);
      return result;
   }


   /// <summary>
   /// Copies *_Val into every 48-byte TrackReferenceTypeAtom slot in [_First, _Last) by calling
   /// CopyTrackReferenceTypeAtom. The range length must be a multiple of 48 or the loop never reaches _Last.
   /// </summary>
   internal static void FillTrackReferenceRange(
     RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom* @_First,
     RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom* @_Last,
     RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom* @_Val)
   {
      for (RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom* @_Dest = @_First; @_Dest != @_Last; @_Dest = (RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom*)((byte*)@_Dest + 48))
          Module1.CopyTrackReferenceTypeAtom(@_Dest, @_Val);
   }


   /// <summary>
   /// Copies the 48-byte records of [_First, _Last) so that the last one ends at _Dest. It goes
   /// record by record through CopyTrackReferenceTypeAtom rather than doing one raw memory copy.
   /// </summary>
   internal static RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom* MoveBackwardTrackReferences(
     RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom* @_First,
     RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom* @_Last,
     RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom* @_Dest)
   {
      // The start of the written block is _Dest minus the whole-record byte length; for 3 records
      // the range spans 144 bytes and result is _Dest - 144.
      RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom* result = (RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom*)((byte*)@_Dest - ((byte*)@_Last - (byte*)@_First) / 48 * 48);
      RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom* @_Src = @_Last;
      // Records are copied from last to first. This keeps an overlapping shift intact when _Dest
      // lies above _Last, because each source record is read before any earlier copy can overwrite
      // it.
      while (@_Src != @_First)
      {
          @_Src = (RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom*)((byte*)@_Src - 48);
          // _Src minus _Last is zero or negative, so the target sits the same distance below _Dest
          // as the source sits below _Last. The first pass writes _Dest - 48 from _Last - 48.
          RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom* target = (RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom*)((byte*)@_Dest + ((byte*)@_Src - (byte*)@_Last));
          Module1.CopyTrackReferenceTypeAtom(target, @_Src);
      }
      return result;
   }


   /// <summary>
   /// Returns _Target unchanged; _Source is not read. The other Resolve helpers below do the same
   /// for their own parameter types.
   /// </summary>
   internal static std.AuxAllocator* ResolveNqAlk(
     std.AuxAllocator* @_Target,
     std.NativeSlotC* @_Source)
   {
      return @_Target;
   }


   /// <summary>
   /// Has an empty body: neither the pointer slots nor _Al are touched, so the range is left
   /// exactly as it was.
   /// </summary>
   internal static void DestroySampleDescriptionPointers(
     RalneRioQuickTime64Atom.SampleDescriptionCF** @_First,
     RalneRioQuickTime64Atom.SampleDescriptionCF** @_Last,
     std.NativeSlotD* @_Al)
   {
   }


   /// <summary>
   /// Moves the pointer slots of [_First, _Last) forward to _Ptr with one memmove_s call and
   /// returns one past the last written slot. _Allocator is not used. Each slot counts as 4 bytes,
   /// so 5 pointers make 20 bytes and the result is _Ptr + 20.
   /// </summary>
   internal static RalneRioQuickTime64Atom.SampleDescriptionCF** CopySampleDescriptionPointers(
     std.PointerAllocatorAkl* @_Allocator,
     RalneRioQuickTime64Atom.SampleDescriptionCF** @_First,
     RalneRioQuickTime64Atom.SampleDescriptionCF** @_Last,
     RalneRioQuickTime64Atom.SampleDescriptionCF** @_Ptr)
   {
      uint count = (uint)((int)(IntPtr)(void*)@_Last - (int)(IntPtr)(void*)@_First >> 2);
      int byteCount = (int)count * 4;
      RalneRioQuickTime64Atom.SampleDescriptionCF** result = (RalneRioQuickTime64Atom.SampleDescriptionCF**)((byte*)@_Ptr + byteCount);
      // With zero slots the copy is skipped and _Ptr itself is returned.
      if (count > 0U)
          Module1.memmove_s((void*)@_Ptr, (uint)byteCount, (void*)@_First, (uint)byteCount);
      return result;
   }


   /// <summary>
   /// Writes the pointer held at *_Val into every 4-byte slot of [_First, _Last). The loop stops
   /// only when it lands exactly on _Last, so the byte length has to be a multiple of 4.
   /// </summary>
   internal static void FillSampleDescriptionPointers(
     RalneRioQuickTime64Atom.SampleDescriptionCF** @_First,
     RalneRioQuickTime64Atom.SampleDescriptionCF** @_Last,
     RalneRioQuickTime64Atom.SampleDescriptionCF** @_Val)
   {
      for (RalneRioQuickTime64Atom.SampleDescriptionCF** @_Dest = @_First; @_Dest != @_Last; @_Dest = (RalneRioQuickTime64Atom.SampleDescriptionCF**)((byte*)@_Dest + 4))
          *@_Dest = *@_Val;
   }

   /// <summary>
   /// Pointer-slot counterpart of MoveBackwardUInt32: the block is copied so that it ends at _Dest,
   /// and the return value is _Dest minus 4 bytes per slot.
   /// </summary>
   internal static RalneRioQuickTime64Atom.SampleDescriptionCF** MoveBackwardSampleDescriptionPointers(
     RalneRioQuickTime64Atom.SampleDescriptionCF** @_First,
     RalneRioQuickTime64Atom.SampleDescriptionCF** @_Last,
     RalneRioQuickTime64Atom.SampleDescriptionCF** @_Dest)
   {
      int count = (int)(IntPtr)@_Last - (int)(IntPtr)@_First >> 2;
      int byteCount = count * 4;
      RalneRioQuickTime64Atom.SampleDescriptionCF** result = (RalneRioQuickTime64Atom.SampleDescriptionCF**)((byte*)@_Dest - byteCount);
      // With no slots the copy is skipped and _Dest is returned.
      if (count > 0)
          Module1.memmove_s((void*)result, (uint)byteCount, (void*)@_First, (uint)byteCount);
      return result;
   }


   /// <summary>
   /// Same pass-through as ResolveNqAlk, for a NativeSlotD source.
   /// </summary>
   internal static std.AuxAllocator* ResolveNqAlo(
     std.AuxAllocator* @_Target,
     std.NativeSlotD* @_Source)
   {
      return @_Target;
   }


   /// <summary>
   /// Same pass-through, for a NativeSlotE source.
   /// </summary>
   internal static std.AuxAllocator* ResolveNqAls(
     std.AuxAllocator* @_Target,
     std.NativeSlotE* @_Source)
   {
      return @_Target;
   }


   /// <summary>
   /// Empty body: the node is not read, released or changed.
   /// </summary>
   internal static void DestroyNodePointer(std.ListNode._Node* @_Ptr)
   {
   }


   /// <summary>
   /// Empty body: neither the slot nor the node it points to is touched.
   /// </summary>
   internal static void DestroyNodePointers(std.ListNode._Node** @_Ptr)
   {
   }


   /// <summary>
   /// Same pass-through, for a NativeSlotF source.
   /// </summary>
   internal static std.AuxAllocator* ResolveNqAlx(
     std.AuxAllocator* @_Target,
     std.NativeSlotF* @_Source)
   {
      return @_Target;
   }


   /// <summary>
   /// Same pass-through, for a NativeSlotG source.
   /// </summary>
   internal static std.AuxAllocator* ResolveNqAmb(
     std.AuxAllocator* @_Target,
     std.NativeSlotG* @_Source)
   {
      return @_Target;
   }


   /// <summary>
   /// Same pass-through, for a NativeSlotH source.
   /// </summary>
   internal static std.AuxAllocator* ResolveNqAmf(
     std.AuxAllocator* @_Target,
     std.NativeSlotH* @_Source)
   {
      return @_Target;
   }


   /// <summary>
   /// Same pass-through, for a NativeSlotI source.
   /// </summary>
   internal static std.AuxAllocator* ResolveNqAmj(
     std.AuxAllocator* @_Target,
     std.NativeSlotI* @_Source)
   {
      return @_Target;
   }


   /// <summary>
   /// Same pass-through, for a NativeSlotJ source.
   /// </summary>
   internal static std.AuxAllocator* ResolveNqAmn(
     std.AuxAllocator* @_Target,
     std.NativeSlotJ* @_Source)
   {
      return @_Target;
   }


   /// <summary>
   /// Copies *_Val into every 48-byte DataReference slot in [_First, _Last) by calling CopyDataReference.
   /// </summary>
   internal static void FillDataReferenceRange(
     RalneRioQuickTime64Atom.DataReferenceAtom.DataReference* @_First,
     RalneRioQuickTime64Atom.DataReferenceAtom.DataReference* @_Last,
     RalneRioQuickTime64Atom.DataReferenceAtom.DataReference* @_Val)
   {
      for (RalneRioQuickTime64Atom.DataReferenceAtom.DataReference* @_Dest = @_First; @_Dest != @_Last; @_Dest = (RalneRioQuickTime64Atom.DataReferenceAtom.DataReference*)((byte*)@_Dest + 48))
          Module1.CopyDataReference(@_Dest, @_Val);
   }

   /// <summary>
   /// Uses the same backward, record-by-record scheme as MoveBackwardTrackReferences, with
   /// CopyDataReference for each 48-byte record.
   /// </summary>
   internal static RalneRioQuickTime64Atom.DataReferenceAtom.DataReference* MoveBackwardDataReferences(
     RalneRioQuickTime64Atom.DataReferenceAtom.DataReference* @_First,
     RalneRioQuickTime64Atom.DataReferenceAtom.DataReference* @_Last,
     RalneRioQuickTime64Atom.DataReferenceAtom.DataReference* @_Dest)
   {
      // For 2 records (96 bytes) the returned start is _Dest - 96.
      RalneRioQuickTime64Atom.DataReferenceAtom.DataReference* result = (RalneRioQuickTime64Atom.DataReferenceAtom.DataReference*)((byte*)@_Dest - ((byte*)@_Last - (byte*)@_First) / 48 * 48);
      RalneRioQuickTime64Atom.DataReferenceAtom.DataReference* @_Src = @_Last;
      // Working from the end keeps an overlapping shift toward higher addresses from reading a
      // record that has already been overwritten.
      while (@_Src != @_First)
      {
          @_Src = (RalneRioQuickTime64Atom.DataReferenceAtom.DataReference*)((byte*)@_Src - 48);
          RalneRioQuickTime64Atom.DataReferenceAtom.DataReference* target = (RalneRioQuickTime64Atom.DataReferenceAtom.DataReference*)((byte*)@_Dest + ((byte*)@_Src - (byte*)@_Last));
          Module1.CopyDataReference(target, @_Src);
      }
      return result;
   }


   /// <summary>
   /// Same pass-through, for a NativeSlotK source.
   /// </summary>
   internal static std.AuxAllocator* ResolveNqAmr(
     std.AuxAllocator* @_Target,
     std.NativeSlotK* @_Source)
   {
      return @_Target;
   }


   /// <summary>
   /// Copies *_Val into every 240-byte TrackAtom slot in [_First, _Last) by calling CopyTrackAtom. The range
   /// length must be a multiple of 240.
   /// </summary>
   internal static void FillTrackRange(
     RalneRioQuickTime64Atom.TrackAtom* @_First,
     RalneRioQuickTime64Atom.TrackAtom* @_Last,
     RalneRioQuickTime64Atom.TrackAtom* @_Val)
   {
      for (RalneRioQuickTime64Atom.TrackAtom* @_Dest = @_First; @_Dest != @_Last; @_Dest = (RalneRioQuickTime64Atom.TrackAtom*)((byte*)@_Dest + 240))
          Module1.CopyTrackAtom(@_Dest, @_Val);
   }


   /// <summary>
   /// Copies 240-byte track records backward through CopyTrackAtom, so the block ends at _Dest, and
   /// returns the start of the written block.
   /// </summary>
   internal static RalneRioQuickTime64Atom.TrackAtom* MoveBackwardTrackRange(
     RalneRioQuickTime64Atom.TrackAtom* @_First,
     RalneRioQuickTime64Atom.TrackAtom* @_Last,
     RalneRioQuickTime64Atom.TrackAtom* @_Dest)
   {
      // For example, 2 records span 480 bytes, so the result is _Dest - 480. The loop writes _Dest
      // - 240 first, then _Dest - 480.
      RalneRioQuickTime64Atom.TrackAtom* result = (RalneRioQuickTime64Atom.TrackAtom*)((byte*)@_Dest - ((byte*)@_Last - (byte*)@_First) / 240 * 240);
      RalneRioQuickTime64Atom.TrackAtom* @_Src = @_Last;
      while (@_Src != @_First)
      {
          @_Src = (RalneRioQuickTime64Atom.TrackAtom*)((byte*)@_Src - 240);
          RalneRioQuickTime64Atom.TrackAtom* target = (RalneRioQuickTime64Atom.TrackAtom*)((byte*)@_Dest + ((byte*)@_Src - (byte*)@_Last));
          Module1.CopyTrackAtom(target, @_Src);
      }
      return result;
   }


   /// <summary>
   /// Same pass-through, for a NativeSlotL source.
   /// </summary>
   internal static std.AuxAllocator* ResolveNqAmv(
     std.AuxAllocator* @_Target,
     std.NativeSlotL* @_Source)
   {
      return @_Target;
   }


   /// <summary>
   /// Returns the list base _Target unchanged; _Source is not read.
   /// </summary>
   internal static std.ListBaseAos* ResolveAosAnn(
     std.ListBaseAos* @_Target,
     std.NativeSlotM* @_Source)
   {
      return @_Target;
   }


   /// <summary>
   /// Returns _Target unchanged; _Source is not read.
   /// </summary>
   internal static std.ListBaseAou* ResolveAouAkz(
     std.ListBaseAou* @_Target,
     std.NativeSlotB* @_Source)
   {
      return @_Target;
   }


   /// <summary>
   /// Returns _Target unchanged; _Source is not read.
   /// </summary>
   internal static std.ListBaseAnv* ResolveAnvAnn(
     std.ListBaseAnv* @_Target,
     std.NativeSlotM* @_Source)
   {
      return @_Target;
   }


   /// <summary>
   /// Stores the node pointer read from *_Val into the slot at _Ptr. A null _Ptr means there is no
   /// slot, so nothing is written. _Val is not null-checked and must point at a readable node
   /// pointer.
   /// </summary>
   internal static void AssignAneNodePointer(std.ListNodeHolder._Node** @_Ptr, std.ListNodeHolder._Node** @_Val)
   {
      if (@_Ptr != null)
         *@_Ptr = *@_Val;
   }


   /// <summary>
   /// Returns _Target unchanged; _Source is not read.
   /// </summary>
   internal static std.ListBaseAot* ResolveAotAkz(std.ListBaseAot* @_Target, std.NativeSlotB* @_Source)
   {
      return @_Target;
   }


   /// <summary>
   /// Same null-guarded store as AssignAneNodePointer, for ListNode nodes.
   /// </summary>
   internal static void AssignAnfNodePointer(std.ListNode._Node** @_Ptr, std.ListNode._Node** @_Val)
   {
      if (@_Ptr != null)
         *@_Ptr = *@_Val;
   }


   /// <summary>
   /// Same pass-through, for a NativeSlotM source.
   /// </summary>
   internal static std.AuxAllocator* ResolveNqAnn(std.AuxAllocator* @_Target, std.NativeSlotM* @_Source)
   {
      return @_Target;
   }


   /// <summary>
   /// Runs DestroyUnparsedAtomNodeValue on the node first, then frees the memory only when bit 0 of _Flags is set. Without
   /// that bit the node is cleaned up but not freed, and the caller keeps ownership of the memory.
   /// The original pointer is returned either way.
   /// </summary>
   internal static void* DeallocateNode(std.ListNodeHolder._Node* @_Pnode, uint @_Flags)
   {
      Module1.DestroyUnparsedAtomNodeValue(@_Pnode);
      if (((int)@_Flags & 1) != 0)
          Module1.delete((void*)@_Pnode);
      return (void*)@_Pnode;
   }


   /// <summary>
   /// Reads the entry pointer stored at the iterator address _It. The other Dereference helpers
   /// below do the same for their element types.
   /// </summary>
   internal static RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry* DereferenceEditListIterator(
     RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry** @_It)
   {
      return *@_It;
   }


   /// <summary>
   /// Returns the caller's tag pointer unchanged; the range pointers are not inspected.
   /// </summary>
   internal static std.random_access_iterator_tag* ResolveRandomAccessTagEditList(
     std.random_access_iterator_tag* @_Tag,
     RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry** @_First,
     RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry** @_Last)
   {
      return @_Tag;
   }


   /// <summary>
   /// Returns a default-valued _Nonscalar_ptr_iterator_tag without looking at the range.
   /// MoveEditListRange takes that tag type as a parameter.
   /// </summary>
   internal static std._Nonscalar_ptr_iterator_tag EditListIteratorCategory(
     RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry** @_First,
     RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry** @_Last)
   {
      return default(std._Nonscalar_ptr_iterator_tag);
   }


   /// <summary>
   /// Moves 16-byte edit-list entries forward from [_First, _Last) to _Dest and returns one past
   /// the last written entry. None of the three tag parameters is read.
   /// </summary>
   internal static RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry* MoveEditListRange(
     RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry* @_First,
     RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry* @_Last,
     RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry* @_Dest,
     std.random_access_iterator_tag @_IteratorCategory,
     std._Nonscalar_ptr_iterator_tag @_PointerKind,
     std._Range_checked_iterator_tag @_Checked)
   {
      // The byte length is shifted right by 4 to count whole entries, then scaled back up by 16;
      // for 3 entries (48 bytes) the result is _Dest + 48.
      RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry* result = (RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry*)((byte*)@_Dest + ((byte*)@_Last - (byte*)@_First >> 4) * 16);
      // Source and target advance together in 16-byte steps from front to back. That order keeps
      // an overlapping move intact when _Dest is at or below _First.
      for (byte* source = (byte*)@_First, target = (byte*)@_Dest; source != (byte*)@_Last; source += 16, target += 16)
      {
          // When target and source are the same address, that pass writes nothing.
          if (target != source)
          {
              *(int*)(target + 4) = *(int*)(source + 4);
              *(int*)(target + 8) = *(int*)(source + 8);
              *(int*)(target + 12) = *(int*)(source + 12);
          }
      }
      return result;
   }


   /// <summary>
   /// Reads the uint pointer stored at _It.
   /// </summary>
   internal static uint* DereferenceUIntIterator(uint** @_It)
   {
      return *@_It;
   }


   /// <summary>
   /// Returns _Tag unchanged; the range is not inspected.
   /// </summary>
   internal static std.random_access_iterator_tag* ResolveRandomAccessTagUInt(
     std.random_access_iterator_tag* @_Tag,
     uint** @_First,
     uint** @_Last)
   {
      return @_Tag;
   }


   /// <summary>
   /// Returns a default-valued _Scalar_ptr_iterator_tag, the tag type that MoveUIntRange takes.
   /// </summary>
   internal static std._Scalar_ptr_iterator_tag UIntIteratorCategory(
     uint** @_First,
     uint** @_Last)
   {
      return default(std._Scalar_ptr_iterator_tag);
   }


   /// <summary>
   /// Forward counterpart of MoveBackwardUInt32: copies [_First, _Last) to start at _Dest in one
   /// memmove_s call and returns one past the end, e.g. _Dest + 16 for 4 values. The tag parameters
   /// are not read.
   /// </summary>
   internal static uint* MoveUIntRange(
     uint* @_First,
     uint* @_Last,
     uint* @_Dest,
     std.random_access_iterator_tag @_IteratorCategory,
     std._Scalar_ptr_iterator_tag @_PointerKind,
     std._Range_checked_iterator_tag @_Checked)
   {
      int count = (int)(IntPtr)(void*)@_Last - (int)(IntPtr)(void*)@_First >> 2;
      int byteCount = count * 4;
      uint* result = (uint*)((byte*)@_Dest + byteCount);
      // An empty range returns _Dest without calling memmove_s.
      if (count > 0)
          Module1.memmove_s((void*)@_Dest, (uint)byteCount, (void*)@_First, (uint)byteCount);
      return result;
   }


   /// <summary>
   /// Does the same forward copy as MoveUIntRange but keeps the element count unsigned; _Al is not
   /// used.
   /// </summary>
   internal static uint* MoveUIntRangeAllocator(uint* @_First, uint* @_Last, uint* @_Dest, std.NativeSlotB* @_Al)
   {
      uint count = (uint)((int)(IntPtr)(void*)@_Last - (int)(IntPtr)(void*)@_First >> 2);
      int byteCount = (int)count * 4;
      uint* result = (uint*)((byte*)@_Dest + byteCount);
      if (count > 0U)
          Module1.memmove_s((void*)@_Dest, (uint)byteCount, (void*)@_First, (uint)byteCount);
      return result;
   }


   /// <summary>
   /// Reads the time-to-sample entry pointer stored at _It.
   /// </summary>
   internal static RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry* DereferenceTimeToSampleIterator(
     RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry** @_It)
   {
      return *@_It;
   }


   /// <summary>
   /// Returns _Tag unchanged; the range is not inspected.
   /// </summary>
   internal static std.random_access_iterator_tag* ResolveRandomAccessTagTimeToSample(
     std.random_access_iterator_tag* @_Tag,
     RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry** @_First,
     RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry** @_Last)
   {
      return @_Tag;
   }


   /// <summary>
   /// Returns a default nonscalar tag, the tag type that MoveTimeToSampleRange takes.
   /// </summary>
   internal static std._Nonscalar_ptr_iterator_tag TimeToSampleIteratorCategory(
     RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry** @_First,
     RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry** @_Last)
   {
      return default(std._Nonscalar_ptr_iterator_tag);
   }


   /// <summary>
   /// Moves 12-byte time-to-sample entries forward to _Dest, one entry per pass, and returns one
   /// past the last written entry.
   /// </summary>
   internal static RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry* MoveTimeToSampleRange(
     RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry* @_First,
     RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry* @_Last,
     RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry* @_Dest,
     std.random_access_iterator_tag @_IteratorCategory,
     std._Nonscalar_ptr_iterator_tag @_PointerKind,
     std._Range_checked_iterator_tag @_Checked)
   {
      // Twelve is not a power of two, so the count comes from a division rather than a shift; 36
      // bytes give 3 entries and a result of _Dest + 36.
      RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry* result = (RalneRioQuickTime64Atom.TimeToSampleAtom.TimeToSampleTableEntry*)((byte*)@_Dest + ((byte*)@_Last - (byte*)@_First) / 12 * 12);
      for (byte* source = (byte*)@_First, target = (byte*)@_Dest; source != (byte*)@_Last; source += 12, target += 12)
      {
          // Passes where target and source are the same address write nothing.
          if (target != source)
          {
              *(int*)(target + 4) = *(int*)(source + 4);
              *(int*)(target + 8) = *(int*)(source + 8);
          }
      }
      return result;
   }


   /// <summary>
   /// Reads the sample-to-chunk entry pointer stored at _It.
   /// </summary>
   internal static RalneRioQuickTime64Atom.SampleToChunkAtom.SampleToChunkTableEntry* DereferenceSampleToChunkIterator(
     RalneRioQuickTime64Atom.SampleToChunkAtom.SampleToChunkTableEntry** @_It)
   {
      return *@_It;
   }


   /// <summary>
   /// Returns _Tag unchanged; the range is not inspected.
   /// </summary>
   internal static std.random_access_iterator_tag* ResolveRandomAccessTagSampleToChunk(
     std.random_access_iterator_tag* @_Tag,
     RalneRioQuickTime64Atom.SampleToChunkAtom.SampleToChunkTableEntry** @_First,
     RalneRioQuickTime64Atom.SampleToChunkAtom.SampleToChunkTableEntry** @_Last)
   {
      return @_Tag;
   }


   /// <summary>
   /// Returns a default nonscalar tag, the tag type that MoveSampleToChunkRange takes.
   /// </summary>
   internal static std._Nonscalar_ptr_iterator_tag SampleToChunkIteratorCategory(
     RalneRioQuickTime64Atom.SampleToChunkAtom.SampleToChunkTableEntry** @_First,
     RalneRioQuickTime64Atom.SampleToChunkAtom.SampleToChunkTableEntry** @_Last)
   {
      return default(std._Nonscalar_ptr_iterator_tag);
   }


   /// <summary>
   /// Moves 16-byte sample-to-chunk entries forward with the same loop shape as MoveEditListRange.
   /// For example, 2 entries make 32 bytes and a result of _Dest + 32.
   /// </summary>
   internal static RalneRioQuickTime64Atom.SampleToChunkAtom.SampleToChunkTableEntry* MoveSampleToChunkRange(
     RalneRioQuickTime64Atom.SampleToChunkAtom.SampleToChunkTableEntry* @_First,
     RalneRioQuickTime64Atom.SampleToChunkAtom.SampleToChunkTableEntry* @_Last,
     RalneRioQuickTime64Atom.SampleToChunkAtom.SampleToChunkTableEntry* @_Dest,
     std.random_access_iterator_tag @_IteratorCategory,
     std._Nonscalar_ptr_iterator_tag @_PointerKind,
     std._Range_checked_iterator_tag @_Checked)
   {
      RalneRioQuickTime64Atom.SampleToChunkAtom.SampleToChunkTableEntry* result = (RalneRioQuickTime64Atom.SampleToChunkAtom.SampleToChunkTableEntry*)((byte*)@_Dest + ((byte*)@_Last - (byte*)@_First >> 4) * 16);
      for (byte* source = (byte*)@_First, target = (byte*)@_Dest; source != (byte*)@_Last; source += 16, target += 16)
      {
          if (target != source)
          {
              *(int*)(target + 4) = *(int*)(source + 4);
              *(int*)(target + 8) = *(int*)(source + 8);
              *(int*)(target + 12) = *(int*)(source + 12);
          }
      }
      return result;
   }


   /// <summary>
   /// Reads the ulong pointer stored at _It.
   /// </summary>
   internal static ulong* DereferenceULongIterator(ulong** @_It)
   {
      return *@_It;
   }


   /// <summary>
   /// Returns _Tag unchanged; the range is not inspected.
   /// </summary>
   internal static std.random_access_iterator_tag* ResolveRandomAccessTagULong(
     std.random_access_iterator_tag* @_Tag,
     ulong** @_First,
     ulong** @_Last)
   {
      return @_Tag;
   }


   /// <summary>
   /// Returns a default scalar tag, the tag type that MoveULongRange takes.
   /// </summary>
   internal static std._Scalar_ptr_iterator_tag ULongIteratorCategory(
     ulong** @_First,
     ulong** @_Last)
   {
      return default(std._Scalar_ptr_iterator_tag);
   }


   /// <summary>
   /// Copies ulong values forward with one memmove_s call. The byte length is shifted right by 3 to
   /// count whole 8-byte elements, so 24 bytes give 3 values and a result of _Dest + 24.
   /// </summary>
   internal static ulong* MoveULongRange(
     ulong* @_First,
     ulong* @_Last,
     ulong* @_Dest,
     std.random_access_iterator_tag @_IteratorCategory,
     std._Scalar_ptr_iterator_tag @_PointerKind,
     std._Range_checked_iterator_tag @_Checked)
   {
      int count = (int)(IntPtr)@_Last - (int)(IntPtr)@_First >> 3;
      int byteCount = count * 8;
      ulong* result = (ulong*)((byte*)@_Dest + byteCount);
      if (count > 0)
          Module1.memmove_s((void*)@_Dest, (uint)byteCount, (void*)@_First, (uint)byteCount);
      return result;
   }


   /// <summary>
   /// Does the same forward ulong copy with an unsigned count; _Al is not used.
   /// </summary>
   internal static ulong* MoveULongRangeAllocator(ulong* @_First, ulong* @_Last, ulong* @_Dest, std.NativeSlotG* @_Al)
   {
      uint count = (uint)((int)(IntPtr)@_Last - (int)(IntPtr)@_First >> 3);
      int byteCount = (int)count * 8;
      ulong* result = (ulong*)((byte*)@_Dest + byteCount);
      if (count > 0U)
          Module1.memmove_s((void*)@_Dest, (uint)byteCount, (void*)@_First, (uint)byteCount);
      return result;
   }


   /// <summary>
   /// Reads the composition-offset entry pointer stored at _It.
   /// </summary>
   internal static RalneRioQuickTime64Atom.CompositionOffsetsAtom.CompositionOffsetsTableEntry*
       DereferenceCompositionOffsetsIterator(RalneRioQuickTime64Atom.CompositionOffsetsAtom.CompositionOffsetsTableEntry** @_It)
   {
      return *@_It;
   }


   /// <summary>
   /// Returns _Tag unchanged; the range is not inspected.
   /// </summary>
   internal static std.random_access_iterator_tag* ResolveRandomAccessTagCompositionOffsets(
     std.random_access_iterator_tag* @_Tag,
     RalneRioQuickTime64Atom.CompositionOffsetsAtom.CompositionOffsetsTableEntry** @_First,
     RalneRioQuickTime64Atom.CompositionOffsetsAtom.CompositionOffsetsTableEntry** @_Last)
   {
      return @_Tag;
   }


   /// <summary>
   /// Returns a default nonscalar tag, the tag type that MoveCompositionOffsetsRange takes.
   /// </summary>
   internal static std._Nonscalar_ptr_iterator_tag CompositionOffsetsIteratorCategory(
     RalneRioQuickTime64Atom.CompositionOffsetsAtom.CompositionOffsetsTableEntry** @_First,
     RalneRioQuickTime64Atom.CompositionOffsetsAtom.CompositionOffsetsTableEntry** @_Last)
   {
      return default(std._Nonscalar_ptr_iterator_tag);
   }


   /// <summary>
   /// Moves 12-byte composition-offset entries forward, one per pass, skipping passes where target
   /// equals source. It returns _Dest plus the whole-entry byte length, e.g. _Dest + 24 for 2
   /// entries.
   /// </summary>
   internal static RalneRioQuickTime64Atom.CompositionOffsetsAtom.CompositionOffsetsTableEntry*
     MoveCompositionOffsetsRange(
     RalneRioQuickTime64Atom.CompositionOffsetsAtom.CompositionOffsetsTableEntry* @_First,
     RalneRioQuickTime64Atom.CompositionOffsetsAtom.CompositionOffsetsTableEntry* @_Last,
     RalneRioQuickTime64Atom.CompositionOffsetsAtom.CompositionOffsetsTableEntry* @_Dest,
     std.random_access_iterator_tag @_IteratorCategory,
     std._Nonscalar_ptr_iterator_tag @_PointerKind,
     std._Range_checked_iterator_tag @_Checked)
   {
      RalneRioQuickTime64Atom.CompositionOffsetsAtom.CompositionOffsetsTableEntry* result = (RalneRioQuickTime64Atom.CompositionOffsetsAtom.CompositionOffsetsTableEntry*)((byte*)@_Dest + ((byte*)@_Last - (byte*)@_First) / 12 * 12);
      for (byte* source = (byte*)@_First, target = (byte*)@_Dest; source != (byte*)@_Last; source += 12, target += 12)
      {
          if (target != source)
          {
              *(int*)(target + 4) = *(int*)(source + 4);
              *(int*)(target + 8) = *(int*)(source + 8);
          }
      }
      return result;
   }


   /// <summary>
   /// Reads the byte pointer stored at _It.
   /// </summary>
   internal static byte* DereferenceByteIterator(byte** @_It)
   {
      return *@_It;
   }


   /// <summary>
   /// Returns _Tag unchanged; the range is not inspected.
   /// </summary>
   internal static std.random_access_iterator_tag* ResolveRandomAccessTagByte(
     std.random_access_iterator_tag* @_Tag,
     byte** @_First,
     byte** @_Last)
   {
      return @_Tag;
   }


   /// <summary>
   /// Returns a default scalar tag, the tag type that MoveByteRange takes.
   /// </summary>
   internal static std._Scalar_ptr_iterator_tag ByteIteratorCategory(byte** @_First, byte** @_Last)
   {
      return default(std._Scalar_ptr_iterator_tag);
   }


   /// <summary>
   /// Byte elements need no scaling: the raw pointer difference is both the element count and the
   /// byte length, so 10 bytes give a result of _Dest + 10.
   /// </summary>
   internal static byte* MoveByteRange(
     byte* @_First,
     byte* @_Last,
     byte* @_Dest,
     std.random_access_iterator_tag @_IteratorCategory,
     std._Scalar_ptr_iterator_tag @_PointerKind,
     std._Range_checked_iterator_tag @_Checked)
   {
      int byteCount = (int)(IntPtr)@_Last - (int)(IntPtr)@_First;
      byte* result = @_Dest + byteCount;
      if (byteCount > 0)
          Module1.memmove_s((void*)@_Dest, (uint)byteCount, (void*)@_First, (uint)byteCount);
      return result;
   }


   /// <summary>
   /// Does the same forward byte copy with an unsigned length; _Al is not used.
   /// </summary>
   internal static byte* MoveByteRangeAllocator(byte* @_First, byte* @_Last, byte* @_Dest, std.NativeSlotI* @_Al)
   {
      uint byteCount = (uint)((int)(IntPtr)@_Last - (int)(IntPtr)@_First);
      byte* result = @_Dest + (int)byteCount;
      if (byteCount > 0U)
          Module1.memmove_s((void*)@_Dest, byteCount, (void*)@_First, byteCount);
      return result;
   }


   /// <summary>
   /// Reads the sample-access entry pointer stored at _It.
   /// </summary>
   internal static RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry* DereferenceSampleAccessIterator(
     RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry** @_It)
   {
      return *@_It;
   }


   /// <summary>
   /// Returns _Tag unchanged; the range is not inspected.
   /// </summary>
   internal static std.random_access_iterator_tag* ResolveRandomAccessTagSampleAccess(
     std.random_access_iterator_tag* @_Tag,
     RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry** @_First,
     RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry** @_Last)
   {
      return @_Tag;
   }


   /// <summary>
   /// Returns a default nonscalar tag, the tag type that MoveSampleAccessRange takes.
   /// </summary>
   internal static std._Nonscalar_ptr_iterator_tag SampleAccessIteratorCategory(
     RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry** @_First,
     RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry** @_Last)
   {
      return default(std._Nonscalar_ptr_iterator_tag);
   }


   /// <summary>
   /// Moves 8-byte sample-access entries forward as two int stores per entry. For example, 4
   /// entries make 32 bytes and a result of _Dest + 32.
   /// </summary>
   internal static RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry* MoveSampleAccessRange(
     RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry* @_First,
     RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry* @_Last,
     RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry* @_Dest,
     std.random_access_iterator_tag @_IteratorCategory,
     std._Nonscalar_ptr_iterator_tag @_PointerKind,
     std._Range_checked_iterator_tag @_Checked)
   {
      RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry* result = (RalneRioQuickTime64Atom.SampleTableAtom.SampleAccessOptimizationEntry*)((byte*)@_Dest + ((byte*)@_Last - (byte*)@_First >> 3) * 8);
      for (byte* source = (byte*)@_First, target = (byte*)@_Dest; source != (byte*)@_Last; source += 8, target += 8)
      {
          // If target and source are the same address, the entry is left as it is.
          if (target != source)
          {
              *(int*)target = *(int*)source;
              *(int*)(target + 4) = *(int*)(source + 4);
          }
      }
      return result;
   }


   /// <summary>
   /// Empty body: neither the entries nor _Al are touched.
   /// </summary>
   internal static void DestroyEditListEntries(
     RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry* @_First,
     RalneRioQuickTime64Atom.EditListAtom.EditListTableEntry* @_Last,
     std.NativeSlotA* @_Al,
     std._Nonscalar_ptr_iterator_tag @_PointerKind)
   {
   }


   /// <summary>
   /// Empty body: the uint range and _Al are left untouched.
   /// </summary>
   internal static void DestroyUIntRange(
     uint* @_First,
     uint* @_Last,
     std.NativeSlotB* @_Al,
     std._Scalar_ptr_iterator_tag @_PointerKind)
   {
   }


   /// <summary>
   /// Counted fill: writes *_Val into _Count consecutive uint slots starting at _First, reading
   /// *_Val again on each pass. A count of 0 writes nothing. _Al and the tags are not read.
   /// </summary>
   internal static void FillUIntRange(
     uint* @_First,
     uint @_Count,
     uint* @_Val,
     std.NativeSlotB* @_Al,
     std._Scalar_ptr_iterator_tag @_PointerKind,
     std._Range_checked_iterator_tag @_Checked)
   {
      uint* target = @_First;
      for (uint remaining = @_Count; remaining > 0U; remaining = remaining - 1U)
      {
          *target = *@_Val;
          target = (uint*)((byte*)target + 4);
      }
   }


   /// <summary>
   /// Reads the track-reference record pointer stored at _It.
   /// </summary>
   internal static RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom* DereferenceTrackReferenceIterator(
     RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom** @_It)
   {
      return *@_It;
   }


   /// <summary>
   /// Returns _Tag unchanged; the range is not inspected.
   /// </summary>
   internal static std.random_access_iterator_tag* ResolveRandomAccessTagTrackReference(
     std.random_access_iterator_tag* @_Tag,
     RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom** @_First,
     RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom** @_Last)
   {
      return @_Tag;
   }


   /// <summary>
   /// Returns a default nonscalar tag without looking at the range.
   /// </summary>
   internal static std._Nonscalar_ptr_iterator_tag TrackReferenceIteratorCategory(
     RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom** @_First,
     RalneRioQuickTime64Atom.TrackReferenceAtom.TrackReferenceTypeAtom** @_Last)
   {
      return default(std._Nonscalar_ptr_iterator_tag);
   }


   /// <summary>
   /// Reads the pointer-slot address stored at _It.
   /// </summary>
   internal static RalneRioQuickTime64Atom.SampleDescriptionCF** DereferenceSampleDescriptionIterator(
     RalneRioQuickTime64Atom.SampleDescriptionCF*** @_It)
   {
      return *@_It;
   }


   /// <summary>
   /// Returns _Tag unchanged; the range is not inspected.
   /// </summary>
   internal static std.random_access_iterator_tag* ResolveRandomAccessTagSampleDescription(
     std.random_access_iterator_tag* @_Tag,
     RalneRioQuickTime64Atom.SampleDescriptionCF*** @_First,
     RalneRioQuickTime64Atom.SampleDescriptionCF*** @_Last)
   {
      return @_Tag;
   }


   /// <summary>
   /// Returns a default scalar tag, the tag type that MoveSampleDescriptionRange takes, which
   /// copies the slots as one raw block.
   /// </summary>
   internal static std._Scalar_ptr_iterator_tag SampleDescriptionIteratorCategory(
     RalneRioQuickTime64Atom.SampleDescriptionCF*** @_First,
     RalneRioQuickTime64Atom.SampleDescriptionCF*** @_Last)
   {
      return default(std._Scalar_ptr_iterator_tag);
   }


   /// <summary>
   /// Copies 4-byte pointer slots forward to _Dest as one block; 6 slots make 24 bytes and a result
   /// of _Dest + 24. An empty range returns _Dest without copying.
   /// </summary>
   internal static RalneRioQuickTime64Atom.SampleDescriptionCF** MoveSampleDescriptionRange(
     RalneRioQuickTime64Atom.SampleDescriptionCF** @_First,
     RalneRioQuickTime64Atom.SampleDescriptionCF** @_Last,
     RalneRioQuickTime64Atom.SampleDescriptionCF** @_Dest,
     std.random_access_iterator_tag @_IteratorCategory,
     std._Scalar_ptr_iterator_tag @_PointerKind,
     std._Range_checked_iterator_tag @_Checked)
   {
      int count = (int)((int)(IntPtr)(void*)@_Last - (int)(IntPtr)(void*)@_First >> 2);
      int byteCount = count * 4;
      RalneRioQuickTime64Atom.SampleDescriptionCF** result = (RalneRioQuickTime64Atom.SampleDescriptionCF**)((byte*)@_Dest + byteCount);
      if (count > 0)
          Module1.memmove_s((void*)@_Dest, (uint)byteCount, (void*)@_First, (uint)byteCount);
      return result;
   }


   /// <summary>
   /// Counted fill of pointer slots: stores *_Val into _Count consecutive 4-byte slots starting at
   /// _First. A count of 0 leaves memory untouched, and _Al and the tags are not read.
   /// </summary>
   internal static void FillSampleDescriptionRange(
     RalneRioQuickTime64Atom.SampleDescriptionCF** @_First,
     uint @_Count,
     RalneRioQuickTime64Atom.SampleDescriptionCF** @_Val,
     std.NativeSlotD* @_Al,
     std._Scalar_ptr_iterator_tag @_PointerKind,
     std._Range_checked_iterator_tag @_Checked)
   {
      RalneRioQuickTime64Atom.SampleDescriptionCF** target = @_First;
      for (uint remaining = @_Count; remaining > 0U; remaining = remaining - 1U)
      {
          *target = *@_Val;
          target = (RalneRioQuickTime64Atom.SampleDescriptionCF**)((byte*)target + 4);
      }
   }
}
