/*
 * Pointer helpers for native list, tree and value-node containers in unmanaged memory, each
 * reaching a field at a fixed byte offset from a node or container pointer. The accessors return
 * these field addresses. The Destroy methods walk node chains and free them with delete, first
 * releasing the string held at offset 12 of tree nodes. The Allocate methods create a 4-byte block
 * that points back to its owner and store the block in the owner's first word. Iterator
 * initializers fill a two-word record holding the container's first word and a node pointer, while
 * several Assign and Release helpers only return their first argument or have empty bodies.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.VisualC;
using std;

internal partial class Module1
{
  /// <summary>
  /// A list node's value starts 16 bytes past the node's start; no null check is made, so the
  /// caller must pass a live node.
  /// </summary>
  internal static unsafe ListHeadRef* NodeValuePtr(ListNodeAllocator._Node* _Pnode) {
    return (ListHeadRef*)((byte*)_Pnode + 16);
  }

  /// <summary>
  /// Returns the same constant as MaxListSize and ignores self, so the two limits agree only while
  /// the two literals match.
  /// </summary>
  internal static unsafe uint MaxListNodeCount(ListContainer* self) {
    return 268435455u;
  }

  /// <summary>
  /// Makes two loads: it reads the pointer stored 24 bytes into the container, then returns the
  /// address 8 bytes into the block it points to; a null pointer at +24 gives an invalid address,
  /// not null.
  /// </summary>
  internal static unsafe ListNodeAllocator._Node** GetListHeadSlot(ListContainer* self) {
    return (ListNodeAllocator._Node**)(*(byte**)((byte*)self + 24) + 8);
  }

  /// <summary>
  /// Returns self without reading other, so this assignment copies no state.
  /// </summary>
  [SpecialName]
  internal static unsafe NativeHandleB* AssignAllocatorBase(NativeHandleB* self, NativeHandleB* other) {
    return self;
  }

  /// <summary>
  /// Frees the node with delete and ignores count, so a block of several nodes passed here is
  /// released as one node.
  /// </summary>
  internal static unsafe void DeallocateListNode(ListNodeAllocatorRef* self, ListNodeAllocator._Node* _Ptr, uint count) {
    delete(_Ptr);
  }

  /// <summary>
  /// Empty body, so the slot is left as it was.
  /// </summary>
  internal static unsafe void ReleaseListNodeSlot(ListNodeAllocatorPtr* self, ListNodeAllocator._Node** _Ptr) {
  }

  /// <summary>
  /// A tree node's flag byte sits at offset 44.
  /// </summary>
  internal static unsafe sbyte* GetTreeNodeFlagPtr(TreeNodeAllocator._Node* _Pnode) {
    return (sbyte*)((byte*)_Pnode + 44);
  }

  /// <summary>
  /// Returns the link stored 4 bytes into the node.
  /// </summary>
  internal static unsafe TreeNodeAllocator._Node** GetTreeLeftPtr(TreeNodeAllocator._Node* _Pnode) {
    return (TreeNodeAllocator._Node**)((byte*)_Pnode + 4);
  }

  /// <summary>
  /// The tree node payload at offset 12 is the same storage that ReleaseString clears in the
  /// Destroy and Free helpers below.
  /// </summary>
  internal static unsafe TreeNodeValueStorage* GetTreeNodeStoragePtr(TreeNodeAllocator._Node* _Pnode) {
    return (TreeNodeValueStorage*)((byte*)_Pnode + 12);
  }

  /// <summary>
  /// Returns the same constant as MaxTreeSize.
  /// </summary>
  internal static unsafe uint MaxTreeNodeCount(TreeContainer* self) {
    return 134217727u;
  }

  /// <summary>
  /// Takes the same two-load path as GetListHeadSlot: it follows the pointer at +24 and steps 8
  /// bytes into that block.
  /// </summary>
  internal static unsafe TreeNodeAllocator._Node** GetTreeHeadSlot(TreeContainer* self) {
    return (TreeNodeAllocator._Node**)(*(byte**)((byte*)self + 24) + 8);
  }

  [SpecialName]
  internal static unsafe NativeHandleC* AssignTreeAllocatorBase(NativeHandleC* self, NativeHandleC* other) {
    return self;
  }

  internal static unsafe void DeallocateTreeNode(TreeNodeAllocatorRef* self, TreeNodeAllocator._Node* _Ptr, uint count) {
    delete(_Ptr);
  }

  internal static unsafe void ReleaseTreeNodeSlot(TreeNodeAllocatorPtr* self, TreeNodeAllocator._Node** _Ptr) {
  }

  internal static unsafe ValueNodeStorage* GetValueNodeStorage(ValueNodeAllocator._Node* _Pnode) {
    return (ValueNodeStorage*)((byte*)_Pnode + 12);
  }

  /// <summary>
  /// A plain reinterpretation: the storage is read as a ContainerBase at the same address.
  /// </summary>
  internal static unsafe ContainerBase* AsStorageBlock(ValueNodeStorage* _Val) {
    return (ContainerBase*)_Val;
  }

  /// <summary>
  /// An empty iterator has both words null, with the container word at 0 and the node word at +4.
  /// </summary>
  internal static unsafe ListContainer.const_iterator* InitListIterator(ListContainer.const_iterator* self) {
    *(void**)self = null;
    *(void**)((byte*)self + 4) = null;
    return self;
  }

  /// <summary>
  /// The node is stored before the container check; a null container is reported through
  /// _invalid_parameter_noinfo, and then the container's first word is copied into the iterator's
  /// first slot.
  /// </summary>
  internal static unsafe ListContainer.const_iterator* InitListIteratorAt(ListContainer.const_iterator* self, ListNodeAllocator._Node* _Pnode, ListContainer* _Plist) {
    *(void**)self = null;
    *(ListNodeAllocator._Node**)((byte*)self + 4) = _Pnode;
    if (_Plist == null) {
      _invalid_parameter_noinfo();
    }
    *(void**)self = *(void**)_Plist;
    return self;
  }

  /// <summary>
  /// Moves the iterator in place through ListIteratorIncrement and returns it, so calls can be
  /// chained.
  /// </summary>
  internal static unsafe ListContainer.const_iterator* AdvanceListIterator(ListContainer.const_iterator* self) {
    ListIteratorIncrement(self);
    return self;
  }

  internal static unsafe ListContainer.const_iterator* RetreatListIterator(ListContainer.const_iterator* self) {
    ListIteratorDecrement(self);
    return self;
  }

  internal static unsafe TreeContainer.const_iterator* InitTreeIterator(TreeContainer.const_iterator* self) {
    *(void**)self = null;
    *(void**)((byte*)self + 4) = null;
    return self;
  }

  /// <summary>
  /// Uses the same layout as InitListIteratorAt, with the container word at 0 and the node at +4.
  /// </summary>
  internal static unsafe TreeContainer.const_iterator* InitTreeIteratorAt(TreeContainer.const_iterator* self, TreeNodeAllocator._Node* _Pnode, TreeContainer* _Plist) {
    *(void**)self = null;
    *(TreeNodeAllocator._Node**)((byte*)self + 4) = _Pnode;
    if (_Plist == null) {
      _invalid_parameter_noinfo();
    }
    *(void**)self = *(void**)_Plist;
    return self;
  }

  internal static unsafe TreeContainer.const_iterator* AdvanceTreeIterator(TreeContainer.const_iterator* self) {
    TreeIteratorIncrement(self);
    return self;
  }

  internal static unsafe TreeContainer.const_iterator* RetreatTreeIterator(TreeContainer.const_iterator* self) {
    TreeIteratorDecrement(self);
    return self;
  }

  /// <summary>
  /// Zeroes the first 4 bytes and returns self; the three Reset helpers below do the same.
  /// </summary>
  internal static unsafe ListAllocatorFlagA* ResetListAllocatorFlagA(ListAllocatorFlagA* self) {
    *(int*)self = 0;
    return self;
  }

  internal static unsafe ListAllocatorFlagB* ResetListAllocatorFlagB(ListAllocatorFlagB* self) {
    *(int*)self = 0;
    return self;
  }

  internal static unsafe TreeAllocatorFlagA* ResetTreeAllocatorFlagA(TreeAllocatorFlagA* self) {
    *(int*)self = 0;
    return self;
  }

  internal static unsafe TreeAllocatorFlagB* ResetTreeAllocatorFlagB(TreeAllocatorFlagB* self) {
    *(int*)self = 0;
    return self;
  }

  /// <summary>
  /// Ignores self and returns the same constant as MaxListNodeCount.
  /// </summary>
  internal static unsafe uint MaxListSize(NativeHandleB* self) {
    return 268435455u;
  }

  internal static unsafe uint MaxTreeSize(NativeHandleC* self) {
    return 134217727u;
  }

  /// <summary>
  /// Value nodes keep their flag byte at offset 45, one past the tree node flag at 44.
  /// </summary>
  internal static unsafe sbyte* GetValueNodeFlagPtr(ValueNodeAllocator._Node* _Pnode) {
    return (sbyte*)((byte*)_Pnode + 45);
  }

  /// <summary>
  /// Returns the link at offset 0 of the node.
  /// </summary>
  internal static unsafe ValueNodeAllocator._Node** GetValueNodeParentPtr(ValueNodeAllocator._Node* _Pnode) {
    return (ValueNodeAllocator._Node**)_Pnode;
  }

  internal static unsafe ValueNodeAllocator._Node** GetValueNodeRightPtr(ValueNodeAllocator._Node* _Pnode) {
    return (ValueNodeAllocator._Node**)((byte*)_Pnode + 8);
  }

  /// <summary>
  /// Unlike the list and tree head slots, this steps 4 bytes, not 8, into the block referenced at
  /// +24.
  /// </summary>
  internal static unsafe ValueNodeAllocator._Node** GetValueHeadSlot(ValueContainer* self) {
    return (ValueNodeAllocator._Node**)(*(byte**)((byte*)self + 24) + 4);
  }

  /// <summary>
  /// Frees a chain of nodes. The loop follows the pointer at offset 0 and recurses into the pointer
  /// at offset 8, and it stops at the first node whose byte at +33 is nonzero. Example: root R has
  /// 0 at +33 and its offset-0 link leads to S, which has a nonzero byte; the code recurses into
  /// R's +8 link, deletes R and stops at S, which is not freed.
  /// </summary>
  internal static unsafe void DestroyListNodes(ListContainer* self, ListNodeAllocator._Node* _Rootnode) {
    ListNodeAllocator._Node* next = _Rootnode;
    // A root whose byte at +33 is already nonzero frees nothing.
    if (*((sbyte*)_Rootnode + 33) == 0) {
      do {
        DestroyListNodes(self, *(ListNodeAllocator._Node**)((byte*)next + 8));
        // The link is read before delete, so the walk never reads a freed node.
        next = *(ListNodeAllocator._Node**)next;
        delete(_Rootnode);
        _Rootnode = next;
      } while (*((sbyte*)next + 33) == 0);
    }
  }

  /// <summary>
  /// Allocates a 4-byte block that holds a pointer back to self and stores the block's address in
  /// self's first word; _Parg and _Al are unused. If AllocateMemory returns null, null is stored.
  /// </summary>
  internal static unsafe ListNodeAllocator* AllocateListHead(ListNodeAllocator* self, StateAllocationArgs* _Parg, NativeHandleB* _Al) {
    void* block = AllocateMemory(4u);
    _Aux_cont* proxy;
    bool constructed = false;
    // constructed becomes true once the proxy is set, so the finally block deletes the block only
    // when an exception interrupts before that point.
    try {
      if (block != null) {
        *(void**)block = self;
        proxy = (_Aux_cont*)block;
      } else {
        proxy = null;
      }
      constructed = true;
    } finally {
      if (!constructed) {
        delete(block, block);
      }
    }
    *(_Aux_cont**)self = proxy;
    return self;
  }

  internal static unsafe void ReleaseListNode(ListNodeAllocatorRef* self, ListNodeAllocator._Node* _Ptr) {
  }

  internal static unsafe void StoreListNodePointer(ListNodeAllocatorPtr* self, ListNodeAllocator._Node** _Ptr, ListNodeAllocator._Node** _Val) {
    if (_Ptr != null) {
      *_Ptr = *_Val;
    }
  }

  /// <summary>
  /// Walks the chain like DestroyListNodes, but its stop flag is at +45 and it releases each node's
  /// string at +12 before the delete.
  /// </summary>
  internal static unsafe void DestroyTreeNodes(TreeContainer* self, TreeNodeAllocator._Node* _Rootnode) {
    TreeNodeAllocator._Node* next = _Rootnode;
    if (*((sbyte*)_Rootnode + 45) == 0) {
      do {
        DestroyTreeNodes(self, *(TreeNodeAllocator._Node**)((byte*)next + 8));
        next = *(TreeNodeAllocator._Node**)next;
        TreeNodeValueStorage* storage = (TreeNodeValueStorage*)((byte*)_Rootnode + 12);
        // The release has to come before delete, because the storage lives inside the node.
        ReleaseString((ContainerBase*)storage);
        delete(_Rootnode);
        _Rootnode = next;
      } while (*((sbyte*)next + 45) == 0);
    }
  }

  /// <summary>
  /// Follows the same back-pointer block pattern as AllocateListHead; _Parg and _Al are unused.
  /// </summary>
  internal static unsafe TreeNodeAllocator* AllocateTreeHead(TreeNodeAllocator* self, AllocationArgs* _Parg, NativeHandleC* _Al) {
    void* block = AllocateMemory(4u);
    _Aux_cont* proxy;
    bool constructed = false;
    try {
      if (block != null) {
        *(void**)block = self;
        proxy = (_Aux_cont*)block;
      } else {
        proxy = null;
      }
      constructed = true;
    } finally {
      if (!constructed) {
        delete(block, block);
      }
    }
    *(_Aux_cont**)self = proxy;
    return self;
  }

  /// <summary>
  /// Releases only the node's string; the node itself is not freed.
  /// </summary>
  internal static unsafe void DestroyTreeStorage(TreeNodeAllocatorRef* self, TreeNodeAllocator._Node* _Ptr) {
    TreeNodeValueStorage* storage = (TreeNodeValueStorage*)((byte*)_Ptr + 12);
    ReleaseString((ContainerBase*)storage);
  }

  /// <summary>
  /// Writes *_Val into *_Ptr only when _Ptr is non-null; _Val is read without a check.
  /// </summary>
  internal static unsafe void StoreTreeNodePointer(TreeNodeAllocatorPtr* self, TreeNodeAllocator._Node** _Ptr, TreeNodeAllocator._Node** _Val) {
    if (_Ptr != null) {
      *_Ptr = *_Val;
    }
  }

  internal static unsafe ValueNodeAllocator._Node** GetValueLeftPtr(ValueNodeAllocator._Node* _Pnode) {
    return (ValueNodeAllocator._Node**)((byte*)_Pnode + 4);
  }

  /// <summary>
  /// Follows the same pattern as AllocateListHead; _Parg is taken by value and unused.
  /// </summary>
  internal static unsafe DequeAllocatorBlock* AllocateDequeBlock(DequeAllocatorBlock* self, StateAllocationArgs _Parg, NativeHandleB* _Al) {
    void* block = AllocateMemory(4u);
    _Aux_cont* proxy;
    bool constructed = false;
    try {
      if (block != null) {
        *(void**)block = self;
        proxy = (_Aux_cont*)block;
      } else {
        proxy = null;
      }
      constructed = true;
    } finally {
      if (!constructed) {
        delete(block, block);
      }
    }
    *(_Aux_cont**)self = proxy;
    return self;
  }

  /// <summary>
  /// Follows the same back-pointer block pattern, storing the block in self's first word.
  /// </summary>
  internal static unsafe MapAllocatorBlock* AllocateMapBlock(MapAllocatorBlock* self, AllocationArgs _Parg, NativeHandleC* _Al) {
    void* block = AllocateMemory(4u);
    _Aux_cont* proxy;
    bool constructed = false;
    try {
      if (block != null) {
        *(void**)block = self;
        proxy = (_Aux_cont*)block;
      } else {
        proxy = null;
      }
      constructed = true;
    } finally {
      if (!constructed) {
        delete(block, block);
      }
    }
    *(_Aux_cont**)self = proxy;
    return self;
  }

  /// <summary>
  /// Follows the same pattern, with no argument struct.
  /// </summary>
  internal static unsafe HandleAllocatorBlock* AllocateHandleBlock(HandleAllocatorBlock* self, NativeHandleB* _Al) {
    void* block = AllocateMemory(4u);
    _Aux_cont* proxy;
    bool constructed = false;
    try {
      if (block != null) {
        *(void**)block = self;
        proxy = (_Aux_cont*)block;
      } else {
        proxy = null;
      }
      constructed = true;
    } finally {
      if (!constructed) {
        delete(block, block);
      }
    }
    *(_Aux_cont**)self = proxy;
    return self;
  }

  /// <summary>
  /// Follows the same pattern, with no argument struct.
  /// </summary>
  internal static unsafe PoolAllocatorBlock* AllocatePoolBlock(PoolAllocatorBlock* self, NativeHandleC* _Al) {
    void* block = AllocateMemory(4u);
    _Aux_cont* proxy;
    bool constructed = false;
    try {
      if (block != null) {
        *(void**)block = self;
        proxy = (_Aux_cont*)block;
      } else {
        proxy = null;
      }
      constructed = true;
    } finally {
      if (!constructed) {
        delete(block, block);
      }
    }
    *(_Aux_cont**)self = proxy;
    return self;
  }

  /// <summary>
  /// Copies 12 bytes in two steps: 8 bytes as a long, then 4 bytes as an int at offset 8.
  /// </summary>
  internal static unsafe ListHeadRef* CopyRangeValue(ListHeadRef* self, RangeValue* _Right) {
    *(long*)self = *(long*)_Right;
    *(int*)((byte*)self + 8) = *(int*)((byte*)_Right + 8);
    return self;
  }

  /// <summary>
  /// Empty body; the handle is left as it was.
  /// </summary>
  internal static unsafe void ReleaseListNodeHandle(ListNodeAllocator._Node** _Ptr) {
  }

  internal static unsafe void ReleaseTreeNodeHandle(TreeNodeAllocator._Node** _Ptr) {
  }

  internal static unsafe ListNodeAllocatorPtr* AssignListNodeAlias(ListNodeAllocatorPtr* self, NativeHandleB* other) {
    return self;
  }

  internal static unsafe TreeNodeAllocatorPtr* AssignTreeNodeAlias(TreeNodeAllocatorPtr* self, NativeHandleC* other) {
    return self;
  }

  internal static unsafe ListNodeAllocatorRef* AssignListRef(ListNodeAllocatorRef* self, NativeHandleB* other) {
    return self;
  }

  internal static unsafe void ReleaseListNodePtr(ListNodeAllocator._Node* _Ptr) {
  }

  /// <summary>
  /// Writes *_Val into *_Ptr only when _Ptr is non-null.
  /// </summary>
  internal static unsafe void StoreListSlotPointer(ListNodeAllocator._Node** _Ptr, ListNodeAllocator._Node** _Val) {
    if (_Ptr != null) {
      *_Ptr = *_Val;
    }
  }

  internal static unsafe TreeNodeAllocatorRef* AssignTreeRef(TreeNodeAllocatorRef* self, NativeHandleC* other) {
    return self;
  }

  /// <summary>
  /// Releases the string at offset 12 and leaves the node allocated.
  /// </summary>
  internal static unsafe void DestroyNodeStorage(TreeNodeAllocator._Node* _Ptr) {
    TreeNodeValueStorage* storage = (TreeNodeValueStorage*)((byte*)_Ptr + 12);
    ReleaseString((ContainerBase*)storage);
  }

  internal static unsafe void StoreTreeSlotPointer(TreeNodeAllocator._Node** _Ptr, TreeNodeAllocator._Node** _Val) {
    if (_Ptr != null) {
      *_Ptr = *_Val;
    }
  }

  internal static unsafe AuxAllocator* AssignQueueAllocator(AuxAllocator* self, NativeHandleB* other) {
    return self;
  }

  internal static unsafe AuxAllocator* AssignQueueAllocatorAlt(AuxAllocator* self, NativeHandleC* other) {
    return self;
  }

  /// <summary>
  /// Always releases the string at +12, but deletes the node only when bit 0 of flags is set: flags
  /// 1 or 3 free it, flags 0 or 2 keep it. The passed pointer is returned in both cases.
  /// </summary>
  internal static unsafe void* FreeTreeNodeStorage(TreeNodeAllocator._Node* node, uint flags) {
    TreeNodeValueStorage* storage = (TreeNodeValueStorage*)((byte*)node + 12);
    ReleaseString((ContainerBase*)storage);
    if ((flags & 1u) != 0u) {
      delete(node);
    }
    return node;
  }

  /// <summary>
  /// Performs the same release as DestroyNodeStorage, without freeing the node.
  /// </summary>
  internal static unsafe void ClearTreeNodeStorage(TreeNodeAllocator._Node* node) {
    TreeNodeValueStorage* storage = (TreeNodeValueStorage*)((byte*)node + 12);
    ReleaseString((ContainerBase*)storage);
  }

  /// <summary>
  /// Registers StaticCleanupCallback through _atexit_m so that it runs at exit.
  /// </summary>
  internal static unsafe void RegisterExitHandler() {
    _atexit_m(&StaticCleanupCallback);
  }
}
