/*
 * Receives each data class a provider decides to report.
 */
using IXVEVO.TouchpointAnalyticsClient.Commons.Objects;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Interfaces
{
    public interface IDataClassCollector
    {
        void Collect(DataClass dataClass);
    }
}
