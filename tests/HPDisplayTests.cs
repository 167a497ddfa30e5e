/*
 * Drives the display provider and monitor end to end through files in the working folder. The
 * tests set the connected displays by writing displays.json, and read back only the records each
 * collection appends. They check keys, ordering and de-duplication against the state file,
 * equality of readings, and the records that removal events produce. Two paths are covered:
 * calling ProcessMessage directly and dropping event files for a started monitor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using IXVEVO.TouchpointAnalyticsClient;
using IXVEVO.TouchpointAnalyticsClient.Commons.MonitorModels;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using IXVEVO.TouchpointAnalyticsClient.DataClasses.HPDisplay;
using IXVEVO.TouchpointAnalyticsClient.Providers.HPDisplay;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AnalyticsClient.Tests
{
    /// <summary>
    /// Each test works in a new working folder; the tests share the monitor's state, so they run one at a time.
    /// </summary>
    public class HPDisplayTests
    {
        private const string DisplayA = "{\"DateTime\": \"2026-12-13T09:00:00\", \"Detected\": \"detected\", \"Manufacturer\": \"ACME\", \"ModelName\": \"E24\", \"SerialNumber\": \"CN41\", \"Uid\": \"1\", \"WidthMM\": 527}";
        private const string DisplayB = "{\"DateTime\": \"2026-12-13T09:00:00\", \"Detected\": \"detected\", \"Manufacturer\": \"ACME\", \"ModelName\": \"Z27\", \"SerialNumber\": \"CN42\", \"Uid\": \"2\", \"WidthMM\": 597}";
        /// <summary>
        /// Device class GUIDs placed in an event's ClassGuid. An event with MonitorClass is
        /// processed, while one with KeyboardClass returns null.
        /// </summary>
        private const string MonitorClass = "{4d36e96e-e325-11ce-bfc1-08002be10318}";
        private const string KeyboardClass = "{4d36e96b-e325-11ce-bfc1-08002be10318}";

        private readonly HPDisplayProvider _provider = new HPDisplayProvider();
        private readonly DataClassCollector _collector = new DataClassCollector();
        /// <summary>
        /// Number of lines of the output file already seen, so each Collect returns only the lines
        /// it added.
        /// </summary>
        private int _linesRead;

        public HPDisplayTests()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            // Changing the working directory redirects every relative path (Logs, Output, State,
            // pnp-events) into this folder.
            Directory.SetCurrentDirectory(folder);
            // Drains real-time entries left by an earlier test, because that list is static.
            new HPDisplayMonitor().CollectRealTimeDataClasses(true);
        }

        private static void Attach(params string[] displays)
        {
            // With no arguments this writes "[]", meaning no display is attached.
            File.WriteAllText("displays.json", "[" + string.Join(",", displays) + "]");
        }

        /// <summary>
        /// Collects as the start does and returns the records written by this collection.
        /// </summary>
        private List<JObject> Collect()
        {
            _provider.CollectNewDataClasses(ProviderStateFile.Load(_provider.Name), _collector);
            var path = Path.Combine("Output", "DataClasses.jsonl");
            var lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
            // For example, if the first call writes two lines, _linesRead becomes 2, and a later
            // call that writes nothing returns an empty list.
            var written = lines.Skip(_linesRead).Select(JObject.Parse).ToList();
            _linesRead = lines.Length;
            return written;
        }

        private static PnPEntityModel Event(string eventType, string classGuid, DateTime eventTime)
        {
            return new PnPEntityModel
            {
                Message = new ManagementBaseObject(new JObject { ["ClassGuid"] = classGuid }.ToString()),
                EventType = eventType,
                EventTime = eventTime
            };
        }

        private static string[] Describe(IEnumerable<JObject> records)
        {
            // In Data, "3" holds the model name and "1" the detected state, as the assertions
            // show, for example "Z27 missing".
            return records.Select(r => (string)r["Data"]["3"] + " " + (string)r["Data"]["1"]).ToArray();
        }

        [Fact]
        public void CollectionWritesEachConnectedDisplayOnce()
        {
            Attach(DisplayA, DisplayB);
            var first = Collect();
            Assert.Equal(new[] { "7.64", "7.64" }, first.Select(r => (string)r["Key"]));
            Assert.Equal(new[] { "CN41", "CN42" }, first.Select(r => (string)r["Data"]["2"]));
            // Data "15" of the second record holds DisplayB's width, 597.
            Assert.Equal(597, (int)first[1]["Data"]["15"]);

            // The state file already holds both entries, so nothing is new.
            Assert.Empty(Collect());

            File.Delete("displays.json");
            // With no display attached and no events, nothing is written.
            Assert.Empty(Collect());
        }

        [Fact]
        public void ReadingsThatDifferOnlyInUncomparedValuesHashAlike()
        {
            var first = new HPDisplayDataClass { Manufacturer = "ACME", Brightness = 40, RefreshRate = 60 };
            var second = new HPDisplayDataClass
            {
                DateTime = first.DateTime, Manufacturer = "ACME", Brightness = 80, RefreshRate = 75,
                BacklightHours = 12, CurrrentResolution = "2560x1440"
            };
            Assert.Equal(first, second);
            Assert.Single(new HashSet<HPDisplayDataClass> { first, second });
        }

        [Fact]
        public void RemovalEventsRecordMissingAndDetectedDisplays()
        {
            Attach(DisplayA, DisplayB);
            Collect();
            Attach(DisplayA);
            var monitor = new HPDisplayMonitor();
            var eventTime = new DateTime(2026, 12, 13, 10, 30, 0);

            Assert.Null(monitor.ProcessMessage(Event("removed", KeyboardClass, eventTime)));
            Assert.Null(monitor.ProcessMessage(Event("removed", null, eventTime)));
            // ProcessMessage is called directly, so nothing goes through SaveRTEntry. Its effect
            // shows only in the provider's next collection.
            monitor.ProcessMessage(Event("removed", MonitorClass, eventTime));
            Attach();
            monitor.ProcessMessage(Event("removed", MonitorClass, eventTime.AddMinutes(1)));

            var written = Collect();
            // At eventTime, Z27 is missing while E24 is still detected; a minute later, with
            // nothing attached, E24 is missing.
            Assert.Equal(new[] { "Z27 missing", "E24 detected", "E24 missing" }, Describe(written));
            Assert.Equal(new[] { eventTime, eventTime, eventTime.AddMinutes(1) },
                written.Select(r => (DateTime)r["Data"]["DateTime"]));
        }

        [Fact]
        public void StartedMonitorFollowsDeletionEventFiles()
        {
            Attach(DisplayA, DisplayB);
            var monitor = new HPDisplayMonitor();
            monitor.Start();
            Attach(DisplayA);
            Directory.CreateDirectory("pnp-events");
            // __CLASS selects "removed" in OnEventArrived, and the nested TargetInstance object is
            // read as a ManagementBaseObject.
            File.WriteAllText(Path.Combine("pnp-events", "1.json"),
                "{\"__CLASS\": \"__InstanceDeletionEvent\", \"TargetInstance\": {\"ClassGuid\": \"" + MonitorClass + "\"}}");

            // The call peeks without clearing, so the entries remain for the collection below. The
            // loop waits at most 100 × 100 ms, about ten seconds.
            for (var i = 0; i < 100 && monitor.CollectRealTimeDataClasses(false).Count < 2; i++)
            {
                Thread.Sleep(100);
            }

            // E24 detected appears twice, so the merge keeps entries that look alike.
            Assert.Equal(new[] { "E24 detected", "Z27 missing", "E24 detected" }, Describe(Collect()));
        }
    }
}
