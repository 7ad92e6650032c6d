/*
 * Wraps visual storyboard sources and transitions behind one teardown scheme. Each constructor
 * clears its own native pointer and, if the constructor body fails, disposes the base part before
 * the exception escapes. Each Dispose(bool) override does its own cleanup and then, from a finally
 * block, passes the same flag to its base. A chain such as video, fixed-length, visual source and
 * storyboard base is therefore released most derived first, even when one step throws. Solid
 * color, title and title-on-track sources extend the variable-length class, video extends the
 * fixed-length one, and transitions sit directly on the storyboard base.
 */
using System;

namespace CFMediaPlayerManagedDLL
{
public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualManaged : CFMediaPlayerPlayListAssetEditingStoryboardManaged
{
	/// <summary>
	/// Visual sources follow the same pattern as audible ones: nativeSource starts null and failure disposes
	/// the base.
	/// </summary>
	public CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualManaged()
	{
		// Turns true only after the body has run to its end; the finally block reads it to tell a
		// normal exit from an exception.
		bool isManaged = false;
		try
		{
			nativeSource = null;

			isManaged = true;
		}
		finally
		{
			if(!isManaged) base.Dispose(true);
		}
	}

	protected override void Dispose(bool disposing)
	{
		// True when called through an explicit dispose; false is the finalizer path, where other
		// managed objects may already be collected.
		if(disposing)
		{
			try
			{
				DestroyNative();
			}
			finally
			{
				// In finally so the base releases its part even when DestroyNative throws; the
				// exception still propagates afterwards.
				base.Dispose(true);
			}
		}
		else
		{
			try
			{
				// Cleanup for the false path; the base is then released with false as well.
				FinalizeNative();
			}
			finally
			{
				base.Dispose(false);
			}
		}
	}
}

	public partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualFixedLengthManaged: CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualManaged
	{
		public unsafe CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualFixedLengthManaged () {
			bool b = false;
			try
			{
				// Clears this layer's handle so the wrapper starts with no native object attached.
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
					// Runs before base.Dispose, so this class's own sub-wrappers are released
					// while the base part is still intact.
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
	
	public partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualVariableLengthManaged: CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualManaged
	{

		public unsafe CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualVariableLengthManaged () {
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

		/// <summary>
		/// Static and fixed: always returns 3600 seconds, which is one hour, and needs no instance
		/// or native state.
		/// </summary>
		public static Double GetRecommendedMaximumDurationSeconds ()
		{
			return (System.Double) 3600.0;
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
	
    public partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualSolidColorManaged: CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualVariableLengthManaged
    {

		public unsafe CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualSolidColorManaged () {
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
		/// <summary>
		/// A true call here runs this class's cleanup, then the variable-length override, then the
		/// visual source's DestroyNative, and finally the storyboard base, each step reached
		/// through a finally block.
		/// </summary>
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

	public partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualTitleManaged: CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualVariableLengthManaged
	{

		public unsafe CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualTitleManaged () {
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
					base.Dispose(false);
				}
			}
		}
	}
	
	public partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualTitleOnStoryboardTrackManaged: CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualVariableLengthManaged
	{

		public unsafe CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualTitleOnStoryboardTrackManaged () {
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
					base.Dispose(false);
				}
			}
		}
	}
	
	public partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualVideoManaged: CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualFixedLengthManaged
	{

		/// <summary>
		/// Video extends the fixed-length class, so its Dispose passes through the fixed-length
		/// override before it reaches the visual source.
		/// </summary>
		public unsafe CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualVideoManaged () {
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
					base.Dispose(false);
				}
			}
		}
	}
	
	public partial class CFMediaPlayerPlayListAssetEditingStoryboardTransitionVisualManaged: CFMediaPlayerPlayListAssetEditingStoryboardManaged
	{	

		/// <summary>
		/// Transitions derive from the storyboard base directly, so their Dispose skips the visual
		/// source layer and its DestroyNative call.
		/// </summary>
		public unsafe CFMediaPlayerPlayListAssetEditingStoryboardTransitionVisualManaged () {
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
					base.Dispose(false);
				}
			}
		}
	}
}
