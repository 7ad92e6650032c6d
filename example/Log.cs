using System;

namespace Example
{
    public static partial class Program
    {
        private static int Log(string[] args)
        {
            var logger = new NorsaTec.Logger();
            logger.Error(string.Join(" ", args), null);
            Console.WriteLine(logger.GetLogFileFullName(NorsaTec.LoggerOutputType.TextFile));
            return 0;
        }
    }
}
