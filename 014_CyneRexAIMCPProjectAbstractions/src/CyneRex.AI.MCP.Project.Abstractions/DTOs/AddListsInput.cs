using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Пакетное (bulk) создание списков проекта.
/// </summary>
public class AddListsInput : InputBase
{
    /// <summary>Определения создаваемых списков.</summary>
    public IList<ListDefinition> Lists { get; set; }
}
