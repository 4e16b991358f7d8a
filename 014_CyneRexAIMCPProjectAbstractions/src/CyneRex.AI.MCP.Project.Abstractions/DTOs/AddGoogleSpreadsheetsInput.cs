using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Пакетное (bulk) создание Google-таблиц проекта.
/// </summary>
public class AddGoogleSpreadsheetsInput : InputBase
{
    /// <summary>Определения создаваемых Google-таблиц.</summary>
    public IList<GoogleSpreadsheetDefinition> GoogleSpreadsheets { get; set; }
}
