using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Запрос значения одной переменной проекта по имени.
/// </summary>
public class GetVariableValueInput : InputBase
{
    /// <summary>Имя переменной.</summary>
    public string Name { get; set; }
}
