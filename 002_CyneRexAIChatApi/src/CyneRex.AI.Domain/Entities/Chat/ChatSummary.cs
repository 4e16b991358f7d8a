namespace CyneRex.AI.Domain.Entities.Chat;

/// <summary>A saved chat as the chats list shows it: what it ran with and under which project.</summary>
public class ChatSummary
{
    public string SessionId { get; set; }

    /// <summary>The chat's first user message.</summary>
    public string Title { get; set; }

    public string Service { get; set; }

    public string Model { get; set; }

    public string Mode { get; set; }

    public string ProjectName { get; set; }

    public string ProjectDirectory { get; set; }

    public DateTime UpdatedAt { get; set; }
}

/// <summary>A saved chat with its messages, as kept on disk.</summary>
public sealed class ChatRecord : ChatSummary
{
    public List<SeedMessageDto> Messages { get; set; } = new();
}
