/*
 * Configures OpenTelemetry metrics with an OTLP exporter over HTTP protobuf. It adds the
 * hardware-info and software metric sources, then hands the same builder to the caller's configure
 * delegate so the caller can extend it.
 */
using Diagnostic.DataCollectors;
using Microsoft.Extensions.DependencyInjection;
using OpenMetrics.Meters;
using OpenMetrics.Metrics;
using OpenTelemetry.Exporter;
using OpenTelemetry.Metrics;
using System;
using CyneRex.OpenMetrics.Autorization;

namespace CyneRex.OpenMetrics.Otlp
{
    public static class ServiceCollectionOtlpExtension
    {
        public static IServiceCollection AddOtlpMetrics(this IServiceCollection services, Func<string> url,  Action<MeterProviderBuilder> configure)
        {

            services.AddOpenTelemetry().WithMetrics(builer =>
            {
                builer.AddOtlpExporter((o, readerOptions) =>
                {                    
                    o.Protocol = OtlpExportProtocol.HttpProtobuf;
                    // A null url delegate or a null result makes the Uri constructor throw.
                    o.Endpoint = new Uri(url?.Invoke());
                }).AddDiagnosticsHardwareInfoMetrics().AddDiagnosticsSoftwareMetrics();
                // Runs after the exporter and built-in sources are added. A null configure throws
                // when this lambda runs.
                configure(builer);
            });

            return services;
        }
    }
}
