using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Определение Google-таблицы проекта — общая форма create (bulk) и read (<c>GetGoogleSpreadsheets</c>).
/// </summary>
public class GoogleSpreadsheetDefinition
{
    /// <summary>Имя таблицы.</summary>
    public string Name { get; set; }

    /// <summary>Новое имя при переименовании; пусто — без смены имени.</summary>
    public string NewName { get; set; }

    /// <summary>URL привязанной таблицы.</summary>
    public string BindedURL { get; set; }

    /// <summary>Синхронизация с Google.</summary>
    public bool? SyncWithGoogle { get; set; }

    /// <summary>
    /// Column and row separators each come with a matching type field.
    /// </summary>
    public string ColSeparator { get; set; }
    public string ColSeparatorType { get; set; }
    public string RowSeparator { get; set; }
    public string RowSeparatorType { get; set; }
    /// <summary>
    /// Nullable bools have three states: true, false and not set.
    /// </summary>
    public bool? IsFirstRowContainsHeaders { get; set; }
    public bool? IsUseAtomicAppending { get; set; }
    public bool? IsMemorizePinnedRowsAndCols { get; set; }

    /// <summary>Содержимое таблицы по умолчанию.</summary>
    public string DefaultItems { get; set; }
}
