/*
 * Holds two query callbacks, one for file names and one for font properties, each paired with a
 * critical section in natively allocated memory. The constructor allocates and initializes both
 * locks. Disposing clears each callback under its lock, then deletes and frees that lock and nulls
 * its pointer.
 */
using System;

namespace CFMediaPlayerManagedDLL
{
	public class CFMediaPlayerPlayListDeserializerManaged : IDisposable
	{
		private CFMediaPlayer_FileNameQuery_ProcedureDelegate fileNameQueryDelegate;
		private unsafe CFMEDIAPLAYERLIB_LOCK* fileNameQueryDelegateLock;
		private CFMediaPlayer_FontPropertiesQuery_ProcedureDelegate fontPropertiesQueryDelegate;
		private unsafe CFMEDIAPLAYERLIB_LOCK* fontPropertiesQueryDelegateLock;

		public unsafe CFMediaPlayerPlayListDeserializerManaged () {
			fileNameQueryDelegate = null;
			fontPropertiesQueryDelegate = null;
			// Each lock gets 24 bytes of native memory. The second is allocated only when the
			// first succeeds, and both critical sections are initialized only when both
			// allocations are non-null.
			void* u0 = Module1.AllocateMemory(24u);
			this.fileNameQueryDelegateLock = (CFMEDIAPLAYERLIB_LOCK*)u0;
			if (null != u0)
			{
				void* u1 = Module1.AllocateMemory(24u);
				this.fontPropertiesQueryDelegateLock = (CFMEDIAPLAYERLIB_LOCK*)u1;
				if (null != u1)
				{
					Module1.InitializeCriticalSection((_RTL_CRITICAL_SECTION*)fileNameQueryDelegateLock);
					Module1.InitializeCriticalSection((_RTL_CRITICAL_SECTION*)fontPropertiesQueryDelegateLock);
				}
			}
		}

		unsafe private void DestroyUnmanagedManagedMembers () {
			CFMEDIAPLAYERLIB_LOCK* u0 = this.fileNameQueryDelegateLock;
			if (null != u0)
			{
				// The callback is cleared while holding the lock, so code that holds this lock
				// finishes before the callback goes away.
				Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION*)u0);
				this.fileNameQueryDelegate = null;
				Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)fileNameQueryDelegateLock);
				Module1.DeleteCriticalSection((_RTL_CRITICAL_SECTION*)fileNameQueryDelegateLock);
				Module1.delete((void*)fileNameQueryDelegateLock);
				// Nulling the pointer makes a second call skip this block instead of freeing the
				// memory again.
				this.fileNameQueryDelegateLock = null;
			}
			CFMEDIAPLAYERLIB_LOCK* u1 = this.fontPropertiesQueryDelegateLock;
			if (null != u1)
			{
				Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION*)u1);
				this.fontPropertiesQueryDelegate = null;
				Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)fontPropertiesQueryDelegateLock);
				Module1.DeleteCriticalSection((_RTL_CRITICAL_SECTION*)fontPropertiesQueryDelegateLock);
				Module1.delete((void*)fontPropertiesQueryDelegateLock);
				this.fontPropertiesQueryDelegateLock = null;
			}
		}

		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			// Only the explicit path does work; with false nothing is released here.
			if (disposing) 
			{
				DestroyUnmanagedManagedMembers();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this); 
		}
	}
}
