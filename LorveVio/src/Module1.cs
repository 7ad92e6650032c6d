/// <summary>
/// The C runtime and C++ library helpers the part's code calls, over the process heap.
/// </summary>
internal static unsafe partial class Module1 {
    /// <summary>
    /// std::string::_Tidy(built, newsize) on the 32-byte string: a heap buffer (reserve of 16 or
    /// more) is freed after its first newsize chars move back into the inline buffer.
    /// </summary>
    internal static void dpt(std.OpaqueBlob32* A_0, bool A_1, ulong A_2) {
        byte* s = (byte*)A_0;
        ulong* size = (ulong*)(s + 16);
        ulong* reserve = (ulong*)(s + 24);
        if (A_1 && *reserve >= 16) {
            byte* heap = *(byte**)s;
            for (ulong i = 0; i < A_2; i++)
                s[i] = heap[i];
            fvr((sbyte*)heap);
        }
        *reserve = 15;
        *size = A_2;
        s[A_2] = 0;
    }

    /// <summary>operator delete[].</summary>
    internal static void fvr(sbyte* A_0) {
        if (A_0 != null)
            System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)A_0);
    }
}
