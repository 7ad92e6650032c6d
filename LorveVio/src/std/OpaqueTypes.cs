namespace std {
    /// <summary>
    /// The native layout is 32 bytes; the single field only gives the struct a managed shape and
    /// the Size attribute sets its true length.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32), System.Runtime.CompilerServices.UnsafeValueType, System.Runtime.CompilerServices.NativeCppClass]
    internal struct OpaqueBlob32 {
        private long _opaque;

        [System.Runtime.CompilerServices.SpecialName]
        public static unsafe void Release(OpaqueBlob32* str) {
            Module1.Tidy(str, true, 0ul);
        }
    }

    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct OpaqueCopyHandle {
        [System.Runtime.CompilerServices.SpecialName]
        public unsafe static void CopyFrom(OpaqueCopyHandle* target, OpaqueCopyHandle* source) {
        }
    }
}
