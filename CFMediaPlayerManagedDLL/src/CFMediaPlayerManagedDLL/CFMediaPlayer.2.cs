using System;

namespace CFMediaPlayerManagedDLL
{
	public unsafe partial class CFMediaPlayerPlayListUIControlStoryboardOpenGLManaged : IDisposable
	{
		/// <summary>
		/// Byte offset of a bool flag inside the native storyboard object; RefreshBackPlate writes
		/// true there directly, so it must match the native layout exactly or unrelated memory is
		/// overwritten.
		/// </summary>
		private const int BackPlateRefreshFlagOffset = 1853;
		/// <summary>
		/// Byte offset of the suspend-playback-update bool inside the native object; written
		/// directly by SetSuspendPlaybackUpdate, with the same layout dependency.
		/// </summary>
		private const int SuspendPlaybackUpdateFlagOffset = 97;

		/// <summary>
		/// Starts null, and every method returns 1 while it stays null; nothing shown here assigns
		/// it.
		/// </summary>
		private CFMediaPlayerPlayListUIControlStoryboardOpenGLWin* nativeHandle;

		public CFMediaPlayerPlayListUIControlStoryboardOpenGLManaged()
		{
			nativeHandle = null;
		}

		/// <summary>
		/// Hands out the raw native pointer without transferring ownership. Returns 1 when there is
		/// no native object, 2 when the out pointer is null, otherwise 0.
		/// </summary>
		public System.Int32 GetUnmanaged(CFMediaPlayerPlayListUIControlStoryboardOpenGLWin** og)
		{
			if(nativeHandle == null) return 1;
			if(og == null) return 2;

			*og = nativeHandle;

			return 0;
		}

		public System.Int32 SetPlayListFrameAspectRatio(System.UInt32 numerator, System.UInt32 denominator)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetOpenGLStoryboardSize((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, numerator, denominator);
		}

		public System.Int32 GetPlayListFrameAspectRatio
			(
			System.UInt32* numerator,
			System.UInt32* denominator
			)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.GetOpenGLStoryboardPosition((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, numerator, denominator);
		}

		public System.Int32 SetEntryVisualVideoSize(System.UInt32 width, System.UInt32 height)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetOpenGLStoryboardPosition((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, width, height);
		}

		public System.Int32 SetEntryVisualVideoWidth(System.UInt32 width)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetOpenGLStoryboardZoom((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, width);
		}

		public System.Int32 SetSecondaryEntryHeight(System.UInt32 height)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetOpenGLStoryboardScroll((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, height);
		}

		public System.Int32 SetTransitionHeight(System.UInt32 height)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetOpenGLStoryboardRowHeight((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, height);
		}

		public System.Int32 SetTrackSeparation(System.UInt32 s)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetOpenGLStoryboardTrackHeight((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, s);
		}

		public System.Int32 SetTrackHeaderTrayWidth(System.UInt32 width)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetOpenGLStoryboardTimeScale((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, width);
		}

		public System.Int32 GetTrackHeaderTrayWidth(System.UInt32* width)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.GetOpenGLStoryboardTimeScale((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, width);
		}

		/// <summary>
		/// The float pointers go straight to native code; they must point at as many floats as the
		/// native side reads.
		/// </summary>
		public System.Int32 SetBackgroundColors(float* normedFillTop, float* normedFillBottom)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.GetOpenGLStoryboardRange((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, normedFillTop, normedFillBottom);
		}

		public System.Int32 SetStandaloneAudioColors(float* normedFill, float* normedStroke)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.GetOpenGLStoryboardViewport((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, normedFill, normedStroke);
		}

		public System.Int32 SetTitleColors(float* normedFill, float* normedStroke)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetOpenGLStoryboardViewport((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, normedFill, normedStroke);
		}

		public System.Int32 SetTrackColor(float* normedFill)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetOpenGLStoryboardScale((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, normedFill);
		}

		public System.Int32 SetPlayHeadColor(float* normedFill)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.GetOpenGLStoryboardScale((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, normedFill);
		}

		public System.Int32 GetFullPlayListVisualizationSize(System.UInt32* width, System.UInt32* height)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.GetOpenGLStoryboardSelection((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, width, height, true);
		}

		public System.Int32 GetFullPlayListVisualizationSizeForScroll(System.UInt32* width, System.UInt32* height)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetOpenGLStoryboardSelection((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, width, height, true);
		}

		public System.Int32 SetMonitorState(System.Int32 monitorState)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetOpenGLMonitorState((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, (CFMediaPlayerEnums.MonitorState)(monitorState));
		}

		public System.Int32 VisualizeSync()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetOpenGLStoryboardOptions((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, false, true);
		}

		public System.Int32 VisualizeSyncWithBackPlateRefresh()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetOpenGLStoryboardFlags((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, true, true);
		}

		public System.Int32 SetModifierKeyFlags(System.Int32 flagField)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetOpenGLStoryboardIndex((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, flagField);
		}

		public System.Int32 RemoveAllPlayListChangedNotificationRequests()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.RefreshOpenGLStoryboard((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle);
		}

		public System.Int32 LockVisualization()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.ShowOpenGLStoryboard((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle);
		}

		public System.Int32 UnlockVisualization()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.HideOpenGLStoryboard((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle);
		}

		/// <summary>
		/// Sets the flag by raw memory write instead of a native call, so it only marks a refresh
		/// and returns 0 without any native result.
		/// </summary>
		public System.Int32 RefreshBackPlate()
		{
			if(nativeHandle == null) return 1;
			*(bool*)((byte*)nativeHandle + BackPlateRefreshFlagOffset) = true;
			return 0;
		}

		/// <summary>
		/// Same raw write as RefreshBackPlate; the value stays set until called again with false.
		/// </summary>
		public System.Int32 SetSuspendPlaybackUpdate(bool b)
		{
			if(nativeHandle == null) return 1;
			*(bool*)((byte*)nativeHandle + SuspendPlaybackUpdateFlagOffset) = b;
			return 0;
		}

		public System.Int32 RemoveAllPlayListBoundingBoxChangedNotificationRequests()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.HideOpenGLWindow(nativeHandle);
		}

		public System.Int32 RemoveAllCursorChangedNotificationRequests()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.ClearOpenGLStoryboard((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle);
		}

		public System.Int32 ClearExtractAssetEditingPlayListNotificationRequest()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.DisposeOpenGLStoryboard((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle);
		}

		public System.Int32 ClearReleaseAssetEditingPlayListNotificationRequest()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.ResetOpenGLStoryboard((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle);
		}

		public System.Int32 ClearRalneRioMetadataToDefaultNotificationRequest()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.StartOpenGLStoryboard((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle);
		}

		public System.Int32 RemoveAllAutoscrollNotificationRequests()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.ShowOpenGLWindow(nativeHandle);
		}

		/// <summary>
		/// disposing true comes from Dispose(), false from the finalizer; both paths release the
		/// native object.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if(disposing)
			{
				DestroyNative();
			}
			else
			{
				FinalizeNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// Native memory is already released, so the finalizer must not run a second time.
			GC.SuppressFinalize(this);
		}

		~CFMediaPlayerPlayListUIControlStoryboardOpenGLManaged()
		{
			Dispose(false);
		}
	}

	/// <summary>
	/// Owns a native player allocated by InitManaged and freed on Dispose or finalization.
	/// </summary>
	public unsafe class CFMediaPlayerManaged : IDisposable
	{
		private CFMediaPlayer* nativeHandle;

		public CFMediaPlayerManaged()
		{
			nativeHandle = null;
		}

		/// <summary>
		/// Returns 8 if a player already exists, so calling twice never leaks the first one;
		/// returns 6 when allocation or creation yields null.
		/// </summary>
		public int InitManaged()
		{
			if(nativeHandle != null) return 8;
			// 1424 bytes is the size the native player is constructed into; it must not be smaller
			// than the native object.
			CFMediaPlayer* memory = (CFMediaPlayer*)Module1.AllocateMemory(1424u);
			CFMediaPlayer* player;
			bool constructed = false;
			try
			{
				// A null allocation skips construction and leaves the player null, which is
				// reported as 6 below.
				player = (memory != null) ? Module1.CreatePlayer(memory) : null;
				constructed = true;
			}
			finally
			{
				// If CreatePlayer throws, the raw block is freed here because no owner exists yet;
				// on success ownership passes to nativeHandle.
				if(!constructed) Module1.delete((void*)memory);
			}
			nativeHandle = player;
			if(nativeHandle == null) return 6;
			return 0;
		}

		public System.Int32 GetUnmanaged(CFMediaPlayer** pl)
		{
			if(nativeHandle == null) return 1;
			if(pl == null) return 2;

			*pl = nativeHandle;

			return 0;
		}

		public System.Int32 SetPlaySpeed(int ps)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetPlayerVolume(nativeHandle, ps);
		}

		public System.Int32 GetPlaySpeed(int* ps)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.GetPlayerVolume(nativeHandle, ps);
		}

		public System.Int32 GetPlayListRateAndScale(UInt32* rate, UInt32* scale)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.GetPlayerDuration(nativeHandle, rate, scale);
		}

		public System.Int32 GetPlayListFrameDimensions(UInt32* width, UInt32* height)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.GetPlayerRange(nativeHandle, width, height);
		}

		public System.Int32 SetNormalizedPlayHeadLocation(double phl)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetPlayerSpeed(nativeHandle, phl, true);
		}

		public System.Int32 GetNormalizedPlayHeadLocation(double* phl)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.GetPlayerSpeed(nativeHandle, phl);
		}

		public System.Int32 SetFrameIndexPlayHeadLocation(System.UInt32 phl)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetPlayerLoop(nativeHandle, phl, true);
		}

		public System.Int32 SetLoopType(CFMediaPlayer.CFMediaPlayerLoopType lt)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetPlayerLoopType(nativeHandle, lt);
		}

		public System.Int32 SetResolution(System.UInt32 res)
		{
			if(nativeHandle == null) return 1;
			// The unsigned value is reinterpreted as the enum through int, so values above
			// int.MaxValue become negative.
			return (int)Module1.SetPlayerResolution(nativeHandle, (CFMediaPlayerEnums.Resolution)(int)(res));
		}

		public System.Int32 SetAsyncRenderPipelineQueueDepth(System.UInt32 queueDepth)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetPlayerStartFrame(nativeHandle, queueDepth);
		}

		public System.Int32 SetAsyncFailureCancelThreshold(System.UInt32 afct)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SeekPlayerFrame(nativeHandle, afct);
		}

		public System.Int32 SetImageManagerTargetImageQuantity(System.UInt32 tiq)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetPlayerEndFrame(nativeHandle, tiq);
		}

		public System.Int32 FlushAvailableImages()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.ResumePlayer(nativeHandle);
		}

		public System.Int32 GetRecommendedImageManagerTargetImageQuantity(System.UInt32* rtiq)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.GetPlayerFrameCount(nativeHandle, rtiq);
		}

		public System.Int32 PrepareTitles()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.PlayPlayer(nativeHandle);
		}

		public System.Int32 ClearTitles()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.StopPlayer(nativeHandle);
		}

		public System.Int32 SetMaxPrerenderedTitles(System.UInt32 num)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetPlayerPosition(nativeHandle, num);
		}

		public System.Int32 GetMaxPrerenderedTitles(System.UInt32* num)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.GetPlayerPosition(nativeHandle, num);
		}

		public System.Int32 RefreshVideo()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetPlayerMuted(nativeHandle, true);
		}

		public System.Int32 RefreshAudio()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.SetPlayerAutoPlay(nativeHandle, true);
		}

		public System.Int32 ClearVideo()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.ClosePlayer(nativeHandle);
		}

		public System.Int32 CloseAllFiles()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.PausePlayer(nativeHandle);
		}

		/// <summary>
		/// X and Y are normalized positions within the frame; renderType is cast straight to the
		/// native enum without a range check.
		/// </summary>
		public System.Int32 GetNormalizedRGB(
			double frameLocationNormX,
			double frameLocationNormY,
			System.UInt32 sampleCubeSidePixelLength,
			int renderType,
			double* r,
			double* g,
			double* b,
			bool linearDecodeHint
			)
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.RenderPlayerFrame(nativeHandle, frameLocationNormX, frameLocationNormY, sampleCubeSidePixelLength, (CFMediaPlayerEnums.RenderRequirements)renderType, r, g, b, linearDecodeHint);
		}

		public System.Int32 RemoveAllNormalizedPlayHeadLocationNotificationRequests()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.ResetPlayer(nativeHandle);
		}

		public System.Int32 RemoveAllFrameIndexPlayHeadLocationNotificationRequests()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.StartPlayer(nativeHandle);
		}

		public System.Int32 RemoveAllPlaybackStoppedInternallyNotificationRequests()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.FlushPlayer(nativeHandle);
		}

		public System.Int32 RemoveAllPlayListUIControls()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.DisposePlayer(nativeHandle);
		}

		public System.Int32 CallPlayHeadLocationCallbacks()
		{
			if(nativeHandle == null) return 1;
			return (int)Module1.ApplyPlayerSettings(nativeHandle);
		}

		/// <summary>
		/// Static and needs no player instance; it only converts the three components passed in.
		/// </summary>
		public static System.Int32 GetWBFromNormalizedRGB(
			double rIn,
			double gIn,
			double bIn,
			double* rOut,
			double* gOut,
			double* bOut
			)
		{
			return (int)Module1.ConvertColorComponents(rIn, gIn, bIn, rOut, gOut, bOut);
		}

		/// <summary>
		/// Process-wide native setup, independent of any player instance; pair with ReleaseStatics.
		/// </summary>
		public static System.Int32 AcquireStatics()
		{
			return (int)Module1.InitializeRenderer();
		}

		public static System.Int32 ReleaseStatics()
		{
			return (int)Module1.ShutdownRenderer();
		}

		/// <summary>
		/// Destroys the native object, then frees its memory, in that order, because the block came
		/// from AllocateMemory rather than a native new. Nulling the handle makes a second Dispose
		/// a no-op.
		/// </summary>
		private void DestroyNative()
		{
			if(nativeHandle != null)
			{
			Module1.DestroyPlayer(nativeHandle);
			Module1.delete((void*)nativeHandle);
			}
			nativeHandle = null;
		}

		private void FinalizeNative()
		{
			if(nativeHandle != null)
			{
			Module1.DestroyPlayer(nativeHandle);
			Module1.delete((void*)nativeHandle);
			}
			nativeHandle = null;
		}

		protected virtual void Dispose(bool disposing)
		{
			if(disposing)
			{
				DestroyNative();
			}
			else
			{
				FinalizeNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~CFMediaPlayerManaged()
		{
			Dispose(false);
		}
	}

	/// <summary>
	/// Holds no resources; Initialize and Terminate are static, so disposing an instance does not
	/// shut playback down.
	/// </summary>
	public class CFMediaPlayerMediaFoundationSupportManaged : IDisposable
	{
		public CFMediaPlayerMediaFoundationSupportManaged(){;}

		public static void Initialize()
		{
			Module1.InitializePlayback();
		}

		public static void Terminate()
		{
			Module1.ShutdownPlayback();
		}

		public static bool IsPresentAndInitialized()
		{
			return Module1.IsPlaybackReady();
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

	public class CFMediaPlayerNormalizationManaged
	{
		/// <summary>
		/// A zero scale returns 0 instead of infinity or NaN. Example: 30 with scale 120 gives
		/// 0.25.
		/// </summary>
		public static double Normalize(double value, double scale)
		{
			double ret;
			if(scale != 0.0)
				ret = value / scale;
			else
				ret = 0.0;
			return ret;
		}

		/// <summary>
		/// Maps an index into 0..1 over discreteScale slots, so the last index maps to 1. Example:
		/// index 4 of 5 gives 4/4 = 1.0. A scale of 0 or 1 returns 0.
		/// </summary>
		public static double NormalizeToIndex(double value, System.UInt32 discreteScale)
		{
			double ret;
			if(discreteScale > 1)
				ret = value / ((double)discreteScale - 1.0);
			else
				ret = 0.0;
			return ret;
		}

		public static double Denormalize(double normalizedValue, double scale)
		{
			return normalizedValue * scale;
		}

		/// <summary>
		/// Rounds half up to the nearest index. Example: 0.5 with scale 11 gives 10*0.5+0.5 = 5.
		/// Negative results clamp to 0; values above 1 are not clamped.
		/// </summary>
		public static System.UInt32 DenormalizeToIndex(double normalizedValue, System.UInt32 discreteScale)
		{
			System.UInt32 ret;
			if(discreteScale > 0)
			{
				double interval = ((double)discreteScale - 1.0)*normalizedValue;
				if(interval >= 0.0)
					ret = (System.UInt32)(interval + 0.5);
				else
					ret = 0;
			}
			else
				ret = 0;
			return ret;
		}

		/// <summary>
		/// Rounds half away from zero, so negatives stay symmetric. Example: -0.25 with scale 5
		/// gives -1.0-0.5, truncated to -1.
		/// </summary>
		public static System.Int32 DenormalizeToSignedIndex(double normalizedValue, System.UInt32 discreteScale)
		{
			System.Int32 ret;
			if(discreteScale > 0)
			{
				double interval = ((double)discreteScale - 1.0)*normalizedValue;
				if(interval >= 0.0)
					ret = (System.Int32)(interval + 0.5);
				else
					ret = (System.Int32)(interval - 0.5);
			}
			else
				ret = 0;
			return ret;
		}

		/// <summary>
		/// Maps t in 0..1 onto [normedIn, normedOut]. Example: in 0.2, out 0.6, t 0.5 gives 0.4.
		/// </summary>
		public static double RenormalizeToFullRange(double normedIn, double normedOut, double normValNormedToSubRange)
		{
			return (normedOut - normedIn)*normValNormedToSubRange + normedIn;
		}

		/// <summary>
		/// The inverse of RenormalizeToFullRange; equal normedIn and normedOut divide by zero and
		/// give infinity or NaN.
		/// </summary>
		public static double RenormalizeToSubRange(double normedIn, double normedOut, double normValNormedToFullRange)
		{
			return (normValNormedToFullRange - normedIn)/(normedOut - normedIn);
		}

		/// <summary>
		/// Takes the power-th root of value/scale. Example: 25 with scale 100 and power 2 gives
		/// 0.5. A zero value or scale returns 0; a power of 0 gives an infinite exponent.
		/// </summary>
		public static double NormalizeUsingPowerCurve(double value, double scale, int power)
		{
			double ret;
			if(scale != 0.0 && value != 0.0)
				ret = Math.Pow(value / scale, 1.0 / (double)power);
			else
				ret = 0.0;
			return ret;
		}

		/// <summary>
		/// The inverse of NormalizeUsingPowerCurve. Example: 0.5 with power 2 and scale 100 gives
		/// 25.
		/// </summary>
		public static double DenormalizeUsingPowerCurve(double normalizedValue, double scale, int power)
		{
			double ret;
			if(normalizedValue != 0.0)
				ret = Module1.IntegerPower(normalizedValue, power) * scale;
			else
				ret = 0.0;
			return ret;
		}
	}

}
