using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Product variant and version string.
/// </summary>
public class GetProductVersionResult : ResultBase
{
    /// <summary>Вариант продукта.</summary>
    public string ProductVariant { get; set; }

    /// <summary>Версия продукта.</summary>
    public string ProductVersion { get; set; }
}
