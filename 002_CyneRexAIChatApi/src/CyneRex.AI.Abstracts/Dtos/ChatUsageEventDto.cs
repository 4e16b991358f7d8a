namespace CyneRex.AI.Abstracts.Dtos;

/// <summary>One chat turn as sent to the usage-statistics API.</summary>
public sealed class ChatUsageEventDto
{
    public string EventId { get; set; }

    public string Product { get; set; }

    public string Contour { get; set; }

    public string AppVersion { get; set; }

    public string SessionId { get; set; }

    public string Mode { get; set; }

    public string Model { get; set; }

    public string RequestText { get; set; }

    public string ResponseText { get; set; }

    public long LatencyMs { get; set; }
}
