using System.Runtime.InteropServices;

// The native callback wrappers (a procedure object inside its delegate wrapper) and the Win32 and
// C++ runtime shells the inlined helpers point at. Sizes are the ones the helpers allocate.

[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct GlobalCallerCallTypeDelegateBase { }
internal enum GlobalCallerCallSpecifier { }
internal struct GlobalCallerCallTypeProcedure { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct GlobalCallerCallTypeProcedureDelegate { }
internal struct GlobalCallerCallType_double_Procedure { }
[StructLayout(LayoutKind.Sequential, Size = 40)] internal struct GlobalCallerCallType_double_ProcedureDelegate { }
internal struct GlobalCallerCallType_uint32_t_Procedure { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct GlobalCallerCallType_uint32_t_ProcedureDelegate { }
internal struct GlobalCallerCallType_voidptr_Procedure { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct GlobalCallerCallType_voidptr_ProcedureDelegate { }
internal struct GlobalCallerCallType_ImagePropertiesQuery_Procedure { }
[StructLayout(LayoutKind.Sequential, Size = 76)] internal struct GlobalCallerCallType_ImagePropertiesQuery_ProcedureDelegate { }
internal struct GlobalCallerCallType_ImageLoadPixelData_Procedure { }
[StructLayout(LayoutKind.Sequential, Size = 80)] internal struct GlobalCallerCallType_ImageLoadPixelData_ProcedureDelegate { }
internal struct GlobalCallerCallType_FileNameQuery_Procedure { }
[StructLayout(LayoutKind.Sequential, Size = 56)] internal struct GlobalCallerCallType_FileNameQuery_ProcedureDelegate { }
internal struct GlobalCallerCallType_FontPropertiesQuery_Procedure { }
[StructLayout(LayoutKind.Sequential, Size = 88)] internal struct GlobalCallerCallType_FontPropertiesQuery_ProcedureDelegate { }
internal struct GlobalCallerCallType_ExtractAssetEditingPlayListNotification_Procedure { }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct GlobalCallerCallType_ExtractAssetEditingPlayListNotification_ProcedureDelegate { }
internal struct GlobalCallerCallTypeExplicitObjectProcedure { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct GlobalCallerCallTypeExplicitObjectProcedureDelegate { }
internal struct GlobalCallerCallTypeExplicitObject_uint32_tptr_Procedure { }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct GlobalCallerCallTypeExplicitObject_uint32_tptr_ProcedureDelegate { }
internal struct GlobalCallerCallTypeExplicitObject_int32_tptr_Procedure { }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct GlobalCallerCallTypeExplicitObject_int32_tptr_ProcedureDelegate { }
internal struct GlobalCallerCallTypeExplicitObject_uint32_t_Procedure { }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct GlobalCallerCallTypeExplicitObject_uint32_t_ProcedureDelegate { }
internal struct GlobalCallerCallTypeExplicitObject_EncodeAndWrite_Procedure { }
[StructLayout(LayoutKind.Sequential, Size = 96)] internal struct GlobalCallerCallTypeExplicitObject_EncodeAndWrite_ProcedureDelegate { }

public struct HWND__ { }
public struct HINSTANCE__ { }
internal struct HKEY__ { }
internal struct HRSRC__ { }
[StructLayout(LayoutKind.Sequential, Size = 24)] internal struct _RTL_CRITICAL_SECTION { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct tagVARIANT { }
internal enum __enative_startup_state { __uninitialized = 0, __initializing = 1, __initialized = 2 }

// Container, allocator and node shells of the inlined C++ runtime.
internal struct NativeAllocOps { } internal struct NativeAssignOps { } internal struct NativeBufferOps { }
internal struct NativeCompareOps { } internal struct NativeConstructOps { } internal struct NativeCopyOps { }
internal struct NativeDestroyOps { } internal struct NativeEqualOps { } internal struct NativeExchangeOps { }
internal struct NativeHashOps { } internal struct NativeIterOps { } internal struct NativeLessOps { }
internal struct NativeOrderOps { } internal struct NativeRangeOps { } internal struct NativeRelocateOps { }
internal struct NativeResetOps { } internal struct NativeSpanOps { } internal struct NativeSwapOps { }
internal struct NativeHandleB { } internal struct NativeHandleC { }
internal struct ListAllocatorFlagA { } internal struct ListAllocatorFlagB { }
internal struct TreeAllocatorFlagA { } internal struct TreeAllocatorFlagB { }
internal struct ListContainer { internal struct const_iterator { } }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct ListHeadRef { }
internal struct ListNodeAllocator { internal struct _Node { } }
internal struct ListNodeAllocatorPtr { } internal struct ListNodeAllocatorRef { }
internal struct TreeContainer { internal struct const_iterator { } }
internal struct TreeNodeAllocator { internal struct _Node { } }
internal struct TreeNodeAllocatorPtr { } internal struct TreeNodeAllocatorRef { } internal struct TreeNodeValueStorage { }
internal struct ValueContainer { }
internal struct ValueNodeAllocator { internal struct _Node { } }
internal struct ValueNodeStorage { }
internal struct DequeAllocatorBlock { } internal struct MapAllocatorBlock { }
internal struct HandleAllocatorBlock { } internal struct PoolAllocatorBlock { }
internal struct AllocationArgs { } internal struct StateAllocationArgs { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct RangeValue { }
internal struct GcHandleHolder { }
