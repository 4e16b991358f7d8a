using CyneRex.OpenMetrics.Amplitude;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

// Sends the buffered events to Amplitude, all that wait in one packet: first DelaySendConfiguration seconds after
// the start, then every DelaySendPacket seconds. At most Threshold packets go out a day, counted for all processes
// of the user in SharedCounterStore; events produced once they are spent are dropped.
internal sealed class AmplitudeBackgroundService(AmplitudeBuffer buffer, AmplitudeClient client, IOptions<AmplitudeOptions> options,
    ILogger<AmplitudeBackgroundService> logger) : BackgroundService
{
    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        var settings = options.Value;
        var store = new SharedCounterStore(logger);
        await Task.Delay(TimeSpan.FromSeconds(settings.DelaySendConfiguration), stoppingToken);

        while (!stoppingToken.IsCancellationRequested)
        {
            var events = buffer.TakeAll();
            store.ResetDailyCounter();
            var sent = store.ReadCounter();
            if (events.Count > 0 && sent < settings.Threshold)
            {
                try
                {
                    if (await client.Send(events, stoppingToken))
                    {
                        store.SafeWriteCounter(sent + 1);
                    }
                    else
                    {
                        logger.LogWarning("Amplitude refused a packet of {Count} events", events.Count);
                    }
                }
                catch (Exception exception) when (!stoppingToken.IsCancellationRequested)
                {
                    logger.LogWarning(exception, "Amplitude upload failed");
                }
            }

            await Task.Delay(TimeSpan.FromSeconds(settings.DelaySendPacket), stoppingToken);
        }
    }
}
