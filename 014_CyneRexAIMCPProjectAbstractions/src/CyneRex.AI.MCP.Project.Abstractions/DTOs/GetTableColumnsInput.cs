using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Запрос колонок одной таблицы проекта по имени.
/// </summary>
public class GetTableColumnsInput : InputBase
{
    /// <summary>Имя таблицы, из которой читать.</summary>
    public string Name { get; set; }
}
