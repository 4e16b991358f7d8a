using System.Collections.Generic;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Скалярная часть привязок плюс произвольные вложенные коллекции имя->колонки.
/// </summary>
public class BindingsInput
{
    /// <summary>Имя класса привязок.</summary>
    public string Discriminator { get; set; }

    /// <summary>Строковые свойства привязок: имя -> значение как есть.</summary>
    public IDictionary<string, string> Scalars { get; set; }

    /// <summary>Вложенные коллекции привязок: имя коллекции -> список строк (имя колонки -> значение).</summary>
    public IDictionary<string, IList<IDictionary<string, string>>> NestedArrays { get; set; }
}
