using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using std;

/// <summary>
/// The Win32, COM and ATL calls and the C++/CLI start-up and exit plumbing the inlined helpers make,
/// done in managed code. This assembly holds no Win32 string resources, so resource look-ups find none.
/// </summary>
internal unsafe partial class Module1
{
    // BSTR: a 4-byte byte length before the characters, two zero bytes after them.
    internal static char* SysAllocStringByteLen(sbyte* source, uint length) {
        byte* block = (byte*)AllocateMemory(length + 6u);
        if (block == null) return null;
        *(uint*)block = length;
        if (source != null) Buffer.MemoryCopy(source, block + 4, length, length);
        block[4 + length] = 0;
        block[5 + length] = 0;
        return (char*)(block + 4);
    }

    internal static uint SysStringByteLen(char* bstr) {
        return bstr == null ? 0u : *(uint*)((byte*)bstr - 4);
    }

    /// <summary>Copies a VARIANT (type at +0, value at +8); a BSTR value is duplicated. Returns S_OK.</summary>
    internal static int VariantCopy(tagVARIANT* dest, tagVARIANT* src) {
        if (dest == src) return 0;
        Buffer.MemoryCopy(src, dest, 16, 16);
        if (*(short*)src == 8) {
            char* bstr = *(char**)((byte*)src + 8);
            *(char**)((byte*)dest + 8) = bstr == null ? null : SysAllocStringByteLen((sbyte*)bstr, SysStringByteLen(bstr));
            if (bstr != null && *(char**)((byte*)dest + 8) == null) return -2147024882;
        }
        return 0;
    }

    internal static void ThrowAtlException(int hr) {
        throw Marshal.GetExceptionForHR(hr) ?? new COMException("ATL error", hr);
    }

    /// <summary>Code page 3 (the thread's ANSI page) is this platform's default encoding.</summary>
    internal static int WideCharToMultiByte(uint codePage, uint flags, char* source, int sourceLength, sbyte* dest, int destLength, sbyte* defaultChar, int* usedDefault) {
        if (sourceLength < 0) {
            sourceLength = 0;
            while (source[sourceLength] != '\0') sourceLength++;
            sourceLength++;
        }
        Encoding encoding = Encoding.Default;
        int needed = encoding.GetByteCount(source, sourceLength);
        if (dest == null || destLength == 0) return needed;
        if (needed > destLength) return 0;
        return encoding.GetBytes(source, sourceLength, (byte*)dest, destLength);
    }

    internal static HINSTANCE__* FindResourceInstance(uint id, int type) {
        return null;
    }

    internal static HRSRC__* FindResourceA(HINSTANCE__* module, ushort name, int type) {
        return null;
    }

    internal static HRSRC__* FindResourceExA(HINSTANCE__* module, int type, ushort name, ushort language) {
        return null;
    }

    internal static ATL.ATLSTRINGRESOURCEIMAGE* GetStringResourceImage(HINSTANCE__* module, HRSRC__* resource, uint id) {
        return null;
    }

    /// <summary>Loads string resource <paramref name="id"/> into the string; 0 when the module has none.</summary>
    internal static int LoadStringResourceById(ATL.LoadableString* a, HINSTANCE__* module, uint id) {
        return LoadStringResourceImage(module, id) == null ? 0 : 1;
    }

    // ATL CString data: a 16-byte header (length +4, allocated length +8, references +12) before the characters.
    private static ATL.CStringData* AllocateStringData(int length) {
        ATL.CStringData* data = (ATL.CStringData*)AllocateMemory((uint)(16 + length + 1));
        *(int*)((byte*)data + 4) = 0;
        *(int*)((byte*)data + 8) = length;
        *(int*)((byte*)data + 12) = 1;
        return data;
    }

    /// <summary>Gives the string a private copy of its characters, with room for <paramref name="length"/>.</summary>
    internal static void ForkStringData(ATL.SimpleStringBase* a, int length) {
        ATL.CStringData* old = GetStringData(a);
        int oldLength = *(int*)((byte*)old + 4);
        ATL.CStringData* data = AllocateStringData(length);
        Buffer.MemoryCopy((byte*)old + 16, (byte*)data + 16, length + 1, Math.Min(oldLength, length) + 1);
        *(int*)((byte*)data + 4) = oldLength;
        if (Interlocked.Decrement(ref *(int*)((byte*)old + 12)) <= 0) delete(old);
        SetStringDataPointer(a, data);
    }

    /// <summary>Resizes the string's own (unshared) block to hold <paramref name="length"/> characters.</summary>
    internal static void ReallocateStringData(ATL.SimpleStringBase* a, int length) {
        ATL.CStringData* old = GetStringData(a);
        ATL.CStringData* data = AllocateStringData(length);
        int oldLength = *(int*)((byte*)old + 4);
        Buffer.MemoryCopy((byte*)old + 16, (byte*)data + 16, length + 1, Math.Min(oldLength, length) + 1);
        *(int*)((byte*)data + 4) = oldLength;
        delete(old);
        SetStringDataPointer(a, data);
    }

    // C++/CLI start-up and exit state.
    internal static uint __native_dllmain_reason = uint.MaxValue, __native_vcclrit_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;
    internal static bool DllMainStarted, VcclritStarted, NativeStartupOwned, StartupCompleted, IsProgressActive;
    internal static int ModuleInitCount, ProgressCounter, ProgressStepIndex, ScratchBufferSize;
    internal static void* ScratchBuffer;
    internal static CrtImplementationDetails.Progress.State PendingProgressState, PreviousProgressState, FinalProgressState, CurrentProgressState;
    internal static _Fac_node* FacetListHead;
    internal static delegate*<void>* ExitListBegin, ExitListEnd, __onexitbegin_app_domain, __onexitend_app_domain;
    internal static uint ExitListSize, __exit_list_size_app_domain;

    private static readonly List<IntPtr> ExitFunctions = new List<IntPtr>(), AppDomainExitFunctions = new List<IntPtr>();
    private static readonly object[] RuntimeLocks = { new object(), new object(), new object(), new object() };

    internal static void _atexit_m(delegate*<void> function) {
        lock (ExitFunctions) ExitFunctions.Add((IntPtr)function);
    }

    internal static int _atexit_m_appdomain(delegate*<void> function) {
        lock (AppDomainExitFunctions) AppDomainExitFunctions.Add((IntPtr)function);
        return 0;
    }

    // Registered functions run once, last registered first.
    private static void RunExitList(List<IntPtr> functions) {
        while (true) {
            IntPtr function;
            lock (functions) {
                if (functions.Count == 0) return;
                function = functions[functions.Count - 1];
                functions.RemoveAt(functions.Count - 1);
            }
            ((delegate*<void>)function)();
        }
    }

    internal static void _exit_callback() { RunExitList(ExitFunctions); }
    internal static void _app_exit_callback() { RunExitList(AppDomainExitFunctions); }

    /// <summary>The native C runtime's own exit work; there is no native runtime state here.</summary>
    internal static void _cexit() { }

    /// <summary>Pointers are kept as they are; decoding is the same identity.</summary>
    internal static void* _encode_pointer(void* pointer) { return pointer; }

    internal static void abort() { Environment.FailFast("abort() called"); }

    internal static void ChainExceptions(Exception original, Exception nested) {
        throw new InvalidOperationException("The C++ module failed to unload.", nested ?? original);
    }

    internal static void CleanupModule() { RunExitList(ExitFunctions); }

    internal static void DestructFacetNode(_Fac_node* node) {
        *(locale.facet**)((byte*)node + 4) = null;
    }

    // The runtime's _Lockit: the lock of the given kind is taken and released.
    internal static void SetExitCode(int kind) { Monitor.Enter(RuntimeLocks[kind]); }
    internal static void ExitWithCode(int kind) { Monitor.Exit(RuntimeLocks[kind]); }

    internal static object GetLockObject() {
        return ScratchBuffer == null ? null : GCHandle.FromIntPtr((IntPtr)ScratchBuffer).Target;
    }

    internal static void StoreHandleTarget(object value) {
        ScratchBuffer = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }

    internal static void ReleaseLockObject() {
        if (ScratchBuffer == null) return;
        GCHandle.FromIntPtr((IntPtr)ScratchBuffer).Free();
        ScratchBuffer = null;
    }

    /// <summary>The module already runs in the default application domain.</summary>
    internal static void InitializeDefaultDomain() { }

    internal static void InitializeModuleCore(CrtImplementationDetails.LanguageSupport* self) {
        ReportDefaultDomainFailure(self);
        RegisterUnloadEvents(self);
        StartupCompleted = true;
    }

    internal static void LogErrorWithException(string message, Exception exception) {
        Trace.TraceError("{0}{1}", message, exception);
    }

    internal static bool NeedsDllMainCleanup() { return __native_dllmain_reason != uint.MaxValue; }
    internal static bool NeedsVcclritCleanup() { return __native_vcclrit_reason != uint.MaxValue; }

    internal static void RegisterExitHandler(EventHandler handler) {
        AppDomain.CurrentDomain.ProcessExit += handler;
        AppDomain.CurrentDomain.DomainUnload += handler;
    }

    // Exit-time destructors of native statics; this module has none to destroy.
    internal static void CleanupOnExitA() { }
    internal static void CleanupOnExitB() { }
    internal static void CleanupOnExitC() { }
    internal static void CleanupOnExitD() { }
    internal static void CleanupOnExitE() { }
    internal static void CleanupOnExitF() { }
    internal static void CleanupOnExitG() { }
    internal static void CleanupOnExitH() { }
    internal static void StaticCleanupCallback() { }
    internal static void ProcessExitCallback() { }
}
