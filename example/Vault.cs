using System;
using DalroBex;

namespace Example
{
    public static partial class Program
    {
        // vault add <target> <user> <password> | vault list [filter] | vault remove <target>
        private static int Vault(string[] args)
        {
            string action = args.Length > 0 ? args[0] : "";
            if (action == "add" && args.Length == 4)
            {
                WindowsVaultCredentials.Create(new WindowsVaultCredential { Target = args[1], Username = args[2], PasswordSecure = args[3] });
                Console.WriteLine("stored {0}", args[1]);
                return 0;
            }
            if (action == "list" && args.Length <= 2)
            {
                var found = WindowsVaultCredentials.WindowsCredentialsLoadExisting(args.Length == 2 ? args[1] : null);
                foreach (WindowsVaultCredential credential in found ?? new System.Collections.Generic.List<WindowsVaultCredential>())
                {
                    Console.WriteLine("{0}\t{1}\t{2:u}", credential.Target, credential.Username, credential.LastWriteTimeUtc);
                }
                return 0;
            }
            if (action == "remove" && args.Length == 2)
            {
                bool removed = WindowsVaultCredentials.Delete(new WindowsVaultCredential { Target = args[1] });
                Console.WriteLine(removed ? "removed {0}" : "no credential {0}", args[1]);
                return removed ? 0 : 1;
            }
            Console.Error.WriteLine("usage: example vault add <target> <user> <password> | list [filter] | remove <target>");
            return 2;
        }
    }
}
