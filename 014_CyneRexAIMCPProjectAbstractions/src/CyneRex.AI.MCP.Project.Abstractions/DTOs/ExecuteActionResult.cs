using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;
using CyneRex.AI.MCP.Project.Abstractions.Enums;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Исход выполнения действия: следующие действия для успеха и ошибки и статус выполнения.
/// </summary>
public class ExecuteActionResult : ResultBase
{
    /// <summary>Действие SuccesLink.</summary>
    public string SuccessActionId { get; set; }

    /// <summary>Действие FailLink.</summary>
    public string FailActionId { get; set; }

    /// <summary>Статус выполнения.</summary>
    public ExecuteActionStatus ExecuteStatus { get; set; }
}
