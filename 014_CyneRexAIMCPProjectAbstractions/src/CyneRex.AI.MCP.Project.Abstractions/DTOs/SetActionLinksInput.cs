using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Установка переходов действий (ветки OnSuccess / OnError / Case:N / Default).
/// </summary>
public class SetActionLinksInput : InputBase
{
    public List<ActionLink> Links { get; set; }
}
