using System;
using CalleLio;

namespace Example
{
    public static partial class Program
    {
        private static int Analytics(string[] args)
        {
            string what = args.Length > 0 ? args[0] : "";
            if (what != "finish" && what != "cancel")
            {
                Console.Error.WriteLine("usage: analytics finish|cancel");
                return 2;
            }
            using (var analytics = new GPAnalyticsManager())
            {
                int result = what == "finish" ? analytics.reportStudioExportFinish() : analytics.reportStudioExportCancel();
                Console.WriteLine("studio export " + what + " reported: " + result);
                return result == 0 ? 0 : 1;
            }
        }
    }
}
