/*
 * Hands out event-log writers whose source is the requesting type's simple name. Every message is
 * written as an Information entry, and its event id is the WindowsEventCodes value cast to int.
 */
using System;
using System.Diagnostics;
using IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Wrapper
{
    public static class EventLogManager
    {
        public static IEventLog GetEventLogWrapper(Type type)
        {
            return new WindowsEventLog(type.Name);
        }

        private class WindowsEventLog : IEventLog
        {
            private readonly string _source;

            public WindowsEventLog(string source)
            {
                _source = source;
            }

            public void LogWindowsEventInformation(string message, WindowsEventCodes code)
            {
                // For example, RuntimeExceptionEventCode is written with id 1.
                EventLog.WriteEntry(_source, message, EventLogEntryType.Information, (int)code);
            }
        }
    }
}
