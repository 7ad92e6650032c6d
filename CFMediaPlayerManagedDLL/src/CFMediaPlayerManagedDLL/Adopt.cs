using System;

namespace CFMediaPlayerManagedDLL
{
    // Ways in that the wrappers lack: these hold a native object that nothing assigned. Each adopts
    // one as the other entry wrappers' InitManaged(T**) does: it takes ownership and nulls the
    // caller's pointer; a second call returns AlreadyInitialized.
    public unsafe partial class CFMediaPlayerPlayListEntryTransitionVisualManaged
    {
        public int InitManaged(CFMediaPlayerPlayListEntryTransitionVisual** t)
        {
            if (this.nativeHandle != null) return (int)CFMediaPlayerError.CFMediaPlayerErrorAlreadyInitialized;
            if (t == null) return (int)CFMediaPlayerError.CFMediaPlayerErrorNullPointer;
            this.nativeHandle = *t;
            *t = null;
            return (int)CFMediaPlayerError.CFMediaPlayerNoError;
        }
    }

    public unsafe partial class CFMediaPlayerPlayListEntryTransitionAudibleManaged
    {
        public int InitManaged(CFMediaPlayerPlayListEntryTransitionAudible** t)
        {
            if (this.nativeHandle != null) return (int)CFMediaPlayerError.CFMediaPlayerErrorAlreadyInitialized;
            if (t == null) return (int)CFMediaPlayerError.CFMediaPlayerErrorNullPointer;
            this.nativeHandle = *t;
            *t = null;
            return (int)CFMediaPlayerError.CFMediaPlayerNoError;
        }
    }

    public unsafe partial class CFMediaPlayerPlayListUIControlStoryboardOpenGLManaged
    {
        public int InitManaged(CFMediaPlayerPlayListUIControlStoryboardOpenGLWin** storyboardControl)
        {
            if (nativeHandle != null) return (int)CFMediaPlayerError.Type.AlreadyCreated;
            if (storyboardControl == null) return (int)CFMediaPlayerError.Type.ArgBadOrNull;
            nativeHandle = *storyboardControl;
            *storyboardControl = null;
            return (int)CFMediaPlayerError.Type.NoError;
        }
    }

    public unsafe partial class CFMediaPlayerExporterEncoderFileWriterDotNetStubManaged
    {
        /// <summary>Sets the managed encoder the relayed callbacks reach, under the lock every Call method reads it with.</summary>
        public void SetStubObject(CFMediaPlayerExporterEncoderFileWriterDotNetStubObject stubObject)
        {
            Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
            this.stubObject = stubObject;
            Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*)this.stubObjectLock);
        }
    }
}
