using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Запрос страницы элементов одного списка проекта по имени.
/// </summary>
public class GetListItemsInput : InputBase
{
    /// <summary>Имя списка, из которого читать.</summary>
    public string Name { get; set; }

    /// <summary>Смещение стартовой позиции страницы.</summary>
    public int Skip { get; set; }

    /// <summary>Размер страницы (максимальное количество элементов); по умолчанию 1000.</summary>
    public int Take { get; set; } = 1000;
}
