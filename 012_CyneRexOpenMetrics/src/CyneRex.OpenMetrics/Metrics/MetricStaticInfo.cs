/*
 * Captures the user id once at construction from Global.UserAuthInfo; UserId stays null when that
 * lookup returns false.
 */
namespace OpenMetrics.Metrics;
public class MetricsStaticInfo : IMetricsStaticInfo
{
    private readonly string _userId;

    public MetricsStaticInfo()
    {
        if (Global.UserAuthInfo.GetAuthInfoFromRegistry("CyneRex", out var userId, out var password))
        {
            _userId = userId;
        }
    }

    public string UserId => _userId;

}
