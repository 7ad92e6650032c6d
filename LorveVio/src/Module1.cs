/// <summary>
/// The C runtime and C++ library helpers the part's code calls, over the process heap.
/// </summary>
internal static unsafe partial class Module1 {
    /// <summary>
    /// std::string::_Tidy(built, newsize) on the 32-byte string: a heap buffer (reserve of 16 or
    /// more) is freed after its first newsize chars move back into the inline buffer.
    /// </summary>
    internal static void Tidy(std.OpaqueBlob32* str, bool built, ulong newSize) {
        byte* s = (byte*)str;
        ulong* size = (ulong*)(s + 16);
        ulong* reserve = (ulong*)(s + 24);
        if (built && *reserve >= 16) {
            byte* heap = *(byte**)s;
            for (ulong i = 0; i < newSize; i++)
                s[i] = heap[i];
            DeleteArray((sbyte*)heap);
        }
        *reserve = 15;
        *size = newSize;
        s[newSize] = 0;
    }

    /// <summary>operator delete[].</summary>
    internal static void DeleteArray(sbyte* array) {
        if (array != null)
            System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)array);
    }
}
