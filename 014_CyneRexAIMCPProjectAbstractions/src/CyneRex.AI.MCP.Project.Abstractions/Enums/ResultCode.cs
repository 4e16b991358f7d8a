namespace CyneRex.AI.MCP.Project.Abstractions.Enums;

/// <summary>
/// Код результата вызова NeuroBot API. Success, OK и RESULT_OK — одно значение.
/// </summary>
public enum ResultCode
{
    Success = 0,
    OK = Success,
    RESULT_OK = Success,
    ValidationFailed = 1,
    Failed = 2
}
