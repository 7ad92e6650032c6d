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
      uo = null;
    }
    
    public unsafe int InitManagedToOpenAL(uint numInternalAudioBuffers)
    {
      CFMediaPlayerAudiblizerOpenAL* pAud;
      int result;
      // Returns 8 when an audiblizer already exists, so a second init never replaces the existing
      // native pointer.
      if(uo != null) {
        {
          result = 8;
          return result;
        }
      }
      // Returns 5 when creation yields null; uo is set to that null too, so a later call may try
      // again.
      pAud = Module1.CreateAudiblizerOpenAL(numInternalAudioBuffers);
      uo = (CFMediaPlayerAudiblizer*)pAud;
      if(pAud != null) {
        {
          result = 0;
        }
      } else {
        {
          result = 5;
        }
      }
      return result;
    }
    
    public unsafe int InitManagedToOpenAL()
    {
      CFMediaPlayerAudiblizerOpenAL* pAud;
      int result;
      if(uo != null) {
        {
          result = 8;
          return result;
        }
      }
      // The parameterless overload behaves like InitManagedToOpenAL(1000) and uses the same return
      // codes: 0, 5 or 8.
      pAud = Module1.CreateAudiblizerOpenAL(1000u);
      uo = (CFMediaPlayerAudiblizer*)pAud;
      if(pAud != null) {
        {
          result = 0;
        }
      } else {
        {
          result = 5;
        }
      }
      return result;
    }
    
    public unsafe int GetUnmanaged(CFMediaPlayerAudiblizer** audiblizer)
    {
      CFMediaPlayerAudiblizer* uol;
      int result;
      uol = uo;
      // Checks run in a fixed order: 1 means nothing has been created yet, 2 means the output
      // pointer is null, 0 means success.
      if(uol == null) {
        {
          result = 1;
          return result;
        }
      }
      if(audiblizer == null) {
        {
          result = 2;
          return result;
        }
      }
      *audiblizer = uol;
      result = 0;
      return result;
    }
    
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    
    private unsafe CFMediaPlayerAudiblizer* uo = null;
  }
  
}
