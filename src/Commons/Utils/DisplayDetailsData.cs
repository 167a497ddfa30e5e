/*
 * Holds one display record as deserialized from the display helper's JSON output. Newtonsoft fills
 * each property from the JSON key of the same name. A key missing from the output leaves the
 * default value: null for strings, 0 for numbers and false for flags.
 */
using System;

namespace TouchpointAnalyticsClientCommons.Code.TouchpointAnalyticsClient.Commons.Utils
{
    /// <summary>
    /// One display as the display helper reports it.
    /// </summary>
    public class DisplayDetailsData
    {
        public DateTime DateTime { get; set; }
        /// <summary>
        /// Carries an event state such as "detected"; the subscriber overwrites this state when it
        /// records an event.
        /// </summary>
        public string Detected { get; set; }
        public string SerialNumber { get; set; }
        public string Uid { get; set; }
        public string ModelName { get; set; }
        public string MonitorType { get; set; }
        public string CapabilityString { get; set; }
        public string Manufacturer { get; set; }
        public string YearOfManufacture { get; set; }
        public string DeviceName { get; set; }
        public string EdidBlock { get; set; }
        public string ActiveStatus { get; set; }
        public string UserFriendlyName { get; set; }
        public string MonitorConnectionState { get; set; }
        /// <summary>
        /// Physical size in whole millimetres, for example 527 or 597 in the test displays.
        /// </summary>
        public int WidthMM { get; set; }
        public int HeightMM { get; set; }
        public double AspectRatio { get; set; }
        public string ScreenSize { get; set; }
        public string PowerManagement { get; set; }
        public bool IsLegacy { get; set; }
        public bool IsDdcWorking { get; set; }
        /// <summary>
        /// The JSON key must be spelled exactly like this property, three r's included, for the
        /// value to be filled. Renaming the property changes the expected key.
        /// </summary>
        public string CurrrentResolution { get; set; }
        public int RefreshRate { get; set; }
        public int DisplayOrientation { get; set; }
        public string MaximumResolution { get; set; }
        public int MaximumFrequency { get; set; }
        public int Brightness { get; set; }
        public string InputSource { get; set; }
        public int BacklightHours { get; set; }
        public string ColorGamut { get; set; }
        public string NonLegacyViewingModes { get; set; }
        public string ColorPreset { get; set; }
        public string ViewingModes { get; set; }
        public string PowerUsage { get; set; }
    }
}
