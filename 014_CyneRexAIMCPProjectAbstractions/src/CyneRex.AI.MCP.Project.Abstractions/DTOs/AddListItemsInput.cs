using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Добавление элементов в существующий список проекта.
/// </summary>
public class AddListItemsInput : InputBase
{
    /// <summary>Имя целевого списка.</summary>
    public string Name { get; set; }

    /// <summary>Элементы списка как есть.</summary>
    public IEnumerable<string> Items { get; set; }
}
