using System;
using System.Collections.Generic;
using System.Linq;
using IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces;
using IXVEVO.TouchpointAnalyticsClient.Commons.LogWrapper;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using Newtonsoft.Json;

namespace IXVEVO.TouchpointAnalyticsClient.Commons
{
    public abstract class Provider
    {
        public abstract string Name { get; }
        public abstract Type DataClassType { get; }
        public abstract WindowsEventCodes DefaultErrorCode { get; }

        public abstract void CollectNewDataClasses(ProviderStateFile providerStateFile,
            IDataClassCollector dataClassCollector);

        /// <summary>
        /// Hands the collector each merged entry, ordered by the data class's own comparison, that
        /// the previous collection did not hold (every entry when collectAll is set), then keeps
        /// this collection's entries in the state file.
        /// </summary>
        protected void MergeAndCollectDataclasses<T>(List<T> now, List<T> captured, ProviderStateFile stateFile,
            IDataClassCollector collector, bool collectAll) where T : DataClass
        {
            var merged = captured.Concat(now).OrderBy(entry => entry).ToList();
            var entries = merged.Select(entry => JsonConvert.SerializeObject(entry)).ToList();
            for (var i = 0; i < merged.Count; i++)
            {
                if (collectAll || !stateFile.Entries.Contains(entries[i]))
                {
                    collector.Collect(merged[i]);
                }
            }
            stateFile.Entries = entries;
            stateFile.Save();
        }
    }
}
