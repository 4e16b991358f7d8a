using System.Collections.Generic;

namespace CyneRex.AI.MCP.Project.Abstractions.Graph;

/// <summary>
/// Сырое действие проекта для построения графа. Цели в полях Raw* пока сырые, включая
/// префиксные варианты "0|uuid" и "0" — резолв выполняет билдер.
/// SwitchCasesRaw — упорядоченный список сырых целей веток switch.
/// </summary>
public sealed class GraphSourceAction
{
    public string ActionId { get; set; }
    public string Type { get; set; }
    public string OptionTag { get; set; }
    public string Comment { get; set; }
    public string UserText { get; set; }

    public bool Disabled { get; set; }
    public bool IsSwitch { get; set; }

    public string OnSuccessRaw { get; set; }
    /// <summary>
    /// The builder uses this only when OnSuccessRaw is empty, and takes it as-is without checking
    /// it against the map.
    /// </summary>
    public string ImplicitNextId { get; set; }
    public string OnErrorRaw { get; set; }
    public string SwitchDefaultRaw { get; set; }
    public IReadOnlyList<string> SwitchCasesRaw { get; set; }
}
