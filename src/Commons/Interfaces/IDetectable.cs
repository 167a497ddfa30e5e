/*
 * Lets the subscriber stamp an entry with its event type.
 */
namespace IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces
{
    public interface IDetectable
    {
        string Detected { get; set; }
    }
}
