// Stand-in for the maker's native analytics client that GPAnalyticsManager wraps (not available
// here; the real one posts events to the maker's servers). init gives each client an id kept in its
// 4-byte object; each reported event is appended as one line, "<UTC time> client=<id> event=<name>",
// to the file named by the environment variable ANALYTICS_EVENTS (default: analytics-events.log in the
// temp folder). A report returns 0 once the event is recorded, -1 when it cannot be.
using System;
using System.IO;
using System.Threading;

public struct GPAnalytics
{
    public int client;
}

internal unsafe partial class Module1
{
    private static int lastClient;

    public static GPAnalytics* init(GPAnalytics* analytics)
    {
        analytics->client = Interlocked.Increment(ref lastClient);
        return analytics;
    }

    public static int reportStudioExportCancel(GPAnalytics* analytics)
    {
        return Report(analytics, "studio_export_cancel");
    }

    public static int reportStudioExportFinish(GPAnalytics* analytics)
    {
        return Report(analytics, "studio_export_finish");
    }

    private static int Report(GPAnalytics* analytics, string name)
    {
        string file = Environment.GetEnvironmentVariable("ANALYTICS_EVENTS");
        if (string.IsNullOrEmpty(file))
            file = Path.Combine(Path.GetTempPath(), "analytics-events.log");
        try
        {
            File.AppendAllText(file, DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ") + " client=" + analytics->client
                + " event=" + name + Environment.NewLine);
            return 0;
        }
        catch (Exception)
        {
            return -1;
        }
    }
}
