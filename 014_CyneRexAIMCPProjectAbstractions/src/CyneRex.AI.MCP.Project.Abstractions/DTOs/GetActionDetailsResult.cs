using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Детали действия (get_action_details): тег действия, тег опций, параметры,
/// выходы, привязки и ссылки на переходы.
/// </summary>
public class GetActionDetailsResult : ResultBase
{
    /// <summary>
    /// Address of the described action. Each Links entry uses the branch names OnSuccess, OnError,
    /// Case:N or Default.
    /// </summary>
    public string ActionId { get; set; }
    public string GroupId { get; set; }

    /// <summary>Тег типа действия.</summary>
    public string CreationTag { get; set; }

    /// <summary>Тег опций действия (строковая форма).</summary>
    public string OptionTag { get; set; }

    /// <summary>Параметры действия и их строковые значения.</summary>
    public IDictionary<string, string> Parameters { get; set; }

    /// <summary>Выходы действия.</summary>
    public IDictionary<string, string> Results { get; set; }

    /// <summary>Тип привязок действия.</summary>
    public string FinderType { get; set; }

    /// <summary>Привязки действия: имя -> значение.</summary>
    public IDictionary<string, object> Finder { get; set; }

    /// <summary>Ссылки на переходы.</summary>
    public IList<ActionLink> Links { get; set; }
}
