using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Добавление строки в существующую таблицу проекта.
/// </summary>
public class AddTableRowInput : InputBase
{
    /// <summary>Имя целевой таблицы.</summary>
    public string Name { get; set; }

    /// <summary>Значения ячеек строки как есть.</summary>
    public IEnumerable<string> Values { get; set; }
}
