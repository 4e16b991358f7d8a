/*
 * Subscribes an OpenTelemetry meter provider, by name, to the hardware or the software meter so
 * their counter measurements are collected; both methods return the builder for chaining.
 */
using OpenTelemetry.Metrics;

namespace OpenMetrics.Meters;
public static class MeterProviderBuilderExtension
{
    public static MeterProviderBuilder AddDiagnosticsHardwareInfoMetrics(this MeterProviderBuilder meter)
    {
        return meter.AddMeter(DiagnosticsHardwareMetrics.Meter.Name);
    }

    public static MeterProviderBuilder AddDiagnosticsSoftwareMetrics(this MeterProviderBuilder meter)
    {
        return meter.AddMeter(DiagnosticsSoftwareMetrics.Meter.Name);
    }
}
