namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Определение таблицы проекта — общая форма create (bulk), update и read (<c>GetTables</c>).
/// Флаги nullable: null при обновлении — не менять.
/// </summary>
public class TableDefinition
{
    /// <summary>Имя таблицы.</summary>
    public string Name { get; set; }

    /// <summary>Новое имя при переименовании; пусто — без смены имени.</summary>
    public string NewName { get; set; }

    /// <summary>Содержимое таблицы по умолчанию.</summary>
    public string DefaultItems { get; set; }

    public string ColSeparator { get; set; }
    public string ColSeparatorType { get; set; }
    public string RowSeparator { get; set; }
    public string RowSeparatorType { get; set; }
    public string CsvSeparator { get; set; }
    public bool? IsFirstRowContainsHeaders { get; set; }
    public bool? BindToFile { get; set; }
    public bool? SyncWithFile { get; set; }
    public string BindedFile { get; set; }
    public bool? UseSpecializedFormat { get; set; }
    public bool? LeaveBlankFile { get; set; }
    public bool? TryParseType { get; set; }
    public bool? IsCorrectDisplayInExcel { get; set; }
}
