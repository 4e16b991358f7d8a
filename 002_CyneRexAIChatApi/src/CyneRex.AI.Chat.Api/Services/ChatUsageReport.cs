namespace CyneRex.AI.Chat.Api.Services
{
    /// <summary>One chat turn to report: what was asked, what came back and how long it took.</summary>
    public sealed class ChatUsageReport
    {
        public string SessionId { get; set; }

        public string Mode { get; set; }

        public string Model { get; set; }

        public string RequestText { get; set; }

        public string ResponseText { get; set; }

        public long LatencyMs { get; set; }
    }
}
