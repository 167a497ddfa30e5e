/*
 * Watches WMI for Win32_PnPEntity creation and deletion events and turns them into timestamped
 * data-class entries for a collector to drain. Start stores the current snapshot as the baseline
 * and then starts the watcher. Each event arrives on the watcher's thread, is mapped to "detected"
 * or "removed", and is passed to the subclass's ProcessMessage under the shared lock. A non-null
 * result is stored as a copy in the real-time list, which CollectRealTimeDataClasses hands out and
 * can empty.
 */
using System;
using System.Collections.Generic;
using System.Management;
using IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces;
using IXVEVO.TouchpointAnalyticsClient.Commons.MonitorModels;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using Newtonsoft.Json;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.EventMonitor
{
    /// <summary>
    /// Follows plug-and-play device events. The lists are static, so every instance for the same
    /// data class works on the state of the running subscriber.
    /// </summary>
    public abstract class PnPEntitySubscriber<T> where T : DataClass, IDetectable
    {
        /// <summary>
        /// Static fields of a generic class exist once per T, so subscribers for different data
        /// classes keep separate lists and locks.
        /// </summary>
        private static readonly object _lock = new object();
        private static readonly List<T> _realTimeEntries = new List<T>();
        protected static List<T> _baseLine = new List<T>();
        protected static List<T> _capturedEvents = new List<T>();

        public abstract string Name { get; }
        public abstract Type DataClassType { get; }
        public abstract List<T> GetNowDataClasses();
        public abstract T ProcessMessage(PnPEntityModel message);

        public virtual void SaveBaseLine(List<T> snapshot)
        {
            lock (_lock)
            {
                // Stores the caller's list itself, not a copy of it.
                _baseLine = snapshot;
            }
        }

        /// <summary>
        /// Records a copy, so a later event passing the same object leaves this entry as it is.
        /// </summary>
        protected void SaveRTEntry(string detected, DateTime eventTime, T entry)
        {
            var copy = JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(entry));
            copy.Detected = detected;
            copy.DateTime = eventTime;
            lock (_lock)
            {
                _realTimeEntries.Add(copy);
            }
        }

        public List<T> CollectRealTimeDataClasses(bool clear)
        {
            lock (_lock)
            {
                // Returns a copy, so the caller can walk it while new events keep being added.
                var entries = new List<T>(_realTimeEntries);
                if (clear)
                {
                    _realTimeEntries.Clear();
                }
                return entries;
            }
        }

        public void Start()
        {
            SaveBaseLine(GetNowDataClasses());
            var watcher = new ManagementEventWatcher(
                "SELECT * FROM __InstanceOperationEvent WITHIN 1 WHERE TargetInstance ISA 'Win32_PnPEntity'");
            watcher.EventArrived += OnEventArrived;
            watcher.Start();
        }

        private void OnEventArrived(object sender, EventArrivedEventArgs e)
        {
            // __InstanceOperationEvent also matches modification events; they map to null here and
            // are dropped.
            var eventType = e.NewEvent["__CLASS"] switch
            {
                "__InstanceCreationEvent" => "detected",
                "__InstanceDeletionEvent" => "removed",
                _ => null
            };
            if (eventType == null)
            {
                return;
            }
            var message = new PnPEntityModel
            {
                Message = (ManagementBaseObject)e.NewEvent["TargetInstance"],
                EventType = eventType,
                EventTime = DateTime.Now
            };
            lock (_lock)
            {
                // ProcessMessage runs under the lock, so it never overlaps a drain or a baseline
                // change. SaveRTEntry takes the same lock again, which the holding thread may do.
                var result = ProcessMessage(message);
                if (result != null)
                {
                    SaveRTEntry(message.EventType, message.EventTime, result);
                }
            }
        }
    }
}
