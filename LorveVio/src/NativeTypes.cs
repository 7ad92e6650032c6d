/// <summary>
/// Size fixes the native length at 118 bytes; the field stands for the whole block and must not be
/// read as its content.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 118), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob118 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 130), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob130 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 134), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob134 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 31), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob31 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 35), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob35 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob36 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 37), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob37 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 38), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob38 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 39), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob39 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob40 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 41), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob41 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 42), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob42 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 43), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob43 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 46), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob46 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 47), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob47 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 49), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob49 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 50), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob50 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 51), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob51 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 52), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob52 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 58), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob58 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 62), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob62 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob64 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 66), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob66 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 67), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob67 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 68), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob68 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 69), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob69 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 70), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob70 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 88), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob88 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 91), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob91 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 93), System.Runtime.CompilerServices.NativeCppClass, System.Runtime.CompilerServices.UnsafeValueType]
internal struct OpaqueBlob93 {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 20), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob20 {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 44), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob44 {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 12), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob12 {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 20), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob20Alt {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 28), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob28 {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob36Alt {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 44), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob44Alt {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 76), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob76 {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 12), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob12Alt {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 84), System.Runtime.CompilerServices.NativeCppClass]
internal struct OpaqueBlob84 {
    private int _opaque;
}

/// <summary>
/// Only the 16-byte size of the native type is known here; its members are reached through native
/// code.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16), System.Runtime.CompilerServices.NativeCppClass]
internal struct CPortableDeviceEventsCallback {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64), System.Runtime.CompilerServices.NativeCppClass]
internal struct EHExceptionRecord {
    private long _opaque;

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32), System.Runtime.CompilerServices.NativeCppClass, System.CLSCompliant(false)]
    public struct EHParameters {
        private long _opaque;
    }
}

/// <summary>
/// Handle types are kept as 4-byte opaque values and are only passed by pointer.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4), System.Runtime.CompilerServices.NativeCppClass]
internal struct HDC__ {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4), System.Runtime.CompilerServices.NativeCppClass]
internal struct HINSTANCE__ {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4), System.Runtime.CompilerServices.NativeCppClass]
internal struct HKEY__ {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4), System.Runtime.CompilerServices.NativeCppClass]
internal struct HRSRC__ {
    private int _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4), System.Runtime.CompilerServices.NativeCppClass]
internal struct HWND__ {
    private int _opaque;
}

/// <summary>
/// COM interface types are 8 bytes, the size of one pointer on 64-bit builds, and are used only
/// through pointers.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8), System.Runtime.CompilerServices.NativeCppClass]
internal struct ICLRRuntimeHost {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8), System.Runtime.CompilerServices.NativeCppClass]
internal struct ICatRegister {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8), System.Runtime.CompilerServices.NativeCppClass]
internal struct IConnectionPoint {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8), System.Runtime.CompilerServices.NativeCppClass]
internal struct IConnectionPointContainer {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8), System.Runtime.CompilerServices.NativeCppClass]
internal struct ICorRuntimeHost {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8), System.Runtime.CompilerServices.NativeCppClass]
internal struct IDispatch {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8), System.Runtime.CompilerServices.NativeCppClass]
internal struct IEnumPortableDeviceObjectIDs {
    private long _opaque;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8), System.Runtime.CompilerServices.NativeCppClass]
internal struct IGlobalInterfaceTable {
    private long _opaque;
}
