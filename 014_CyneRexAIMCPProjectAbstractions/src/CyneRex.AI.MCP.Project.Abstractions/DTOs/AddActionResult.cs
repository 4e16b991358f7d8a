using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Результат добавления действия: адрес созданного действия.
/// </summary>
public class AddActionResult : ResultBase
{
    /// <summary>
    /// Address of the created action, given as group and action id.
    /// </summary>
    public string ActionId { get; set; }
    public string GroupId { get; set; }

    /// <summary>Валидационные ошибки, если действие отклонено.</summary>
    public IList<ValidationErrorDto> ValidationErrors { get; set; }
}
