/*
 * Stand-in for the framework's WindowsIdentity and WindowsImpersonationContext, compiled into BriraDor in
 * place of Mono's, which throws NotImplementedException for GetCurrent(TokenAccessLevels) and User. The
 * members BriraDor calls only: a token is a handle of the Windows stand-in (stubs/win32), whose user comes
 * from GetTokenInformation and LookupAccountSidW, and impersonation is ImpersonateLoggedOnUser and
 * RevertToSelf there, as the framework does on Windows.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace System.Security.Principal
{
    internal class WindowsIdentity
    {
        const int TokenUser = 1;
        readonly IntPtr token;

        public WindowsIdentity(IntPtr userToken)
        {
            if (userToken == IntPtr.Zero)
                throw new ArgumentException("Invalid token for impersonation - it cannot be zero.");
            token = userToken;

            GetTokenInformation(token, TokenUser, IntPtr.Zero, 0, out int size);
            IntPtr info = Marshal.AllocHGlobal(size);
            try
            {
                if (!GetTokenInformation(token, TokenUser, info, size, out size))
                    throw new SecurityException("GetTokenInformation failed: " + Marshal.GetLastWin32Error());
                IntPtr sid = Marshal.ReadIntPtr(info);
                var binary = new byte[8 + 4 * Marshal.ReadByte(sid, 1)];
                Marshal.Copy(sid, binary, 0, binary.Length);
                User = new SecurityIdentifier(binary, 0);

                int nameLength = 256, domainLength = 256;
                var name = new StringBuilder(nameLength);
                var domain = new StringBuilder(domainLength);
                if (LookupAccountSidW(null, sid, name, ref nameLength, domain, ref domainLength, out int use))
                    Name = domain + "\\" + name;
            }
            finally
            {
                Marshal.FreeHGlobal(info);
            }
        }

        public SecurityIdentifier User { get; }

        public string Name { get; }

        public WindowsImpersonationContext Impersonate()
        {
            if (!ImpersonateLoggedOnUser(token))
                throw new SecurityException("Unable to impersonate user: " + Marshal.GetLastWin32Error());
            return new WindowsImpersonationContext();
        }

        /// <summary>
        /// The thread's impersonation token when it has one, else the process's.
        /// </summary>
        public static WindowsIdentity GetCurrent(TokenAccessLevels desiredAccess)
        {
            if (!OpenThreadToken(new IntPtr(-2), (uint)desiredAccess, true, out IntPtr current) &&
                !OpenProcessToken(new IntPtr(-1), (uint)desiredAccess, out current))
                throw new SecurityException("Unable to open the current token: " + Marshal.GetLastWin32Error());
            return new WindowsIdentity(current);
        }

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool GetTokenInformation(IntPtr TokenHandle, int TokenInformationClass, IntPtr TokenInformation, int TokenInformationLength, out int ReturnLength);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool LookupAccountSidW(string lpSystemName, IntPtr Sid, StringBuilder Name, ref int cchName, StringBuilder ReferencedDomainName, ref int cchReferencedDomainName, out int peUse);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool ImpersonateLoggedOnUser(IntPtr hToken);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool RevertToSelf();

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool OpenThreadToken(IntPtr ThreadHandle, uint DesiredAccess, bool OpenAsSelf, out IntPtr TokenHandle);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool OpenProcessToken(IntPtr ProcessHandle, uint DesiredAccess, out IntPtr TokenHandle);
    }

    internal class WindowsImpersonationContext : IDisposable
    {
        public void Undo()
        {
            if (!WindowsIdentity.RevertToSelf())
                throw new SecurityException("Couldn't switch back to original token.");
        }

        public void Dispose()
        {
            Undo();
        }
    }
}
