/*
 * Wraps play list entry kinds with one shared build and teardown scheme: audible audio and
 * silence, plus visual solid color, title and video. Each constructor clears its native pointer
 * and disposes the base part if the body fails. That pointer is named nativeEntry on the audible
 * kinds and nativeHandle on the visual ones. Each Dispose(bool) first runs its own cleanup,
 * releasing managed sub-wrappers when the flag is true and unmanaged ones when it is false. It
 * then hands the same flag to its base from a finally block, so the base is released even when
 * that cleanup throws.
 */
namespace CFMediaPlayerManagedDLL
{
	public partial class CFMediaPlayerPlayListEntryAudibleAudioManaged: CFMediaPlayerPlayListEntryAudibleManaged
	{

		public unsafe CFMediaPlayerPlayListEntryAudibleAudioManaged () {
			// Set only once the body completes; otherwise finally disposes the base before the
			// exception leaves the constructor, since a failed constructor returns no object for a
			// caller to dispose.
			bool b = false;
			try
			{
				this.nativeEntry = null;
				b = true;
			}
			finally
			{
				if (!b) 
					base.Dispose (true);
			}
		}
		protected override void Dispose ([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					deleteManagedSubWrappers();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					// The false path releases only the unmanaged sub-wrappers; the base then gets
					// false as well.
					deleteUnmanagedSubWrappers();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}
	
	public partial class CFMediaPlayerPlayListEntryAudibleSilenceManaged: CFMediaPlayerPlayListEntryAudibleManaged
	{

		public unsafe CFMediaPlayerPlayListEntryAudibleSilenceManaged () {
			bool b = false;
			try
			{
				this.nativeEntry = null;
				b = true;
			}
			finally
			{
				if (!b) 
					base.Dispose (true);
			}
		}
		protected override void Dispose ([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					// Silence entries release their sub-wrappers the same way as audio entries
					// before the audible base runs.
					deleteManagedSubWrappers();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					deleteUnmanagedSubWrappers();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}
	
	public partial class CFMediaPlayerPlayListEntryVisualSolidColorManaged: CFMediaPlayerPlayListEntryVisualManaged
	{

		public unsafe CFMediaPlayerPlayListEntryVisualSolidColorManaged () {
			bool b = false;
			try
			{
				// Visual entries keep their native pointer in nativeHandle rather than
				// nativeEntry.
				this.nativeHandle = null;
				b = true;
			}
			finally
			{
				if (!b) 
					base.Dispose (true);
			}
		}
		protected override void Dispose ([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					deleteManagedSubWrappers();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					deleteUnmanagedSubWrappers();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}
	
	public partial class CFMediaPlayerPlayListEntryVisualTitleManaged: CFMediaPlayerPlayListEntryVisualManaged
	{
		public unsafe CFMediaPlayerPlayListEntryVisualTitleManaged () {
			bool b = false;
			try
			{
				this.nativeHandle = null;
				b = true;
			}
			finally
			{
				if (!b) 
					base.Dispose (true);
			}
		}
		protected override void Dispose ([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					// True path: managed sub-wrappers go first, and the visual entry base follows
					// from the finally block.
					deleteManagedSubWrappers();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					deleteUnmanagedSubWrappers();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
	}
	
	public partial class CFMediaPlayerPlayListEntryVisualVideoManaged: CFMediaPlayerPlayListEntryVisualManaged
	{
		public unsafe CFMediaPlayerPlayListEntryVisualVideoManaged () {
			bool b = false;
			try
			{
				this.nativeHandle = null;
				b = true;
			}
			finally
			{
				if (!b) 
					base.Dispose (true);
			}
		}
		protected override void Dispose ([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					deleteManagedSubWrappers();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					deleteUnmanagedSubWrappers();
				}
				finally
				{
					// Runs even if deleteUnmanagedSubWrappers throws, so the base's own teardown
					// is never skipped.
					base.Dispose(false);
				}
			}
		}
	}
}
