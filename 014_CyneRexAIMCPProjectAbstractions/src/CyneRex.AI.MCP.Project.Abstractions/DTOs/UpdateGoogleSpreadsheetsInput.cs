using System.Collections.Generic;
using CyneRex.AI.MCP.Project.Abstractions.DTOs.Abstractions;

namespace CyneRex.AI.MCP.Project.Abstractions.DTOs;

/// <summary>
/// Пакетное (bulk) обновление Google-таблиц проекта, сопоставление по имени.
/// </summary>
public class UpdateGoogleSpreadsheetsInput : InputBase
{
    public IList<GoogleSpreadsheetDefinition> GoogleSpreadsheets { get; set; }
}
