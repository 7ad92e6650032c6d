using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;

namespace NorsaTec
{
    /// <summary>
    /// wrapper to log4net
    /// Example use:
    ///     var gclLogger = new Logger();
    ///     gclLogger.DebugFormat("Start port {0} {1}", 1, "Test");
    ///  
    /// </summary>
    ///  https://csharp.hotexamples.com/test/file/252117/LogFilter.cs/161/172/0
    public class Logger
    {
        /// <summary>
        /// Static, so it is shared by all Logger instances, as is the configuration below.
        /// </summary>
        private static Dictionary<Type, ILog> _loggers;
        private static Log4NetConfig _log4NetConfig;
        public static string DefaultOutputFileNamePrefix = "jaltetor-logger";
        /// <summary>
        /// log4net expands this inside the file name, for example to the current day in yyyy-MM-dd
        /// form.
        /// </summary>
        public static string DefaultOutputFileNameDateFormat = "%date{yyyy-MM-dd}";

        private static object _locker = new object();

        /// <summary>
        /// Each access walks the call stack to find the caller, so every log call pays the cost of
        /// a stack trace.
        /// </summary>
        private ILog Log { get { return GetLogger(); } }

        #region Constructors
        /// <summary>
        /// Create a new logger; the default config will be used and configure the logger
        /// </summary>
        public Logger()
        {
            if (_log4NetConfig == null)
            {
                _log4NetConfig = LoggerCreateDefaultConfig();
            }

            // Configuration is global to log4net, so every construction reconfigures all instances
            // with the shared configuration.
            LoggerConfigure(_log4NetConfig);
        }

        /// <summary>
        /// Create a new logger where the config file is loaded, and then configure 
        /// </summary>
        /// <param name="configurationFileFullName"></param>
        public Logger(string configurationFileFullName, bool jsonConfig = false)
        {
            // A missing file falls back to the default configuration without notice, while a
            // present but malformed file throws.
            if (File.Exists(configurationFileFullName))
            {
                if (jsonConfig)
                {
                    _log4NetConfig = Log4NetConfig.ConfigFileReadJson(configurationFileFullName);
                }
                else
                {
                    _log4NetConfig = Log4NetConfig.ConfigFileRead(configurationFileFullName);
                }
            }
            else
            {
                _log4NetConfig = LoggerCreateDefaultConfig();
            }

            LoggerConfigure(_log4NetConfig);
        }

        /// <summary>
        /// Create a new logger where the log4NetConfig is passed in, and then configure
        /// </summary>
        /// <param name="log4NetConfig"></param>
        public Logger(Log4NetConfig log4NetConfig)
        {
            // This replaces the shared configuration used by every instance.
            _log4NetConfig = log4NetConfig;
            LoggerConfigure(_log4NetConfig);
        }
        #endregion

        #region Logging functions

        public void Debug(object message, Exception exception)
        {
            lock (_locker)
            {
                Log.Debug(message, exception);
            }
        }
        public void DebugFormat(string format, params object[] args)
        {
            lock (_locker)
            {
                Log.DebugFormat(format, args);
            }
        }
        public void Error(object message, Exception exception)
        {
            lock (_locker)
            {
                Log.Error(message, exception);
            }
        }
        public void ErrorFormat(string format, params object[] args)
        {
            lock (_locker)
            {
                Log.ErrorFormat(format, args);
            }
        }
        public void Info(object message, Exception exception)
        {
            lock (_locker)
            {
                Log.Info(message, exception);
            }
        }
        public void InfoFormat(string format, params object[] args)
        {
            lock (_locker)
            {
                Log.InfoFormat(format, args);
            }
        }
        public bool IsDebugEnabled { get { lock (_locker) { return Log.IsDebugEnabled; } } }
        public bool IsErrorEnabled { get { lock (_locker) { return Log.IsErrorEnabled; } } }
        public bool IsInfoEnabled { get { lock (_locker) { return Log.IsInfoEnabled; } } }
        public bool IsWarnEnabled { get { lock (_locker) { return Log.IsWarnEnabled; } } }
        public void Warn(object message, Exception exception)
        {
            lock (_locker)
            {
                Log.Warn(message, exception);
            }
        }

        public void WarnFormat(string format, params object[] args)
        {
            lock (_locker)
            {
                Log.WarnFormat(format, args);
            }
        }
        #endregion

        // get the full path and filename of the log file
        public string GetLogFileFullName(LoggerOutputType log4NetAppenderType)
        {
            lock (_locker)
            {
                // The parameterless Configure reads the application configuration file; it runs only
                // when nothing is configured yet, so the appenders listed below are those in use.
                if (!LogManager.GetRepository().Configured)
                {
                    log4net.Config.XmlConfigurator.Configure();
                }
                //https://stackoverflow.com/questions/1583287/logging-to-file-using-log4net-append-to-the-batch-file-instead-of-overwritting/1583313#1583313
                foreach (log4net.Appender.IAppender appender in LogManager.GetRepository().GetAppenders())
                {
                    if (appender is log4net.Appender.RollingFileAppender rollingFileAppender)
                    {
                        //Iterate over the map of all the defined appenders in the repository to get the file appender,then from that get the physical file name
                        if (log4NetAppenderType != LoggerOutputType.Json || rollingFileAppender.Name.ToLower().Contains("json"))
                            return rollingFileAppender.File;
                    }
                }
            }
            
            // This is returned when no rolling appender matches, for example a console-only setup.
            return string.Empty;
        }

        #region Dynamically Change the Config

        /// <summary>
        ///  https://csharp.hotexamples.com/examples/-/Log4NetConfig/-/php-log4netconfig-class-examples.html
        /// Change the logger threshold level in the current configuration
        /// </summary>
        /// <param name="logLevel"></param>
        public void SetLogLevelThreshold(LogLevel logLevel)
        {
            // Before any constructor has run there is no configuration, so the call does nothing.
            if (_log4NetConfig == null) { return; }

            lock (_locker)
            {
                _log4NetConfig.SetLogLevelThreshold(logLevel);
                LoggerConfigure(_log4NetConfig);
            }
        }

        /// <summary>
        /// https://stackoverflow.com/questions/8074471/log4net-not-working/8074801#8074801
        /// </summary>
        public void SetLog4NetDebugging()
        {
            if (_log4NetConfig == null) { return; }
            if (_log4NetConfig.AppSettingsList == null) { return; }

            lock (_locker)
            {
                // Each call adds another group, while the setting always goes into group 0.
                _log4NetConfig.AppSettingsList.Add(new AppSettings());
                _log4NetConfig.AppSettingsList[0].AppSettingList.Add(new AppSetting());
                LoggerConfigure(_log4NetConfig);
            }
        }

        // https://stackoverflow.com/questions/8074471/log4net-not-working/8074801#8074801
        // need to be at the top to add the debug settings; otherwise, the log4net info is not found
        public void SetConfigSections()
        {
            if (_log4NetConfig == null) { return; }
            if (_log4NetConfig.ConfigSectionsList == null) { return; }

            lock (_locker)
            {
                _log4NetConfig.ConfigSectionsList.Add(new ConfigSections());
                _log4NetConfig.ConfigSectionsList[0].ConfigSectionsList.Add(new ConfigSection());
                LoggerConfigure(_log4NetConfig);
            }
        }

        /// <summary>
        /// https://blog.elmah.io/how-to-diagnose-log4net-problems/
        /// locking model explained:
        /// log4net caches, by default, the file stream connected to your log-file
        /// which can cause your file to get locked and inaccessible by other processes.
        /// CAUTION: requires concurrent logging to be serialized, which will likely have a severe impact on logging performance.
        /// </summary>
        public void SetAppenderDebugLockingModel()
        {
            if (_log4NetConfig == null) { return; }
            if (_log4NetConfig.Log4NetSettings == null) { return; }
            if (_log4NetConfig.Log4NetSettings.AppendersList == null) { return; }

            lock (_locker)
            {
                // With an empty appender list, the index throws ArgumentOutOfRangeException.
                _log4NetConfig.Log4NetSettings.AppendersList[0].LockingModel =
                    new LockingModel(Log4NetConfig.AppenderDebugLockingModel);
                LoggerConfigure(_log4NetConfig);
            }
        }
        #endregion

        /// <summary>
        /// Create a logger for the current class type; if there is an issue with the lookup, use the base
        /// logger creator.
        /// </summary>
        /// <returns></returns>
        private ILog GetLogger()
        {
            // The cache is built on first use, seeded with the logger for Logger itself.
            if (_loggers == null) { Init(); }

            var type = GetCallerType();
            ILog log;

            // A type not yet cached gets a new log4net logger keyed by the calling class, so each
            // caller's entries are tagged with its own name.
            if (!_loggers.ContainsKey(type))
            {
                log = LogManager.GetLogger(type);
                _loggers.Add(type, log);
            }
            else if (!_loggers.TryGetValue(type, out log))
            {
                // This fallback uses the logger registered for Logger by Init.
                _loggers.TryGetValue(typeof(Logger), out log);
                log.WarnFormat("Can't find log for class {0}", type);
            }
            return log;
        }

        /// <summary>
        /// get the name of the calling class
        /// </summary>
        /// <returns></returns>
        private Type GetCallerType()
        {
            // Frames are skipped while their declaring type is this Logger type. For example,
            // frames GetCallerType, GetLogger, get_Log, Info, then App.Run give App. If no other
            // type is on the stack, the index runs past the array and throws.
            Type thisType = this.GetType();
            StackFrame[] frames = new StackTrace().GetFrames();
            int i = 0;
            Type type;
            do
            {
                i++;
                type = frames[i].GetMethod().DeclaringType;
            } while (type == thisType);
            return type;
        }

        /// <summary>
        /// Initialize the metadata
        /// </summary>
        private void Init()
        {
            _loggers = new Dictionary<Type, ILog>();
            var type = typeof(Logger);
            _loggers.Add(type, LogManager.GetLogger(type));
        }

        /// <summary>
        /// The default is one rolling text appender with MinimalLock, writing under the temp
        /// folder, with an ERROR threshold.
        /// </summary>
        private Log4NetConfig LoggerCreateDefaultConfig()
        {
            lock (_locker)
            {
                var log4NetConfig = new Log4NetConfig();
                log4NetConfig.AddConfigSections();
                //https://blog.elmah.io/how-to-diagnose-log4net-problems/
                // log4net caches, by default, the file stream connected to your log-file
                // which can cause your file to get locked and inaccessible by other processes.
                // WARNING that this lock has a serious penalty on the performance of logging, but can be useful for debugging
                log4NetConfig.AddOutputType(LoggerOutputType.TextFile);
                // This must follow AddOutputType because it edits appender 0, which that call
                // creates.
                log4NetConfig.SetAppenderDebugLockingModel();
                // Path.GetTempPath already ends with a separator, so no backslash is added before
                // the folder name. The %date token is left for log4net to expand.
                log4NetConfig.Log4NetSettings.AppendersList[0].Filename.Value =
                    $"{Path.GetTempPath()}JalteTor\\Logs\\{Log4NetConfig.DefaultOutputFileNameWithoutExtension}.log";
                // At ERROR, Debug, Info and Warn are dropped until SetLogLevelThreshold lowers the
                // level.
                log4NetConfig.SetLogLevelThreshold(LogLevel.ERROR);

                return log4NetConfig;
            }
        }

        /// https://logging.apache.org/log4net/log4net-1.2.13/release/sdk/log4net.Config.XmlConfigurator.html#log4net_Config_XmlConfigurator_Configure_System_Reflection_Assembly_System_IO_Stream_
        /// https://stackoverflow.com/questions/5444356/programmatic-log4net-configuration
        /// <param name="log4netConfig">configuration file</param>
        private void LoggerConfigure(Log4NetConfig log4netConfig)
        {
            lock (_locker)
            {
                // XmlConfigurator takes a stream, so the object is serialized to XML in memory and
                // fed back to log4net.
                MemoryStream stream = new MemoryStream();

                var xmlSerializer = new XmlSerializer(typeof(Log4NetConfig));
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add(string.Empty, string.Empty);
                xmlSerializer.Serialize(stream, log4netConfig, ns);
                _log4NetConfig = log4netConfig;

                // The stream must be rewound, or the configurator reads from its end and finds
                // nothing.
                stream.Position = 0;

                log4net.Config.XmlConfigurator.Configure(stream);
                stream.Close();

                //https://stackoverflow.com/questions/10897871/log4net-ilog-logging-stack-trace-information-in-web-app/33126459#33126459
                var logRepository = (log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository();
                // Marking the repository as configured keeps log4net from treating it as
                // unconfigured.
                logRepository.Configured = true;
            }
        }
    }

}
