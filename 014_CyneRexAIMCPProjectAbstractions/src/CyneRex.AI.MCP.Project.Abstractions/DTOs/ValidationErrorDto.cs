using System.Collections.Generic;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Ошибка валидации параметра действия, возвращённая ProjectMaker.
/// </summary>
public class ValidationErrorDto
{
    public string ParameterName { get; set; }
    public string Code { get; set; }
    public string Message { get; set; }
    public IList<string> Expected { get; set; }
    public string Got { get; set; }
}
