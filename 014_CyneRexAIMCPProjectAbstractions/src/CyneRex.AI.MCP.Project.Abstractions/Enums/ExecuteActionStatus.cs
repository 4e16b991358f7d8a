namespace CyneRex.AI.MCP.Project.Abstractions.Enums;

/// <summary>
/// Статус выполнения действия; значения задаёт ProjectMaker.
/// </summary>
public enum ExecuteActionStatus
{
    NotExecuted,
    Success,
    Fail
}
