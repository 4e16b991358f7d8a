/*
 * Exposes a read-only user id string as the only static metrics detail.
 */
namespace OpenMetrics.Metrics
{
    public interface IMetricsStaticInfo
    {
        string UserId { get; }
    }
}
