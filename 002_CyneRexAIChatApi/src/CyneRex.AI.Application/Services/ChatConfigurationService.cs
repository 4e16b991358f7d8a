using CyneRex.AI.Domain.Entities.Chat;

namespace CyneRex.AI.Application.Services;

/// <summary>Hands the chat UI its configured starting choices.</summary>
public sealed class ChatConfigurationService
{
    private readonly ChatConfiguration _configuration;

    public ChatConfigurationService(ChatConfiguration configuration)
    {
        _configuration = configuration ?? new ChatConfiguration();
    }

    public ChatConfiguration GetConfiguration() => _configuration;
}
