using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace CFMediaPlayerManagedDLL;

/// <summary>
/// This base class for the clipboard wrappers holds no native pointer itself. Derived classes
/// release theirs and then call this Dispose.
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
      // Cleanup has already run, so the finalizer is suppressed and cannot release a second time.
      System.GC.SuppressFinalize(this);
   }
}

public partial class CFMediaPlayerImporterUserDataManaged : System.IDisposable
{
   private unsafe CFMediaPlayerImporterUserData* m_importerUserData;

   public unsafe CFMediaPlayerImporterUserDataManaged()
   {
      m_importerUserData = null;
   }

   /// <summary>
   /// Returns 8 if this wrapper already holds an object, so an owned pointer is never overwritten.
   /// </summary>
   public unsafe int InitManagedToRalneRioActiveMetadata(byte* data, ulong size)
   {
      if (m_importerUserData != null)
      {
         return 8;
      }
      // The new object is stored through its base pointer type. A null result leaves the wrapper
      // empty, and the method returns 5.
      CFMediaPlayerImporterUserDataCFHD* userData = Module1.CreateImporterUserData((void*)data, size);
      m_importerUserData = (CFMediaPlayerImporterUserData*)userData;
      return userData != null ? 0 : 5;
   }

   public unsafe int InitManaged(CFMediaPlayerImporterUserData** iu)
   {
      if (m_importerUserData != null)
      {
         return 8;
      }
      if (iu == null)
      {
         // A null out-pointer is rejected before anything is read, so a call that returns 2 takes
         // nothing over.
         return 2;
      }
      // Ownership moves to this wrapper.
      m_importerUserData = *iu;
      *iu = null;
      return 0;
   }

   /// <summary>
   /// Lends the owned pointer. The wrapper keeps ownership and frees the object on disposal, so the
   /// caller must not destroy it or use it afterwards.
   /// </summary>
   public unsafe int GetUnmanaged(CFMediaPlayerImporterUserData** iu)
   {
      if (m_importerUserData == null)
      {
         return 1;
      }
      if (iu == null)
      {
         return 2;
      }
      *iu = m_importerUserData;
      return 0;
   }

   [return: MarshalAs(UnmanagedType.U1)]
   public unsafe bool IsValid()
   {
      return m_importerUserData != null;
   }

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
      System.GC.SuppressFinalize(this);
   }
}

/// <summary>
/// Owns one native serialization object. It can be built from an ArrayList or adopted from native
/// code, read back as an ArrayList, and is freed on disposal.
/// </summary>
public class CFMediaPlayerSerializationObjectManaged : System.IDisposable
{
   private unsafe CFMediaPlayerSerializationObject* m_serializationObject;

   public unsafe CFMediaPlayerSerializationObjectManaged()
   {
      m_serializationObject = null;
   }

   private unsafe void ReleaseOnDispose()
   {
      CFMediaPlayerSerializationObject* serializationObject = m_serializationObject;
      if (serializationObject != null)
      {
         // The native destroy runs before delete releases the memory itself. Reversing the order
         // would destroy freed memory.
         Module1.DestroySerializationObject(serializationObject);
         Module1.delete((void*)serializationObject);
      }
      // Nulling the field makes a second Dispose a no-op, so the object is never freed twice.
      m_serializationObject = null;
   }

   /// <summary>
   /// Return codes: 8 means already initialized, 6 means the native create failed, 0 means success.
   /// Any other value is the error reported by the converter.
   /// </summary>
   public unsafe int InitManaged(System.Collections.ArrayList arrayList)
   {
      if (m_serializationObject != null)
      {
         return 8;
      }
      CFMediaPlayerSerializationObject* created = Module1.CreateSerializationObject();
      // The field is set before the null check, so a failed create leaves it null and later calls
      // return 1.
      m_serializationObject = created;
      if (created == null)
      {
         return 6;
      }
      // A nonzero converter error is returned to the caller unchanged, after the half-built object
      // is destroyed below.
      CFMediaPlayerError.Type error = Module1.ArrayListToSerializationObject(arrayList, created);
      if ((int)error != 0)
      {
         CFMediaPlayerSerializationObject* failed = m_serializationObject;
         if (failed != null)
         {
            Module1.DestroySerializationObject(failed);
            Module1.delete((void*)failed);
         }
         // Clearing the field lets a later InitManaged call succeed instead of returning 8.
         m_serializationObject = null;
         return (int)error;
      }
      return 0;
   }

   /// <summary>
   /// Takes over the caller's pointer and nulls it, so the caller keeps no owning copy.
   /// </summary>
   public unsafe int InitManaged(CFMediaPlayerSerializationObject** so)
   {
      if (m_serializationObject != null)
      {
         return 8;
      }
      if (so == null)
      {
         return 2;
      }
      // Ownership moves to this wrapper.
      m_serializationObject = *so;
      *so = null;
      return 0;
   }

   public unsafe int GetUnmanaged(CFMediaPlayerSerializationObject** so)
   {
      if (m_serializationObject == null)
      {
         return 1;
      }
      if (so == null)
      {
         return 2;
      }
      *so = m_serializationObject;
      return 0;
   }

   /// <summary>
   /// Returns 1 without touching the argument when nothing is held.
   /// </summary>
   public unsafe int GetArrayList(ref System.Collections.ArrayList arrayList)
   {
      if (m_serializationObject == null)
      {
         return 1;
      }
      System.Collections.ArrayList result = Module1.SerializationObjectToArrayList(m_serializationObject);
      // The ref argument is overwritten even when conversion yields null, and in that case 5 is
      // returned.
      arrayList = result;
      return result != null ? 0 : 5;
   }

   public unsafe int DebugOutput()
   {
      if (m_serializationObject == null)
      {
         return 1;
      }
      // Sets the serialization version to 0 on the held object. Returns 1 when the wrapper holds
      // nothing.
      Module1.SetSerializationVersion(m_serializationObject, 0u);
      return 0;
   }

   private unsafe void ReleaseOnFinalize()
   {
      CFMediaPlayerSerializationObject* serializationObject = m_serializationObject;
      if (serializationObject != null)
      {
         Module1.DestroySerializationObject(serializationObject);
         Module1.delete((void*)serializationObject);
      }
      m_serializationObject = null;
   }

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
      System.GC.SuppressFinalize(this);
   }
}

/// <summary>
/// Wraps a metadata clipboard entry. Its pointer is only read and released here.
/// </summary>
public class CFMediaPlayerClipboardRepresentationRalneRioMetadataManaged : CFMediaPlayerClipboardRepresentationManaged
{
   private unsafe CFMediaPlayerClipboardRepresentationRalneRioMetadata* m_clipboard;

   public unsafe CFMediaPlayerClipboardRepresentationRalneRioMetadataManaged()
   {
      m_clipboard = null;
   }

   private unsafe void ReleaseOnDispose()
   {
      CFMediaPlayerClipboardRepresentationRalneRioMetadata* clipboard = m_clipboard;
      if (clipboard != null)
      {
         Module1.DestroyRalneRioMetadata(clipboard);
         Module1.delete((void*)clipboard);
      }
      m_clipboard = null;
   }

   public unsafe int GetUnmanaged(CFMediaPlayerClipboardRepresentationRalneRioMetadata** clipboard)
   {
      if (m_clipboard == null)
      {
         return 1;
      }
      if (clipboard == null)
      {
         return 2;
      }
      *clipboard = m_clipboard;
      return 0;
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
   /// Releases this type's own native pointer first. The finally block makes sure the base cleanup
   /// still runs if the destroy call throws.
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
            // The base class has its own private ReleaseOnDispose, so this call reaches the base's
            // empty release, not the one above.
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

/// <summary>
/// Wraps a playlist entry adopted from native code through InitManaged.
/// </summary>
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

   public unsafe int InitManaged(CFMediaPlayerClipboardRepresentationPlayListEntry** clipboard)
   {
      if (m_clipboard != null)
      {
         return 8;
      }
      if (clipboard == null)
      {
         return 2;
      }
      // Ownership moves to this wrapper.
      m_clipboard = *clipboard;
      *clipboard = null;
      return 0;
   }

   public unsafe int GetUnmanaged(CFMediaPlayerClipboardRepresentationPlayListEntry** clipboard)
   {
      if (m_clipboard == null)
      {
         return 1;
      }
      if (clipboard == null)
      {
         return 2;
      }
      *clipboard = m_clipboard;
      return 0;
   }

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

/// <summary>
/// Wraps a playlist transition adopted from native code through InitManaged.
/// </summary>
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

   public unsafe int InitManaged(CFMediaPlayerClipboardRepresentationPlayListEntryTransition** clipboard)
   {
      if (m_clipboard != null)
      {
         return 8;
      }
      if (clipboard == null)
      {
         return 2;
      }
      // Ownership moves to this wrapper.
      m_clipboard = *clipboard;
      *clipboard = null;
      return 0;
   }

   public unsafe int GetUnmanaged(CFMediaPlayerClipboardRepresentationPlayListEntryTransition** clipboard)
   {
      if (m_clipboard == null)
      {
         return 1;
      }
      if (clipboard == null)
      {
         return 2;
      }
      *clipboard = m_clipboard;
      return 0;
   }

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

public class CFMediaPlayerExplicitIntializerManaged
{
   public CFMediaPlayerExplicitIntializerManaged()
   {

   }
}
