namespace msclr.interop {
    internal class context_node_base {
        public context_node_base() {
        }

        /// <summary>
        /// Marks nodes of this kind as needing a marshal_context to own their cleanup.
        /// </summary>
        public static bool _Needs_Context = true;
    }

    internal class marshal_context : System.IDisposable {
        internal readonly System.Collections.Generic.LinkedList<object> _clean_up_list = new System.Collections.Generic.LinkedList<object>();

        /// <summary>
        /// Only an explicit Dispose releases the listed objects; the finalizer path does nothing
        /// because managed references may already be gone.
        /// </summary>
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing)
                this.ReleaseAll();
        }

        private void ReleaseAll() {
            foreach (object entry in this._clean_up_list) {
                // Entries that are not IDisposable are skipped rather than failing the whole
                // release.
                System.IDisposable disposable = entry as System.IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
        }

        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        public class ContextScope {
            public ContextScope() {
            }
        }
    }

    internal class NativeBufferHandle : msclr.interop.context_node_base, System.IDisposable {
        private unsafe sbyte* _ptr;

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            // Both the explicit and finalizer paths free the native pointer, so the buffer is
            // released even if Dispose is never called.
            if (disposing)
                this.Release();
            else {
                this.ReleaseUnmanaged();
            }
        }

        private unsafe void Release() {
            Module1.DeleteArray(this._ptr);
            this._ptr = null;
        }

        private unsafe void ReleaseUnmanaged() {
            Module1.DeleteArray(this._ptr);
            this._ptr = null;
        }

        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    internal class MarshaledString : msclr.interop.context_node_base, System.IDisposable {
        private nint _ip;

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
            if (disposing)
                this.FreeBuffer();
            else {
                this.FreeBuffer();
            }
        }

        private void FreeBuffer() {
            // A zero handle is skipped and a freed one is cleared, so disposing twice is harmless.
            if (this._ip != System.IntPtr.Zero)
                System.Runtime.InteropServices.Marshal.FreeHGlobal(this._ip);
            this._ip = System.IntPtr.Zero;
        }

        public unsafe MarshaledString(char** _to_object, string _from_object) {
            // The string is copied to unmanaged UTF-16 memory owned by this object; the caller's
            // pointer stays valid only until Dispose.
            this._ip = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)this._ip;
        }

        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }

    internal class ContextNodeLite : msclr.interop.context_node_base {
        public ContextNodeLite() {
        }

        /// <summary>
        /// Hides the base flag with false so this node kind converts without a context.
        /// </summary>
        public static bool _Needs_Context = false;
    }
}
