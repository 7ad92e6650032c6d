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
  /// The stored value sits 16 bytes into a list node. The node layout must match the native side.
  /// </summary>
  internal static unsafe ListHeadRef* NodeValuePtr(ListNodeAllocator._Node* _Pnode) {
    return (ListHeadRef*)((byte*)_Pnode + 16);
  }

  /// <summary>
  /// Fixed upper limit on list node count. It must match MaxListSize.
  /// </summary>
  internal static unsafe uint MaxListNodeCount(ListContainer* self) {
    return 268435455u;
  }

  /// <summary>
  /// Reads the pointer stored at offset 24 of the container, then adds 8 to reach the head slot.
  /// </summary>
  internal static unsafe ListNodeAllocator._Node** GetListHeadSlot(ListContainer* self) {
    return (ListNodeAllocator._Node**)(*(byte**)((byte*)self + 24) + 8);
  }

  [SpecialName]
  internal static unsafe NativeHandleB* AssignAllocatorBase(NativeHandleB* self, NativeHandleB* other) {
    return self;
  }

  internal static unsafe void DeallocateListNode(ListNodeAllocatorRef* self, ListNodeAllocator._Node* _Ptr, uint count) {
    delete(_Ptr);
  }

  internal static unsafe void ReleaseListNodeSlot(ListNodeAllocatorPtr* self, ListNodeAllocator._Node** _Ptr) {
  }

  /// <summary>
  /// Byte 44 of a tree node is the flag DestroyTreeNodes reads at 45 on its own node type. The
  /// offsets are per layout and must not be mixed up.
  /// </summary>
  internal static unsafe sbyte* GetTreeNodeFlagPtr(TreeNodeAllocator._Node* _Pnode) {
    return (sbyte*)((byte*)_Pnode + 44);
  }

  internal static unsafe TreeNodeAllocator._Node** GetTreeLeftPtr(TreeNodeAllocator._Node* _Pnode) {
    return (TreeNodeAllocator._Node**)((byte*)_Pnode + 4);
  }

  internal static unsafe TreeNodeValueStorage* GetTreeNodeStoragePtr(TreeNodeAllocator._Node* _Pnode) {
    return (TreeNodeValueStorage*)((byte*)_Pnode + 12);
  }

  /// <summary>
  /// Fixed upper limit on tree node count. It must match MaxTreeSize.
  /// </summary>
  internal static unsafe uint MaxTreeNodeCount(TreeContainer* self) {
    return 134217727u;
  }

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

  internal static unsafe ContainerBase* AsStorageBlock(ValueNodeStorage* _Val) {
    return (ContainerBase*)_Val;
  }

  internal static unsafe ListContainer.const_iterator* InitListIterator(ListContainer.const_iterator* self) {
    *(void**)self = null;
    *(void**)((byte*)self + 4) = null;
    return self;
  }

  internal static unsafe ListContainer.const_iterator* InitListIteratorAt(ListContainer.const_iterator* self, ListNodeAllocator._Node* _Pnode, ListContainer* _Plist) {
    *(void**)self = null;
    *(ListNodeAllocator._Node**)((byte*)self + 4) = _Pnode;
    // On a null container the invalid-parameter handler is called first, and then the container
    // pointer is dereferenced anyway.
    if (_Plist == null) {
      _invalid_parameter_noinfo();
    }
    *(void**)self = *(void**)_Plist;
    return self;
  }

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

  internal static unsafe uint MaxListSize(NativeHandleB* self) {
    return 268435455u;
  }

  internal static unsafe uint MaxTreeSize(NativeHandleC* self) {
    return 134217727u;
  }

  internal static unsafe sbyte* GetValueNodeFlagPtr(ValueNodeAllocator._Node* _Pnode) {
    return (sbyte*)((byte*)_Pnode + 45);
  }

  internal static unsafe ValueNodeAllocator._Node** GetValueNodeParentPtr(ValueNodeAllocator._Node* _Pnode) {
    return (ValueNodeAllocator._Node**)_Pnode;
  }

  internal static unsafe ValueNodeAllocator._Node** GetValueNodeRightPtr(ValueNodeAllocator._Node* _Pnode) {
    return (ValueNodeAllocator._Node**)((byte*)_Pnode + 8);
  }

  internal static unsafe ValueNodeAllocator._Node** GetValueHeadSlot(ValueContainer* self) {
    return (ValueNodeAllocator._Node**)(*(byte**)((byte*)self + 24) + 4);
  }

  /// <summary>
  /// Recurses into the child at offset 8 and walks the chain at offset 0. A nonzero byte at offset
  /// 33 marks the sentinel, so a sentinel root frees nothing.
  /// </summary>
  internal static unsafe void DestroyListNodes(ListContainer* self, ListNodeAllocator._Node* _Rootnode) {
    ListNodeAllocator._Node* next = _Rootnode;
    if (*((sbyte*)_Rootnode + 33) == 0) {
      do {
        DestroyListNodes(self, *(ListNodeAllocator._Node**)((byte*)next + 8));
        // The next pointer must be read before the node is deleted, because it is stored inside
        // the node.
        next = *(ListNodeAllocator._Node**)next;
        delete(_Rootnode);
        _Rootnode = next;
      } while (*((sbyte*)next + 33) == 0);
    }
  }

  /// <summary>
  /// Allocates a 4-byte proxy that points back at self. If allocation returns null, the proxy is
  /// stored as null and no exception is raised.
  /// </summary>
  internal static unsafe ListNodeAllocator* AllocateListHead(ListNodeAllocator* self, StateAllocationArgs* _Parg, NativeHandleB* _Al) {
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
      // Frees the block only when the try body did not finish, so a fully built proxy is never
      // released here.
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
  /// Same walk as DestroyListNodes, except the sentinel byte is at 45 and each node's string
  /// storage at offset 12 is released before the node is freed.
  /// </summary>
  internal static unsafe void DestroyTreeNodes(TreeContainer* self, TreeNodeAllocator._Node* _Rootnode) {
    TreeNodeAllocator._Node* next = _Rootnode;
    if (*((sbyte*)_Rootnode + 45) == 0) {
      do {
        DestroyTreeNodes(self, *(TreeNodeAllocator._Node**)((byte*)next + 8));
        next = *(TreeNodeAllocator._Node**)next;
        TreeNodeValueStorage* storage = (TreeNodeValueStorage*)((byte*)_Rootnode + 12);
        ReleaseString((ContainerBase*)storage);
        delete(_Rootnode);
        _Rootnode = next;
      } while (*((sbyte*)next + 45) == 0);
    }
  }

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

  internal static unsafe void DestroyTreeStorage(TreeNodeAllocatorRef* self, TreeNodeAllocator._Node* _Ptr) {
    TreeNodeValueStorage* storage = (TreeNodeValueStorage*)((byte*)_Ptr + 12);
    ReleaseString((ContainerBase*)storage);
  }

  internal static unsafe void StoreTreeNodePointer(TreeNodeAllocatorPtr* self, TreeNodeAllocator._Node** _Ptr, TreeNodeAllocator._Node** _Val) {
    if (_Ptr != null) {
      *_Ptr = *_Val;
    }
  }

  internal static unsafe ValueNodeAllocator._Node** GetValueLeftPtr(ValueNodeAllocator._Node* _Pnode) {
    return (ValueNodeAllocator._Node**)((byte*)_Pnode + 4);
  }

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
  /// Copies 12 bytes: 8 as a long, then 4 as an int.
  /// </summary>
  internal static unsafe ListHeadRef* CopyRangeValue(ListHeadRef* self, RangeValue* _Right) {
    *(long*)self = *(long*)_Right;
    *(int*)((byte*)self + 8) = *(int*)((byte*)_Right + 8);
    return self;
  }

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

  internal static unsafe void StoreListSlotPointer(ListNodeAllocator._Node** _Ptr, ListNodeAllocator._Node** _Val) {
    if (_Ptr != null) {
      *_Ptr = *_Val;
    }
  }

  internal static unsafe TreeNodeAllocatorRef* AssignTreeRef(TreeNodeAllocatorRef* self, NativeHandleC* other) {
    return self;
  }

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
  /// Bit 0 of flags decides whether the node memory itself is deleted. The string at offset 12 is
  /// always released. The pointer is returned either way.
  /// </summary>
  internal static unsafe void* FreeTreeNodeStorage(TreeNodeAllocator._Node* node, uint flags) {
    TreeNodeValueStorage* storage = (TreeNodeValueStorage*)((byte*)node + 12);
    ReleaseString((ContainerBase*)storage);
    if ((flags & 1u) != 0u) {
      delete(node);
    }
    return node;
  }

  internal static unsafe void ClearTreeNodeStorage(TreeNodeAllocator._Node* node) {
    TreeNodeValueStorage* storage = (TreeNodeValueStorage*)((byte*)node + 12);
    ReleaseString((ContainerBase*)storage);
  }

  internal static unsafe void RegisterExitHandler() {
    _atexit_m(&StaticCleanupCallback);
  }

  internal static unsafe CFMediaPlayerStringColor* InitColor(CFMediaPlayerStringColor* color) {
    float* components = (float*)color;
    components[3] = 1f;
    components[2] = 1f;
    components[1] = 1f;
    components[0] = 1f;
    return color;
  }

  /// <summary>
  /// Each component is clamped separately. For example, (1.5, -0.2, 0.4, NaN) becomes (1, 0, 0.4,
  /// 0).
  /// </summary>
  internal static unsafe CFMediaPlayerStringColor* InitColor(CFMediaPlayerStringColor* color, float rArg, float gArg, float bArg, float aArg) {
    float* components = (float*)color;
    components[0] = ClampUnit(rArg);
    components[1] = ClampUnit(gArg);
    components[2] = ClampUnit(bArg);
    components[3] = ClampUnit(aArg);
    return color;
  }

  // Values outside 0..1 (and NaN) become 1 when above the range, otherwise 0.
  private static float ClampUnit(float value) {
    if (value <= 1f && value >= 0f) {
      return value;
    }
    return value > 1f ? 1f : 0f;
  }

  /// <summary>
  /// These lock wrappers cast the lock straight to a Win32 critical section and always report no
  /// error.
  /// </summary>
  internal static unsafe CFMEDIAPLAYERLIB_THREAD_ERROR CreateNativeLock(CFMEDIAPLAYERLIB_LOCK* @lock) {
    InitializeCriticalSection((_RTL_CRITICAL_SECTION*)@lock);
    return CFMEDIAPLAYERLIB_THREAD_ERROR.CFMEDIAPLAYERLIB_THREAD_ERROR_NONE;
  }

  internal static unsafe CFMEDIAPLAYERLIB_THREAD_ERROR DestroyNativeLock(CFMEDIAPLAYERLIB_LOCK* @lock) {
    DeleteCriticalSection((_RTL_CRITICAL_SECTION*)@lock);
    return CFMEDIAPLAYERLIB_THREAD_ERROR.CFMEDIAPLAYERLIB_THREAD_ERROR_NONE;
  }

  internal static unsafe CFMEDIAPLAYERLIB_THREAD_ERROR AcquireNativeLock(CFMEDIAPLAYERLIB_LOCK* @lock) {
    EnterCriticalSection((_RTL_CRITICAL_SECTION*)@lock);
    return CFMEDIAPLAYERLIB_THREAD_ERROR.CFMEDIAPLAYERLIB_THREAD_ERROR_NONE;
  }

  internal static unsafe CFMEDIAPLAYERLIB_THREAD_ERROR ReleaseNativeLock(CFMEDIAPLAYERLIB_LOCK* @lock) {
    LeaveCriticalSection((_RTL_CRITICAL_SECTION*)@lock);
    return CFMEDIAPLAYERLIB_THREAD_ERROR.CFMEDIAPLAYERLIB_THREAD_ERROR_NONE;
  }

  internal static unsafe void RegisterProcessExit() {
    _atexit_m(&ProcessExitCallback);
  }

  internal static unsafe OpenGLPlayerOSInitArgs_SpecificLocation* InitSpecificLocationArgs(OpenGLPlayerOSInitArgs_SpecificLocation* args) {
    *(int*)args = 0;
    *(int*)((byte*)args + 4) = 0;
    return args;
  }

  internal static unsafe OpenGLPlayerOSInitArgs_Prepackaged* InitPrepackagedArgs(OpenGLPlayerOSInitArgs_Prepackaged* args) {
    *(int*)args = 0;
    return args;
  }

  internal static unsafe CFMediaPlayerVisualizerWindowsDefaultInitArgs* InitVisualizerWindowsArgs(CFMediaPlayerVisualizerWindowsDefaultInitArgs* args) {
    *(int*)args = 0;
    *(int*)((byte*)args + 4) = 0;
    return args;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool IsDllMainInitialized() {
    // uint.MaxValue marks the reason as not yet recorded. A recorded value of 1 means process
    // attach, and 0 means detach.
    return __native_dllmain_reason != uint.MaxValue;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool IsProcessAttached() {
    return __native_dllmain_reason == 1u;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool IsProcessDetached() {
    return __native_dllmain_reason == 0u;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool IsVcclritInitialized() {
    return __native_vcclrit_reason != uint.MaxValue;
  }

  /// <summary>
  /// True when the DllMain reason is unset, when the vcclrit reason is set, or when the DllMain
  /// reason is neither attach nor detach.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool IsNativeShutdownPending() {
    if (__native_dllmain_reason == uint.MaxValue) {
      return true;
    }
    if (__native_vcclrit_reason != uint.MaxValue) {
      return true;
    }
    return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
  }

  internal static unsafe int ExitStubCallback(void* cookie) {
    GC.KeepAlive(int.MaxValue);
    return 0;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool ShouldRunStartupCleanup() {
    return (NeedsDllMainCleanup() && !DllMainStarted)
      || (NeedsVcclritCleanup() && !VcclritStarted && __native_startup_state == __enative_startup_state.__uninitialized);
  }

  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool IsStartupComplete() {
    return StartupCompleted;
  }

  internal static void ResetExitFlag() {
    ProgressCounter = 0;
  }

  internal static void ResetExitGuard() {
    ProgressStepIndex = 0;
  }

  internal static void ClearPendingFlag() {
    IsProgressActive = false;
  }

  internal static void ResetProgressStateA() {
    PendingProgressState = j.Progress.State.NotStarted;
  }

  internal static void ResetProgressStateB() {
    PreviousProgressState = j.Progress.State.NotStarted;
  }

  internal static void ResetProgressStateC() {
    FinalProgressState = j.Progress.State.NotStarted;
  }

  internal static void ResetProgressStateD() {
    CurrentProgressState = j.Progress.State.NotStarted;
  }

  internal static unsafe void ReportDefaultDomainFailure(j.LanguageSupport* self) {
    SetGcHandleTarget((GcHandleHolder*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
    InitializeDefaultDomain();
  }

  [DebuggerStepThrough]
  internal static unsafe void RegisterUnloadEvents(j.LanguageSupport* self) {
    SetGcHandleTarget((GcHandleHolder*)self, "The C++ module failed to load during registration for the unload events.\n");
    RegisterExitHandler(new EventHandler(OnProcessExit));
  }

  internal static void RunAppExitCallback() {
    _app_exit_callback();
  }

  /// <summary>
  /// The C runtime is torn down through _cexit only when this module owns native startup. The
  /// startup state is then reset so a later load can initialise it again.
  /// </summary>
  internal static unsafe int RunExitCallbacks(void* cookie) {
    _exit_callback();
    DllMainStarted = false;
    if (NativeStartupOwned) {
      _cexit();
      __native_startup_state = __enative_startup_state.__uninitialized;
      NativeStartupOwned = false;
    }
    VcclritStarted = false;
    return 0;
  }

  [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
  [PrePrepareMethod]
  internal static void OnProcessExit(object source, EventArgs arguments) {
    // Runs only once per process exit: the exchange lets only the first caller through, and only
    // when ProgressCounter is nonzero.
    if (ProgressCounter != 0 && Interlocked.Exchange(ref ProgressStepIndex, 1) == 0) {
      // Only the last module to decrement the shared count performs CleanupModule.
      bool lastModule = Interlocked.Decrement(ref ModuleInitCount) == 0;
      _app_exit_callback();
      if (lastModule) {
        CleanupModule();
      }
    }
  }

  [DebuggerStepThrough]
  [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
  internal static unsafe void HandleUnloadException(j.LanguageSupport* self, Exception innerException) {
    try {
      // Undoes the count taken in InitializeModule. Any error raised during cleanup is chained to
      // the original failure instead of replacing it.
      bool lastModule = Interlocked.Decrement(ref ModuleInitCount) == 0;
      RunAppExitCallback();
      if (lastModule) {
        CleanupModule();
      }
    } catch (Exception ex) {
      ChainExceptions(innerException, ex);
    } catch {
      ChainExceptions(innerException, null);
    }
  }

  [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
  [DebuggerStepThrough]
  internal static unsafe void InitializeModule(j.LanguageSupport* self) {
    bool counted = false;
    RuntimeHelpers.PrepareConstrainedRegions();
    try {
      SetGcHandleTarget((GcHandleHolder*)self, "The C++ module failed to load.\n");
      RuntimeHelpers.PrepareConstrainedRegions();
      // The increment sits in a finally block inside a constrained region, so it cannot be cut off
      // halfway. "counted" then accurately shows whether the count must be reverted.
      try {
      } finally {
        Interlocked.Increment(ref ModuleInitCount);
        counted = true;
      }
      InitializeModuleCore(self);
    } catch (Exception ex) {
      if (counted) {
        HandleUnloadException(self, ex);
      }
      // The handle target holds the message for the stage that failed, because each stage
      // overwrites it before running.
      LogErrorWithException(GetGcHandleTarget((GcHandleHolder*)self), ex);
    } catch {
      if (counted) {
        HandleUnloadException(self, null);
      }
      LogErrorWithException(GetGcHandleTarget((GcHandleHolder*)self), null);
    }
  }

  internal static unsafe j.LanguageSupport* AllocateHandleAndReturn(j.LanguageSupport* self) {
    AllocateGcHandle((GcHandleHolder*)self);
    return self;
  }

  internal static unsafe void FreeModuleHandle(j.LanguageSupport* self) {
    FreeGcHandle((GcHandleHolder*)self);
  }

  [DebuggerStepThrough]
  internal static unsafe GcHandleHolder* AllocateGcHandle(GcHandleHolder* self) {
    // The handle is allocated with no target. It is filled in later by SetGcHandleTarget with a
    // per-stage error message.
    IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
    *(void**)self = handle.ToPointer();
    return self;
  }

  [DebuggerStepThrough]
  internal static unsafe void FreeGcHandle(GcHandleHolder* self) {
    GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)self));
    handle.Free();
    *(void**)self = null;
  }

  [DebuggerStepThrough]
  internal static unsafe GcHandleHolder* SetGcHandleTarget(GcHandleHolder* self, string t) {
    GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)self));
    handle.Target = t;
    return self;
  }

  internal static unsafe string GetGcHandleTarget(GcHandleHolder* self) {
    GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)self));
    return (string)handle.Target;
  }

  internal static unsafe void _AtModuleExit_m(delegate*<void> pf) {
    // Failure to register a module-exit callback is fatal and aborts the process.
    if (_atexit_m_appdomain(pf) != 0) {
      abort();
    }
  }

  internal static unsafe _Fac_node* InitFacetNode(_Fac_node* self, _Fac_node* _Nextarg, locale.facet* _Facptrarg) {
    *(_Fac_node**)self = _Nextarg;
    *(locale.facet**)((byte*)self + 4) = _Facptrarg;
    return self;
  }

  internal static unsafe void _Fac_tidy_m() {
    bool locked = false;
    int lockKind = 0;
    RuntimeHelpers.PrepareConstrainedRegions();
    try {
      RuntimeHelpers.PrepareConstrainedRegions();
      try {
      } finally {
        SetExitCode(lockKind);
        locked = true;
      }
      // Unlinks the head before destroying it, so the list stays consistent while it is being
      // emptied.
      while (FacetListHead != null) {
        _Fac_node* node = FacetListHead;
        FacetListHead = *(_Fac_node**)FacetListHead;
        DestroyFacetNode(node, 1u);
      }
    } finally {
      if (locked) {
        ExitWithCode(lockKind);
      }
    }
  }

  internal static unsafe void* DestroyFacetNode(_Fac_node* node, uint flags) {
    DestructFacetNode(node);
    if ((flags & 1u) != 0u) {
      delete(node);
    }
    return node;
  }

  internal static unsafe void RegisterFacet(locale.facet* facet) {
    // The tidy routine is registered only when the first facet is added, so it is registered once
    // per empty-to-non-empty transition.
    if (FacetListHead == null) {
      _AtModuleExit_m(&_Fac_tidy_m);
    }
    _Fac_node* block = (_Fac_node*)AllocateMemory(8u);
    _Fac_node* node;
    bool constructed = false;
    try {
      if (block != null) {
        *(_Fac_node**)block = FacetListHead;
        *(locale.facet**)((byte*)block + 4) = facet;
        node = block;
      } else {
        node = null;
      }
      constructed = true;
    } finally {
      if (!constructed) {
        delete(block);
      }
    }
    // If allocation fails, the head becomes null, and the nodes registered earlier are no longer
    // reachable from it.
    FacetListHead = node;
  }

  [SpecialName]
  internal static unsafe NativeCopyOps* AssignLocaleRef(NativeCopyOps* self, NativeCopyOps* other) {
    return self;
  }

  [DebuggerStepThrough]
  internal static unsafe ValueType GetStoredHandle() {
    if (ScratchBuffer != null) {
      return GCHandle.FromIntPtr(new IntPtr(ScratchBuffer));
    }
    return null;
  }

  [DebuggerStepThrough]
  internal static unsafe void SetStoredHandle(object value) {
    ScratchBuffer = null;
    StoreHandleTarget(value);
  }

  [DebuggerStepThrough]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool HasStoredHandle() {
    return GetLockObject() != null;
  }

  [DebuggerStepThrough]
  internal static unsafe void EnsureLockObject() {
    if (!HasStoredHandle()) {
      object lockObject = new object();
      ScratchBuffer = null;
      StoreHandleTarget(lockObject);
      ScratchBufferSize = 0;
    }
    ScratchBufferSize = ScratchBufferSize + 1;
  }

  [DebuggerStepThrough]
  internal static void ReleaseLockDepth() {
    ScratchBufferSize = ScratchBufferSize - 1;
    // The lock object is released when the depth drops back to zero.
    if (ScratchBufferSize == 0) {
      ReleaseLockObject();
    }
  }

  [DebuggerStepThrough]
  internal static void EnterMonitor() {
    Monitor.Enter(GetLockObject());
  }

  [DebuggerStepThrough]
  internal static void ExitMonitor() {
    Monitor.Exit(GetLockObject());
  }

  [DebuggerStepThrough]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool TryEnterMonitor() {
    bool entered = false;
    if (HasStoredHandle()) {
      Monitor.Enter(GetLockObject());
      entered = true;
    }
    return entered;
  }

  [DebuggerStepThrough]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool TryExitMonitor() {
    bool exited = false;
    if (HasStoredHandle()) {
      Monitor.Exit(GetLockObject());
      exited = true;
    }
    return exited;
  }

  [DebuggerStepThrough]
  [return: MarshalAs(UnmanagedType.U1)]
  internal static bool PrepareStoredHandle() {
    EnsureLockObject();
    return HasStoredHandle();
  }

  [DebuggerStepThrough]
  internal static void ReleaseLockDepthAlt() {
    ScratchBufferSize = ScratchBufferSize - 1;
    if (ScratchBufferSize == 0) {
      ReleaseLockObject();
    }
  }

  [DebuggerStepThrough]
  internal static unsafe int _initatexit_m() {
    int result = 0;
    if (PrepareStoredHandle()) {
      // 128 bytes hold 32 four-byte entries, matching ExitListSize. The begin pointer is stored
      // encoded, and begin equals end when the list is empty.
      IntPtr block = Marshal.AllocHGlobal(128);
      ExitListBegin = (delegate*<void>*)_encode_pointer(block.ToPointer());
      ExitListEnd = ExitListBegin;
      ExitListSize = 32u;
      result = 1;
    }
    return result;
  }

  [DebuggerStepThrough]
  internal static unsafe int _initatexit_app_domain() {
    // Unlike _initatexit_m, this returns 1 even when the handle could not be prepared.
    if (PrepareStoredHandle()) {
      IntPtr block = Marshal.AllocHGlobal(128);
      __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(block.ToPointer());
      __onexitend_app_domain = __onexitbegin_app_domain;
      __exit_list_size_app_domain = 32u;
    }
    return 1;
  }

  [DebuggerStepThrough]
  internal static ModuleHandle GetThisModuleHandle() {
    return typeof(j.ThisModule).Module.ModuleHandle;
  }

  [DebuggerStepThrough]
  internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken) {
    ModuleHandle module = GetThisModuleHandle();
    // The token is passed in through the function-pointer slot and cast to an int metadata token.
    RuntimeMethodHandle method = module.ResolveMethodHandle((int)(void*)methodToken);
    IntPtr pointer = method.GetFunctionPointer();
    return (delegate*<void*>)pointer.ToPointer();
  }
}

namespace std
{
  [StructLayout(LayoutKind.Sequential, Size = 28)]
  [MiscellaneousBits(64)]
  [NativeCppClass]
  [DebugInfoInPDB]
  [UnsafeValueType]
  public struct ContainerBase
  {
    [SpecialName]
    public static unsafe void CopyFrom(ContainerBase* self, ContainerBase* other) { Module1.AssignString(self, other); }
    [SpecialName]
    public static unsafe void Release(ContainerBase* self) { Module1.ReleaseString(self); }
  }
}
