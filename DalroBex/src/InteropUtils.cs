using System;
using System.Runtime.InteropServices;

namespace DalroBex
{
    public class InteropUtils
    {
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
