// Stand-in for the Windows event log (System.Diagnostics.EventLog), which this machine does not
// have: each entry is written as one line (type, id, source, message) to standard error.
namespace System.Diagnostics
{
    public enum EventLogEntryType
    {
        Information = 4
    }

    public class EventLog
    {
        public static void WriteEntry(string source, string message, EventLogEntryType type, int eventID)
        {
            Console.Error.WriteLine($"{type} {eventID} {source}: {message}");
        }
    }
}
