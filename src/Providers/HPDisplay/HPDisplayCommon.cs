/*
 * Reads the displays reported by ProcessInfoUtils and turns each DisplayDetailsData into an
 * HPDisplayDataClass. It also gives the provider static entry points into HPDisplayMonitor.
 * CollectConnectedMonitors drives the read and calls TryConvertDataToDataClass once per entry.
 * SaveBaseLine and GetRealTimeCollectedDataClass each create a new HPDisplayMonitor and forward
 * the call to it. Failures are logged instead of thrown, and conversion errors also go to the
 * Windows event log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using IXVEVO.TouchpointAnalyticsClient.Commons.Wrapper;
using IXVEVO.TouchpointAnalyticsClient.DataClasses.HPDisplay;
using TouchpointAnalyticsClientCommons.Code.TouchpointAnalyticsClient.Commons.Utils;

namespace IXVEVO.TouchpointAnalyticsClient.Providers.HPDisplay
{
    // ReSharper disable once InconsistentNaming
    internal class HPDisplayCommon
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(HPDisplayCommon));
        /// <summary>
        /// Event log wrapper, written to only when converting a single entry fails.
        /// </summary>
        private static readonly IEventLog LOGEvent = EventLogManager.GetEventLogWrapper(typeof(HPDisplayCommon));

        /// <summary>
        /// HPDisplayMonitor and HPDisplayProvider take their Name from here.
        /// </summary>
        public static string Name => "HPDisplay";

        /// <summary>
        /// Takes a snapshot of the displays the helper reports. A null result counts as none. Any
        /// exception is logged and returns an empty list, discarding entries already converted.
        /// </summary>
        public static List<HPDisplayDataClass> CollectConnectedMonitors()
        {
            var resultList = new List<HPDisplayDataClass>();
            try
            {
                // The system temp folder path is passed to ProcessInfoUtils unchanged.
                var output = ProcessInfoUtils.GetDisplayDllResult(Path.GetTempPath())
                                             ?? new List<DisplayDetailsData>(0);
                foreach (var monitor in output)
                {
                    // A failed conversion returns null and is still added, so callers can receive
                    // null entries in the list.
                    resultList.Add(TryConvertDataToDataClass(monitor));
                }
            }
            catch (Exception ex)
            {
                LOG.Info("Exception while collecting connected displays :: " + ex.Message, ex);
                return new List<HPDisplayDataClass>();
            }
            return resultList;
        }
        /// <summary>
        /// Forwards to a freshly created HPDisplayMonitor. That call stores the snapshot through
        /// the base class and then empties the monitor's captured list.
        /// </summary>
        public static void SaveBaseLine(List<HPDisplayDataClass> baseline)
        {
            new HPDisplayMonitor().SaveBaseLine(baseline);
        }

        public static List<HPDisplayDataClass> GetRealTimeCollectedDataClass()
        {
            // Reads the real-time entries through a fresh HPDisplayMonitor, passing true to its
            // base-class collection method.
            return new HPDisplayMonitor().CollectRealTimeDataClasses(true);
        }

        /// <summary>
        /// Copies all 33 serialized properties plus DateTime one-to-one. The only substitution is
        /// that a missing serial number becomes "0", which keeps the serial part of ID filled.
        /// EdidBlock is copied into Edid.
        /// </summary>
        private static HPDisplayDataClass TryConvertDataToDataClass(DisplayDetailsData monitor)
        {
            try
            {
                var entry = new HPDisplayDataClass
                {
                    DateTime = monitor.DateTime,
                    Detected = monitor.Detected,
                    DisplaySerialNumber = monitor.SerialNumber ?? "0",
                    Uid = monitor.Uid,
                    ModelName = monitor.ModelName,
                    MonitorType = monitor.MonitorType,
                    CapabilityString = monitor.CapabilityString,
                    Manufacturer = monitor.Manufacturer,
                    YearOfManufacture = monitor.YearOfManufacture,
                    DeviceName = monitor.DeviceName,
                    Edid = monitor.EdidBlock,
                    ActiveStatus = monitor.ActiveStatus,
                    UserFriendlyName = monitor.UserFriendlyName,
                    MonitorConnectionState = monitor.MonitorConnectionState,
                    WidthMM = monitor.WidthMM,
                    HeightMM = monitor.HeightMM,
                    AspectRatio = monitor.AspectRatio,
                    ScreenSize = monitor.ScreenSize,
                    PowerManagement = monitor.PowerManagement,
                    IsLegacy = monitor.IsLegacy,
                    IsDdcWorking = monitor.IsDdcWorking,
                    CurrrentResolution = monitor.CurrrentResolution,
                    RefreshRate = monitor.RefreshRate,
                    DisplayOrientation = monitor.DisplayOrientation,
                    MaximumResolution = monitor.MaximumResolution,
                    MaximumFrequency = monitor.MaximumFrequency,
                    Brightness = monitor.Brightness,
                    InputSource = monitor.InputSource,
                    BacklightHours = monitor.BacklightHours,
                    ColorGamut = monitor.ColorGamut,
                    NonLegacyViewingModes = monitor.NonLegacyViewingModes,
                    ColorPreset = monitor.ColorPreset,
                    ViewingModes = monitor.ViewingModes,
                    PowerUsage = monitor.PowerUsage
                };
                return entry;
            }
            catch (Exception ex)
            {
                // Logs to both the file log and the Windows event log and returns null instead of
                // throwing, so one bad entry does not end the loop in CollectConnectedMonitors.
                var msg = "Exception while collecting new entries :: " + ex.Message;
                LOG.Info(msg, ex);
                LOGEvent.LogWindowsEventInformation(msg, WindowsEventCodes.RuntimeExceptionEventCode);
                return null;
            }
        }
    }
}
