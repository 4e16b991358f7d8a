namespace CyneRex.AI.Domain.Entities.Chat;

/// <summary>A model offered in the chat's model picker.</summary>
public sealed class ChatModelOption
{
    public string Id { get; set; }

    public string DisplayName { get; set; }

    public bool IsUserAdded { get; set; }
}
