namespace CyneRex.AI.Abstracts.Interfaces;

/// <summary>The provider modules loaded from files; a module's name is its file name without the extension.</summary>
public interface IAIServiceManager
{
    IAIService FindModuleByName(string name);

    IEnumerable<string> GetModuleNamesWithoutExtension();

    bool IsCustomModule(string name);
}
