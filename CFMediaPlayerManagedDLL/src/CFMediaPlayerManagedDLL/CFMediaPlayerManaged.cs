using System;

namespace CFMediaPlayerManagedDLL
{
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
			if(nativeHandle != null) return (int)CFMediaPlayerError.Type.AlreadyCreated;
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
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NotInitialized;
			return (int)CFMediaPlayerError.Type.NoError;
		}

		public System.Int32 GetUnmanaged(CFMediaPlayer** player)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			if(player == null) return (int)CFMediaPlayerError.Type.ArgBadOrNull;

			*player = nativeHandle;

			return (int)CFMediaPlayerError.Type.NoError;
		}

		public System.Int32 SetPlaySpeed(int playSpeed)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetPlayerPlaySpeed(nativeHandle, playSpeed);
		}

		public System.Int32 GetPlaySpeed(int* playSpeed)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.GetPlayerPlaySpeed(nativeHandle, playSpeed);
		}

		public System.Int32 GetPlayListRateAndScale(UInt32* rate, UInt32* scale)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.GetPlayerPlayListRateAndScale(nativeHandle, rate, scale);
		}

		public System.Int32 GetPlayListFrameDimensions(UInt32* width, UInt32* height)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.GetPlayerPlayListFrameDimensions(nativeHandle, width, height);
		}

		public System.Int32 SetNormalizedPlayHeadLocation(double location)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetPlayerNormalizedPlayHeadLocation(nativeHandle, location, true);
		}

		public System.Int32 GetNormalizedPlayHeadLocation(double* location)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.GetPlayerNormalizedPlayHeadLocation(nativeHandle, location);
		}

		public System.Int32 SetFrameIndexPlayHeadLocation(System.UInt32 frameIndex)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetPlayerFrameIndexPlayHeadLocation(nativeHandle, frameIndex, true);
		}

		public System.Int32 SetLoopType(CFMediaPlayer.CFMediaPlayerLoopType loopType)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetPlayerLoopType(nativeHandle, loopType);
		}

		public System.Int32 SetResolution(System.UInt32 res)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			// The unsigned value is reinterpreted as the enum through int, so values above
			// int.MaxValue become negative.
			return (int)Module1.SetPlayerResolution(nativeHandle, (CFMediaPlayerEnums.Resolution)(int)(res));
		}

		public System.Int32 SetAsyncRenderPipelineQueueDepth(System.UInt32 queueDepth)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetPlayerAsyncRenderPipelineQueueDepth(nativeHandle, queueDepth);
		}

		public System.Int32 SetAsyncFailureCancelThreshold(System.UInt32 threshold)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetPlayerAsyncFailureCancelThreshold(nativeHandle, threshold);
		}

		public System.Int32 SetImageManagerTargetImageQuantity(System.UInt32 tiq)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetPlayerTargetImageQuantity(nativeHandle, tiq);
		}

		public System.Int32 FlushAvailableImages()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.FlushPlayerAvailableImages(nativeHandle);
		}

		public System.Int32 GetRecommendedImageManagerTargetImageQuantity(System.UInt32* rtiq)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.GetPlayerRecommendedTargetImageQuantity(nativeHandle, rtiq);
		}

		public System.Int32 PrepareTitles()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.PreparePlayerTitles(nativeHandle);
		}

		public System.Int32 ClearTitles()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.ClearPlayerTitles(nativeHandle);
		}

		public System.Int32 SetMaxPrerenderedTitles(System.UInt32 num)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetPlayerMaxPrerenderedTitles(nativeHandle, num);
		}

		public System.Int32 GetMaxPrerenderedTitles(System.UInt32* num)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.GetPlayerMaxPrerenderedTitles(nativeHandle, num);
		}

		public System.Int32 RefreshVideo()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.RefreshPlayerVideo(nativeHandle, true);
		}

		public System.Int32 RefreshAudio()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.RefreshPlayerAudio(nativeHandle, true);
		}

		public System.Int32 ClearVideo()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.ClearPlayerVideo(nativeHandle);
		}

		public System.Int32 CloseAllFiles()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.ClosePlayerFiles(nativeHandle);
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
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.RenderPlayerFrame(nativeHandle, frameLocationNormX, frameLocationNormY, sampleCubeSidePixelLength, (CFMediaPlayerEnums.RenderRequirements)renderType, r, g, b, linearDecodeHint);
		}

		public System.Int32 RemoveAllNormalizedPlayHeadLocationNotificationRequests()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.RemoveAllPlayerNormalizedPlayHeadLocationNotificationRequests(nativeHandle);
		}

		public System.Int32 RemoveAllFrameIndexPlayHeadLocationNotificationRequests()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.RemoveAllPlayerFrameIndexPlayHeadLocationNotificationRequests(nativeHandle);
		}

		public System.Int32 RemoveAllPlaybackStoppedInternallyNotificationRequests()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.RemoveAllPlayerPlaybackStoppedInternallyNotificationRequests(nativeHandle);
		}

		public System.Int32 RemoveAllPlayListUIControls()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.RemoveAllPlayerPlayListUIControls(nativeHandle);
		}

		public System.Int32 CallPlayHeadLocationCallbacks()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.CallPlayerPlayHeadLocationCallbacks(nativeHandle);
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
}
