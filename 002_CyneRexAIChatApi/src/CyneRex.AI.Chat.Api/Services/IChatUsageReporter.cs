namespace CyneRex.AI.Chat.Api.Services
{
    /// <summary>Takes chat turns for the usage statistics; never blocks the chat.</summary>
    public interface IChatUsageReporter
    {
        void Enqueue(ChatUsageReport report);
    }
}
