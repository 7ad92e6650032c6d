using System;

namespace CFMediaPlayerManagedDLL
{
    /// <summary>
    /// Carries raw instance and window handles; IntPtr.Zero becomes a null pointer, as for an
    /// optional parent window.
    /// </summary>
    public unsafe class CFMediaPlayerManagedOpenGLSpecificLocationInitArg
    {
        public unsafe HINSTANCE__ *hInst;
        public unsafe HWND__ *optionalParentHwnd;

        public CFMediaPlayerManagedOpenGLSpecificLocationInitArg (IntPtr hInstArg, IntPtr optionalParentHwndArg)
        {
            hInst = (HINSTANCE__ *)hInstArg.ToPointer();
            optionalParentHwnd = (HWND__ *)optionalParentHwndArg.ToPointer();
        }
    };


    public unsafe class CFMediaPlayerManagedOpenGLPrepackagedInitArg
    {
        public unsafe HINSTANCE__ *hInst;

        public CFMediaPlayerManagedOpenGLPrepackagedInitArg (IntPtr hInstArg)
        {
            hInst = (HINSTANCE__ *)hInstArg.ToPointer();
        }
    };


    public unsafe class CFMediaPlayerManagedOpenGLSuppliedWindowInitArg
    {
        public unsafe HINSTANCE__ *hInst;
        public unsafe HWND__ *externalHwnd;

        public unsafe CFMediaPlayerManagedOpenGLSuppliedWindowInitArg(IntPtr hInstArg, IntPtr externalHwndArg)
        {
            hInst = (HINSTANCE__ *)hInstArg.ToPointer();
            externalHwnd = (HWND__ *)externalHwndArg.ToPointer();
        }
    };


    public unsafe class CFMediaPlayerVisualizerWindowsDefaultInitArgsManaged
    {
        public unsafe HINSTANCE__ *hInst;
        public unsafe HWND__ *externalHwnd;

        public CFMediaPlayerVisualizerWindowsDefaultInitArgsManaged(IntPtr hInstArg, IntPtr externalHwndArg)
        {
            hInst = (HINSTANCE__ *)hInstArg.ToPointer();
            externalHwnd = (HWND__ *)externalHwndArg.ToPointer();
        }
    };
}
