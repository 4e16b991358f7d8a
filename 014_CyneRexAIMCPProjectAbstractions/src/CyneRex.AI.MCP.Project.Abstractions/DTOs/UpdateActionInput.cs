namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Изменение существующего действия: те же поля, что у <see cref="AddActionInput"/>, плюс адрес действия.
/// </summary>
public class UpdateActionInput : AddActionInput
{
    public string ActionId { get; set; }
    public string GroupId { get; set; }
}
