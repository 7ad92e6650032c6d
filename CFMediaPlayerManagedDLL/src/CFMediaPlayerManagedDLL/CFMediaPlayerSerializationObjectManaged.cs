using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace CFMediaPlayerManagedDLL;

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
         return (int)CFMediaPlayerError.Type.AlreadyCreated;
      }
      CFMediaPlayerSerializationObject* created = Module1.CreateSerializationObject();
      // The field is set before the null check, so a failed create leaves it null and later calls
      // return 1.
      m_serializationObject = created;
      if (created == null)
      {
         return (int)CFMediaPlayerError.Type.NotInitialized;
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
      return (int)CFMediaPlayerError.Type.NoError;
   }

   /// <summary>
   /// Takes over the caller's pointer and nulls it, so the caller keeps no owning copy.
   /// </summary>
   public unsafe int InitManaged(CFMediaPlayerSerializationObject** serializationObject)
   {
      if (m_serializationObject != null)
      {
         return (int)CFMediaPlayerError.Type.AlreadyCreated;
      }
      if (serializationObject == null)
      {
         return (int)CFMediaPlayerError.Type.ArgBadOrNull;
      }
      // Ownership moves to this wrapper.
      m_serializationObject = *serializationObject;
      *serializationObject = null;
      return (int)CFMediaPlayerError.Type.NoError;
   }

   public unsafe int GetUnmanaged(CFMediaPlayerSerializationObject** serializationObject)
   {
      if (m_serializationObject == null)
      {
         return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
      }
      if (serializationObject == null)
      {
         return (int)CFMediaPlayerError.Type.ArgBadOrNull;
      }
      *serializationObject = m_serializationObject;
      return (int)CFMediaPlayerError.Type.NoError;
   }

   /// <summary>
   /// Returns 1 without touching the argument when nothing is held.
   /// </summary>
   public unsafe int GetArrayList(ref System.Collections.ArrayList arrayList)
   {
      if (m_serializationObject == null)
      {
         return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
      }
      System.Collections.ArrayList result = Module1.SerializationObjectToArrayList(m_serializationObject);
      // The ref argument is overwritten even when conversion yields null, and in that case 5 is
      // returned.
      arrayList = result;
      return result != null ? (int)CFMediaPlayerError.Type.NoError : (int)CFMediaPlayerError.Type.CreationFailed;
   }

   public unsafe int DebugOutput()
   {
      if (m_serializationObject == null)
      {
         return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
      }
      // Sets the serialization version to 0 on the held object. Returns 1 when the wrapper holds
      // nothing.
      Module1.SetSerializationVersion(m_serializationObject, 0u);
      return (int)CFMediaPlayerError.Type.NoError;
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
