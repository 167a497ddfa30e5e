// Stand-in for System.Management's WMI event watching, which this machine does not have. The
// watcher does not evaluate its query: once a second it takes each file in pnp-events/ of the
// working folder, oldest name first, raises EventArrived with the file's JSON object as the event,
// and deletes the file.
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace System.Management
{
    /// <summary>
    /// Property values from a JSON object; a nested object is a ManagementBaseObject.
    /// </summary>
    public class ManagementBaseObject
    {
        private readonly JObject _properties;

        public ManagementBaseObject(string json) : this(JObject.Parse(json))
        {
        }

        private ManagementBaseObject(JObject properties)
        {
            _properties = properties;
        }

        public object this[string propertyName] => GetPropertyValue(propertyName);

        public object GetPropertyValue(string propertyName)
        {
            var value = _properties[propertyName];
            return value is JObject nested ? new ManagementBaseObject(nested) : (value as JValue)?.Value;
        }
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class EventArrivedEventArgs : EventArgs
    {
        internal EventArrivedEventArgs(ManagementBaseObject newEvent)
        {
            NewEvent = newEvent;
        }

        public ManagementBaseObject NewEvent { get; }
    }

    public class ManagementEventWatcher
    {
        public ManagementEventWatcher(string query)
        {
        }

        public event EventArrivedEventHandler EventArrived;

        public void Start()
        {
            new Thread(() =>
            {
                while (true)
                {
                    var files = Directory.Exists("pnp-events") ? Directory.GetFiles("pnp-events") : new string[0];
                    foreach (var file in files.OrderBy(name => name, StringComparer.Ordinal))
                    {
                        var newEvent = new ManagementBaseObject(File.ReadAllText(file));
                        File.Delete(file);
                        EventArrived?.Invoke(this, new EventArrivedEventArgs(newEvent));
                    }
                    Thread.Sleep(1000);
                }
            }) { IsBackground = true }.Start();
        }
    }
}
