using CyneRex.AI.Abstracts.Interfaces;

namespace CyneRex.AI.Application.Services;

/// <summary>Holds the project that the desktop app has open; empty until it tells one.</summary>
public sealed class ChatProjectProvider : IChatProjectProvider
{
    public string ProjectName { get; private set; } = string.Empty;

    public string ProjectDirectory { get; private set; } = string.Empty;

    public void Update(string projectDirectory, string projectName)
    {
        ProjectDirectory = projectDirectory ?? string.Empty;
        ProjectName = projectName ?? string.Empty;
    }
}
