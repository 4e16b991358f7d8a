using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Пакетное (bulk) обновление списков проекта, сопоставление по имени.
/// </summary>
public class UpdateListsInput : InputBase
{
    public IList<ListDefinition> Lists { get; set; }
}
