using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;
using CyneRex.AI.MCP.Project.Abstractions.Enums;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Статус выполнения действия. Та же форма, что у <see cref="ExecuteActionResult"/>.
/// </summary>
public class ExecuteActionStatusResult : ResultBase
{
    /// <summary>Действие SuccesLink.</summary>
    public string SuccessActionId { get; set; }

    /// <summary>Действие FailLink.</summary>
    public string FailActionId { get; set; }

    /// <summary>Статус выполнения.</summary>
    public ExecuteActionStatus ExecuteStatus { get; set; }
}
