using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Последняя ошибка текущего проекта и действие, в котором она возникла.
/// </summary>
public class GetLastErrorResult : ResultBase
{
    /// <summary>
    /// Action where the last error arose, paired with LastError below.
    /// </summary>
    public string ActionId { get; set; }
    public string GroupId { get; set; }
    public string LastError { get; set; }
}
