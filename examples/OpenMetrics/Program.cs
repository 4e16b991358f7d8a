// Example of the metrics library (012): registers its services in a host, then sends one Amplitude event for each
// command-line argument through the background sender, and counts them on the diagnostics meters, exported over
// OTLP with a bearer token from the identity provider. Addresses, key and credentials come from appsettings.json.
// Usage: OpenMetrics EVENT_TYPE...
using CyneRex.OpenMetrics.Amplitude;
using CyneRex.OpenMetrics.Autorization;
using CyneRex.OpenMetrics.Metrics;
using CyneRex.OpenMetrics.Otlp;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using OpenMetrics.Meters;
using OpenMetrics.Metrics;
using OpenTelemetry.Metrics;

var builder = Host.CreateApplicationBuilder(new HostApplicationBuilderSettings { Args = args, ContentRootPath = AppContext.BaseDirectory });
var config = builder.Configuration;
AppContext.SetData("CyneRex.OpenMetrics.AmplitudeUrl", config["Amplitude:Url"]);
AppContext.SetData("CyneRex.OpenMetrics.AmplitudeApiKey", config["Amplitude:ApiKey"]);

builder.Services
    .AddMetricsStaticInfo()
    .UseAmplitudeMetricsServices()
    .Configure<AmplitudeOptions>(config.GetSection("Amplitude"))
    .Configure<CredentialsOptions>(config.GetSection(CredentialsOptions.SectionName))
    .AddOAuth(() => config["IdP:Url"]!)
    .AddOtlpAuth()
    .AddOtlpMetrics(() => config["Otlp:Url"]!, _ => { });

using var host = builder.Build();
await host.StartAsync();

var producer = host.Services.GetRequiredService<IAmplitudeProducer>();
foreach (var eventType in args)
{
    producer.SendMessage(eventType, new Dictionary<string, object> { ["source"] = "example" });
    DiagnosticsSoftwareMetrics.ExecuteAction.Add(1);
}
DiagnosticsHardwareMetrics.HardwareInfo.Add(1);
Console.WriteLine($"user {host.Services.GetRequiredService<IMetricsStaticInfo>().UserId ?? "(no stored sign-in)"}: {args.Length} events queued");

// The background sender sends its first packet DelaySendConfiguration seconds after the start.
await Task.Delay(TimeSpan.FromSeconds(config.GetValue<int>("Amplitude:DelaySendConfiguration") + 1));
// The counters go out now, while the host's services (the token's among them) are still there.
host.Services.GetRequiredService<MeterProvider>().ForceFlush();
await host.StopAsync();
Console.WriteLine("sent");
