using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Objects
{
    /// <summary>
    /// The JSON of each entry a provider collected last time, kept in State/&lt;provider Name&gt;.json.
    /// </summary>
    public class ProviderStateFile
    {
        private readonly string _path;

        private ProviderStateFile(string path, List<string> entries)
        {
            _path = path;
            Entries = entries;
        }

        public List<string> Entries { get; set; }

        /// <summary>
        /// A missing file loads as an empty state.
        /// </summary>
        public static ProviderStateFile Load(string providerName)
        {
            var path = Path.Combine("State", providerName + ".json");
            var entries = File.Exists(path)
                ? JsonConvert.DeserializeObject<List<string>>(File.ReadAllText(path))
                : new List<string>();
            return new ProviderStateFile(path, entries);
        }

        public void Save()
        {
            Directory.CreateDirectory("State");
            File.WriteAllText(_path, JsonConvert.SerializeObject(Entries));
        }
    }
}
