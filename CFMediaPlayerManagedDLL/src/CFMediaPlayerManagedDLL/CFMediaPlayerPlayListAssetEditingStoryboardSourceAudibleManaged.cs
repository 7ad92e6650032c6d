/*
 * Five classes form an inheritance chain in which each level sets nativeSource to null in its
 * constructor and overrides Dispose. A disposing call runs DestroyNative and the finalizer path
 * runs FinalizeNative. Either way, the same flag is then forwarded to the base inside a finally,
 * so teardown runs from the most derived level down even if one step throws.
 */
namespace CFMediaPlayerManagedDLL
{
public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleManaged : CFMediaPlayerPlayListAssetEditingStoryboardManaged
{
	/// <summary>
	/// nativeSource is nulled in a try block; if that throws, the base is disposed in the finally so the
	/// partly built object releases what the base holds.
	/// </summary>
	public CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleManaged()
	{
		// isManaged becomes true only after the whole body succeeds, so the finally can tell a
		// failed construction from a normal one without catching the exception.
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
		// DestroyNative runs before base.Dispose(true), so this level tears down before its base;
		// the finally keeps the base call even if DestroyNative throws.
		if(disposing)
		{
			try
			{
				DestroyNative();
			}
			finally
			{
				base.Dispose(true);
			}
		}
		else
		{
			// The finalizer path forwards false so that the base also takes its finalizer branch.
			try
			{
				FinalizeNative();
			}
			finally
			{
				base.Dispose(false);
			}
		}
	}
}

public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleFixedLengthManaged : CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleManaged
{
	public CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleFixedLengthManaged()
	{
		bool isManaged = false;
		try
		{
			nativeSource = null;

			isManaged = true;
		}
		finally
		{
			// This calls the base's Dispose rather than this class's override, so this level's own
			// DestroyNative is skipped when construction fails.
			if(!isManaged) base.Dispose(true);
		}
	}

	protected override void Dispose(bool disposing)
	{
		if(disposing)
		{
			try
			{
				DestroyNative();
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
				FinalizeNative();
			}
			finally
			{
				base.Dispose(false);
			}
		}
	}
}

public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleAudioManaged : CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleFixedLengthManaged
{
	public CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleAudioManaged()
	{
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
		if(disposing)
		{
			try
			{
				DestroyNative();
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
				FinalizeNative();
			}
			finally
			{
				base.Dispose(false);
			}
		}
	}
}

public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleVariableLengthManaged : CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleManaged
{
	public CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleVariableLengthManaged()
	{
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

	/// <summary>
	/// This is static and uses no instance state; it returns 3600.0 on every call.
	/// </summary>
	public static double GetRecommendedMaximumDurationSeconds()
	{
		return 3600.0;
	}

	protected override void Dispose(bool disposing)
	{
		if(disposing)
		{
			try
			{
				DestroyNative();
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
				FinalizeNative();
			}
			finally
			{
				base.Dispose(false);
			}
		}
	}
}

public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleSilenceManaged : CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleVariableLengthManaged
{
	public CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleSilenceManaged()
	{
		bool isManaged = false;
		try
		{
			// This runs after every base constructor body has finished.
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
		if(disposing)
		{
			try
			{
				DestroyNative();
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
				FinalizeNative();
			}
			finally
			{
				base.Dispose(false);
			}
		}
	}
}
}
