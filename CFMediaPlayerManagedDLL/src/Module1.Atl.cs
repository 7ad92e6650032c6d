/*
 * Gives raw-pointer access to native ATL and standard-library objects by reading and writing fixed
 * byte offsets inside them. It covers string buffers, BSTR and VARIANT copies, handle and
 * registry-key ownership transfer, string-resource lookup, exit-time cleanup registration and
 * player property resets. The CString helpers depend on one header layout: characters begin 16
 * bytes past a CStringData block, with the data length at +4, the allocated length at +8 and the
 * reference count at +12. Copy failures are reported through ThrowAtlException instead of return
 * codes.
 */
using std;
internal partial class Module1 {
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std._Container_base_aux* AssignContainerBase(std._Container_base_aux* a, std._Container_base_aux* b) {
        // Returns the destination unchanged and never reads b. The other Assign*Ops operators
        // below follow the same pattern.
        return a;
    }

    internal static unsafe sbyte* GetLogicErrorMessage(std.logic_error* a) {
        // The message string object sits 12 bytes into the exception object, and its character
        // data is read from there. GetRuntimeErrorMessage uses the same offset.
        return GetStringData((ContainerBase*)((byte*)a + 12));
    }

    internal static unsafe sbyte* GetRuntimeErrorMessage(std.runtime_error* a) {
        return GetStringData((ContainerBase*)((byte*)a + 12));
    }

    /// <summary>
    /// The first int of the exception object holds the HRESULT. It is overwritten in place and the
    /// same pointer is returned.
    /// </summary>
    internal static unsafe ATL.CAtlException* SetExceptionHResult(ATL.CAtlException* a, int hr) {
        *(int*)a = hr;
        return a;
    }

    internal static unsafe int DestroyComCriticalSection(ATL.CComCriticalSection* a) {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)a);
        // Always reports success with 0, whatever DeleteCriticalSection did.
        return 0;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.CComBSTR* AssignBstr(ATL.CComBSTR* a, ATL.CComBSTR* src) {
        char* b;
        // The first field of a CComBSTR is the BSTR pointer itself. A null source yields a null
        // copy, not an empty allocated string.
        char* bstrSrc = *(char**)src;
        if (bstrSrc == null) {
            b = null;
        }
        else {
            // Copies by byte length, so embedded nulls and odd byte counts are kept exactly.
            b = SysAllocStringByteLen((sbyte*)bstrSrc, SysStringByteLen(bstrSrc));
        }
        *(char**)a = b;
        // Throws only when the source had a string and allocation returned null. A null source
        // copied to null is not an error.
        if (*(char**)src != null && b == null) {
            // Uses the same code that ThrowOutOfMemory passes.
            ThrowAtlException(-2147024882);
        }
        return a;
    }

    internal static unsafe char* CopyBstrToBuffer(ATL.CComBSTR* a) {
        // The caller owns the returned allocation. A null BSTR returns null without allocating.
        char* bstr = *(char**)a;
        if (bstr == null) {
            return null;
        }
        return SysAllocStringByteLen((sbyte*)bstr, SysStringByteLen(bstr));
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsBstrEmpty(ATL.CComBSTR* a) {
        // Only a null pointer counts as empty; an allocated zero-length BSTR is reported as not
        // empty.
        return *(char**)a == null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.CComVariant* AssignVariant(ATL.CComVariant* a, ATL.CComVariant* varSrc) {
        *(short*)a = 0;
        int hr = VariantCopy((tagVARIANT*)a, (tagVARIANT*)varSrc);
        if (hr < 0) {
            *(short*)a = 10;
            *(int*)((byte*)a + 8) = hr;
            ThrowAtlException(hr);
        }
        return a;
    }

    internal static unsafe int CopyVariantValue(ATL.CComVariant* a, tagVARIANT* pSrc) {
        // Unlike CopyVariantOrThrow, failures are only returned as an HRESULT; the destination is
        // not marked and nothing is thrown.
        return VariantCopy((tagVARIANT*)a, pSrc);
    }

    internal static unsafe void CopyVariantOrThrow(ATL.CComVariant* a, tagVARIANT* pSrc) {
        int hr = VariantCopy((tagVARIANT*)a, pSrc);
        if (hr < 0) {
            *(short*)a = 10;
            *(int*)((byte*)a + 8) = hr;
            ThrowAtlException(hr);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.CHandle* MoveHandleFrom(ATL.CHandle* a, ATL.CHandle* h) {
        // Transfers ownership: the source is nulled so that only the destination will close the
        // handle. Any handle already held by a is overwritten, not closed.
        void* b = *(void**)h;
        *(void**)h = null;
        *(void**)a = b;
        return a;
    }

    internal static unsafe void AttachHandle(ATL.CHandle* a, void* h) {
        *(void**)a = h;
    }

    internal static unsafe void* DetachHandle(ATL.CHandle* a) {
        void* b = *(void**)a;
        *(void**)a = null;
        return b;
    }

    internal static unsafe ATL.CAtlReleaseManagedClassFactories* ToClassFactoryReleaser(ATL.CAtlReleaseManagedClassFactories* a) {
        return a;
    }

    internal static unsafe void RegisterCleanupOnExitA() {
        // Queues CleanupOnExitA to run when the process exits. The B, C and D variants do the same
        // for their own cleanup routines.
        _atexit_m((delegate*<void>)(&CleanupOnExitA));
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.CRegKey* MoveRegKeyFrom(ATL.CRegKey* a, ATL.CRegKey* key) {
        HKEY__* hKey = *(HKEY__**)key;
        *(HKEY__**)key = null;
        *(int*)((byte*)key + 4) = 0;
        *(HKEY__**)a = hKey;
        *(int*)((byte*)a + 4) = 0;
        return a;
    }

    internal static unsafe HKEY__* DetachRegKey(ATL.CRegKey* a) {
        HKEY__* hKey = *(HKEY__**)a;
        *(HKEY__**)a = null;
        *(int*)((byte*)a + 4) = 0;
        return hKey;
    }

    internal static unsafe void AttachRegKey(ATL.CRegKey* a, HKEY__* hKey) {
        *(HKEY__**)a = hKey;
        *(int*)((byte*)a + 4) = 0;
    }

    internal static int GetStubSignature() {
        return 1128679492;
    }

    internal static unsafe void* DestroyRalneRioMetadataRepresentation(CFMediaPlayerClipboardRepresentationRalneRioMetadata* a, uint b) {
        // The destructor always runs. Memory is freed only when bit 0 of b is set, so b = 0
        // destroys in place and b = 1 also deletes. The object pointer is returned either way.
        DestroyRalneRioMetadata(a);
        if ((b & 1u) != 0u) {
            delete((void*)a);
        }
        return (void*)a;
    }

    internal static unsafe void* DestroySerializationObject(CFMediaPlayerSerializationObject* a, uint b) {
        // Same flag rule as DestroyRalneRioMetadataRepresentation: destroy always, delete only
        // when bit 0 of b is set.
        DestroySerializationObject(a);
        if ((b & 1u) != 0u) {
            delete((void*)a);
        }
        return (void*)a;
    }

    internal static unsafe void RegisterCleanupOnExitB() {
        _atexit_m((delegate*<void>)(&CleanupOnExitB));
    }

    internal static unsafe void* DestroyPlayListEntryRepresentation(CFMediaPlayerClipboardRepresentationPlayListEntry* a, uint b) {
        // Destroys the entry, then deletes the memory only when bit 0 of b is set.
        DestroyPlayListEntry(a);
        if ((b & 1u) != 0u) {
            delete((void*)a);
        }
        return (void*)a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeAssignOps* AssignNativeHandleBase(NativeAssignOps* a, NativeAssignOps* b) {
        return a;
    }

    internal static unsafe void RegisterCleanupOnExitC() {
        _atexit_m((delegate*<void>)(&CleanupOnExitC));
    }

    internal static unsafe void* DestroyPlayListTransitionRepresentation(CFMediaPlayerClipboardRepresentationPlayListEntryTransition* a, uint b) {
        // Destroys the transition, then deletes the memory only when bit 0 of b is set.
        DestroyPlayListEntryTransition(a);
        if ((b & 1u) != 0u) {
            delete((void*)a);
        }
        return (void*)a;
    }

    internal static uint GetDefaultConversionMode() {
        // Same value that the conversion helpers below pass to WideCharToMultiByte as the code
        // page.
        return 3u;
    }

    internal static unsafe ATL.ATLSTRINGRESOURCEIMAGE* LoadStringResourceImage(HINSTANCE__* hInstance, uint id) {
        // String resources are grouped 16 per block, and each block is looked up by (id >> 4) + 1.
        // For example, id 37 gives 37 >> 4 = 2, so block 3 is used.
        HRSRC__* resource = FindResourceA(hInstance, (ushort)((id >> 4) + 1u), 6);
        if (resource == null) {
            return null;
        }
        // The block is found here, and GetStringResourceImage picks the entry for id within it.
        return GetStringResourceImage(hInstance, resource, id);
    }

    internal static unsafe ATL.ATLSTRINGRESOURCEIMAGE* LoadStringResourceImageForLanguage(HINSTANCE__* hInstance, uint id, ushort wLanguage) {
        // Same block calculation as LoadStringResourceImage, but restricted to the requested
        // language. Null means the block is absent for that language.
        HRSRC__* resource = FindResourceExA(hInstance, 6, (ushort)((id >> 4) + 1u), wLanguage);
        if (resource == null) {
            return null;
        }
        return GetStringResourceImage(hInstance, resource, id);
    }

    internal static unsafe void RegisterCleanupOnExitD() {
        _atexit_m((delegate*<void>)(&CleanupOnExitD));
    }

    internal static unsafe void* GetStringDataBuffer(ATL.CStringData* a) {
        // Characters start right after the 16-byte header. GetStringData reverses this by
        // subtracting 16.
        return (void*)((byte*)a + 16);
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsStringDataLocked(ATL.CStringData* a) {
        // A negative reference count marks the buffer as locked.
        return *(int*)((byte*)a + 12) < 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsStringDataShared(ATL.CStringData* a) {
        // More than one reference means other strings share this buffer, so it must not be
        // modified in place.
        return *(int*)((byte*)a + 12) > 1;
    }

    internal static unsafe CFMediaPlayerImporterUserData* TakeImporterUserData(CFMediaPlayerPlayListRenderInfoVisualNodeVideo.ImportProperties* a) {
        // Hands the stored pointer to the caller and clears the field at offset 180, so the
        // properties no longer refer to it.
        CFMediaPlayerImporterUserData* userData = *(CFMediaPlayerImporterUserData**)((byte*)a + 180);
        *(int*)((byte*)a + 180) = 0;
        return userData;
    }

    internal static unsafe void ResetImportProperties(CFMediaPlayerPlayListRenderInfoVisualNodeVideo.ImportProperties* a) {
        // Empties the string at offset 16 and zeroes the numeric fields. Offsets 140 and 144 are
        // reset to 6 and 8 instead of zero.
        AssignChar((ContainerBase*)((byte*)a + 16), (sbyte)0);
        *(long*)((byte*)a + 48) = 0L;
        *(int*)((byte*)a + 56) = 0;
        *(int*)((byte*)a + 148) = 0;
        *(sbyte*)((byte*)a + 152) = 0;
        *(sbyte*)((byte*)a + 60) = 0;
        *(int*)((byte*)a + 64) = 0;
        *(int*)((byte*)a + 72) = 0;
        *(int*)((byte*)a + 68) = 0;
        *(int*)((byte*)a + 140) = 6;
        *(int*)((byte*)a + 144) = 8;
    }

    internal static unsafe void ResetGenerationProperties(CFMediaPlayerPlayListRenderInfoVisualNodePixelGenerator.GenerationProperties* a) {
        // The generation properties start with the import-properties layout, so that part is reset
        // first. The extra fields from offset 184 to 208 are then zeroed.
        ResetImportProperties((CFMediaPlayerPlayListRenderInfoVisualNodeVideo.ImportProperties*)a);
        *(int*)((byte*)a + 184) = 0;
        *(float*)((byte*)a + 188) = 0f;
        *(float*)((byte*)a + 192) = 0f;
        *(float*)((byte*)a + 196) = 0f;
        *(float*)((byte*)a + 200) = 0f;
        *(float*)((byte*)a + 204) = 0f;
        *(int*)((byte*)a + 208) = 0;
    }

    internal static unsafe sbyte* GetStringBufferPointer(ATL.SimpleStringBase* a) {
        return *(sbyte**)a;
    }

    internal static unsafe void SetByteCount(ByteCountHolder* a, ulong bc) {
        *(ulong*)((byte*)a + 8) = bc;
    }

    internal static unsafe ulong GetByteCount(ByteCountHolder* a) {
        return *(ulong*)((byte*)a + 8);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeExchangeOps* AssignExchangeOps(NativeExchangeOps* a, NativeExchangeOps* b) {
        return a;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool LoadStringIfIdentifier(ATL.LoadableString* a, void* pv) {
        bool d = false;
        // A non-null value with no bits above the low 16 is treated as a resource id rather than a
        // string pointer.
        if (pv != null && ((ulong)pv >> 16) == 0ul) {
            uint id = (ushort)(ulong)pv;
            HINSTANCE__* instance = FindResourceInstance(id, 0);
            if (instance != null) {
                LoadStringResourceById(a, instance, id);
            }
            // Returns true for any id-shaped value, even when no module holds the resource and
            // nothing was loaded. Pointers and null return false.
            d = true;
        }
        return d;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeCompareOps* AssignCompareOps(NativeCompareOps* a, NativeCompareOps* b) {
        return a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeHashOps* AssignHashOps(NativeHashOps* a, NativeHashOps* b) {
        return a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeLessOps* AssignLessOps(NativeLessOps* a, NativeLessOps* b) {
        return a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeSwapOps* AssignSwapOps(NativeSwapOps* a, NativeSwapOps* b) {
        return a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeResetOps* AssignResetOps(NativeResetOps* a, NativeResetOps* b) {
        return a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeDestroyOps* AssignDestroyOps(NativeDestroyOps* a, NativeDestroyOps* b) {
        return a;
    }

    internal static unsafe int LoadStringResourceById(ATL.LoadableString* a, uint nID) {
        HINSTANCE__* instance = FindResourceInstance(nID, 0);
        // Returns 0 when no module holds nID, without touching a. Otherwise the three-argument
        // overload does the load.
        if (instance == null) {
            return 0;
        }
        return LoadStringResourceById(a, instance, nID);
    }

    internal static unsafe sbyte* EnsureStringCapacity(ATL.SimpleStringBase* a, int nMinBufferLength) {
        ATL.CStringData* data = (ATL.CStringData*)(*(sbyte**)a - 16);
        // The combined test is negative if the buffer is shared (refs > 1) or too small. For
        // example, refs 1 with alloc 10 and need 20 gives 0 | -10 < 0, so it grows. A locked
        // buffer (refs -1) gives 2, which does not grow when capacity suffices.
        if ((1 - *(int*)((byte*)data + 12) | *(int*)((byte*)data + 8) - nMinBufferLength) < 0) {
            GrowStringBuffer(a, nMinBufferLength);
        }
        // Reads the pointer again because GrowStringBuffer may have moved the buffer.
        return *(sbyte**)a;
    }

    internal static unsafe void SetStringDataPointer(ATL.SimpleStringBase* a, ATL.CStringData* pData) {
        *(sbyte**)a = (sbyte*)((byte*)pData + 16);
    }

    internal static unsafe ATL.CStringData* GetStringData(ATL.SimpleStringBase* a) {
        return (ATL.CStringData*)(*(sbyte**)a - 16);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeRelocateOps* AssignRelocateOps(NativeRelocateOps* a, NativeRelocateOps* b) {
        return a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeConstructOps* AssignConstructOps(NativeConstructOps* a, NativeConstructOps* b) {
        return a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeEqualOps* AssignEqualOps(NativeEqualOps* a, NativeEqualOps* b) {
        return a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeOrderOps* AssignOrderOps(NativeOrderOps* a, NativeOrderOps* b) {
        return a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeBufferOps* AssignBufferOps(NativeBufferOps* a, NativeBufferOps* b) {
        return a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeRangeOps* AssignRangeOps(NativeRangeOps* a, NativeRangeOps* b) {
        return a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeSpanOps* AssignSpanOps(NativeSpanOps* a, NativeSpanOps* b) {
        return a;
    }

    internal static unsafe int GetUtf8ByteCount(char* pszSource) {
        // A length of -1 makes the count include the terminator, so 1 is subtracted. For "abc", if
        // the call reports 4, the result is 3.
        return WideCharToMultiByte(3u, 0u, pszSource, -1, null, 0, null, null) - 1;
    }

    internal static unsafe void ConvertWideToUtf8(sbyte* pszDest, int nDestLength, char* pszSrc, int nSrcLength) {
        // Writes at most nDestLength bytes. The return value is discarded, so the caller cannot
        // see a truncated or failed conversion.
        WideCharToMultiByte(3u, 0u, pszSrc, nSrcLength, pszDest, nDestLength, null, null);
    }

    internal static unsafe sbyte* PrepareStringBuffer(ATL.SimpleStringBase* a, int nLength) {
        ATL.CStringData* data = (ATL.CStringData*)(*(sbyte**)a - 16);
        // Same share-or-too-small test as EnsureStringCapacity.
        if ((1 - *(int*)((byte*)data + 12) | *(int*)((byte*)data + 8) - nLength) < 0) {
            GrowStringBuffer(a, nLength);
        }
        return *(sbyte**)a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeIterOps* AssignIterOps(NativeIterOps* a, NativeIterOps* b) {
        return a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeAllocOps* AssignAllocOps(NativeAllocOps* a, NativeAllocOps* b) {
        return a;
    }

    internal static unsafe HINSTANCE__* GetResourceModuleHandle(uint nID) {
        return FindResourceInstance(nID, 0);
    }

    internal static unsafe void GrowStringBuffer(ATL.SimpleStringBase* a, int nLength) {
        ATL.CStringData* data = (ATL.CStringData*)(*(sbyte**)a - 16);
        int dataLength = *(int*)((byte*)data + 4);
        // Never shrinks below the current data length, so existing characters survive the
        // reallocation.
        if (dataLength > nLength) {
            nLength = dataLength;
        }
        if (*(int*)((byte*)data + 12) > 1) {
            // A shared buffer is copied into a private one instead of being resized, so other
            // strings that share it keep their contents.
            ForkStringData(a, nLength);
        }
        else {
            int allocLength = *(int*)((byte*)data + 8);
            if (allocLength < nLength) {
                int newLength;
                // Small buffers double and large ones grow by 1024, but the result is never below
                // the request. For example, alloc 100 with need 150 gives 200; alloc 2000 with
                // need 2100 gives 3024; alloc 100 with need 500 gives 500.
                if (allocLength > 1024) {
                    newLength = allocLength + 1024;
                }
                else {
                    newLength = allocLength << 1;
                }
                if (newLength < nLength) {
                    newLength = nLength;
                }
                ReallocateStringData(a, newLength);
            }
        }
    }

    internal static unsafe int GetUtf8ByteCountOfLength(char* pszSource, int nLength) {
        // With an explicit length, no terminator is counted, so nothing is subtracted.
        return WideCharToMultiByte(3u, 0u, pszSource, nLength, null, 0, null, null);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.IndexedString* AssignIndexedString(std.IndexedString* a, std.IndexedString* b) {
        *(int*)a = *(int*)b;
        // The int at offset 0 is copied directly, and the string at offset 4 is copied through
        // AssignString.
        AssignString((ContainerBase*)((byte*)a + 4), (ContainerBase*)((byte*)b + 4));
        return a;
    }

    internal static unsafe void CopyBytesSafely(sbyte* pchDest, uint nDestLen, sbyte* pchSrc, int nChars) {
        // nChars is reinterpreted as unsigned, so it must not be negative.
        CopyMemorySafe((void*)pchDest, nDestLen, (void*)pchSrc, (uint)nChars);
    }

    internal static void ThrowOutOfMemory() {
        ThrowAtlException(-2147024882);
    }
}
