using CyneRex.AI.MCP.Project.Abstractions.Enums;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Per-item исход пакетной (bulk) операции.
/// </summary>
public class BatchItemOutcome
{
    /// <summary>Ключевое поле элемента (например, имя).</summary>
    public string Name { get; set; }

    /// <summary>Код результата для элемента.</summary>
    public ResultCode ResultCode { get; set; }

    /// <summary>Текст per-item ошибки.</summary>
    public string Error { get; set; }
}
