namespace CrtImplementationDetails {
    internal class ModuleUninitializer : System.Collections.Stack {
        private static object @lock;
        internal static CrtImplementationDetails.ModuleUninitializer _ModuleUninitializer;

        [System.Security.SecuritySafeCritical]
        internal void AddHandler(System.EventHandler handler) {
            bool h = default(bool);
            // Constrained regions make the lock release in finally run even under thread aborts or
            // low memory.
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                // The ref overload sets h only once the lock is taken, so finally exits only a
                // lock actually held.
                System.Threading.Monitor.Enter(CrtImplementationDetails.ModuleUninitializer.@lock, ref h);
                // Preparing the delegate now compiles it ahead of time, so running it during
                // unload does not need the JIT.
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            } finally {
                if (h)
                    System.Threading.Monitor.Exit(CrtImplementationDetails.ModuleUninitializer.@lock);
            }
        }

        [System.Security.SecurityCritical]
        static ModuleUninitializer() {
            // The lock is created before the instance because the constructor and later AddHandler
            // calls depend on it.
            CrtImplementationDetails.ModuleUninitializer.@lock = new object();
            CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer = new CrtImplementationDetails.ModuleUninitializer();
        }

        [System.Security.SecuritySafeCritical]
        private ModuleUninitializer() {
            System.EventHandler h = new System.EventHandler(this.SingletonDomainUnload);
            // Hooking both DomainUnload and ProcessExit runs cleanup whether the domain unloads or
            // the process ends.
            System.AppDomain.CurrentDomain.DomainUnload += h;
            System.AppDomain.CurrentDomain.ProcessExit += h;
        }

        [System.Runtime.ConstrainedExecution.PrePrepareMethod, System.Security.SecurityCritical]
        private void SingletonDomainUnload(object source, System.EventArgs arguments) {
            System.Collections.IEnumerator h;
            System.IDisposable n;
            bool p = default(bool);
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                System.Threading.Monitor.Enter(CrtImplementationDetails.ModuleUninitializer.@lock, ref p);
                h = this.GetEnumerator();
                try {
                    // Each entry is cast to EventHandler, so only handlers added through
                    // AddHandler may be on the stack.
                    while (h.MoveNext())
                        ((System.EventHandler)h.Current)(source, arguments);
                } finally {
                    // The enumerator is disposed if it supports it, even when a handler throws.
                    n = h as System.IDisposable;
                    if (n != null)
                        n.Dispose();
                }
            } finally {
                if (p)
                    System.Threading.Monitor.Exit(CrtImplementationDetails.ModuleUninitializer.@lock);
            }
        }
    }

    [System.Serializable]
    internal class OpenMPWithMultipleAppdomainsException : System.Exception {
        protected OpenMPWithMultipleAppdomainsException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
        }

        public OpenMPWithMultipleAppdomainsException() {
        }
    }
}
