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
    PendingProgressState = CrtImplementationDetails.Progress.State.NotStarted;
  }

  internal static void ResetProgressStateB() {
    PreviousProgressState = CrtImplementationDetails.Progress.State.NotStarted;
  }

  internal static void ResetProgressStateC() {
    FinalProgressState = CrtImplementationDetails.Progress.State.NotStarted;
  }

  internal static void ResetProgressStateD() {
    CurrentProgressState = CrtImplementationDetails.Progress.State.NotStarted;
  }

  internal static unsafe void ReportDefaultDomainFailure(CrtImplementationDetails.LanguageSupport* self) {
    SetGcHandleTarget((GcHandleHolder*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
    InitializeDefaultDomain();
  }

  [DebuggerStepThrough]
  internal static unsafe void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport* self) {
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
  internal static unsafe void HandleUnloadException(CrtImplementationDetails.LanguageSupport* self, Exception innerException) {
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
  internal static unsafe void InitializeModule(CrtImplementationDetails.LanguageSupport* self) {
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

  internal static unsafe CrtImplementationDetails.LanguageSupport* AllocateHandleAndReturn(CrtImplementationDetails.LanguageSupport* self) {
    AllocateGcHandle((GcHandleHolder*)self);
    return self;
  }

  internal static unsafe void FreeModuleHandle(CrtImplementationDetails.LanguageSupport* self) {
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
    return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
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
