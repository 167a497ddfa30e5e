using System.IO;
using System.Reflection;
using IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects.Attributes;
using Newtonsoft.Json;

namespace IXVEVO.TouchpointAnalyticsClient
{
    /// <summary>
    /// Appends each data class, under its key, as one line of Output/DataClasses.jsonl for upload.
    /// </summary>
    public class DataClassCollector : IDataClassCollector
    {
        public void Collect(DataClass dataClass)
        {
            var key = dataClass.GetType().GetCustomAttribute<DataClassKeyAttribute>()?.Key;
            Directory.CreateDirectory("Output");
            File.AppendAllText(Path.Combine("Output", "DataClasses.jsonl"),
                JsonConvert.SerializeObject(new { Key = key, Data = dataClass }) + "\n");
        }
    }
}
