using System;
using System.Linq;

namespace Example
{
    /// <summary>
    /// Does a library's caller's part: one short verb per library job, printing what came back.
    /// </summary>
    public static partial class Program
    {
        public static int Main(string[] args)
        {
            string verb = args.Length > 0 ? args[0] : "";
            string[] rest = args.Skip(1).ToArray();
            switch (verb)
            {
                case "log": return Log(rest);
                case "media": return Media(rest);
                case "vault": return Vault(rest);
                case "listen": return Listen(rest);
                case "import": return Import(rest);
                case "delete": return Delete(rest);
                case "preview": return Preview(rest);
                case "accessories": return Accessories(rest);
                case "accessory-update": return AccessoryUpdate(rest);
                case "analytics": return Analytics(rest);
                case "player": return Player(rest);
                // one line a verb; each verb's method lives in its own file beside this one
                default:
                    Console.Error.WriteLine("usage: example <verb> [arguments]; verbs: log, media, vault, listen, import, delete, preview, accessories, accessory-update, analytics, player");
                    return 2;
            }
        }
    }
}
