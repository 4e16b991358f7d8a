using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Имя переменной, текущее <c>Value</c> и значение по умолчанию <c>DefaultValue</c>.
/// </summary>
public class GetVariableValueResult : ResultBase
{
    public string Name { get; set; }
    /// <summary>
    /// Current value, returned next to the default value.
    /// </summary>
    public string Value { get; set; }
    public string DefaultValue { get; set; }
}
