/*
 * Exposes user, product, application, platform, operating-system and language details as strings,
 * each get-only with no setter in this contract.
 */
namespace CyneRex.OpenMetrics.Amplitude
{
    public interface IAmplitudeStaticInfo
    {
        string UserId { get; }
        string ProductId { get; }
        string ProductName { get; }
        string ProductLocale { get; }
        string AppVersion { get; }
        string Platform { get; }
        string OsName { get; }
        string OsVersion { get; }
        string Language { get; }
    }
}
