/*
 * Wraps a native playlist entry that carries ramped gain and fade settings. InitManaged adopts an
 * entry pointer from the caller. From then on, each method passes that entry to a Module1 function
 * and returns the native result as its code, or returns NotInitialized while no entry is held. The
 * ramped-gain methods add, set, read and remove nodes addressed by nodeIndex, each with a
 * normedPosition and a normedValue. The fade methods set, read and clear fade-in and fade-out
 * durations and evaluate the fade at a position.
 */
using System;
using System.Runtime.InteropServices;

namespace CFMediaPlayerManagedDLL
{
    public partial class CFMediaPlayerPlayListEntryAudibleManaged : IDisposable
    {
        /// <summary>
        /// Visible to derived classes, and null until InitManaged adopts an entry.
        /// </summary>
        protected unsafe CFMediaPlayerPlayListEntryAudible* nativeEntry;

        public unsafe CFMediaPlayerPlayListEntryAudibleManaged()
        {
            this.nativeEntry = null;
        }

        /// <summary>
        /// Takes the caller's entry over: *entry is copied in and then set to null, so the caller's
        /// variable no longer refers to it. A null *entry is accepted and still returns NoError.
        /// The wrapper then stays uninitialised and IsValid reports false.
        /// </summary>
        public unsafe int InitManaged(CFMediaPlayerPlayListEntryAudible** entry)
        {
            int code;
            if (this.nativeEntry != null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorAlreadyInitialized;
            else if (entry == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNullPointer;
            else
            {
                // The read must come before the clear below. In the other order nativeEntry would
                // receive null.
                this.nativeEntry = *entry;
                *entry = null;
                code = (int)CFMediaPlayerError.CFMediaPlayerNoError;
            }
            return code;
        }

        /// <summary>
        /// Unlike InitManaged, this leaves nativeEntry in place and only writes a copy of the
        /// pointer to the caller.
        /// </summary>
        public unsafe int GetUnmanaged(CFMediaPlayerPlayListEntryAudible** pl)
        {
            int code;
            if (this.nativeEntry == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else if (pl == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNullPointer;
            else
            {
                *pl = this.nativeEntry; code = (int)CFMediaPlayerError.CFMediaPlayerNoError;
            }
            return code;
        }

        /// <summary>
        /// No nodeIndex is supplied, so the native call decides where the new node goes. The
        /// indexed methods below then address nodes by nodeIndex.
        /// </summary>
        public virtual unsafe int AddRampedGainNodeValue(double normedPosition, double normedValue)
        {
            int code;
            if (this.nativeEntry == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.AddAudibleEntryRampedGainNodeValue(this.nativeEntry, normedPosition, normedValue);
            }
            return code;
        }

        /// <summary>
        /// This overload also sets the node's normedPosition and passes true as the final native
        /// argument. The two-argument overload below passes only normedValue.
        /// </summary>
        public virtual unsafe int SetRampedGainNodeValue(uint nodeIndex, double normedPosition, double normedValue)
        {
            int code;
            if (this.nativeEntry == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.SetAudibleEntryRampedGainNodeValue(this.nativeEntry, nodeIndex, normedPosition, normedValue, true);
            }
            return code;
        }

        /// <summary>
        /// Passes only the index and normedValue. No position or trailing flag is given.
        /// </summary>
        public virtual unsafe int SetRampedGainNodeValue(uint nodeIndex, double normedValue)
        {
            int code;
            if (this.nativeEntry == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.SetAudibleEntryRampedGainNodeValue(this.nativeEntry, nodeIndex, normedValue);
            }
            return code;
        }

        /// <summary>
        /// Both out pointers go to the native call unchecked. Any null or range handling comes only
        /// from the native result code.
        /// </summary>
        public virtual unsafe int GetRampedGainNodeValue(uint nodeIndex, double* normedPosition, double* normedValue)
        {
            int code;
            if (this.nativeEntry == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.GetAudibleEntryRampedGainNodeValue(this.nativeEntry, nodeIndex, normedPosition, normedValue);
            }
            return code;
        }

        /// <summary>
        /// The index is passed as given, with no range check against GetRampedGainNodeCount.
        /// </summary>
        public virtual unsafe int RemoveRampedGainNode(uint nodeIndex)
        {
            int code;
            if (this.nativeEntry == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.RemoveAudibleEntryRampedGainNode(this.nativeEntry, nodeIndex);
            }
            return code;
        }

        /// <summary>
        /// count is passed unchecked and is filled only by the native call.
        /// </summary>
        public virtual unsafe int GetRampedGainNodeCount(uint* count)
        {
            int code;
            if (this.nativeEntry == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.GetAudibleEntryRampedGainNodeCount(this.nativeEntry, count);
            }
            return code;
        }

        /// <summary>
        /// Reads the gain at any normedPosition, not only at a node, and writes it through
        /// normedValue.
        /// </summary>
        public virtual unsafe int GetRampedGainValue(double normedPosition, double* normedValue)
        {
            int code;
            if (this.nativeEntry == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.GetAudibleEntryRampedGainValue(this.nativeEntry, normedPosition, normedValue);
            }
            return code;
        }

        /// <summary>
        /// Clears the ramped gain through one native call. Fade settings are cleared separately by
        /// ClearFade.
        /// </summary>
        public virtual unsafe int ClearRampedGain()
        {
            int code;
            if (this.nativeEntry == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.ClearAudibleEntryRampedGain(this.nativeEntry);
            }
            return code;
        }

        /// <summary>
        /// Both durations are in seconds and are passed together, so changing one means resending
        /// the other.
        /// </summary>
        public virtual unsafe int SetFadeDuration(double fadeInDurationSeconds, double fadeOutDurationSeconds)
        {
            int code;
            if (this.nativeEntry == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.SetAudibleEntryFadeDuration(this.nativeEntry, fadeInDurationSeconds, fadeOutDurationSeconds);
            }
            return code;
        }

        /// <summary>
        /// Both out pointers are passed unchecked to the native getter.
        /// </summary>
        public virtual unsafe int GetFadeDuration(double* fadeInDurationSeconds, double* fadeOutDurationSeconds)
        {
            int code;
            if (this.nativeEntry == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.GetAudibleEntryFadeDuration(this.nativeEntry, fadeInDurationSeconds, fadeOutDurationSeconds);
            }
            return code;
        }

        /// <summary>
        /// playRate and playScale are passed unchanged alongside normedPosition, and the result is
        /// written through normedFade.
        /// </summary>
        public virtual unsafe int GetFadeValue(uint playRate, uint playScale, double normedPosition, double* normedFade)
        {
            int code;
            if (this.nativeEntry == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.GetAudibleEntryFadeValue(this.nativeEntry, playRate, playScale, normedPosition, normedFade);
            }
            return code;
        }

        /// <summary>
        /// Clears the fade only. The ramped gain stays as it is.
        /// </summary>
        public virtual unsafe int ClearFade()
        {
            int code;
            if (this.nativeEntry == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.ClearAudibleEntryFade(this.nativeEntry);
            }
            return code;
        }

        /// <summary>
        /// Not virtual, unlike the gain and fade methods, so derived classes cannot override it.
        /// The out pointer is passed unchecked.
        /// </summary>
        public unsafe int GetAudioSampleRate(uint* audioSampleRateOut)
        {
            int code;
            if (this.nativeEntry == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.GetAudibleEntryAudioSampleRate(this.nativeEntry, audioSampleRateOut);
            }
            return code;
        }

        /// <summary>
        /// Also non-virtual, with the duration written through audioDurationOut by the native call.
        /// </summary>
        public unsafe int GetAudioDuration(uint* audioDurationOut)
        {
            int code;
            if (this.nativeEntry == null) code = (int)CFMediaPlayerError.CFMediaPlayerErrorNotInitialized;
            else
            {
                code = (int)Module1.GetAudibleEntryAudioDuration(this.nativeEntry, audioDurationOut);
            }
            return code;
        }

        /// <summary>
        /// True exactly when a non-null entry is held. It does not query the native entry, and the
        /// U1 marshalling returns a one-byte boolean.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsValid()
        {
            return this.nativeEntry != null;
        }

        /// <summary>
        /// a is the disposing flag: true, as passed by Dispose(), runs AfterDestruct, and false
        /// runs AfterDestructFinalDelete.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool a)
        {
            if (a) this.AfterDestruct();
            else this.AfterDestructFinalDelete();
        }

        /// <summary>
        /// Runs the disposing path, then suppresses finalization for this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
