namespace CyneRex.AI.Domain.Entities.Chat;

/// <summary>The chat's starting choices: service, model, mode and generation parameters.</summary>
public sealed class ChatConfiguration
{
    public string DefaultService { get; set; }

    public string DefaultModel { get; set; }

    public string DefaultMode { get; set; } = "Agent";

    public double Temperature { get; set; } = 0.7;

    public int MaxTokens { get; set; } = 1000;
}
