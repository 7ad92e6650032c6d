/*
 * Splits a command-line string into arguments with the shell's own parsing by calling
 * CommandLineToArgvW. Each returned string is copied into a managed array, and the native block is
 * then released with LocalFree.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;


namespace TorteRia.Core
{
    /// <summary>
    /// Skips the runtime security stack walk on each native call.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    static class NativeMethods
    {
        public delegate IntPtr MessageHandler(WM uMsg, IntPtr wParam, IntPtr lParam, out bool handled);

        // https://msdn.microsoft.com/en-us/library/windows/desktop/bb762271(v=vs.85).aspx

        [DllImport("shell32.dll", EntryPoint = "CommandLineToArgvW", CharSet = CharSet.Unicode)]
        private static extern IntPtr _CommandLineToArgvW([MarshalAs(UnmanagedType.LPWStr)] string cmdLine, out int numArgs);

        [DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError = true)]
        private static extern IntPtr _LocalFree(IntPtr hMem);

        public static string[] CommandLineToArgvW(string cmdLine)
        {
            var argv = IntPtr.Zero;
            try
            {
                var numArgs = 0;
                // For the input a "b c", numArgs becomes 2 and the results are a and b c.
                argv = _CommandLineToArgvW(cmdLine, out numArgs);
                if (argv == IntPtr.Zero)
                {
                    throw new System.ComponentModel.Win32Exception();
                }
                var result = new string[numArgs];

                for (var i = 0; i < numArgs; i++)
                {
                    // argv points to an array of pointers, so entry i sits at i times the pointer
                    // size, which is 8 bytes in a 64-bit process.
                    var currArg = Marshal.ReadIntPtr(argv, i * Marshal.SizeOf(typeof(IntPtr)));
                    result[i] = Marshal.PtrToStringUni(currArg);
                }

                return result;
            }
            finally
            {
                // Runs on every path, after the strings have already been copied into managed
                // memory.
                _LocalFree(argv);
            }
        }
    }
}
