/*
 * Collects display data for one provider run. It takes the currently connected displays and the
 * real-time entries gathered by HPDisplayMonitor, makes the current set the new baseline, and
 * passes both lists to MergeAndCollectDataclasses. If either read throws, it falls back to an
 * empty list.
 */
using System;
using System.Collections.Generic;
using IXVEVO.TouchpointAnalyticsClient.Commons;
using IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces;
using IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using IXVEVO.TouchpointAnalyticsClient.DataClasses.HPDisplay;

namespace IXVEVO.TouchpointAnalyticsClient.Providers.HPDisplay
{           
    public class HPDisplayProvider : Provider
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(HPDisplayProvider));
        public override string Name => HPDisplayCommon.Name;

        public override Type DataClassType => typeof(HPDisplayDataClass);

        public override WindowsEventCodes DefaultErrorCode => WindowsEventCodes.TaskAssemblyExeNameEventCode;


        public override void CollectNewDataClasses(ProviderStateFile providerStateFile,
            IDataClassCollector dataClassCollector)
        {
            LOG.Info("Trying to get current connected external displays");
            List<HPDisplayDataClass> currentDisplays;
            try
            {
                currentDisplays = HPDisplayCommon.CollectConnectedMonitors();
            }
            catch (Exception e)
            {
                LOG.Info(@"Exception: " + e.Message);
                currentDisplays = new List<HPDisplayDataClass>(0);
            }
            LOG.Info("Getting hot-plug entriesfor external monitors");
            List<HPDisplayDataClass> capturedDisplays;
            try
            {
                // Read before SaveBaseLine below, because HPDisplayMonitor.SaveBaseLine empties
                // the captured list.
                capturedDisplays = HPDisplayCommon.GetRealTimeCollectedDataClass();
            }
            catch (Exception e)
            {
                LOG.Info(@"Exception: " + e.Message);
                capturedDisplays = new List<HPDisplayDataClass>(0);
            }


            // The baseline becomes the snapshot taken at the start of this run, and
            // HPDisplayMonitor's missing check compares later events against it.
            HPDisplayCommon.SaveBaseLine(currentDisplays);
            LOG.Info($"Found currently connected: #{currentDisplays.Count}; hot-plugged: #{capturedDisplays.Count}");
            // Passes current displays first and hot-plug entries second, along with the state file
            // and collector from the caller.
            MergeAndCollectDataclasses(currentDisplays, capturedDisplays, providerStateFile, dataClassCollector, false);
        }
    }
}
