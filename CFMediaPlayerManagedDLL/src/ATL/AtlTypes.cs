using System.Runtime.InteropServices;

// The ATL classes the inlined helpers point at.
namespace ATL
{
    internal struct CAtlException { } internal struct CComBSTR { } internal struct CComVariant { }
    internal struct CHandle { } internal struct CRegKey { }
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct CStringData { }
    internal struct SimpleStringBase { } internal struct LoadableString { } internal struct ATLSTRINGRESOURCEIMAGE { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct CComCriticalSection { }
    internal struct CAtlReleaseManagedClassFactories { }
}
