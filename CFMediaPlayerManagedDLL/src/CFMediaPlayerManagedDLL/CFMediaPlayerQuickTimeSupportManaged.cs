using System;

namespace CFMediaPlayerManagedDLL
{
	public class CFMediaPlayerQuickTimeSupportManaged: IDisposable
	{
		public CFMediaPlayerQuickTimeSupportManaged ()
		{
		}

		/// <summary>
		/// This is static and process-wide. Pair it with Terminate, and call
		/// IsPresentAndInitialized to check the result.
		/// </summary>
		public static void Initialize ()
		{
			Module1.InitializeQuickTimeSupport();
		}
		
		public static void Terminate ()
		{
			Module1.TerminateQuickTimeSupport();
		}
		
		/// <summary>
		/// The result is marshalled as a one-byte boolean, so native callers see 0 or 1.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public static Boolean IsPresentAndInitialized ()
		{
			return Module1.IsQuickTimeSupportPresentAndInitialized();
		}
		
		/// <summary>
		/// This class holds no resources, so there is nothing to release. Dispose exists only to
		/// fit the IDisposable pattern.
		/// </summary>
		protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
		}
		
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this); 
		}
	}
}
