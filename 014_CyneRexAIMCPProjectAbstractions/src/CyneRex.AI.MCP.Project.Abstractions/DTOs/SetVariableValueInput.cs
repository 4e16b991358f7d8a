using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Установка текущего значения переменной.
/// </summary>
public class SetVariableValueInput : InputBase
{
    public string Name { get; set; }
    public string Value { get; set; }
}
