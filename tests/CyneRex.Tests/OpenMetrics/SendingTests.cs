using CyneRex.OpenMetrics.Amplitude;
using CyneRex.OpenMetrics.Autorization;
using CyneRex.OpenMetrics.Metrics;
using CyneRex.OpenMetrics.Otlp;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging.Abstractions;
using OpenMetrics.Meters;
using OpenMetrics.Metrics;
using OpenTelemetry.Metrics;
using Xunit;

namespace CyneRex.Tests.OpenMetrics;

[Collection(OpenMetricsCollection.Name)]
public sealed class SendingTests(OpenMetricsServerFixture fixture)
{
    private string CounterFile => Path.Combine(fixture.AppData, "CyneRex", "OpenMetrics", "sentAnalytics", "analytics.bin");

    [Fact]
    public async Task Background_service_sends_the_produced_events_in_packets_up_to_the_daily_threshold()
    {
        AppContext.SetData("CyneRex.OpenMetrics.AmplitudeUrl", fixture.Server.BaseUrl + "/");
        AppContext.SetData("CyneRex.OpenMetrics.AmplitudeApiKey", OpenMetricsServerFixture.ApiKey);
        new SharedCounterStore(NullLogger<AmplitudeBackgroundService>.Instance).SafeWriteCounter(0);
        using var provider = new ServiceCollection().AddLogging().AddMetricsStaticInfo().UseAmplitudeMetricsServices()
            .Configure<AmplitudeOptions>(o => (o.Threshold, o.DelaySendConfiguration, o.DelaySendPacket) = (2, 0, 1))
            .BuildServiceProvider();
        var producer = provider.GetRequiredService<IAmplitudeProducer>();
        var sender = provider.GetServices<IHostedService>().Single();
        void Produce(params string[] types) { foreach (var type in types) producer.SendMessage(type, new Dictionary<string, object> { ["n"] = 1 }); }

        Produce("a", "b", "c");
        await sender.StartAsync(default);
        await WaitForPackets(1);
        Produce("d", "e");
        await WaitForPackets(2);
        Produce("f");
        await Task.Delay(2500);
        await sender.StopAsync(default);

        var packets = await fixture.Received("/2/httpapi");
        Assert.Equal(["a,b,c", "d,e"], packets.Select(p => string.Join(",", p!.AsArray().Select(e => (string)e!["event_type"]))));
        Assert.All(packets.SelectMany(p => p!.AsArray()), e => Assert.Equal("demo", (string)e!["user_id"]));
        Assert.Equal(2, new SharedCounterStore(NullLogger<AmplitudeBackgroundService>.Instance).ReadCounter());
    }

    private async Task WaitForPackets(int count)
    {
        for (var i = 0; i < 300 && (await fixture.Received("/2/httpapi")).Count < count; i++) await Task.Delay(100);
    }

    [Fact]
    public void Counter_store_keeps_the_day_count_for_every_process_and_starts_a_new_day_at_zero()
    {
        new SharedCounterStore(NullLogger<AmplitudeBackgroundService>.Instance).SafeWriteCounter(7);
        Assert.Equal(7, new SharedCounterStore(NullLogger<AmplitudeBackgroundService>.Instance).ReadCounter());

        File.SetLastWriteTimeUtc(CounterFile, DateTime.UtcNow.AddDays(-1));
        Assert.Equal(0, new SharedCounterStore(NullLogger<AmplitudeBackgroundService>.Instance).ReadCounter());
    }

    [Fact]
    public void AddMetricsStaticInfo_gives_the_user_of_the_stored_sign_in()
    {
        using var provider = new ServiceCollection().AddMetricsStaticInfo().BuildServiceProvider();
        Assert.Equal("demo", provider.GetRequiredService<IMetricsStaticInfo>().UserId);
    }

    [Fact]
    public async Task Otlp_exports_the_counters_of_both_meters()
    {
        Export(new ServiceCollection(), () => DiagnosticsHardwareMetrics.HardwareInfo.Add(2));

        var metrics = (await fixture.Received("/v1/metrics")).Where(m => m!["user"] == null).ToList();
        Assert.Contains(metrics, m => (string)m!["scope"] == OpenTelemetry_WellKnown.HardwareMeterName
            && (string)m["name"] == OpenTelemetry_WellKnown.HardwareInfo && (double)m["value"] == 2);
        Assert.Contains(metrics, m => (string)m!["scope"] == OpenTelemetry_WellKnown.SoftwareMeterName
            && (string)m["name"] == OpenTelemetry_WellKnown.ExecuteCommand && (double)m["value"] == 3);
    }

    [Theory]
    [InlineData(null, null, "demo")]
    [InlineData("ops", "ops-secret", "ops")]
    public async Task Handlers_fetch_a_token_and_attach_it_to_the_otlp_export(string login, string password, string user)
    {
        var services = new ServiceCollection().AddLogging()
            .Configure<CredentialsOptions>(o => (o.LoginOverride, o.PasswordHashOverride) = (login, password))
            .AddOAuth(() => fixture.Server.BaseUrl + "/").AddOtlpAuth();
        Export(services, () => { });

        var metrics = await fixture.Received("/v1/metrics");
        Assert.Contains(metrics, m => (string)m!["name"] == OpenTelemetry_WellKnown.ExecuteCommand && (string)m["user"] == user);
    }

    private void Export(IServiceCollection services, Action measure)
    {
        using var provider = services.AddOtlpMetrics(() => fixture.Server.BaseUrl + "/v1/metrics", _ => { }).BuildServiceProvider();
        var meters = provider.GetRequiredService<MeterProvider>();
        measure();
        DiagnosticsSoftwareMetrics.ExecuteAction.Add(3);
        Assert.True(meters.ForceFlush(10000));
    }
}
