using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Имя списка, запрошенный срез элементов <c>Items</c> и полное количество <c>TotalCount</c>.
/// </summary>
public class GetListItemsResult : ResultBase
{
    public string Name { get; set; }
    public IEnumerable<string> Items { get; set; }
    /// <summary>
    /// Size of the whole list; Items holds only the Skip/Take slice.
    /// </summary>
    public int TotalCount { get; set; }
}
