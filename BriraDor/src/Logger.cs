/*
 * Writes the service's event-log entries under one source tied to a custom log. The first use of
 * AppEventLog checks that the source exists and belongs to that log, deleting and recreating it
 * when it belongs to another. Each call then writes through a new EventLog for that source.
 * Exception entries flatten the inner-exception chain into a single message.
 */
using System;
using System.Diagnostics;

namespace BriraDor
{
    static internal class Logger
    {
        const string _SOURCE_NAME = "BriraDorService";
        const string _LOG_NAME = "JalteTorDesktopApp";

        /// <summary>
        /// Set to true as the first setup attempt starts, even when that attempt fails, so the source
        /// check runs once per process.
        /// </summary>
        static private bool _eventLogSourceChecked = false;
        static private EventLog AppEventLog
        {
            get
            {
                if (!_eventLogSourceChecked)
                {
                    _eventLogSourceChecked = true;
                    try
                    {
                        if (EventLog.SourceExists(_SOURCE_NAME))
                        {
                            var source = new EventLog { Source = _SOURCE_NAME };
                            if (source.Log != _LOG_NAME)
                            {
                                EventLog.DeleteEventSource(_SOURCE_NAME);
                                CreateAndConfigureLog();
                            }
                        }
                        else
                        {
                            CreateAndConfigureLog();
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Log(100, e);
                    }
                }

                return new EventLog { Source = _SOURCE_NAME };
            }
        }

        private static void CreateAndConfigureLog()
        {
            EventLog.CreateEventSource(_SOURCE_NAME, _LOG_NAME);
            // Caps the custom log at 20480 KB and lets new entries overwrite old ones as needed,
            // with 0 as the retention argument.
            var eventLog = new EventLog(_LOG_NAME) { MaximumKilobytes = 20480 };
            eventLog.ModifyOverflowPolicy(OverflowAction.OverwriteAsNeeded, 0);
        }

        static public void Log(EventLogEntryType logType, int eventId, string message)
        {
            using (var eventLog = AppEventLog)
                eventLog.WriteEntry(message, logType, eventId);
        }

        static public void Log(int eventId, Exception ex)
        {
            string msg = AggregateExceptionMessages(ex);
            using (var eventLog = AppEventLog)
                eventLog.WriteEntry(msg, EventLogEntryType.Error, eventId);
        }

        /// <summary>
        /// Recurses down the InnerException chain and separates the messages with a blank line: an
        /// outer message A with an inner message B gives A, an empty line, then B.
        /// </summary>
        static private string AggregateExceptionMessages(Exception ex)
        {
            string message = ex.Message;
            if (null != ex.InnerException)
            {
                message += Environment.NewLine;
                message += Environment.NewLine;
                message += AggregateExceptionMessages(ex.InnerException);
            }

            return message;
        }
    }
}
