using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace DalroBex
{
    public class WindowsVaultCredential
    {
        private string _username;
        private SecureString _passwordSecure;
        private string _target;
        private string _description;
        private CredentialType _credentialType = CredentialType.Generic;
        private PersistanceType _persistanceType = PersistanceType.LocalComputer;
        private DateTime _lastWriteTimeUtc = DateTime.MinValue;

        /// <summary>
        /// Stores user name, password, target and settings for one entry in the Windows credential
        /// store. New entries default to the Generic type with LocalComputer persistence.
        /// </summary>
        public string Username { get => _username; set => _username = value; }
        /// <summary>
        /// The password is held as a SecureString, but the property reads and writes plain strings.
        /// Setting it to null throws in ConvertToSecureString.
        /// </summary>
        public string PasswordSecure { get => WindowsVaultCredentials.ConvertToString(_passwordSecure); set => _passwordSecure = WindowsVaultCredentials.ConvertToSecureString(value); }
        public string Target { get => _target; set => _target = value; }
        public string Description { get => _description; set => _description = value; }
        public CredentialType CredentialType { get => _credentialType; set => _credentialType = value; }
        public PersistanceType PersistanceType { get => _persistanceType; set => _persistanceType = value; }
        public DateTime LastWriteTimeUtc { get => _lastWriteTimeUtc; set => _lastWriteTimeUtc = value; }
    };

    public enum CredentialType
    {
        Generic = 1,
        DomainPassword = 2,
        DomainCertificate = 3,
        DomainVisiblePassword = 4,
        GenericCredentials = 5,
        MaximumEx = 1005,
        Maximum = 1004,
    }

    public enum PersistanceType
    {
        Session = 1,
        LocalComputer = 2,
        Enterprise = 3
    }

    public class WindowsVaultCredentials
    {
        public const int CRED_MAX_GENERIC_TARGET_NAME_LENGTH = 32767;
        public const int CRED_MAX_USERNAME_LENGTH = 513;
        public const int CRED_MAX_CREDENTIAL_BLOB_SIZE = 512;

        [DllImport("advapi32.dll", EntryPoint = "CredEnumerateW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool CredEnumerateW(string filter, int flag, out uint count, out IntPtr pCredentials);

        [DllImport("advapi32.dll", EntryPoint = "CredReadW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool CredRead(string target, CredentialType type, int reservedFlag, out IntPtr CredentialPtr);

        [DllImport("advapi32.dll", EntryPoint = "CredWriteW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool CredWrite([In] ref NativeCredential userCredential, [In] UInt32 flags);

        [DllImport("advapi32.dll", EntryPoint = "CredDeleteW", CharSet = CharSet.Unicode)]
        public static extern bool CredDelete(string target, CredentialType type, int flags);

        [DllImport("advapi32.dll", EntryPoint = "CredFree", SetLastError = true)]
        public static extern bool CredFree([In] IntPtr cred);

        /// <summary>
        /// The field order and types must match the native CREDENTIAL struct, because it is
        /// marshalled sequentially.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct NativeCredential
        {
            public UInt32 Flags;
            public UInt32 Type;
            public string TargetName;
            public string Description;
            public Int64 LastWritten;
            public UInt32 CredentialBlobSize;
            public IntPtr CredentialBlob;
            public UInt32 Persist;
            public UInt32 AttributeCount;
            public IntPtr Attributes;
            public string TargetAlias;
            public string Username;
        };

        public static void Create(WindowsVaultCredential credentials)
        {
            // Blob size is counted in UTF-16 bytes. The limit check counts characters, so up to
            // 1024 bytes can get past it.
            byte[] byteArray = Encoding.Unicode.GetBytes(credentials.PasswordSecure);

            if (credentials.PasswordSecure.Length > CRED_MAX_CREDENTIAL_BLOB_SIZE)
            {
                throw new ArgumentOutOfRangeException("The password has exceeded 512 bytes.");
            }

            NativeCredential userCredential = new NativeCredential();

            userCredential.TargetName = credentials.Target;
            userCredential.Username = credentials.Username;
            // The blob is allocated with CoTaskMem and never released in this method.
            userCredential.CredentialBlob = Marshal.StringToCoTaskMemUni(credentials.PasswordSecure);
            userCredential.CredentialBlobSize = (uint)byteArray.Length;
            userCredential.Description = credentials.Description;
            userCredential.Type = (uint)credentials.CredentialType;
            userCredential.Persist = (uint)credentials.PersistanceType;

            bool retVal = CredWrite(ref userCredential, 0);

            if (!retVal)
            {
                throw new Exception("Failed to create credentials");
            }

            // The local write time is set here after success. It is not read back from the store.
            credentials.LastWriteTimeUtc = DateTime.UtcNow;
        }

        public static List<WindowsVaultCredential> WindowsCredentialsLoadExisting(string windowsVaultTargetFilter)
        {
            uint count;
            IntPtr pCredentials = IntPtr.Zero;

            // A failed call only builds an exception, so failure is then judged by count alone.
            bool ret = CredEnumerateW(windowsVaultTargetFilter, 0, out count, out pCredentials);
            if (!ret)
            {
                var error = new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }

            // If there are no results, exit
            if (count == 0)
                return null;


            List<WindowsVaultCredential> list = new List<WindowsVaultCredential>();
            // Iterate through results, loading as we go
            for (int n = 0; n < count; n++)
            {
                // pCredentials is an array of count pointers to native credential structs. One
                // CredFree releases the whole block, so every entry must be copied out first.
                var pCredential = Marshal.ReadIntPtr(pCredentials, IntPtr.Size * n);
                var credential = Load(pCredential);
                if (credential != null)
                    list.Add(credential);
            }

            CredFree(pCredentials);
            return list;
        }

        /// <summary>
        /// Copies one native entry into managed objects. Any failure returns null, and the caller
        /// skips that entry.
        /// </summary>
        private static WindowsVaultCredential Load(IntPtr handle)
        {
            try
            {
                WindowsVaultCredential credentials = new WindowsVaultCredential();
                NativeCredential credential = (NativeCredential)Marshal.PtrToStructure(handle, typeof(NativeCredential));

                credentials.Username = credential.Username;

                byte[] byteArray = new byte[credential.CredentialBlobSize];
                Marshal.Copy(credential.CredentialBlob, byteArray, 0, (int)credential.CredentialBlobSize);
                credentials.PasswordSecure = Encoding.Unicode.GetString(byteArray);
                credentials.Target = credential.TargetName;
                credentials.CredentialType = (CredentialType)credential.Type;
                credentials.PersistanceType = (PersistanceType)credential.Persist;
                credentials.Description = credential.Description;
                // LastWritten is a FILETIME, which counts 100 ns units since 1601 UTC.
                credentials.LastWriteTimeUtc = DateTime.FromFileTimeUtc(credential.LastWritten);

                return credentials;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static bool Delete(WindowsVaultCredential credential)
        {
            return CredDelete(credential.Target, credential.CredentialType, 0);
        }

        /// <summary>
        /// Returns true if any stored credential matches the filter. The enumerated block is not
        /// freed here.
        /// </summary>
        public static bool Exist(string filter)
        {
            uint count;
            IntPtr pCredentials = IntPtr.Zero;

            CredEnumerateW(filter, 0, out count, out pCredentials);
            return (count != 0);
        }

        public static SecureString ConvertToSecureString(string unsecureString)
        {
            SecureString secureString = new SecureString();

            if (unsecureString.Length > 0)
            {
                foreach (var character in unsecureString.ToCharArray())
                    secureString.AppendChar(character);
            }

            return secureString;
        }

        public static string ConvertToString(SecureString secureString)
        {
            IntPtr valuePtr = IntPtr.Zero;

            try
            {
                // The plain copy is zeroed and freed in finally, even when conversion throws.
                valuePtr = Marshal.SecureStringToGlobalAllocUnicode(secureString);
                return Marshal.PtrToStringUni(valuePtr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
            }
        }
    };
}
