namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Определение переменной проекта — общая форма create (bulk), update и read (<c>GetVariables</c>).
/// </summary>
public class VariableDefinition
{
    public string Name { get; set; }

    /// <summary>Новое имя при переименовании; пусто — без смены имени.</summary>
    public string NewName { get; set; }

    public string DefaultValue { get; set; }
    public string Comment { get; set; }
    public string Group { get; set; }
}
