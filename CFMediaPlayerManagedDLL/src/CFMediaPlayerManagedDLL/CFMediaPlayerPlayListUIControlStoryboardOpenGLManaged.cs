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
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			if(og == null) return (int)CFMediaPlayerError.Type.ArgBadOrNull;

			*og = nativeHandle;

			return (int)CFMediaPlayerError.Type.NoError;
		}

		public System.Int32 SetPlayListFrameAspectRatio(System.UInt32 numerator, System.UInt32 denominator)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetOpenGLStoryboardPlayListFrameAspectRatio((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, numerator, denominator);
		}

		public System.Int32 GetPlayListFrameAspectRatio
			(
			System.UInt32* numerator,
			System.UInt32* denominator
			)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.GetOpenGLStoryboardPlayListFrameAspectRatio((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, numerator, denominator);
		}

		public System.Int32 SetEntryVisualVideoSize(System.UInt32 width, System.UInt32 height)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetOpenGLStoryboardEntryVisualVideoSize((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, width, height);
		}

		public System.Int32 SetEntryVisualVideoWidth(System.UInt32 width)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetOpenGLStoryboardEntryVisualVideoWidth((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, width);
		}

		public System.Int32 SetSecondaryEntryHeight(System.UInt32 height)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetOpenGLStoryboardSecondaryEntryHeight((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, height);
		}

		public System.Int32 SetTransitionHeight(System.UInt32 height)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetOpenGLStoryboardTransitionHeight((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, height);
		}

		public System.Int32 SetTrackSeparation(System.UInt32 s)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetOpenGLStoryboardTrackSeparation((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, s);
		}

		public System.Int32 SetTrackHeaderTrayWidth(System.UInt32 width)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetOpenGLStoryboardTrackHeaderTrayWidth((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, width);
		}

		public System.Int32 GetTrackHeaderTrayWidth(System.UInt32* width)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.GetOpenGLStoryboardTrackHeaderTrayWidth((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, width);
		}

		/// <summary>
		/// The float pointers go straight to native code; they must point at as many floats as the
		/// native side reads.
		/// </summary>
		public System.Int32 SetBackgroundColors(float* normedFillTop, float* normedFillBottom)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetOpenGLStoryboardBackgroundColors((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, normedFillTop, normedFillBottom);
		}

		public System.Int32 SetStandaloneAudioColors(float* normedFill, float* normedStroke)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetOpenGLStoryboardStandaloneAudioColors((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, normedFill, normedStroke);
		}

		public System.Int32 SetTitleColors(float* normedFill, float* normedStroke)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetOpenGLStoryboardTitleColors((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, normedFill, normedStroke);
		}

		public System.Int32 SetTrackColor(float* normedFill)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetOpenGLStoryboardTrackColor((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, normedFill);
		}

		public System.Int32 SetPlayHeadColor(float* normedFill)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetOpenGLStoryboardPlayHeadColor((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, normedFill);
		}

		public System.Int32 GetFullPlayListVisualizationSize(System.UInt32* width, System.UInt32* height)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.GetOpenGLStoryboardFullPlayListVisualizationSize((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, width, height, true);
		}

		public System.Int32 GetFullPlayListVisualizationSizeForScroll(System.UInt32* width, System.UInt32* height)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.GetOpenGLStoryboardFullPlayListVisualizationSizeForScroll((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, width, height, true);
		}

		public System.Int32 SetMonitorState(System.Int32 monitorState)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetOpenGLStoryboardMonitorState((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, (CFMediaPlayerEnums.MonitorState)(monitorState));
		}

		public System.Int32 VisualizeSync()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.VisualizeOpenGLStoryboardSync((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, false, true);
		}

		public System.Int32 VisualizeSyncWithBackPlateRefresh()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.VisualizeOpenGLStoryboardSyncWithBackPlateRefresh((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, true, true);
		}

		public System.Int32 SetModifierKeyFlags(System.Int32 flagField)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.SetOpenGLStoryboardModifierKeyFlags((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle, flagField);
		}

		public System.Int32 RemoveAllPlayListChangedNotificationRequests()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.RemoveAllOpenGLStoryboardPlayListChangedNotificationRequests((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle);
		}

		public System.Int32 LockVisualization()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.LockOpenGLStoryboardVisualization((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle);
		}

		public System.Int32 UnlockVisualization()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.UnlockOpenGLStoryboardVisualization((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle);
		}

		/// <summary>
		/// Sets the flag by raw memory write instead of a native call, so it only marks a refresh
		/// and returns 0 without any native result.
		/// </summary>
		public System.Int32 RefreshBackPlate()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			*(bool*)((byte*)nativeHandle + BackPlateRefreshFlagOffset) = true;
			return (int)CFMediaPlayerError.Type.NoError;
		}

		/// <summary>
		/// Same raw write as RefreshBackPlate; the value stays set until called again with false.
		/// </summary>
		public System.Int32 SetSuspendPlaybackUpdate(bool b)
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			*(bool*)((byte*)nativeHandle + SuspendPlaybackUpdateFlagOffset) = b;
			return (int)CFMediaPlayerError.Type.NoError;
		}

		public System.Int32 RemoveAllPlayListBoundingBoxChangedNotificationRequests()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.RemoveAllOpenGLStoryboardPlayListBoundingBoxChangedNotificationRequests(nativeHandle);
		}

		public System.Int32 RemoveAllCursorChangedNotificationRequests()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.RemoveAllOpenGLStoryboardCursorChangedNotificationRequests((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle);
		}

		public System.Int32 ClearExtractAssetEditingPlayListNotificationRequest()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.ClearOpenGLStoryboardExtractAssetEditingPlayListNotificationRequest((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle);
		}

		public System.Int32 ClearReleaseAssetEditingPlayListNotificationRequest()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.ClearOpenGLStoryboardReleaseAssetEditingPlayListNotificationRequest((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle);
		}

		public System.Int32 ClearRalneRioMetadataToDefaultNotificationRequest()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.ClearOpenGLStoryboardRalneRioMetadataToDefaultNotificationRequest((CFMediaPlayerPlayListUIControlStoryboardOpenGL*)nativeHandle);
		}

		public System.Int32 RemoveAllAutoscrollNotificationRequests()
		{
			if(nativeHandle == null) return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
			return (int)Module1.RemoveAllOpenGLStoryboardAutoscrollNotificationRequests(nativeHandle);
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
}
