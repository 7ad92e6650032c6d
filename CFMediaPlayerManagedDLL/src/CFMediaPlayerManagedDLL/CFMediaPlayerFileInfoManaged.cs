using System;

namespace CFMediaPlayerManagedDLL
{
    public unsafe partial class CFMediaPlayerFileInfoManaged : IDisposable
        /*	wrapper around CFMediaPlayerFilePropertyAccesser.	*/	
    {
        /// <summary>
        /// Private handle; freeing follows the same Dispose1 and Dispose2 pattern as the other
        /// wrappers.
        /// </summary>
        private unsafe CFMediaPlayerFilePropertyAccesser *nativeHandle;

        public unsafe CFMediaPlayerFileInfoManaged()
        {
            this.nativeHandle = null;
        }

        protected virtual void Dispose (bool disposing)
        {
            if (disposing)
            {
                Dispose1();
            }
            else
            {
                Dispose2();
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
