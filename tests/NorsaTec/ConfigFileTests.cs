using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using NorsaTec;
using Xunit;

namespace Tests.NorsaTec
{
    [Collection("log4net")]
    public class ConfigFileTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "norsatec-" + Path.GetRandomFileName());

        public ConfigFileTests() { Directory.CreateDirectory(_dir); }

        public void Dispose()
        {
            new Logger(Path.Combine(_dir, "none.xml")); // back to the defaults: no config file
            Directory.Delete(_dir, true);
        }

        private Log4NetConfig BuildConfig()
        {
            var config = new Log4NetConfig();
            config.AddConfigSections();
            config.AddOutputType(LoggerOutputType.TextFile);
            config.AddOutputType(LoggerOutputType.Json);
            config.AddOutputType(LoggerOutputType.Console);
            config.SetLogLevelThreshold(LogLevel.INFO);
            config.SetAppenderDebugLockingModel();
            config.AddLog4NetDebugging();
            config.Log4NetSettings.AppendersList[0].Filename.Value = Path.Combine(_dir, "text.log");
            config.Log4NetSettings.AppendersList[1].Filename.Value = Path.Combine(_dir, "events.json");
            return config;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ConfigFileWrittenByTheConfigConfiguresTextJsonAndConsoleOutput(bool json)
        {
            string path = Path.Combine(_dir, json ? "logger.config.json" : "logger.config.xml");
            if (json) { BuildConfig().ConfigFileCreateJson(path); } else { BuildConfig().ConfigFileCreate(path); }

            var console = new StringWriter();
            TextWriter stdout = Console.Out;
            Console.SetOut(console);
            var logger = new Logger(path, json);
            string message = "info-" + Path.GetRandomFileName();
            try
            {
                logger.InfoFormat("{0} {1}", message, 42);
                logger.Warn(message + " failed", new InvalidOperationException("inner cause"));
                logger.DebugFormat("{0} below the threshold", message);
            }
            finally { Console.SetOut(stdout); }

            string textFile = logger.GetLogFileFullName(LoggerOutputType.TextFile);
            string jsonFile = logger.GetLogFileFullName(LoggerOutputType.Json);
            Assert.Equal(Path.Combine(_dir, "text.log"), textFile);
            Assert.Equal(Path.Combine(_dir, "events.json"), jsonFile);

            string text = File.ReadAllText(textFile);
            Assert.Contains("INFO " + typeof(ConfigFileTests).FullName + " - " + message + " 42", text);
            Assert.Contains("System.InvalidOperationException: inner cause", text);
            Assert.DoesNotContain("below the threshold", text);
            Assert.Contains(message + " 42", console.ToString());

            JObject[] events = File.ReadAllLines(jsonFile).Select(JObject.Parse).ToArray();
            Assert.Equal(2, events.Length);
            Assert.Equal(message + " 42", (string)events[0]["message"]);
            Assert.Equal("INFO", (string)events[0]["level"]);
            Assert.Equal(typeof(ConfigFileTests).FullName, (string)events[0]["logger"]);
            Assert.True(DateTime.TryParse((string)events[0]["date"], out _));
            Assert.Null(events[0]["exception"]);
            Assert.Equal("WARN", (string)events[1]["level"]);
            Assert.StartsWith("System.InvalidOperationException: inner cause", (string)events[1]["exception"]);
        }

        [Fact]
        public void MissingConfigFileFallsBackToTheDefaults()
        {
            var logger = new Logger(Path.Combine(_dir, "absent.xml"));
            string file = logger.GetLogFileFullName(LoggerOutputType.TextFile);
            Assert.StartsWith(Path.GetTempPath(), file);
            Assert.EndsWith(".log", file);
            Assert.Equal(string.Empty, logger.GetLogFileFullName(LoggerOutputType.Json));
        }

        [Fact]
        public void RunTimeSwitchesEditTheSharedConfigurationAndKeepLogging()
        {
            var config = new Log4NetConfig();
            config.AddOutputType(LoggerOutputType.TextFile);
            config.Log4NetSettings.AppendersList[0].Filename.Value = Path.Combine(_dir, "text.log");
            var logger = new Logger(config);

            logger.SetLog4NetDebugging();
            logger.SetConfigSections();
            logger.SetAppenderDebugLockingModel();
            logger.SetLogLevelThreshold(LogLevel.WARN);
            new Logger().WarnFormat("{0}", "from a second logger");

            Assert.Equal("log4net.Internal.Debug", config.AppSettingsList[0].AppSettingList.Single().Key);
            Assert.Equal("log4net", config.ConfigSectionsList[0].ConfigSectionsList.Single().Name);
            Assert.Equal(Log4NetConfig.AppenderDebugLockingModel, config.Log4NetSettings.AppendersList[0].LockingModel.type);
            Assert.Equal(LogLevel.WARN, config.GetLogLevelThreshold(LoggerOutputType.TextFile));
            Assert.Contains("WARN " + typeof(ConfigFileTests).FullName + " - from a second logger",
                File.ReadAllText(Path.Combine(_dir, "text.log")));
        }
    }
}
