using System;
using System.IO;
using System.Linq;
using CalleLio;
using Xunit;

namespace Tests.CalleLio
{
    [Collection("ANALYTICS_EVENTS")]
    public class GPAnalyticsManagerTests
    {
        [Fact]
        public void ReportsExportEventsUntilDisposed()
        {
            string file = Path.Combine(Path.GetTempPath(), "analytics-" + Path.GetRandomFileName());
            string saved = Environment.GetEnvironmentVariable("ANALYTICS_EVENTS");
            Environment.SetEnvironmentVariable("ANALYTICS_EVENTS", file);
            try
            {
                var analytics = new GPAnalyticsManager();
                Assert.Equal(0, analytics.reportStudioExportFinish());
                Assert.Equal(0, analytics.reportStudioExportCancel());
                string[] events = File.ReadAllLines(file);
                Assert.Equal(2, events.Length);
                Assert.EndsWith("event=studio_export_finish", events[0]);
                Assert.EndsWith("event=studio_export_cancel", events[1]);
                Assert.Single(events.Select(e => e.Split(' ')[1]).Distinct());

                analytics.Dispose();
                Assert.Equal(-1, analytics.reportStudioExportFinish());
                Assert.Equal(2, File.ReadAllLines(file).Length);
            }
            finally
            {
                Environment.SetEnvironmentVariable("ANALYTICS_EVENTS", saved);
                File.Delete(file);
            }
        }
    }
}
