/*
 * Declares two static meters, one for hardware and one for software, each with long counters that
 * callers increment to record events. Meter and instrument names come from OpenTelemetry_WellKnown
 * constants. Each meter is created before its counters, because static field initializers run in
 * textual order.
 */
using System.Diagnostics.Metrics;

namespace OpenMetrics.Meters;
public static class DiagnosticsHardwareMetrics
{
    public const string ServiceName = "Hardware";
    /// <summary>
    /// The meter is created once per process when the class is first used;
    /// MeterProviderBuilderExtension registers it by its Name.
    /// </summary>
    public static readonly Meter Meter = new(OpenTelemetry_WellKnown.HardwareMeterName);

    public static readonly Counter<long> HardwareInfo = Meter.CreateCounter<long>(OpenTelemetry_WellKnown.HardwareInfo);
}

public static class DiagnosticsSoftwareMetrics
{
    public const string ServiceName = "Software";
    public static readonly Meter Meter = new(OpenTelemetry_WellKnown.SoftwareMeterName);
    public static readonly Counter<long> SelectAction = Meter.CreateCounter<long>(OpenTelemetry_WellKnown.SelectAction);
    public static readonly Counter<long> RecordAction = Meter.CreateCounter<long>(OpenTelemetry_WellKnown.RecordAction);
    public static readonly Counter<long> AddAction = Meter.CreateCounter<long>(OpenTelemetry_WellKnown.AddAction);

    public static readonly Counter<long> Tool = Meter.CreateCounter<long>(OpenTelemetry_WellKnown.InitializeBrowserTool);
    public static readonly Counter<long> BrowserTool = Meter.CreateCounter<long>(OpenTelemetry_WellKnown.InitializeBrowserTool);

    public static readonly Counter<long> SettingsPage = Meter.CreateCounter<long>(OpenTelemetry_WellKnown.InitializeBrowserTool);

    public static readonly Counter<long> ExecuteAction = Meter.CreateCounter<long>(OpenTelemetry_WellKnown.ExecuteCommand);

}
