using System;

namespace CFMediaPlayerManagedDLL
{
	/// <summary>
	/// Holds no resources; Initialize and Terminate are static, so disposing an instance does not
	/// shut playback down.
	/// </summary>
	public class CFMediaPlayerMediaFoundationSupportManaged : IDisposable
	{
		public CFMediaPlayerMediaFoundationSupportManaged(){;}

		public static void Initialize()
		{
			Module1.InitializeMediaFoundationSupport();
		}

		public static void Terminate()
		{
			Module1.TerminateMediaFoundationSupport();
		}

		public static bool IsPresentAndInitialized()
		{
			return Module1.IsMediaFoundationSupportPresentAndInitialized();
		}

		protected virtual void Dispose(bool disposing)
		{
			;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~CFMediaPlayerMediaFoundationSupportManaged()
		{
			Dispose(false);
		}
	}
}
