using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Результат изменения действия.
/// </summary>
public class UpdateActionResult : ResultBase
{
    /// <summary>Валидационные ошибки, если изменение отклонено.</summary>
    public IList<ValidationErrorDto> ValidationErrors { get; set; }
}
