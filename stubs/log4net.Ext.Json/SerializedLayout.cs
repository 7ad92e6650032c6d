// Stand-in for the log4net.Ext.Json package (not served here): the JSON layout that NorsaTec's
// Json output type names in its log4net configuration, with the settings that configuration sets
// (<decorator>, <default/>, <remove>, <member>). Each event is written as one JSON object a line.
using System;
using System.Collections.Generic;
using System.IO;
using log4net.Core;
using log4net.Layout.Decorators;
using log4net.Util;
using Newtonsoft.Json;

namespace log4net.Layout
{
    public class SerializedLayout : LayoutSkeleton
    {
        /// <summary>The members that &lt;default/&gt; adds, each named after its source.</summary>
        private static readonly string[] DefaultMembers = { "date", "level", "logger", "thread", "message", "exception" };

        private readonly List<string> _members = new List<string>();
        private readonly List<IDecorator> _decorators = new List<IDecorator>();

        public SerializedLayout()
        {
            // The exception is one of the members, so the appender must not write it again after the object.
            IgnoresException = false;
        }

        // log4net's XML configurator calls these for the layout's <decorator>, <default/>, <remove> and <member>.
        public void AddDecorator(IDecorator decorator) { _decorators.Add(decorator); }

        public void AddDefault(string ignored) { _members.AddRange(DefaultMembers); }

        /// <summary>Removes every member of that name.</summary>
        public void AddRemove(string name) { _members.RemoveAll(m => MemberName(m) == name); }

        /// <summary>"name" takes the source of the same name; "name:source" names the source.</summary>
        public void AddMember(string member) { _members.Add(member); }

        public override void ActivateOptions()
        {
            if (_members.Count == 0) { _members.AddRange(DefaultMembers); }
        }

        public override void Format(TextWriter writer, LoggingEvent loggingEvent)
        {
            var values = new Dictionary<string, object>();
            foreach (string member in _members)
            {
                string name = MemberName(member);
                object value = Source(member.Length > name.Length ? member.Substring(name.Length + 1) : name, loggingEvent);
                foreach (IDecorator decorator in _decorators) { value = decorator.Decorate(value); }
                if (value != null) { values[name] = value; }
            }
            writer.Write(JsonConvert.SerializeObject(values));
            writer.Write(Environment.NewLine);
        }

        private static string MemberName(string member)
        {
            int colon = member.IndexOf(':');
            return colon < 0 ? member : member.Substring(0, colon);
        }

        private static object Source(string source, LoggingEvent e)
        {
            switch (source.ToLowerInvariant())
            {
                case "date": return e.TimeStamp;
                case "level": return e.Level;
                case "logger": return e.LoggerName;
                case "thread": return e.ThreadName;
                case "message": return e.RenderedMessage;
                case "messageobject": return e.MessageObject;
                case "exception": return e.ExceptionObject;
                default: return e.LookupProperty(source);
            }
        }
    }
}

namespace log4net.Layout.Decorators
{
    /// <summary>Turns one member's value into what is written for it.</summary>
    public interface IDecorator
    {
        object Decorate(object value);
    }

    /// <summary>Writes log4net and .NET types that have no plain JSON form as text: the level by name,
    /// dates in round-trip form, a *Format call's message, exceptions and types as their text.</summary>
    public class StandardTypesDecorator : IDecorator
    {
        public object Decorate(object value)
        {
            if (value is Level level) { return level.Name; }
            if (value is DateTime date) { return date.ToString("o"); }
            if (value is SystemStringFormat || value is Exception || value is Type) { return value.ToString(); }
            return value;
        }
    }
}
