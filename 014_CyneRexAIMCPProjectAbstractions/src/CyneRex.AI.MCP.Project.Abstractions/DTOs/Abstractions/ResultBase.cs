using CyneRex.AI.MCP.Project.Abstractions.Enums;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

/// <summary>
/// База всех результатов NeuroBot API: код результата и текст ошибки.
/// </summary>
public abstract class ResultBase
{
    public ResultCode ResultCode { get; set; }
    public string Error { get; set; }
}
