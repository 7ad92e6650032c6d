/*
 * Models a log4net XML configuration as objects that XmlSerializer can write and read:
 * Log4NetConfig maps to the configuration element, which holds optional appSettings and
 * configSections lists and one log4net element with a root logger and its appenders. Callers build
 * it with AddConfigSections, AddOutputType, SetLogLevelThreshold and similar methods. These
 * delegate to Log4NetSettings, Appender, Root and Layout, and each of those fills its values from
 * a switch on LoggerOutputType. Appender names and AppenderRef references come from parallel
 * switches, so each appender-ref points at the appender made for the same output type. The object
 * is written and read as XML, where null members produce no element, or as Newtonsoft JSON; Logger
 * also serializes it into a memory stream for XmlConfigurator.
 */
using log4net;
using log4net.Config;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace NorsaTec
{
    /// <summary>
    /// logger levels
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// The member names double as log4net level names: SetLogLevelThreshold writes ToString()
        /// into the root level and GetLogLevelThreshold parses it back, so renaming a member
        /// changes the written config and what can be read.
        /// </summary>
        DEBUG = 0,
        INFO = 1,
        WARN = 2,
        ERROR = 3,
    }

    /// <summary>
    /// logger output types
    /// </summary>
    public enum LoggerOutputType
    {
        /// <summary>
        /// Each value picks one appender, one appender-ref and one layout through matching switches
        /// in Appender, AppenderRef and Layout. A value outside these three falls to the default
        /// branches, which leave the name and type null and the reference empty.
        /// </summary>
        Console = 0,
        TextFile = 1,
        Json = 2,
    }

    /// <summary>
    /// Configuration Files
    /// </summary>
    [XmlRoot("configuration")]
    public class Log4NetConfig
    {
        //https://stackoverflow.com/questions/51795952/log4net-log-to-both-console-and-file/51805053
        public static string AppenderOutputConsoleFormat = "%date{ABSOLUTE} [%thread] %level %logger - %message%newlineExtra Info: %property{testProperty}%newline%exception"; //pattern
        /// <summary>
        /// The TextFile layout uses this pattern. The console pattern above also prints a second
        /// line holding the testProperty context property.
        /// </summary>
        public static string AppenderOutputTextFileFormat = "%date [%thread] %level %logger - %message%newline%exception"; // pattern only

        // https://stackoverflow.com/questions/107409/how-to-read-appsettings-section-in-web-config-file
        //
        // Written at the top of the serialized file:
        //
        //<appSettings>
        //  <add key = "log4net.Internal.Debug" value="true"/>
        //</appSettings>

        [XmlElement("appSettings")]
        public List<AppSettings> AppSettingsList = new List<AppSettings>();
        
        /// <summary>
        /// Adds the appSettings element whose add entry turns on log4net internal debugging, taken
        /// from AppSetting's defaults. Until this runs, the empty list writes no appSettings
        /// element. The entry goes into the element at index 0, which on a fresh config is the one
        /// just added.
        /// </summary>
        public void AddLog4NetDebugging()
        {
            this.AppSettingsList.Add(new AppSettings());
            this.AppSettingsList[0].AppSettingList.Add(new AppSetting());
        }

        // https://stackoverflow.com/questions/8074471/log4net-not-working/8074801#8074801
        //
        // Written at the top of the serialized file:
        //
        //<configSections>
        //  <section name = "log4net" type="log4net.Config.Log4NetConfigurationSectionHandler, log4net" />
        //</configSections>

        [XmlElement("configSections")]
        public List<ConfigSections> ConfigSectionsList = new List<ConfigSections>();
        /// <summary>
        /// Adds the configSections element with one section entry built from ConfigSection's
        /// defaults. As in AddLog4NetDebugging, the entry is added to the element at index 0, and
        /// the empty list writes nothing.
        /// </summary>
        public void AddConfigSections()
        {
            this.ConfigSectionsList.Add(new ConfigSections());
            this.ConfigSectionsList[0].ConfigSectionsList.Add(new ConfigSection());
        }

        /// <summary>
        ///     https://stackoverflow.com/questions/16276355/adding-file-path-in-actual-file-while-using-localapplicationdata
        ///     https://stackoverflow.com/questions/11201700/what-is-the-max-path-length-in-netscala-path-long-path-issue/11201851#11201851
        /// </summary>
        /// https://stackoverflow.com/questions/4400692/what-are-the-various-RollingStyle-and-file-extensions-in-log4net#4402926
        private static string DefaultAppenderOutputDirectoryPath = "%envFolderPath{LocalApplicationData}\\Temp\\JalteTor\\Logs";
        /// <summary>
        /// Built once, when the type initialises, from the Logger statics. With the Logger defaults
        /// this is "jaltetor-logger %date{yyyy-MM-dd}", and log4net replaces the %date token with
        /// the current date when it opens the file.
        /// </summary>
        public static string DefaultOutputFileNameWithoutExtension = $"{Logger.DefaultOutputFileNamePrefix} {Logger.DefaultOutputFileNameDateFormat}";
        /// <summary>
        /// Built from the system temp path, which ends in a separator. For example, a temp path of
        /// X:\Tmp\ gives X:\Tmp\JalteTor\Logs\logger.config.xml. Unlike the appender paths, it
        /// holds no log4net pattern tokens.
        /// </summary>
        public static string DefaultConfigurationFile = Path.Combine(Path.GetTempPath(), "JalteTor\\Logs\\logger.config.xml");
        /// <summary>
        /// Static initializers run in textual order, so the directory and file-name fields above
        /// must stay declared before these two. Moved below, those fields would still be null here,
        /// and the paths would lose those parts. With the Logger defaults this is
        /// %envFolderPath{LocalApplicationData}\Temp\JalteTor\Logs\jaltetor-logger
        /// %date{yyyy-MM-dd}.log, left for log4net to expand.
        /// </summary>
        public static string AppenderTextFileNameFormat = $"{Log4NetConfig.DefaultAppenderOutputDirectoryPath}\\{Log4NetConfig.DefaultOutputFileNameWithoutExtension}" + ".log";
        /// <summary>
        /// The same path ending in .json. Only the Json appender uses it, replacing FileName's
        /// default.
        /// </summary>
        public static string AppenderJsonFileNameFormat = $"{Log4NetConfig.DefaultAppenderOutputDirectoryPath}\\{Log4NetConfig.DefaultOutputFileNameWithoutExtension}" + ".json";
        /// <summary>
        /// The + is CLR notation for a nested type: MinimalLock is declared inside FileAppender.
        /// </summary>
        public static string AppenderDebugLockingModel = "log4net.Appender.FileAppender+MinimalLock";
        /// <summary>
        /// Equals the name that Appender and AppenderRef give the Json output type.
        /// </summary>
        public static string AppenderRollingFileAppenderJsonName = "RollingFileAppenderJson";


        /// <summary>
        /// Set at construction to settings whose Root has level ERROR and no appenders. The methods
        /// below reach through it, its Root and the root Level without null checks.
        /// </summary>
        [XmlElement("log4net")]
        public Log4NetSettings Log4NetSettings = new Log4NetSettings();

        /// <summary>
        /// Any exception, such as a missing directory or a denied path, is printed to the console
        /// and thrown on to the caller.
        /// </summary>
        public void ConfigFileCreate(string fullFileName)
        {
            try
            {
                //https://stackoverflow.com/questions/3048445/easy-way-to-serialize-c-sharp-object-to-xml
                var xmlSerializer = new XmlSerializer(typeof(Log4NetConfig));
                // The constructor creates or truncates the file. Its directory must already exist,
                // or DirectoryNotFoundException is raised and reported by the catch below.
                var writer = new StreamWriter(fullFileName);
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding
                // xmlns:xsi and xmlns:xsd to the configuration element.
                ns.Add(string.Empty, string.Empty);
                // Null reference members are skipped, which is how the nulls set in Appender and
                // Layout keep unused elements out of the file.
                xmlSerializer.Serialize(writer, this, ns);
                writer.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }

        /// <summary>
        /// Like ConfigFileCreate, this lets exceptions reach the caller: a missing file, a locked
        /// file or malformed XML all throw.
        /// </summary>
        public static Log4NetConfig ConfigFileRead(string fullFileName)
        {
            //https://stackoverflow.com/questions/3048445/easy-way-to-serialize-c-sharp-object-to-xml
            var xmlSerializer = new XmlSerializer(typeof(Log4NetConfig));
            var stream = new FileStream(fullFileName, FileMode.Open, FileAccess.Read);
            // With DTDs prohibited, any DTD in the file raises an XmlException. With no resolver,
            // no external resource is fetched while parsing. CloseInput closes the file with the
            // reader, also when Deserialize throws.
            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, CloseInput = true };
            Log4NetConfig log4NetConfig;
            using (var xmlReader = XmlReader.Create(stream, readerSettings))
            {
                // The serializer was built for Log4NetConfig, so the cast matches whatever
                // Deserialize returns. A root element other than configuration makes Deserialize
                // throw InvalidOperationException.
                log4NetConfig = (Log4NetConfig)xmlSerializer.Deserialize(xmlReader);
            }
            stream.Close();
            return log4NetConfig;
        }

        /// <summary>
        /// FileMode.Create truncates an existing file. Exceptions are printed and thrown on, as in
        /// ConfigFileCreate.
        /// </summary>
        public void ConfigFileCreateJson(string fullFileName)
        {
            try
            {
                using (FileStream fs = new FileStream(fullFileName, FileMode.Create))
                using (TextWriter tw = new StreamWriter(fs)) 
                {
                    // Newtonsoft ignores the Xml attributes, so the keys are C# member names such
                    // as AppSettingsList, Filename or value. Null members are written as null, and
                    // static fields are left out. The result is not a log4net configuration; it
                    // only round-trips through ConfigFileReadJson.
                    tw.Write(JsonConvert.SerializeObject(this));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }

        public static Log4NetConfig ConfigFileReadJson(string fullFileName)
        {
            // Newtonsoft builds each object through its public parameterless constructor. Defaults
            // such as Root's ERROR level or Appender's file settings apply first, then the JSON
            // values overwrite them, nulls included. A missing file throws FileNotFoundException.
            return JsonConvert.DeserializeObject<Log4NetConfig>(File.ReadAllText(fullFileName));
        }

        public void AddOutputType(LoggerOutputType loggerOutputType)
        {
            // Adds both the appender and the matching appender-ref under root. Calling it twice
            // with one type yields two appenders with the same name.
            this.Log4NetSettings.AddAppender(loggerOutputType);
        }

        public void SetLogLevelThreshold(LogLevel logLevel)
        {
            // Writes the enum name, so LogLevel.WARN becomes "WARN". It replaces the Value of the
            // existing level element, so a Root with a null Level throws NullReferenceException.
            this.Log4NetSettings.Root.Level.Value = logLevel.ToString();
        }

        public void SetAppenderDebugLockingModel()
        {
            // Only the first appender gets the minimal lock. With an empty AppendersList this
            // throws ArgumentOutOfRangeException, so an output type must be added first, as
            // LoggerCreateDefaultConfig does.
            this.Log4NetSettings.AppendersList[0].LockingModel = new LockingModel(AppenderDebugLockingModel);
        }

        public LogLevel GetLogLevelThreshold(LoggerOutputType loggerOutputType)
        {
            // Reads the root level back into LogLevel. A level such as FATAL or ALL, or a null
            // Value, makes Enum.Parse throw. The default "ERROR" gives LogLevel.ERROR (3).
            return (LogLevel)Enum.Parse(typeof(LogLevel), this.Log4NetSettings.Root.Level.Value);
        }
    }


    /// <summary>
    /// the actual class implemenation of the log4net.config file
    /// https://csharp.hotexamples.com/examples/-/XmlSerializerNamespaces/-/php-xmlserializernamespaces-class-examples.html
    /// for using groups when serializing to an xml file
    /// </summary>

    #region appSettings

    //https://stackoverflow.com/questions/8074471/log4net-not-working/8074801#8074801
    //https://blog.elmah.io/how-to-diagnose-log4net-problems/
    [System.Serializable]
    public class AppSettings
    {
        /// <summary>
        /// Each AppSetting becomes an add element directly inside appSettings.
        /// </summary>
        [XmlElement("add")]
        public List<AppSetting> AppSettingList = new List<AppSetting>();
    }

    [System.Serializable]
    public class AppSetting
    {
        /// <summary>
        /// With these defaults, new AppSetting() alone is the debugging switch. XmlSerializer
        /// writes the bool as the text true.
        /// </summary>
        string key = "log4net.Internal.Debug";
        bool value = true;

        [XmlAttribute("key")]
        public string Key { get { return key; } set { key = value; } }

        /// <summary>
        /// this.value is needed because a bare value in the setter is the incoming argument.
        /// </summary>
        [XmlAttribute("value")]
        public bool Value { get { return this.value; } set { this.value = value; } }
    }

    #endregion
    #region configSections
    //https://stackoverflow.com/questions/8074471/log4net-not-working/8074801#8074801
    //https://blog.elmah.io/how-to-diagnose-log4net-problems/
    [System.Serializable]
    public class ConfigSections
    {
        /// <summary>
        /// Each ConfigSection becomes a section element inside configSections.
        /// </summary>
        [XmlElement("section")]
        public List<ConfigSection> ConfigSectionsList = new List<ConfigSection>();
    }

    [System.Serializable]
    public class ConfigSection
    {
        /// <summary>
        /// These defaults register the log4net section handler, so new ConfigSection() needs no
        /// arguments.
        /// </summary>
        string name = "log4net";
        string type = "log4net.Config.Log4NetConfigurationSectionHandler, log4net";

        [XmlAttribute("name")]
        public string Name { get { return name; } set { name = value; } }

        [XmlAttribute("type")]
        public string Type { get { return type; } set { type = value; } }
    }
    #endregion
    #region log4net
    /// <summary>
    /// Written as the log4net element: root, then one appender element per list entry. The
    /// parameterless constructor is the one XmlSerializer and Newtonsoft call.
    /// </summary>
    [System.Serializable]
    public class Log4NetSettings
    {
        [XmlElement("root")]
        public Root Root { get { return root; } set { root = value; } }

        [XmlElement("appender")]
        public List<Appender> AppendersList = new List<Appender>();

        private Root root = new Root();
        public Log4NetSettings()
        {
        }

        /// <summary>
        /// Builds a one-appender config whose appender and root reference come from the same output
        /// type, so their names match. The root level stays the default ERROR.
        /// </summary>
        public Log4NetSettings(LoggerOutputType log4NetAppenderType)
        {
            switch (log4NetAppenderType)
            {
                case LoggerOutputType.Console:
                    AppendersList.Add(new Appender(LoggerOutputType.Console));
                    this.root = new Root(LoggerOutputType.Console);
                    break;
                case LoggerOutputType.TextFile:
                    AppendersList.Add(new Appender(LoggerOutputType.TextFile));
                    this.root = new Root(LoggerOutputType.TextFile);
                    break;
                case LoggerOutputType.Json:
                    AppendersList.Add(new Appender(LoggerOutputType.Json));
                    this.root = new Root(LoggerOutputType.Json);
                    break;
                default:
                    break;
            }
        }

        public void AddAppender(LoggerOutputType log4NetAppenderType)
        {
            AppendersList.Add(new Appender(log4NetAppenderType));
            // Keeps appender and appender-ref in step. Adding to AppendersList alone would leave
            // the new appender with no appender-ref under root.
            this.root.AddAppenderRef(log4NetAppenderType);
        }
    }

    /// <summary>
    /// The field initializers hold the rolling-file defaults used by TextFile and Json. Only the
    /// public properties are serialized, since the backing fields are private.
    /// </summary>
    [System.Serializable]
    public class Appender
    {
        private FileName filename = new FileName();
        private ElementBool appendToFile = new ElementBool(true);
        private ElementString rollingStyle = new ElementString("Size");
        /// <summary>
        /// log4net reads a maxSizeRollBackups of 0 as keeping no backups, so when the file passes
        /// maximumFileSize (10MB here) it is truncated rather than rolled.
        /// </summary>
        private ElementInt maxSizeRollBackups = new ElementInt(0);
        private ElementString maximumFileSize = new ElementString("10MB");
        private ElementBool staticLogFileName = new ElementBool(false);

        [XmlAttribute("name")]
        public string Name { get { return name; } set { name = value; } }

        [XmlAttribute("type")]
        public string Type { get { return type; } set { type = value; } }

        [XmlElement("file")]
        public FileName Filename { get { return filename; } set { filename = value; } }

        [XmlElement("appendToFile")]
        public ElementBool AppendToFile { get { return appendToFile; } set { appendToFile = value; } }

        [XmlElement("rollingStyle")]
        public ElementString RollingStyle { get { return rollingStyle; } set { rollingStyle = value; } }

        [XmlElement("maxSizeRollBackups")]
        public ElementInt MaxSizeRollBackups { get { return maxSizeRollBackups; } set { maxSizeRollBackups = value; } }

        [XmlElement("maximumFileSize")]
        public ElementString MaximumFileSize { get { return maximumFileSize; } set { maximumFileSize = value; } }

        [XmlElement("staticLogFileName")]
        public ElementBool StaticLogFileName { get { return staticLogFileName; } set { staticLogFileName = value; } }

        private string name;
        private string type;

        [XmlElement("layout")]
        public Layout Layout { get { return layout; } set { layout = value; } }
        private Layout layout;

        [XmlElement("filter")]
        public Filter Filter { get { return filter; } set { filter = value; } }
        private Filter filter;

        [XmlElement("lockingModel")]
        public LockingModel LockingModel { get { return lockingModel; } set { lockingModel = value; } }
        private LockingModel lockingModel;

        /// <summary>
        /// Required by XmlSerializer and used by both deserializers. It keeps the file defaults but
        /// leaves name, type, layout, filter and locking model null.
        /// </summary>
        public Appender()
        {

        }

        /// <summary>
        /// These names must match the strings in AppenderRef and
        /// AppenderRollingFileAppenderJsonName.
        /// </summary>
        public Appender(LoggerOutputType log4NetAppenderType)
        {
            switch (log4NetAppenderType)
            {
                case LoggerOutputType.Console:
                    this.Name = "ConsoleAppender";
                    this.Type = "log4net.Appender.ConsoleAppender"; 
                    this.layout = new Layout(LoggerOutputType.Console);
                    // These nulls keep file, appendToFile, rollingStyle, maxSizeRollBackups,
                    // maximumFileSize and staticLogFileName out of the console appender's XML.
                    this.filename = null;
                    this.appendToFile = null;
                    this.rollingStyle = null;
                    this.maxSizeRollBackups = null;
                    this.maximumFileSize = null;
                    this.staticLogFileName = null;
                    // Only the console appender gets a filter, a level range from INFO to ERROR.
                    // The root level is checked first, so with the default ERROR threshold, INFO
                    // and WARN events never reach this filter.
                    filter = new Filter(log4NetAppenderType);
                    break;
                case LoggerOutputType.TextFile:
                    this.Name = "RollingFileAppender";
                    this.Type = "log4net.Appender.RollingFileAppender";
                    this.layout = new Layout(LoggerOutputType.TextFile);
                    // TextFile keeps FileName's default path, AppenderTextFileNameFormat, and all
                    // rolling defaults.
                    break;
                case LoggerOutputType.Json:
                    this.Name = "RollingFileAppenderJson";
                    this.Type = "log4net.Appender.RollingFileAppender";
                    // Changes the value inside the FileName made by the field initializer, so the
                    // Json log sits beside the text log with a .json extension.
                    this.filename.Value = Log4NetConfig.AppenderJsonFileNameFormat;
                    this.layout = new Layout(LoggerOutputType.Json);
                    break;
                default:
                    break;
            }
        }
    }

    [System.Serializable]
    public class FileName
    {
        /// <summary>
        /// The PatternString type makes log4net expand the %envFolderPath and %date tokens in the
        /// value instead of using it literally.
        /// </summary>
        private string type = "log4net.Util.PatternString";
        /// <summary>
        /// Defaults to the text log path. Appender replaces it for Json, and
        /// LoggerCreateDefaultConfig replaces it with a file under the temp path.
        /// </summary>
        private string value = Log4NetConfig.AppenderTextFileNameFormat;

        [XmlAttribute("type")]
        public string Type { get { return type; } set { type = value; } }

        [XmlAttribute("value")]
        public string Value { get { return value; } set { this.value = value; } }
    }

    /// <summary>
    /// ElementBool, ElementInt and ElementString each wrap one setting as a value attribute, as in
    /// appendToFile value="true". The value-type fields of the first two are always written, while
    /// an ElementString with a null Value writes an empty element.
    /// </summary>
    [System.Serializable]
    public class ElementBool
    {
        [XmlAttribute("value")]
        public bool value;

        public ElementBool() { }

        public ElementBool(bool value)
        {
            this.value = value;
        }
    }

    [System.Serializable]
    public class ElementInt
    {
        [XmlAttribute("value")]
        public int value;

        public ElementInt() { }

        public ElementInt(int value)
        {
            this.value = value;
        }
    }

    [System.Serializable]
    public class ElementString
    {
        string value;

        [XmlAttribute("value")]
        public string Value { get { return value; } set { this.value = value; } }

        public ElementString() { }

        public ElementString(string value)
        {
            this.value = value;
        }
    }

    [System.Serializable]
    public class LockingModel
    {
        [XmlAttribute("type")]
        public string type;

        public LockingModel() { }

        public LockingModel(string type)
        {
            this.type = type;
        }
    }

    /// <summary>
    /// Null members are left out, so a pattern layout carries only its type and conversionPattern.
    /// The Json layout carries its type plus decorator, default, remove and member.
    /// </summary>
    [System.Serializable]
    public class Layout
    {
        [XmlAttribute("type")]
        public string type;

        /// <summary>
        /// The default ElementString has a null Value, so a Layout made with the parameterless
        /// constructor writes an empty conversionPattern element.
        /// </summary>
        [XmlElement("conversionPattern")]
        public ElementString conversionPattern = new ElementString();

        [XmlElement("decorator")]
        public Decorator decorator;

        [XmlElement("default")]
        public string def; // created but needs to be null

        [XmlElement("remove")]
        public ElementString remove; // created but needs to be null

        [XmlElement("member")]
        public ElementString member; // created but needs to be null

        public Layout()
        {
        }

        public Layout(LoggerOutputType log4NetAppenderType)
        {
            switch (log4NetAppenderType)
            {
                case LoggerOutputType.Console:
                    this.type = "log4net.Layout.PatternLayout";
                    this.conversionPattern = new ElementString(Log4NetConfig.AppenderOutputConsoleFormat);
                    break;
                case LoggerOutputType.TextFile:
                    this.type = "log4net.Layout.PatternLayout";
                    this.conversionPattern = new ElementString(Log4NetConfig.AppenderOutputTextFileFormat);
                    break;
                case LoggerOutputType.Json:
                    // The text after the comma names the assembly the type is loaded from.
                    // log4net.Ext.Json must be available for this layout and its decorator.
                    this.type = "log4net.Layout.SerializedLayout, log4net.Ext.Json";
                    // Cleared so the Json layout writes no conversionPattern element.
                    this.conversionPattern = null;
                    this.decorator = new Decorator("log4net.Layout.Decorators.StandardTypesDecorator, log4net.Ext.Json");
                    // An empty string rather than null, so an empty default element is written.
                    this.def = string.Empty;
                    this.remove = new ElementString("message");
                    this.member = new ElementString("message:messageobject");
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Written as a decorator element that has only a type attribute.
    /// </summary>
    [System.Serializable]
    public class Decorator
    {
        [XmlAttribute("type")]
        public string type;

        public Decorator()
        {
        }

        public Decorator(string type)
        {
            this.type = type;
        }
    }

    //http://logging.apache.org/log4net/release/config-examples.html#matching-explicit-log-levels
    [System.Serializable]
    public class Filter
    { 
        [XmlAttribute("type")]
        public string type = "log4net.Filter.LevelRangeFilter";

        [XmlElement("levelMin")]
        public ElementString levelMin;

        [XmlElement("levelMax")]
        public ElementString levelMax;

        [XmlElement("stringToMatch")]
        public ElementString stringToMatch;

        public Filter()
        {}

        /// <summary>
        /// Appender creates a filter only for Console, so the StringMatchFilter branch runs only
        /// when Filter is built directly and assigned.
        /// </summary>
        public Filter(LoggerOutputType log4NetAppenderType)
        {
            switch (log4NetAppenderType)
            {
                case LoggerOutputType.Console:
                    // Members a branch does not set stay null and are not written. The range
                    // filter writes levelMin and levelMax, and the string filter writes only
                    // stringToMatch.
                    this.levelMin = new ElementString("INFO");
                    this.levelMax = new ElementString("ERROR");
                    break;
                case LoggerOutputType.TextFile:
                case LoggerOutputType.Json:
                    this.type = "log4net.Filter.StringMatchFilter";
                    // StringMatchFilter tests the message text, not the level, so "INFO" matches
                    // messages that contain that word.
                    this.stringToMatch = new ElementString("INFO");
                    break;
                default:
                    break;
            }
        }
    }

    [System.Serializable]
    public class Root
    {
        /// <summary>
        /// Each new Root starts at ERROR, whether made by a constructor or by a deserializer before
        /// it applies values.
        /// </summary>
        private ElementString level = new ElementString("ERROR");

        /// <summary>
        /// Once one element uses Order, XmlSerializer requires it on every element of the class.
        /// Here it puts level before the appender-ref entries.
        /// </summary>
        [XmlElement(ElementName = "level", Order = 0)]
        public ElementString Level { get { return level; } set { level = value; } }

        [XmlElement(ElementName = "appender-ref", Order = 1)]
        public List<AppenderRef> AppenderRefsList = new List<AppenderRef>();

        public Root()
        {
        }

        public Root(LoggerOutputType log4NetAppenderType)
        {
            this.AppenderRefsList.Add(new AppenderRef(log4NetAppenderType));
        }

        public void AddAppenderRef(LoggerOutputType log4NetAppenderType)
        {
            this.AppenderRefsList.Add(new AppenderRef(log4NetAppenderType));
        }
    }

    [System.Serializable]
    public class AppenderRef
    {
        /// <summary>
        /// An output type outside the switch leaves this empty, which writes ref="".
        /// </summary>
        [XmlAttribute("ref")]
        public string reference = string.Empty;

        public AppenderRef()
        {
        }

        /// <summary>
        /// These strings must equal the names Appender gives the same output type, because log4net
        /// resolves appender-ref by name.
        /// </summary>
        public AppenderRef(LoggerOutputType log4NetAppenderType)
        {
            switch (log4NetAppenderType)
            {
                case LoggerOutputType.Console:
                    this.reference = "ConsoleAppender";
                    break;
                case LoggerOutputType.TextFile:
                    this.reference = "RollingFileAppender";
                    break;
                case LoggerOutputType.Json:
                    this.reference = "RollingFileAppenderJson";
                    break;
                default:
                    break;
            }
        }
    }
    #endregion
}
