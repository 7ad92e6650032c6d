/*
 * Wraps raw pointers to clipboard representation structures in disposable managed objects, with
 * one subclass per structure kind. A subclass takes a pointer through InitManaged, which moves it
 * out of the caller's slot, and lends it back through GetUnmanaged while keeping ownership. Each
 * subclass's Dispose frees its structure through Module1 and then chains to the base Dispose. The
 * base Dispose() calls GC.SuppressFinalize. Outcomes come back as CFMediaPlayerError.Type values
 * cast to int, not as exceptions.
 */
using System;
using System.Runtime.InteropServices;

namespace CFMediaPlayerManagedDLL;

/// <summary>
/// Holds no pointer itself; its private release methods are empty because each subclass keeps its
/// own pointer and its own private release methods, which these cannot see.
/// </summary>
public class CFMediaPlayerClipboardRepresentationManaged : System.IDisposable
{
   public CFMediaPlayerClipboardRepresentationManaged()
   {
   }

   private void ReleaseOnDispose()
   {
   }

   private void ReleaseOnFinalize()
   {
   }

   /// <summary>
   /// The subclass overrides call this from a finally block, so the base step runs with the same
   /// flag even when their own release throws.
   /// </summary>
   protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
   {
      if (disposing)
      {
         ReleaseOnDispose();
      }
      else
      {
         ReleaseOnFinalize();
      }
   }

   public void Dispose()
   {
      Dispose(true);
      // The virtual call on the line above reaches the subclass override first, so the native
      // structure is already freed when finalization is suppressed.
      System.GC.SuppressFinalize(this);
   }
}

public class CFMediaPlayerClipboardRepresentationRalneRioMetadataManaged : CFMediaPlayerClipboardRepresentationManaged
{
   /// <summary>
   /// Null means nothing is held; GetUnmanaged returns NullUnmanagedObject while it stays null.
   /// </summary>
   private unsafe CFMediaPlayerClipboardRepresentationRalneRioMetadata* m_clipboard;

   public unsafe CFMediaPlayerClipboardRepresentationRalneRioMetadataManaged()
   {
      m_clipboard = null;
   }

   private unsafe void ReleaseOnDispose()
   {
      // The pointer is copied, freed, and then the field is nulled, so a second Dispose finds null
      // and skips the frees instead of deleting the same pointer twice.
      CFMediaPlayerClipboardRepresentationRalneRioMetadata* clipboard = m_clipboard;
      if (clipboard != null)
      {
         Module1.DestroyRalneRioMetadata(clipboard);
         Module1.delete((void*)clipboard);
      }
      m_clipboard = null;
   }

   /// <summary>
   /// Lends the held pointer without giving up ownership, so the value written out is invalid once
   /// this wrapper is disposed. The held-object check runs before the argument check, so with both
   /// null the result is NullUnmanagedObject.
   /// </summary>
   public unsafe int GetUnmanaged(CFMediaPlayerClipboardRepresentationRalneRioMetadata** clipboard)
   {
      if (m_clipboard == null)
      {
         return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
      }
      if (clipboard == null)
      {
         return (int)CFMediaPlayerError.Type.ArgBadOrNull;
      }
      *clipboard = m_clipboard;
      return (int)CFMediaPlayerError.Type.NoError;
   }

   private unsafe void ReleaseOnFinalize()
   {
      CFMediaPlayerClipboardRepresentationRalneRioMetadata* clipboard = m_clipboard;
      if (clipboard != null)
      {
         Module1.DestroyRalneRioMetadata(clipboard);
         Module1.delete((void*)clipboard);
      }
      m_clipboard = null;
   }

   /// <summary>
   /// Both branches use try/finally so the base Dispose runs even if freeing the native structure
   /// throws.
   /// </summary>
   protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
   {
      if (disposing)
      {
         try
         {
            ReleaseOnDispose();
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
            ReleaseOnFinalize();
         }
         finally
         {
            base.Dispose(false);
         }
      }
   }
}

public class CFMediaPlayerClipboardRepresentationPlayListEntryManaged : CFMediaPlayerClipboardRepresentationManaged
{
   private unsafe CFMediaPlayerClipboardRepresentationPlayListEntry* m_clipboard;

   public unsafe CFMediaPlayerClipboardRepresentationPlayListEntryManaged()
   {
      m_clipboard = null;
   }

   private unsafe void ReleaseOnDispose()
   {
      CFMediaPlayerClipboardRepresentationPlayListEntry* clipboard = m_clipboard;
      if (clipboard != null)
      {
         Module1.DestroyPlayListEntry(clipboard);
         Module1.delete((void*)clipboard);
      }
      m_clipboard = null;
   }

   /// <summary>
   /// Adopts at most one pointer; a second call returns AlreadyCreated and leaves both the wrapper
   /// and the caller's slot untouched. If the slot holds null, the wrapper stays empty and a later
   /// call can still succeed. Example: slot holds P, so m_clipboard becomes P, the slot becomes
   /// null, and NoError is returned.
   /// </summary>
   public unsafe int InitManaged(CFMediaPlayerClipboardRepresentationPlayListEntry** clipboard)
   {
      if (m_clipboard != null)
      {
         return (int)CFMediaPlayerError.Type.AlreadyCreated;
      }
      if (clipboard == null)
      {
         return (int)CFMediaPlayerError.Type.ArgBadOrNull;
      }
      // Ownership moves to this wrapper.
      m_clipboard = *clipboard;
      *clipboard = null;
      return (int)CFMediaPlayerError.Type.NoError;
   }

   /// <summary>
   /// Same lending rule as the metadata wrapper: the caller must not free the pointer, since
   /// Dispose here frees it.
   /// </summary>
   public unsafe int GetUnmanaged(CFMediaPlayerClipboardRepresentationPlayListEntry** clipboard)
   {
      if (m_clipboard == null)
      {
         return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
      }
      if (clipboard == null)
      {
         return (int)CFMediaPlayerError.Type.ArgBadOrNull;
      }
      *clipboard = m_clipboard;
      return (int)CFMediaPlayerError.Type.NoError;
   }

   /// <summary>
   /// Same steps as the dispose path; it is reached through Dispose(false).
   /// </summary>
   private unsafe void ReleaseOnFinalize()
   {
      CFMediaPlayerClipboardRepresentationPlayListEntry* clipboard = m_clipboard;
      if (clipboard != null)
      {
         Module1.DestroyPlayListEntry(clipboard);
         Module1.delete((void*)clipboard);
      }
      m_clipboard = null;
   }

   /// <summary>
   /// Chains to the base Dispose with the same flag in a finally block, so the base step is never
   /// skipped.
   /// </summary>
   protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
   {
      if (disposing)
      {
         try
         {
            ReleaseOnDispose();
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
            ReleaseOnFinalize();
         }
         finally
         {
            base.Dispose(false);
         }
      }
   }
}

public class CFMediaPlayerClipboardRepresentationPlayListEntryTransitionManaged : CFMediaPlayerClipboardRepresentationManaged
{
   private unsafe CFMediaPlayerClipboardRepresentationPlayListEntryTransition* m_clipboard;

   public unsafe CFMediaPlayerClipboardRepresentationPlayListEntryTransitionManaged()
   {
      m_clipboard = null;
   }

   private unsafe void ReleaseOnDispose()
   {
      CFMediaPlayerClipboardRepresentationPlayListEntryTransition* clipboard = m_clipboard;
      if (clipboard != null)
      {
         Module1.DestroyPlayListEntryTransition(clipboard);
         Module1.delete((void*)clipboard);
      }
      m_clipboard = null;
   }

   /// <summary>
   /// Nulling the caller's slot after the copy means only Dispose here frees the structure, so the
   /// caller cannot free it a second time through the old slot.
   /// </summary>
   public unsafe int InitManaged(CFMediaPlayerClipboardRepresentationPlayListEntryTransition** clipboard)
   {
      if (m_clipboard != null)
      {
         return (int)CFMediaPlayerError.Type.AlreadyCreated;
      }
      if (clipboard == null)
      {
         return (int)CFMediaPlayerError.Type.ArgBadOrNull;
      }
      // Ownership moves to this wrapper.
      m_clipboard = *clipboard;
      *clipboard = null;
      return (int)CFMediaPlayerError.Type.NoError;
   }

   /// <summary>
   /// A NoError result always writes a non-null pointer, because an empty wrapper returns
   /// NullUnmanagedObject first.
   /// </summary>
   public unsafe int GetUnmanaged(CFMediaPlayerClipboardRepresentationPlayListEntryTransition** clipboard)
   {
      if (m_clipboard == null)
      {
         return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
      }
      if (clipboard == null)
      {
         return (int)CFMediaPlayerError.Type.ArgBadOrNull;
      }
      *clipboard = m_clipboard;
      return (int)CFMediaPlayerError.Type.NoError;
   }

   /// <summary>
   /// Nulls the field after freeing, so a repeated release does nothing.
   /// </summary>
   private unsafe void ReleaseOnFinalize()
   {
      CFMediaPlayerClipboardRepresentationPlayListEntryTransition* clipboard = m_clipboard;
      if (clipboard != null)
      {
         Module1.DestroyPlayListEntryTransition(clipboard);
         Module1.delete((void*)clipboard);
      }
      m_clipboard = null;
   }

   protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
   {
      if (disposing)
      {
         try
         {
            ReleaseOnDispose();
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
            ReleaseOnFinalize();
         }
         finally
         {
            base.Dispose(false);
         }
      }
   }
}
