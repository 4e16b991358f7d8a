namespace CyneRex.AI.Abstracts.Interfaces;

/// <summary>The project that is open in the desktop app, which chat turns are filed under.</summary>
public interface IChatProjectProvider
{
    string ProjectName { get; }

    string ProjectDirectory { get; }

    void Update(string projectDirectory, string projectName);
}
