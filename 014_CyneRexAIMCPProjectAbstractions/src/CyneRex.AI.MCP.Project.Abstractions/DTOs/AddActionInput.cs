using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Добавление действия в группу проекта: тип (CreationTag), опция/вариант (OptionTag),
/// параметры, привязки, выходы, ссылки на переходы при успехе и ошибке.
/// </summary>
public class AddActionInput : InputBase
{
    /// <summary>Тип действия как в проекте.</summary>
    public string CreationTag { get; set; }

    /// <summary>Вариант/опция действия.</summary>
    public string OptionTag { get; set; }

    /// <summary>Параметры действия: имя -> строковое значение как есть.</summary>
    public IDictionary<string, string> Parameters { get; set; }

    /// <summary>Выходы: имя -> строковое значение.</summary>
    public IDictionary<string, string> Results { get; set; }

    /// <summary>Привязки к данным проекта.</summary>
    public BindingsInput Bindings { get; set; }

    /// <summary>Цель перехода при успехе.</summary>
    public string SuccesLink { get; set; }

    /// <summary>Цель перехода при ошибке.</summary>
    public string FailLink { get; set; }
}
