/*
 * Holds one display's collected properties as a serializable record and defines three ways to
 * compare records. Equals and GetHashCode cover a fixed subset of fields plus the derived ID and
 * DateTime. CompareTo orders by DateTime alone. IDComparer matches records by ID only, while
 * DefaultComparer uses full Equals but hashes by ID. HPDisplayCommon fills the records, and
 * HPDisplayMonitor matches them by ID to find displays that are no longer connected.
 */
using System;
using System.Collections.Generic;
using IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects.Attributes;
using Newtonsoft.Json;

namespace IXVEVO.TouchpointAnalyticsClient.DataClasses.HPDisplay
{
    [DataClassKey("7.64")]
    public class HPDisplayDataClass : DataClass, IDetectable, IComparable
    {
        public override string ClassVersion => "1.0";
        /// <summary>
        /// Defaults to the moment of construction. HPDisplayCommon overwrites it with the timestamp
        /// of the helper's own data.
        /// </summary>
        public override DateTime DateTime { get; set; } = DateTime.Now;
        /// <summary>
        /// Joins four fields with no separator, and C# concatenation treats null as empty, so ID is
        /// never null. For example, Manufacturer "X", ModelName "Y", serial "0" and a null Uid give
        /// "XY0". The ID comparers call ID.Equals and ID.GetHashCode, which depends on ID being
        /// non-null.
        /// </summary>
        public string ID => Manufacturer + ModelName + DisplaySerialNumber + Uid;
        /// <summary>
        /// Each JsonProperty gives a numbered key, so the JSON uses "1" to "33" instead of property
        /// names. Renaming a property leaves its key unchanged, but renumbering a key changes the
        /// stored format.
        /// </summary>
        [JsonProperty("1")]
        public string Detected { get; set; }
        [JsonProperty("2")]
        public string DisplaySerialNumber { get; set; }
        [JsonProperty("3")]
        public string ModelName { get; set; }
        [JsonProperty("4")]
        public string Manufacturer { get; set; }
        [JsonProperty("5")]
        public string MonitorType { get; set; }
        [JsonProperty("6")]
        public string YearOfManufacture { get; set; }
        [JsonProperty("7")]
        public string DeviceName { get; set; }
        [JsonProperty("8")]
        public string UserFriendlyName { get; set; }
        [JsonProperty("9")]
        public string CapabilityString { get; set; }
        [JsonProperty("10")]
        public string Edid { get; set; }
        [JsonProperty("11")]
        public string Uid { get; set; }
        [JsonProperty("12")]
        public string ActiveStatus { get; set; }
        [JsonProperty("13")]
        public string MonitorConnectionState { get; set; }
        [JsonProperty("14")]
        public string ScreenSize { get; set; }
        [JsonProperty("15")]
        public int WidthMM { get; set; }
        [JsonProperty("16")]
        public int HeightMM { get; set; }
        [JsonProperty("17")]
        public double AspectRatio { get; set; }
        [JsonProperty("18")]
        public string PowerManagement { get; set; }
        [JsonProperty("19")]
        public bool IsLegacy { get; set; }
        [JsonProperty("20")]
        public bool IsDdcWorking { get; set; }
        [JsonProperty("21")]
        public int DisplayOrientation { get; set; }
        [JsonProperty("22")]
        public int RefreshRate { get; set; }
        [JsonProperty("23")]
        public string CurrrentResolution { get; set; }
        [JsonProperty("24")]
        public int MaximumFrequency { get; set; }
        [JsonProperty("25")]
        public string MaximumResolution { get; set; }
        [JsonProperty("26")]
        public int BacklightHours { get; set; }
        [JsonProperty("27")]
        public int Brightness { get; set; }
        [JsonProperty("28")]
        public string InputSource { get; set; }
        [JsonProperty("29")]
        public string ColorPreset { get; set; }
        [JsonProperty("30")]
        public string ColorGamut { get; set; }
        [JsonProperty("31")]
        public string ViewingModes { get; set; }
        [JsonProperty("32")]
        public string NonLegacyViewingModes { get; set; }
        [JsonProperty("33")]
        public string PowerUsage { get; set; }

        /// <summary>
        /// Gives a short summary of ClassVersion, Detected, ID and UserFriendlyName, each followed
        /// by "; ".
        /// </summary>
        public override string ToString()
        {
            return $"{ClassVersion}; {Detected}; {ID}; {UserFriendlyName}; ";
        }

        /// <summary>
        /// Compares Detected, ID, DateTime and the listed fields by value. Edid, RefreshRate,
        /// CurrrentResolution, Brightness, BacklightHours, ColorPreset and PowerUsage take no part,
        /// and the name parts count only through ID, so records that differ only there are equal.
        /// Because DateTime is included, two readings of the same display taken at different times
        /// are never equal.
        /// </summary>
        protected bool Equals(HPDisplayDataClass other)
        {
            return Equals(Detected, other.Detected) &&
                   Equals(ID, other.ID) &&
                   Equals(DateTime, other.DateTime) &&
                   Equals(MonitorType, other.MonitorType) &&
                   Equals(YearOfManufacture, other.YearOfManufacture) &&
                   Equals(DeviceName, other.DeviceName) &&
                   Equals(UserFriendlyName, other.UserFriendlyName) &&
                   Equals(CapabilityString, other.CapabilityString) &&
                   Equals(ActiveStatus, other.ActiveStatus) &&
                   Equals(MonitorConnectionState, other.MonitorConnectionState) &&
                   Equals(ScreenSize, other.ScreenSize) &&
                   Equals(WidthMM, other.WidthMM) &&
                   Equals(HeightMM, other.HeightMM) &&
                   Equals(PowerManagement, other.PowerManagement) &&
                   Equals(IsLegacy, other.IsLegacy) &&
                   Equals(IsDdcWorking, other.IsDdcWorking) &&
                   Equals(DisplayOrientation, other.DisplayOrientation) &&
                   Equals(MaximumFrequency, other.MaximumFrequency) &&
                   Equals(MaximumResolution, other.MaximumResolution) &&
                   Equals(InputSource, other.InputSource) &&
                   Equals(ColorGamut, other.ColorGamut) &&
                   Equals(ViewingModes, other.ViewingModes) &&
                   Equals(NonLegacyViewingModes, other.NonLegacyViewingModes) &&
                   Equals(AspectRatio, other.AspectRatio);
        }

        /// <summary>
        /// Requires the exact runtime type, so a subclass instance never equals a base instance,
        /// even when every field matches.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;

            return Equals((HPDisplayDataClass)obj);
        }

        /// <summary>
        /// Folds in the same fields as Equals, in the same order. Each step multiplies the running
        /// value by 397 and XORs in the next field's hash, and a null string adds 0. unchecked lets
        /// the multiplication wrap on overflow instead of throwing. A field added to Equals must be
        /// added here too, or equal records could hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Detected != null ? Detected.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (ID != null ? ID.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ DateTime.GetHashCode();
                hashCode = (hashCode * 397) ^ (MonitorType != null ? MonitorType.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (YearOfManufacture != null ? YearOfManufacture.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DeviceName != null ? DeviceName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (UserFriendlyName != null ? UserFriendlyName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (CapabilityString != null ? CapabilityString.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ActiveStatus != null ? ActiveStatus.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (MonitorConnectionState != null ? MonitorConnectionState.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ScreenSize != null ? ScreenSize.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ WidthMM.GetHashCode();
                hashCode = (hashCode * 397) ^ HeightMM.GetHashCode();
                hashCode = (hashCode * 397) ^ (PowerManagement != null ? PowerManagement.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ IsLegacy.GetHashCode();
                hashCode = (hashCode * 397) ^ IsDdcWorking.GetHashCode();
                hashCode = (hashCode * 397) ^ DisplayOrientation.GetHashCode();
                hashCode = (hashCode * 397) ^ MaximumFrequency.GetHashCode();
                hashCode = (hashCode * 397) ^ (MaximumResolution != null ? MaximumResolution.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (InputSource != null ? InputSource.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ColorGamut != null ? ColorGamut.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ViewingModes != null ? ViewingModes.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (NonLegacyViewingModes != null ? NonLegacyViewingModes.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ AspectRatio.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Orders by DateTime only, so two different displays read at the same instant compare as
        /// 0.
        /// </summary>
        public int CompareTo(HPDisplayDataClass obj)
        {
            return DateTime.CompareTo(obj.DateTime);
        }

        /// <summary>
        /// An object of any other type is treated as smaller, so this record returns 1 and compares
        /// greater.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj.GetType() != typeof(HPDisplayDataClass)) return 1;
            return CompareTo((HPDisplayDataClass)obj);
        }

        /// <summary>
        /// Both properties create a new comparer on every access.
        /// </summary>
        public static HPDisplayIDComparer IDComparer => new HPDisplayIDComparer();
        public static HPDisplayDefaultComparer DefaultComparer => new HPDisplayDefaultComparer();

    }
    /// <summary>
    /// Treats records with the same ID as one display, whatever their readings or timestamp.
    /// HPDisplayMonitor uses it in Union and Except to work out which displays disappeared.
    /// </summary>
    public class HPDisplayIDComparer : IEqualityComparer<HPDisplayDataClass>
    {
        public bool Equals(HPDisplayDataClass x, HPDisplayDataClass y)
        {
            return x.ID.Equals(y.ID);
        }

        public int GetHashCode(HPDisplayDataClass obj)
        {
            return obj.ID.GetHashCode();
        }
    }
    /// <summary>
    /// Equality uses full Equals while the hash uses ID only. This stays consistent because Equals
    /// includes ID, so equal records always share a hash. Records with the same ID but different
    /// readings simply collide.
    /// </summary>
    public class HPDisplayDefaultComparer : IEqualityComparer<HPDisplayDataClass>
    {
        public bool Equals(HPDisplayDataClass x, HPDisplayDataClass y)
        {
            return x.Equals(y);
        }

        public int GetHashCode(HPDisplayDataClass obj)
        {
            return obj.ID.GetHashCode();
        }
    }
}
