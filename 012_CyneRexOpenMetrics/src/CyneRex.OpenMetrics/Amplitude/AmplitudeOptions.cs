namespace CyneRex.OpenMetrics.Amplitude;

// The background sender's timing (seconds) and its daily number of packets.
public class AmplitudeOptions
{
    public int Threshold { get; set; }
    public int DelaySendPacket { get; set; }
    public int DelaySendConfiguration { get; set; }
}

internal class AmplitudeClientOptions
{
    public string ApiKey { get; set; } = null!;
}
