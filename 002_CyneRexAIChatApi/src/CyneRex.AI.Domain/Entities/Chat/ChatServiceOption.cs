namespace CyneRex.AI.Domain.Entities.Chat;

/// <summary>An AI service offered in the chat's service picker.</summary>
public sealed class ChatServiceOption
{
    public string Id { get; set; }

    public string DisplayName { get; set; }

    public bool IsCustom { get; set; }
}
