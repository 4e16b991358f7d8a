/*
 * Registers the Amplitude sending pipeline: a singleton buffer and producer, a typed HTTP client
 * with a fixed base address, a singleton client given the API key, and a hosted background service
 * with fixed threshold and delay options.
 */
using Microsoft.Extensions.DependencyInjection;

namespace CyneRex.OpenMetrics.Amplitude;
public static class ServiceCollectionAmplitudeExtension
{
    public static IServiceCollection UseAmplitudeMetricsServices(this IServiceCollection services)
    {
        // Building the Uri here means an invalid base address throws at registration, not on the
        // first request.
        var uri = new Uri(WellKnown.BaseAmplitudeHttpOptions);
        var apiKey = WellKnown.AmplitudeApiKey;

        services.AddSingleton<AmplitudeBuffer>();
        services.AddSingleton<IAmplitudeProducer, AmplitudeProducer>();

        services
             .AddHttpClient<AmplitudeHttpClient>(httpClient =>
             {
                 httpClient.BaseAddress = uri;
             });

        services
            .AddSingleton<AmplitudeClient>()
            .Configure<AmplitudeClientOptions>(options =>
            {
                options.ApiKey = apiKey;
            });

        services
            .AddHostedService<AmplitudeBackgroundService>()
            .Configure<AmplitudeOptions>(h =>
            {
                h.Threshold = 30;
                h.DelaySendPacket = 120;
                h.DelaySendConfiguration = 30;
            });

        return services;
    }
}
