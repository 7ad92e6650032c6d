using System.IO;
using NorsaTec;
using Xunit;

namespace Tests.NorsaTec
{
    [Collection("log4net")]
    public class LoggerTests
    {
        [Fact]
        public void DefaultLoggerWritesErrorsAndInfoOnlyAfterTheThresholdIsLowered()
        {
            var logger = new Logger();
            logger.SetLogLevelThreshold(LogLevel.ERROR);
            string file = logger.GetLogFileFullName(LoggerOutputType.TextFile);
            Assert.StartsWith(Path.GetTempPath(), file);

            string error = "error-" + Path.GetRandomFileName();
            string early = "info-early-" + Path.GetRandomFileName();
            string late = "info-late-" + Path.GetRandomFileName();
            logger.ErrorFormat("{0}", error);
            logger.InfoFormat("{0}", early);
            logger.SetLogLevelThreshold(LogLevel.INFO);
            logger.InfoFormat("{0}", late);

            string text = File.ReadAllText(file);
            Assert.Contains("ERROR " + typeof(LoggerTests).FullName + " - " + error, text);
            Assert.DoesNotContain(early, text);
            Assert.Contains("INFO " + typeof(LoggerTests).FullName + " - " + late, text);
        }
    }
}
