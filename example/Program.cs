using System;
using System.Linq;

namespace Example
{
    /// <summary>
    /// Does a library's caller's part: one short verb per library job, printing what came back.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string verb = args.Length > 0 ? args[0] : "";
            string[] rest = args.Skip(1).ToArray();
            switch (verb)
            {
                case "log": return Log(rest);
                default:
                    Console.Error.WriteLine("usage: example log <message>");
                    return 2;
            }
        }

        private static int Log(string[] args)
        {
            var logger = new NorsaTec.Logger();
            logger.Error(string.Join(" ", args), null);
            Console.WriteLine(logger.GetLogFileFullName(NorsaTec.LoggerOutputType.TextFile));
            return 0;
        }
    }
}
