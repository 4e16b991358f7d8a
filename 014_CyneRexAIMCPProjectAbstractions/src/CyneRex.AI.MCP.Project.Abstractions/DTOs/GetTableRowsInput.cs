using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Запрос страницы строк одной таблицы проекта по имени.
/// </summary>
public class GetTableRowsInput : InputBase
{
    /// <summary>Имя таблицы, из которой читать.</summary>
    public string Name { get; set; }

    /// <summary>Смещение стартовой позиции страницы.</summary>
    public int Skip { get; set; }

    /// <summary>Размер страницы (максимальное количество строк); по умолчанию 1000.</summary>
    public int Take { get; set; } = 1000;
}
