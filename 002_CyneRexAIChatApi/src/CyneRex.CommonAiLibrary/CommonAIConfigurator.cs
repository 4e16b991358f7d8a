using System.Text.Json;
using System.Text.Json.Serialization;

namespace CyneRex.CommonAiLibrary;

/// <summary>
/// The settings file of one AI-service module (JSON): token, serverEndpoint, defaultModels (the user's
/// saved models), factoryDefaultModels (shipped with the module, never removed) and custom. Setting
/// DefaultModels writes the file back.
/// </summary>
public sealed class CommonAIConfigurator
{
    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        PropertyNameCaseInsensitive = true,
        WriteIndented = true,
    };

    private IEnumerable<string> _defaultModels = new List<string>();
    private string _file;

    public string Token { get; set; }

    public string ServerEndpoint { get; set; }

    public bool Custom { get; set; }

    public IEnumerable<string> FactoryDefaultModels { get; set; } = new List<string>();

    public IEnumerable<string> DefaultModels
    {
        get => _defaultModels;
        set
        {
            _defaultModels = value?.ToList() ?? new List<string>();
            if (_file != null)
            {
                File.WriteAllText(_file, JsonSerializer.Serialize(this, JsonOptions));
            }
        }
    }

    public static CommonAIConfigurator Load(string file)
    {
        var configurator = JsonSerializer.Deserialize<CommonAIConfigurator>(File.ReadAllText(file), JsonOptions);
        configurator._file = file;
        return configurator;
    }
}
