/*
 * Listens to device events through PnPEntitySubscriber and, for events of one device class,
 * re-reads the connected displays and records real-time entries. On any event other than
 * "detected", it saves as "missing" each display known from the inherited _baseLine or
 * _capturedEvents that is absent from the new read. It then saves every current display as
 * "detected". After each handled event, the current read replaces _capturedEvents and the baseline
 * is emptied, so the next event compares against this read. SaveBaseLine starts a fresh cycle.
 */
using System.Collections.Generic;
using System.Linq;
using IXVEVO.TouchpointAnalyticsClient.Commons;
using IXVEVO.TouchpointAnalyticsClient.Commons.EventMonitor;
using IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper;
using IXVEVO.TouchpointAnalyticsClient.Commons.MonitorModels;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using IXVEVO.TouchpointAnalyticsClient.DataClasses.HPDisplay;
// ReSharper disable InconsistentNaming

namespace IXVEVO.TouchpointAnalyticsClient.Providers.HPDisplay
{
    public class HPDisplayMonitor : PnPEntitySubscriber<HPDisplayDataClass>
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(HPDisplayMonitor));

        /// <summary>
        /// Only events whose ClassGuid string equals this value are handled.
        /// </summary>
        private const string _monitorClassGuid = "{4d36e96e-e325-11ce-bfc1-08002be10318}";

        public override string Name => HPDisplayCommon.Name;
        public override System.Type DataClassType => typeof(HPDisplayDataClass);

        public override List<HPDisplayDataClass> GetNowDataClasses()
        {
            return HPDisplayCommon.CollectConnectedMonitors();
        }

        public override HPDisplayDataClass ProcessMessage(PnPEntityModel message)
        {
            // A null Message or ClassGuid makes the whole expression null, so the event is ignored.
            if (!_monitorClassGuid.Equals(message.Message?.GetPropertyValue("ClassGuid")?.ToString()))
            {
                return null;
            }

            // CollectConnectedMonitors returns an empty list on failure, and in that case every
            // known display is reported missing below.
            var now = HPDisplayCommon.CollectConnectedMonitors();

            if (message.EventType != "detected")
            {
                // Joins the two sets by ID, keeping the first record for each ID. For example,
                // baseline {A, B}, captured {B, C} and now {A} give {A, B, C}, and Except then
                // leaves {B, C} as missing.
                var missingDisplays = _baseLine.Union(_capturedEvents, HPDisplayDataClass.IDComparer).ToList();
                var unPlugged = missingDisplays.Except(now, HPDisplayDataClass.IDComparer).ToList();
                LOG.Info($"Found {unPlugged.Count} missing display(s)");
                foreach (var display in unPlugged)
                {
                    SaveRTEntry("missing", message.EventTime, display);
                }
            }

            LOG.Info($"#{now.Count} display(s) are now connected");
            // Runs after the missing check, which needs the previous sets. From here on, the
            // current read is the only reference for the next event.
            CurrentAsCaptured(now);
            foreach (var display in now)
            {
                SaveRTEntry("detected", message.EventTime, display);
            }
            // Results go out through SaveRTEntry, so this method always returns null.
            return null;
        }

        private void CurrentAsCaptured(List<HPDisplayDataClass> displays)
        {
            _capturedEvents = displays;
            _baseLine = new List<HPDisplayDataClass>(0);
        }

        public override void SaveBaseLine(List<HPDisplayDataClass> snapshot)
        {
            base.SaveBaseLine(snapshot);
            _capturedEvents = new List<HPDisplayDataClass>(0);
        }
    }
}
