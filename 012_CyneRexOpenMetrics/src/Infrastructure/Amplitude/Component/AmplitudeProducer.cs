using CyneRex.OpenMetrics.Amplitude;
using OpenMetrics.Metrics;

// Queues an event of this user and machine for the background sender.
internal sealed class AmplitudeProducer(AmplitudeBuffer buffer, IMetricsStaticInfo staticInfo) : IAmplitudeProducer
{
    public void SendMessage(string eventType, IReadOnlyDictionary<string, object> eventProperties)
    {
        buffer.Add(new AmplitudeEvent
        {
            EventType = eventType,
            UserId = staticInfo.UserId,
            DeviceId = Environment.MachineName,
            Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            EventProperties = eventProperties,
        });
    }
}
