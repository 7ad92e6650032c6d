using System;

namespace CFMediaPlayerManagedDLL
{
    // The two-phase dispose helpers of the wrappers: each releases the native object its class
    // holds (the native destructor, then the memory) and nulls the handle, as Dispose1/Dispose2 of
    // the string attribute and DestroyNative/FinalizeNative of the player do. Both phases free the
    // same way; the most derived level frees, and the levels above then find the handle null.
    public unsafe partial class CFMediaPlayerExporterManaged
    {
        protected virtual void Dispose(bool disposing) { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerImageManaged
    {
        protected virtual void Dispose(bool disposing) { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerAudiblizerManaged
    {
        protected virtual void Dispose(bool disposing) { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerExporterEncoderFileWriterManaged
    {
        protected virtual void Dispose(bool disposing) { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListEntryVisualManaged
    {
        private void Dispose1() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void Dispose2() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListManaged
    {
        private void Dispose1() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void Dispose2() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerVisualizerManaged
    {
        private void Dispose1() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void Dispose2() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerFileInfoManaged
    {
        private void Dispose1() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void Dispose2() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListAssetEditingManaged
    {
        private void Dispose1() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void Dispose2() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardManaged
    {
        private void Dispose1() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void Dispose2() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListStoryboardManaged
    {
        private void Dispose1() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void Dispose2() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListEntryTransitionVisualManaged
    {
        private void AfterDestruct() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void AfterDestructFinalDelete() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListEntryTransitionAudibleManaged
    {
        private void AfterDestruct() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void AfterDestructFinalDelete() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListEntryAudibleManaged
    {
        private void AfterDestruct() { Module1.ReleaseNativeObject(nativeEntry); nativeEntry = null; }
        private void AfterDestructFinalDelete() { Module1.ReleaseNativeObject(nativeEntry); nativeEntry = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListUIControlStoryboardOpenGLManaged
    {
        private void DestroyNative() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void FinalizeNative() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleManaged
    {
        /// <summary>The source's native object; this level and the levels below release it.</summary>
        protected void* nativeSource;
        private void DestroyNative() { Module1.ReleaseNativeObject(nativeSource); nativeSource = null; }
        private void FinalizeNative() { Module1.ReleaseNativeObject(nativeSource); nativeSource = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleFixedLengthManaged
    {
        private void DestroyNative() { Module1.ReleaseNativeObject(nativeSource); nativeSource = null; }
        private void FinalizeNative() { Module1.ReleaseNativeObject(nativeSource); nativeSource = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleAudioManaged
    {
        private void DestroyNative() { Module1.ReleaseNativeObject(nativeSource); nativeSource = null; }
        private void FinalizeNative() { Module1.ReleaseNativeObject(nativeSource); nativeSource = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleVariableLengthManaged
    {
        private void DestroyNative() { Module1.ReleaseNativeObject(nativeSource); nativeSource = null; }
        private void FinalizeNative() { Module1.ReleaseNativeObject(nativeSource); nativeSource = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceAudibleSilenceManaged
    {
        private void DestroyNative() { Module1.ReleaseNativeObject(nativeSource); nativeSource = null; }
        private void FinalizeNative() { Module1.ReleaseNativeObject(nativeSource); nativeSource = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualManaged
    {
        /// <summary>The source's native object; this level releases it.</summary>
        protected void* nativeSource;
        private void DestroyNative() { Module1.ReleaseNativeObject(nativeSource); nativeSource = null; }
        private void FinalizeNative() { Module1.ReleaseNativeObject(nativeSource); nativeSource = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListEntryAudibleAudioManaged
    {
        private void deleteManagedSubWrappers() { Module1.ReleaseNativeObject(nativeEntry); nativeEntry = null; }
        private void deleteUnmanagedSubWrappers() { Module1.ReleaseNativeObject(nativeEntry); nativeEntry = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListEntryAudibleSilenceManaged
    {
        private void deleteManagedSubWrappers() { Module1.ReleaseNativeObject(nativeEntry); nativeEntry = null; }
        private void deleteUnmanagedSubWrappers() { Module1.ReleaseNativeObject(nativeEntry); nativeEntry = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListEntryVisualSolidColorManaged
    {
        private void deleteManagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void deleteUnmanagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListEntryVisualTitleManaged
    {
        private void deleteManagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void deleteUnmanagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListEntryVisualVideoManaged
    {
        private void deleteManagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void deleteUnmanagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualFixedLengthManaged
    {
        private void deleteManagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void deleteUnmanagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualVariableLengthManaged
    {
        private void deleteManagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void deleteUnmanagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualSolidColorManaged
    {
        private void deleteManagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void deleteUnmanagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualTitleManaged
    {
        private void deleteManagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void deleteUnmanagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualTitleOnStoryboardTrackManaged
    {
        private void deleteManagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void deleteUnmanagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardSourceVisualVideoManaged
    {
        private void deleteManagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void deleteUnmanagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerPlayListAssetEditingStoryboardTransitionVisualManaged
    {
        private void deleteManagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
        private void deleteUnmanagedSubWrappers() { Module1.ReleaseNativeObject(nativeHandle); nativeHandle = null; }
    }
    public unsafe partial class CFMediaPlayerImporterUserDataManaged
    {
        private void ReleaseOnDispose() { Module1.ReleaseNativeObject(m_importerUserData); m_importerUserData = null; }
        private void ReleaseOnFinalize() { Module1.ReleaseNativeObject(m_importerUserData); m_importerUserData = null; }
    }
    public unsafe partial class CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged
    {
        // Releases the native stub, the locks the constructor made and the handle that kept this
        // object reachable from native code.
        private void AfterDestruct() {
            Module1.ReleaseNativeObject(nativeHandle);
            nativeHandle = null;
            stubObjectLock = ReleaseLock(stubObjectLock);
            startLock = ReleaseLock(startLock);
            stopLock = ReleaseLock(stopLock);
            cancelLock = ReleaseLock(cancelLock);
            errorOutLock = ReleaseLock(errorOutLock);
            encodeAndWriteLock = ReleaseLock(encodeAndWriteLock);
            getColorSpaceLock = ReleaseLock(getColorSpaceLock);
            getBitDepthLock = ReleaseLock(getBitDepthLock);
            getAudioBitDepthLock = ReleaseLock(getAudioBitDepthLock);
            getAudioNumTracksLock = ReleaseLock(getAudioNumTracksLock);
            getAudioNumChannelsLock = ReleaseLock(getAudioNumChannelsLock);
            getAudioEndianLock = ReleaseLock(getAudioEndianLock);
            supportsAudioLock = ReleaseLock(supportsAudioLock);
            if (gcHandle.IsAllocated) gcHandle.Free();
        }

        private void AfterDestructFinalDelete() { AfterDestruct(); }

        private static CFMEDIAPLAYERLIB_LOCK* ReleaseLock(CFMEDIAPLAYERLIB_LOCK* l) {
            if (l != null) {
                Module1.DeleteCriticalSection((_RTL_CRITICAL_SECTION*)l);
                Module1.delete(l);
            }
            return null;
        }
    }
}
