using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Определение списка проекта — общая форма create (bulk) и read (<c>GetLists</c>).
/// </summary>
public class ListDefinition
{
    /// <summary>Имя списка.</summary>
    public string Name { get; set; }

    /// <summary>Новое имя при переименовании; пусто — без смены имени.</summary>
    public string NewName { get; set; }

    /// <summary>Разделитель элементов.</summary>
    public string Splitter { get; set; }

    /// <summary>Тип разделителя.</summary>
    public string SplitterType { get; set; }

    /// <summary>Привязать список к файлу.</summary>
    public bool? BindToFile { get; set; }

    /// <summary>Синхронизировать список с файлом.</summary>
    public bool? SyncWithFile { get; set; }

    /// <summary>Файл списка.</summary>
    public string BindedFile { get; set; }

    /// <summary>Оставлять файл пустым.</summary>
    public bool? LeaveBlankFile { get; set; }

    /// <summary>Элементы списка.</summary>
    public IList<string> DefaultItems { get; set; }
}
