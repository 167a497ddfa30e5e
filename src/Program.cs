/*
 * Starts the display monitor, whose watcher keeps running on its own thread, then loops forever.
 * Each pass reloads the provider's state file and writes new records through the collector.
 */
using System;
using System.Threading;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using IXVEVO.TouchpointAnalyticsClient.Commons.Wrapper;
using IXVEVO.TouchpointAnalyticsClient.Providers.HPDisplay;

namespace IXVEVO.TouchpointAnalyticsClient
{
    internal class Program
    {
        /// <summary>
        /// Follows device events and collects at once, then every SECONDS seconds (one day by default).
        /// </summary>
        private static void Main(string[] args)
        {
            // The interval comes from the first argument in seconds; int.Parse throws on text that
            // is not a number. The default of 86400 is one day.
            var seconds = args.Length > 0 ? int.Parse(args[0]) : 24 * 60 * 60;
            var eventLog = EventLogManager.GetEventLogWrapper(typeof(Program));
            var provider = new HPDisplayProvider();
            var collector = new DataClassCollector();
            new HPDisplayMonitor().Start();
            while (true)
            {
                try
                {
                    // The state file is loaded anew each pass, so it is the only memory carried
                    // between collections.
                    provider.CollectNewDataClasses(ProviderStateFile.Load(provider.Name), collector);
                }
                catch (Exception e)
                {
                    // Failures are logged and the loop goes on, so a failed collection is retried
                    // after one interval. Because the sleep starts after collecting, passes are
                    // spaced by the interval plus the collection time.
                    eventLog.LogWindowsEventInformation(e.Message, provider.DefaultErrorCode);
                }
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
            }
        }
    }
}
