/*
 * Carries one device event to ProcessMessage: the target instance, "detected" or "removed", and
 * the local arrival time.
 */
using System;
using System.Management;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.MonitorModels
{
    public class PnPEntityModel
    {
        /// <summary>
        /// The event's Win32_PnPEntity target instance.
        /// </summary>
        public ManagementBaseObject Message { get; set; }
        public string EventType { get; set; }
        public DateTime EventTime { get; set; }
    }
}
