/*
 * Wraps a native preview player behind a disposable managed object. The native player is either
 * created here or taken over from a caller's pointer. Every operation first checks the handle and
 * returns false, or does nothing, when no player is held. Most operations call native functions
 * and report a zero result as true, while the mute, volume and window settings are written
 * straight into the native struct. Release closes everything, deletes the native object and nulls
 * the handle, so later calls become no-ops.
 */
using System;
using System.Runtime.InteropServices;

namespace ManagedPreviewPlayer
{
    public class ManagedPlayer : IDisposable
    {
        /// <summary>
        /// Owned native player: null before initialization and after release, and every member
        /// treats null as having no player.
        /// </summary>
        unsafe private PreviewPlayer* pp;
        public unsafe ManagedPlayer(PreviewPlayer** pp)
        {
            initManaged(pp);
        }
        public unsafe ManagedPlayer ()
        {
            pp = null;
            // The handle is nulled first so that initManaged does not take the early return and
            // does allocate a new native player.
            initManaged();
        }
        ~ManagedPlayer()
        {
            Dispose(false);
        }

        unsafe private void ReleaseNative()
        {
            if(pp != null)
            {
                preview_player.PPCloseAll(pp);
                preview_player.PreviewPlayer_Delete(pp);
            }
            pp = null;
        }
        unsafe public void initManaged(PreviewPlayer** unmanagedObj)
        {
            // If a player is already held, the method returns without taking ownership and leaves
            // the caller's pointer untouched.
            if(pp != null)
            {
                return;
            }
            // Ownership moves to this object, and the caller's pointer is cleared so the player is
            // not deleted through both pointers.
            pp = *unmanagedObj;
            *unmanagedObj = null;
        }
        unsafe public void initManaged()
        {
            if (pp != null)
            {
                return;
            }
            pp = preview_player.PreviewPlayer_New();
        }

        unsafe public bool LoadFile(string fileName)
        {
            if (pp == null)
            {
                return false;
            }
            // The native loader takes a null-terminated ANSI string, so the name is copied into
            // unmanaged memory and freed right after the call.
            IntPtr ansiFileName = Marshal.StringToHGlobalAnsi(fileName);
            int result = preview_player.PPLoadFile(pp, (sbyte*)ansiFileName.ToPointer());
            Marshal.FreeHGlobal(ansiFileName);
            // A zero native result means the file loaded.
            return result == 0;
        }
        unsafe public bool CloseFile()
        {
            if (pp == null)
            {
                return false;
            }
            preview_player.PPCloseAll(pp);
            return true;
        }
        unsafe public bool SetPosition(long pos)
        {
            if (pp == null)
            {
                return false;
            }
            return preview_player.PPSetPosition(pp, pos) == 0;
        }
        unsafe public bool SetPositionInMsec(long pos)
        {
            if (pp == null)
            {
                return false;
            }
            // Positions are in 100-nanosecond ticks, so 1500 ms becomes 1500 * 10000 = 15,000,000
            // ticks.
            return preview_player.PPSetPosition(pp, pos * TimeSpan.TicksPerMillisecond) == 0;
        }
        unsafe public bool SetPositionInSec(long pos)
        {
            if (pp == null)
            {
                return false;
            }
            // For example, 3 s becomes 3 * 10,000,000 = 30,000,000 ticks.
            return preview_player.PPSetPosition(pp, pos * TimeSpan.TicksPerSecond) == 0;
        }
        unsafe public bool StepFrame(uint frames)
        {
            if (pp == null)
            {
                return false;
            }
            return preview_player.PPStepFrame(pp, frames) == 0;
        }
        unsafe public bool SetWindow(void* wnd)
        {
            if (pp == null)
            {
                return false;
            }
            // The window is only stored in the native struct, and no native call is made here.
            pp->videoWindow = wnd;
            return true;
        }
        unsafe public bool Resize(int width, int height)
        {
            if (pp == null)
            {
                return false;
            }
            return preview_player.PPResize(pp, width, height) == 0;
        }
        unsafe public bool Mute(bool mute)
        {
            if (pp == null)
            {
                return false;
            }
            // The flag is written into the struct first, and PPUpdateVolume is then called to
            // apply it.
            pp->mute = mute ? 1 : 0;
            return preview_player.PPUpdateVolume(pp) == 0;
        }
        unsafe public bool IsMuted()
        {
            if (pp == null)
            {
                return false;
            }
            return pp->mute != 0;
        }
        unsafe public bool SetVolume(int vol)
        {
            if (pp == null)
            {
                return false;
            }
            pp->volume = vol;
            return preview_player.PPUpdateVolume(pp) == 0;
        }
        /// <summary>
        /// Reads the value last stored in the struct without calling native code, and vol must
        /// point to writable memory.
        /// </summary>
        unsafe public bool GetVolume(int* vol)
        {
            if (pp == null)
            {
                return false;
            }
            *vol = pp->volume;
            return true;
        }
        /// <summary>
        /// Both outputs come from the size fields cached in the struct, and both pointers must be
        /// writable.
        /// </summary>
        unsafe public bool GetImageSize(int* width, int* height)
        {
            if (pp == null)
            {
                return false;
            }
            *width = pp->imageWidth;
            *height = pp->imageHeight;
            return true;
        }
        unsafe public bool Play()
        {
            if (pp == null)
            {
                return false;
            }
            return preview_player.PPPlay(pp) == 0;
        }
        unsafe public bool ForceDestroy()
        {
            if (pp == null)
            {
                return false;
            }
            preview_player.PPForceDestroy(pp);
            return false;
        }
        unsafe public void OnSize()
        {
            if (pp != null)
            {
                preview_player.PPOnSize(pp);
            }
        }
        unsafe public void FlipVideo(bool flip)
        {
            if (pp != null)
            {
                preview_player.PPFlipVideo(pp, flip);
            }
        }
        unsafe public bool TagValue(int tag, int val)
        {
            if (pp == null)
            {
                return false;
            }
            return preview_player.PPTagValue(pp, tag, val) == 0;
        }

        unsafe private void ReleaseNativeOnFinalize()
        {
            if (pp != null)
            {
                // Playback is closed before the native object is deleted.
                preview_player.PPCloseAll(pp);
                preview_player.PreviewPlayer_Delete(pp);
            }
            // Nulling the handle makes any later release a no-op.
            pp = null;
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseNative();
            }
            else
            {
                ReleaseNativeOnFinalize();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // The native player is already released at this point, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }
    }

}
