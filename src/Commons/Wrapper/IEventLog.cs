/*
 * Writes one informational event-log entry tagged with a WindowsEventCodes value.
 */
using IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Wrapper
{
    public interface IEventLog
    {
        void LogWindowsEventInformation(string message, WindowsEventCodes code);
    }
}
