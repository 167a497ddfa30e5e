/*
 * Event ids for log entries: 0 and 1, by declaration order.
 */
namespace IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper
{
    public enum WindowsEventCodes
    {
        TaskAssemblyExeNameEventCode,
        RuntimeExceptionEventCode
    }
}
