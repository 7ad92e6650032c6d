/*
 * Declares a 28-byte native value type that managed code handles only through pointers. Its two
 * static helpers pass straight to native calls: one assigns one buffer from another, and one
 * destroys a buffer.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [UnsafeValueType]
    internal struct NativeBuffer
    {
        /// <summary>
        /// Copies source into target through the native assign.
        /// </summary>
        [SpecialName]
        public unsafe static void CopyFrom(NativeBuffer* target, NativeBuffer* source)
        {
            Module1.assign(target, source);
        }

        [SpecialName]
        public unsafe static void Release(NativeBuffer* s)
        {
            Module1.destroy(s);
        }
    }
}
