namespace CrtImplementationDetails {
    internal class ModuleUninitializer : System.Collections.Stack {
        private static object @lock;
        internal static CrtImplementationDetails.ModuleUninitializer _ModuleUninitializer;

        [System.Security.SecuritySafeCritical]
        internal void AddHandler(System.EventHandler handler) {
            bool lockTaken = default(bool);
            // Constrained regions make the lock release in finally run even under thread aborts or
            // low memory.
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                // The ref overload sets lockTaken only once the lock is taken, so finally exits only a
                // lock actually held.
                System.Threading.Monitor.Enter(CrtImplementationDetails.ModuleUninitializer.@lock, ref lockTaken);
                // Preparing the delegate now compiles it ahead of time, so running it during
                // unload does not need the JIT.
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            } finally {
                if (lockTaken)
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
            System.EventHandler unload = new System.EventHandler(this.SingletonDomainUnload);
            // Hooking both DomainUnload and ProcessExit runs cleanup whether the domain unloads or
            // the process ends.
            System.AppDomain.CurrentDomain.DomainUnload += unload;
            System.AppDomain.CurrentDomain.ProcessExit += unload;
        }

        [System.Runtime.ConstrainedExecution.PrePrepareMethod, System.Security.SecurityCritical]
        private void SingletonDomainUnload(object source, System.EventArgs arguments) {
            System.Collections.IEnumerator handlers;
            System.IDisposable disposable;
            bool lockTaken = default(bool);
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try {
                System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                System.Threading.Monitor.Enter(CrtImplementationDetails.ModuleUninitializer.@lock, ref lockTaken);
                handlers = this.GetEnumerator();
                try {
                    // Each entry is cast to EventHandler, so only handlers added through
                    // AddHandler may be on the stack.
                    while (handlers.MoveNext())
                        ((System.EventHandler)handlers.Current)(source, arguments);
                } finally {
                    // The enumerator is disposed if it supports it, even when a handler throws.
                    disposable = handlers as System.IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }
            } finally {
                if (lockTaken)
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
