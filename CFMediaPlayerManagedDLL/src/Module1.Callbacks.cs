using std;
internal partial class Module1 {
    internal static unsafe void SetDoubleArgument(GlobalCallerCallType_double_Procedure* a, double val) {
        *(double*)((byte*)a + 8) = val;
    }

    internal static unsafe double GetDoubleArgument(GlobalCallerCallType_double_Procedure* a) {
        return *(double*)((byte*)a + 8);
    }

    internal static unsafe void SetUInt32Argument(GlobalCallerCallType_uint32_t_Procedure* a, uint val) {
        *(uint*)((byte*)a + 4) = val;
    }

    internal static unsafe uint GetUInt32Argument(GlobalCallerCallType_uint32_t_Procedure* a) {
        return *(uint*)((byte*)a + 4);
    }

    internal static unsafe void SetPointerArgument(GlobalCallerCallType_voidptr_Procedure* a, void* val) {
        *(void**)((byte*)a + 4) = val;
    }

    internal static unsafe void* GetPointerArgument(GlobalCallerCallType_voidptr_Procedure* a) {
        return *(void**)((byte*)a + 4);
    }

    internal static unsafe CFMEDIAPLAYERLIB_THREAD_ERROR InitializeLock(CFMEDIAPLAYERLIB_LOCK* @lock) {
        InitializeCriticalSection((_RTL_CRITICAL_SECTION*)@lock);
        return CFMEDIAPLAYERLIB_THREAD_ERROR.CFMEDIAPLAYERLIB_THREAD_ERROR_NONE;
    }

    internal static unsafe CFMEDIAPLAYERLIB_THREAD_ERROR DestroyLock(CFMEDIAPLAYERLIB_LOCK* @lock) {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)@lock);
        return CFMEDIAPLAYERLIB_THREAD_ERROR.CFMEDIAPLAYERLIB_THREAD_ERROR_NONE;
    }

    internal static unsafe CFMEDIAPLAYERLIB_THREAD_ERROR AcquireLock(CFMEDIAPLAYERLIB_LOCK* @lock) {
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)@lock);
        return CFMEDIAPLAYERLIB_THREAD_ERROR.CFMEDIAPLAYERLIB_THREAD_ERROR_NONE;
    }

    internal static unsafe CFMEDIAPLAYERLIB_THREAD_ERROR ReleaseLock(CFMEDIAPLAYERLIB_LOCK* @lock) {
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)@lock);
        return CFMEDIAPLAYERLIB_THREAD_ERROR.CFMEDIAPLAYERLIB_THREAD_ERROR_NONE;
    }

    internal static unsafe void RegisterCleanupOnExitE() {
        _atexit_m((delegate*<void>)(&CleanupOnExitE));
    }

    internal static unsafe GlobalCallerCallSpecifier GetCallSpecifier(GlobalCallerCallTypeDelegateBase* a) {
        return (GlobalCallerCallSpecifier)(*(int*)((byte*)a + 8));
    }

    internal static unsafe GlobalCallerCallTypeProcedure* CreateProcedureFromDelegate(GlobalCallerCallTypeProcedureDelegate* a) {
        // The callback object sits 12 bytes into its delegate wrapper. The whole wrapper is copied
        // into new memory and the inner pointer is returned. On allocation or copy failure the
        // result is null.
        GlobalCallerCallTypeProcedureDelegate* memory = (GlobalCallerCallTypeProcedureDelegate*)AllocateMemory(20u);
        if (memory != null) {
            GlobalCallerCallTypeProcedureDelegate* copy = CopyProcedureDelegate(memory, (GlobalCallerCallTypeProcedureDelegate*)((byte*)a - 12));
            if (copy != null) {
                return (GlobalCallerCallTypeProcedure*)((byte*)copy + 12);
            }
        }
        return null;
    }

    internal static unsafe GlobalCallerCallType_double_Procedure* CreateDoubleProcedureFromDelegate(GlobalCallerCallType_double_ProcedureDelegate* a) {
        // The double variant's wrapper puts the inner object 16 bytes in, likely for 8-byte
        // alignment of the double argument at +8.
        GlobalCallerCallType_double_ProcedureDelegate* memory = (GlobalCallerCallType_double_ProcedureDelegate*)AllocateMemory(40u);
        if (memory != null) {
            GlobalCallerCallType_double_ProcedureDelegate* copy = CopyDoubleProcedureDelegate(memory, (GlobalCallerCallType_double_ProcedureDelegate*)((byte*)a - 16));
            if (copy != null) {
                return (GlobalCallerCallType_double_Procedure*)((byte*)copy + 16);
            }
        }
        return null;
    }

    internal static unsafe GlobalCallerCallType_uint32_t_Procedure* CreateUInt32ProcedureFromDelegate(GlobalCallerCallType_uint32_t_ProcedureDelegate* a) {
        GlobalCallerCallType_uint32_t_ProcedureDelegate* memory = (GlobalCallerCallType_uint32_t_ProcedureDelegate*)AllocateMemory(24u);
        if (memory != null) {
            GlobalCallerCallType_uint32_t_ProcedureDelegate* copy = CopyUInt32ProcedureDelegate(memory, (GlobalCallerCallType_uint32_t_ProcedureDelegate*)((byte*)a - 12));
            if (copy != null) {
                return (GlobalCallerCallType_uint32_t_Procedure*)((byte*)copy + 12);
            }
        }
        return null;
    }

    internal static unsafe GlobalCallerCallType_voidptr_Procedure* CreateVoidPtrProcedureFromDelegate(GlobalCallerCallType_voidptr_ProcedureDelegate* a) {
        GlobalCallerCallType_voidptr_ProcedureDelegate* memory = (GlobalCallerCallType_voidptr_ProcedureDelegate*)AllocateMemory(24u);
        if (memory != null) {
            GlobalCallerCallType_voidptr_ProcedureDelegate* copy = CopyVoidPtrProcedureDelegate(memory, (GlobalCallerCallType_voidptr_ProcedureDelegate*)((byte*)a - 12));
            if (copy != null) {
                return (GlobalCallerCallType_voidptr_Procedure*)((byte*)copy + 12);
            }
        }
        return null;
    }

    internal static unsafe GlobalCallerCallType_ImagePropertiesQuery_Procedure* CreateImagePropertiesQueryProcedure(GlobalCallerCallType_ImagePropertiesQuery_ProcedureDelegate* a) {
        GlobalCallerCallType_ImagePropertiesQuery_ProcedureDelegate* memory = (GlobalCallerCallType_ImagePropertiesQuery_ProcedureDelegate*)AllocateMemory(76u);
        // If the copy throws, constructed stays false and the raw memory is freed. On success
        // ownership passes with the returned pointer. Null memory just yields null.
        GlobalCallerCallType_ImagePropertiesQuery_ProcedureDelegate* copy = null;
        bool constructed = false;
        try {
            if (memory != null) {
                copy = CopyImagePropertiesQueryDelegate(memory, (GlobalCallerCallType_ImagePropertiesQuery_ProcedureDelegate*)((byte*)a - 12));
            }
            constructed = true;
        }
        finally {
            if (!constructed) {
                delete((void*)memory);
            }
        }
        return copy != null ? (GlobalCallerCallType_ImagePropertiesQuery_Procedure*)((byte*)copy + 12) : null;
    }

    internal static unsafe GlobalCallerCallType_ImageLoadPixelData_Procedure* CreateImageLoadPixelDataProcedure(GlobalCallerCallType_ImageLoadPixelData_ProcedureDelegate* a) {
        GlobalCallerCallType_ImageLoadPixelData_ProcedureDelegate* memory = (GlobalCallerCallType_ImageLoadPixelData_ProcedureDelegate*)AllocateMemory(80u);
        GlobalCallerCallType_ImageLoadPixelData_ProcedureDelegate* copy = null;
        bool constructed = false;
        try {
            if (memory != null) {
                copy = CopyImageLoadPixelDataDelegate(memory, (GlobalCallerCallType_ImageLoadPixelData_ProcedureDelegate*)((byte*)a - 12));
            }
            constructed = true;
        }
        finally {
            if (!constructed) {
                delete((void*)memory);
            }
        }
        return copy != null ? (GlobalCallerCallType_ImageLoadPixelData_Procedure*)((byte*)copy + 12) : null;
    }

    internal static unsafe GlobalCallerCallType_FileNameQuery_Procedure* CreateFileNameQueryProcedure(GlobalCallerCallType_FileNameQuery_ProcedureDelegate* a) {
        GlobalCallerCallType_FileNameQuery_ProcedureDelegate* memory = (GlobalCallerCallType_FileNameQuery_ProcedureDelegate*)AllocateMemory(56u);
        GlobalCallerCallType_FileNameQuery_ProcedureDelegate* copy = null;
        bool constructed = false;
        try {
            if (memory != null) {
                copy = CopyFileNameQueryDelegate(memory, (GlobalCallerCallType_FileNameQuery_ProcedureDelegate*)((byte*)a - 12));
            }
            constructed = true;
        }
        finally {
            if (!constructed) {
                delete((void*)memory);
            }
        }
        return copy != null ? (GlobalCallerCallType_FileNameQuery_Procedure*)((byte*)copy + 12) : null;
    }

    internal static unsafe GlobalCallerCallType_ExtractAssetEditingPlayListNotification_Procedure* CreateExtractAssetNotificationProcedure(GlobalCallerCallType_ExtractAssetEditingPlayListNotification_ProcedureDelegate* a) {
        GlobalCallerCallType_ExtractAssetEditingPlayListNotification_ProcedureDelegate* memory = (GlobalCallerCallType_ExtractAssetEditingPlayListNotification_ProcedureDelegate*)AllocateMemory(28u);
        if (memory != null) {
            GlobalCallerCallType_ExtractAssetEditingPlayListNotification_ProcedureDelegate* copy = CopyExtractAssetNotificationDelegate(memory, (GlobalCallerCallType_ExtractAssetEditingPlayListNotification_ProcedureDelegate*)((byte*)a - 12));
            if (copy != null) {
                return (GlobalCallerCallType_ExtractAssetEditingPlayListNotification_Procedure*)((byte*)copy + 12);
            }
        }
        return null;
    }

    internal static unsafe GlobalCallerCallType_FontPropertiesQuery_Procedure* CreateFontPropertiesQueryProcedure(GlobalCallerCallType_FontPropertiesQuery_ProcedureDelegate* a) {
        GlobalCallerCallType_FontPropertiesQuery_ProcedureDelegate* memory = (GlobalCallerCallType_FontPropertiesQuery_ProcedureDelegate*)AllocateMemory(88u);
        GlobalCallerCallType_FontPropertiesQuery_ProcedureDelegate* copy = null;
        bool constructed = false;
        try {
            if (memory != null) {
                copy = CopyFontPropertiesQueryDelegate(memory, (GlobalCallerCallType_FontPropertiesQuery_ProcedureDelegate*)((byte*)a - 12));
            }
            constructed = true;
        }
        finally {
            if (!constructed) {
                delete((void*)memory);
            }
        }
        return copy != null ? (GlobalCallerCallType_FontPropertiesQuery_Procedure*)((byte*)copy + 12) : null;
    }

    internal static unsafe GlobalCallerCallTypeExplicitObjectProcedure* CreateExplicitObjectProcedure(GlobalCallerCallTypeExplicitObjectProcedureDelegate* a) {
        GlobalCallerCallTypeExplicitObjectProcedureDelegate* memory = (GlobalCallerCallTypeExplicitObjectProcedureDelegate*)AllocateMemory(24u);
        if (memory != null) {
            GlobalCallerCallTypeExplicitObjectProcedureDelegate* copy = CopyExplicitObjectDelegate(memory, (GlobalCallerCallTypeExplicitObjectProcedureDelegate*)((byte*)a - 12));
            if (copy != null) {
                return (GlobalCallerCallTypeExplicitObjectProcedure*)((byte*)copy + 12);
            }
        }
        return null;
    }

    internal static unsafe GlobalCallerCallTypeExplicitObject_uint32_tptr_Procedure* CreateExplicitObjectUInt32PtrProcedure(GlobalCallerCallTypeExplicitObject_uint32_tptr_ProcedureDelegate* a) {
        GlobalCallerCallTypeExplicitObject_uint32_tptr_ProcedureDelegate* memory = (GlobalCallerCallTypeExplicitObject_uint32_tptr_ProcedureDelegate*)AllocateMemory(28u);
        if (memory != null) {
            GlobalCallerCallTypeExplicitObject_uint32_tptr_ProcedureDelegate* copy = CopyExplicitObjectUInt32PtrDelegate(memory, (GlobalCallerCallTypeExplicitObject_uint32_tptr_ProcedureDelegate*)((byte*)a - 12));
            if (copy != null) {
                return (GlobalCallerCallTypeExplicitObject_uint32_tptr_Procedure*)((byte*)copy + 12);
            }
        }
        return null;
    }

    internal static unsafe GlobalCallerCallTypeExplicitObject_int32_tptr_Procedure* CreateExplicitObjectInt32PtrProcedure(GlobalCallerCallTypeExplicitObject_int32_tptr_ProcedureDelegate* a) {
        GlobalCallerCallTypeExplicitObject_int32_tptr_ProcedureDelegate* memory = (GlobalCallerCallTypeExplicitObject_int32_tptr_ProcedureDelegate*)AllocateMemory(28u);
        if (memory != null) {
            GlobalCallerCallTypeExplicitObject_int32_tptr_ProcedureDelegate* copy = CopyExplicitObjectInt32PtrDelegate(memory, (GlobalCallerCallTypeExplicitObject_int32_tptr_ProcedureDelegate*)((byte*)a - 12));
            if (copy != null) {
                return (GlobalCallerCallTypeExplicitObject_int32_tptr_Procedure*)((byte*)copy + 12);
            }
        }
        return null;
    }

    internal static unsafe GlobalCallerCallTypeExplicitObject_uint32_t_Procedure* CreateExplicitObjectUInt32Procedure(GlobalCallerCallTypeExplicitObject_uint32_t_ProcedureDelegate* a) {
        GlobalCallerCallTypeExplicitObject_uint32_t_ProcedureDelegate* memory = (GlobalCallerCallTypeExplicitObject_uint32_t_ProcedureDelegate*)AllocateMemory(28u);
        if (memory != null) {
            GlobalCallerCallTypeExplicitObject_uint32_t_ProcedureDelegate* copy = CopyExplicitObjectUInt32Delegate(memory, (GlobalCallerCallTypeExplicitObject_uint32_t_ProcedureDelegate*)((byte*)a - 12));
            if (copy != null) {
                return (GlobalCallerCallTypeExplicitObject_uint32_t_Procedure*)((byte*)copy + 12);
            }
        }
        return null;
    }

    internal static unsafe GlobalCallerCallTypeExplicitObject_EncodeAndWrite_Procedure* CreateEncodeAndWriteProcedure(GlobalCallerCallTypeExplicitObject_EncodeAndWrite_ProcedureDelegate* a) {
        GlobalCallerCallTypeExplicitObject_EncodeAndWrite_ProcedureDelegate* memory = (GlobalCallerCallTypeExplicitObject_EncodeAndWrite_ProcedureDelegate*)AllocateMemory(96u);
        if (memory != null) {
            // This wrapper also uses a 16-byte offset, unlike the 12 used by the other
            // explicit-object kinds.
            GlobalCallerCallTypeExplicitObject_EncodeAndWrite_ProcedureDelegate* copy = CopyEncodeAndWriteDelegate(memory, (GlobalCallerCallTypeExplicitObject_EncodeAndWrite_ProcedureDelegate*)((byte*)a - 16));
            if (copy != null) {
                return (GlobalCallerCallTypeExplicitObject_EncodeAndWrite_Procedure*)((byte*)copy + 16);
            }
        }
        return null;
    }

    internal static unsafe void InvokeFileWriterStart(void* targetOfInvocation) {
        // The pointer is a GCHandle to the managed file-writer stub. It must still be allocated
        // when native code calls back, or the cast and Target fail.
        System.IntPtr pointer = new System.IntPtr(targetOfInvocation);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        ((CFMediaPlayerManagedDLL.CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged)handle.Target).CallStart();
    }

    internal static unsafe void InvokeFileWriterStop(void* targetOfInvocation) {
        System.IntPtr pointer = new System.IntPtr(targetOfInvocation);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        ((CFMediaPlayerManagedDLL.CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged)handle.Target).CallStop();
    }

    internal static unsafe void InvokeFileWriterCancel(void* targetOfInvocation) {
        System.IntPtr pointer = new System.IntPtr(targetOfInvocation);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        ((CFMediaPlayerManagedDLL.CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged)handle.Target).CallCancel();
    }

    /// <summary>
    /// The native unsigned error code is passed through as a signed int; values above int.MaxValue
    /// become negative.
    /// </summary>
    internal static unsafe void InvokeFileWriterErrorOut(void* targetOfInvocation, uint explicitError) {
        System.IntPtr pointer = new System.IntPtr(targetOfInvocation);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        ((CFMediaPlayerManagedDLL.CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged)handle.Target).CallErrorOut((int)explicitError);
    }
}
