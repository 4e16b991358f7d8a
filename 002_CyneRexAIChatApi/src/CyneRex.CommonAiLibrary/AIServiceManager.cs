using CyneRex.AI.Abstracts.Interfaces;

namespace CyneRex.CommonAiLibrary;

/// <summary>The AI-service modules of one folder: one settings file (*.json) each, named by the file.</summary>
public sealed class AIServiceManager : IAIServiceManager
{
    private readonly Dictionary<string, CommonAIModule> _modules;

    public AIServiceManager(string folder)
    {
        _modules = Directory.GetFiles(folder, "*.json")
            .OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(Path.GetFileNameWithoutExtension, f => new CommonAIModule(f), StringComparer.OrdinalIgnoreCase);
    }

    public IAIService FindModuleByName(string name) =>
        name != null && _modules.TryGetValue(name, out var module) ? module : null;

    public IEnumerable<string> GetModuleNamesWithoutExtension() => _modules.Keys.ToList();

    public bool IsCustomModule(string name) =>
        name != null && _modules.TryGetValue(name, out var module) && module.GetConfiguration().Custom;
}
