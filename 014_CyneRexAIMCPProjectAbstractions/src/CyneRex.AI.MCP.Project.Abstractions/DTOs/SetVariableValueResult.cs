using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Результат установки значения переменной.
/// </summary>
public class SetVariableValueResult : ResultBase
{
}
