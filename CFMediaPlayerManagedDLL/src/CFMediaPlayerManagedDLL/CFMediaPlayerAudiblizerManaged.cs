using System;

namespace CFMediaPlayerManagedDLL
{
  // Managed wrapper for CFMediaPlayerAudiblizer
  public partial class CFMediaPlayerAudiblizerManaged : IDisposable {
    /// <summary>
    /// The native pointer starts null, which is what both InitManagedToOpenAL overloads and
    /// GetUnmanaged test to mean "not created yet".
    /// </summary>
    public unsafe CFMediaPlayerAudiblizerManaged()
    {
      nativeHandle = null;
    }
    
    public unsafe int InitManagedToOpenAL(uint numInternalAudioBuffers)
    {
      CFMediaPlayerAudiblizerOpenAL* openAL;
      int result;
      // Returns AlreadyCreated when an audiblizer already exists, so a second init never replaces
      // the existing native pointer.
      if(nativeHandle != null) {
        return (int)CFMediaPlayerError.Type.AlreadyCreated;
      }
      // Returns CreationFailed when creation yields null; nativeHandle is set to that null too, so
      // a later call may try again.
      openAL = Module1.CreateAudiblizerOpenAL(numInternalAudioBuffers);
      nativeHandle = (CFMediaPlayerAudiblizer*)openAL;
      if(openAL != null) {
        result = (int)CFMediaPlayerError.Type.NoError;
      } else {
        result = (int)CFMediaPlayerError.Type.CreationFailed;
      }
      return result;
    }
    
    public unsafe int InitManagedToOpenAL()
    {
      CFMediaPlayerAudiblizerOpenAL* openAL;
      int result;
      if(nativeHandle != null) {
        return (int)CFMediaPlayerError.Type.AlreadyCreated;
      }
      // The parameterless overload behaves like InitManagedToOpenAL(1000) and uses the same return
      // codes: NoError, CreationFailed or AlreadyCreated.
      openAL = Module1.CreateAudiblizerOpenAL(1000u);
      nativeHandle = (CFMediaPlayerAudiblizer*)openAL;
      if(openAL != null) {
        result = (int)CFMediaPlayerError.Type.NoError;
      } else {
        result = (int)CFMediaPlayerError.Type.CreationFailed;
      }
      return result;
    }
    
    public unsafe int GetUnmanaged(CFMediaPlayerAudiblizer** audiblizer)
    {
      // Checks run in a fixed order: NullUnmanagedObject means nothing has been created yet,
      // ArgBadOrNull means the output pointer is null, NoError means success.
      if(nativeHandle == null) {
        return (int)CFMediaPlayerError.Type.NullUnmanagedObject;
      }
      if(audiblizer == null) {
        return (int)CFMediaPlayerError.Type.ArgBadOrNull;
      }
      *audiblizer = nativeHandle;
      return (int)CFMediaPlayerError.Type.NoError;
    }
    
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    
    private unsafe CFMediaPlayerAudiblizer* nativeHandle = null;
  }
  
}
