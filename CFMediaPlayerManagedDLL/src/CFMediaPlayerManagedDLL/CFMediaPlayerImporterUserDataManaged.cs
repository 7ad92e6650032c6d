using System;
using System.Runtime.InteropServices;

namespace CFMediaPlayerManagedDLL;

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
         return (int)CFMediaPlayerError.Type.AlreadyCreated;
      }
      // The new object is stored through its base pointer type. A null result leaves the wrapper
      // empty, and the method returns 5.
      CFMediaPlayerImporterUserDataCFHD* userData = Module1.CreateImporterUserData((void*)data, size);
      m_importerUserData = (CFMediaPlayerImporterUserData*)userData;
      return userData != null ? (int)CFMediaPlayerError.Type.NoError : (int)CFMediaPlayerError.Type.CreationFailed;
   }

   public unsafe int InitManaged(CFMediaPlayerImporterUserData** userData)
   {
      if (m_importerUserData != null)
      {
         return (int)CFMediaPlayerError.Type.AlreadyCreated;
      }
      if (userData == null)
      {
         // A null out-pointer is rejected before anything is read, so a call that returns 2 takes
         // nothing over.
         return (int)CFMediaPlayerError.Type.ArgBadOrNull;
      }
      // Ownership moves to this wrapper.
      m_importerUserData = *userData;
      *userData = null;
      return (int)CFMediaPlayerError.Type.NoError;
   }

   /// <summary>
   /// Lends the owned pointer. The wrapper keeps ownership and frees the object on disposal, so the
   /// caller must not destroy it or use it afterwards.
   /// </summary>
   public unsafe int GetUnmanaged(CFMediaPlayerImporterUserData** userData)
   {
      if (m_importerUserData == null)
      {
         return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
      }
      if (userData == null)
      {
         return (int)CFMediaPlayerError.Type.ArgBadOrNull;
      }
      *userData = m_importerUserData;
      return (int)CFMediaPlayerError.Type.NoError;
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
