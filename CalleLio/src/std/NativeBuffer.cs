using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
    /// <summary>
    /// Size 28 mirrors the native layout and must match it byte for byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct NativeBuffer
    {
        /// <summary>
        /// Copies t into s through the native assign.
        /// </summary>
        [SpecialName]
        public unsafe static void CopyFrom(NativeBuffer* s, NativeBuffer* t)
        {
            Module1.assign(s, t);
        }

        [SpecialName]
        public unsafe static void Release(NativeBuffer* s)
        {
            Module1.destroy(s);
        }
    }
}
