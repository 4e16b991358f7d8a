/*
 * Builds the schema entry for the Table action category: Build starts from Define for the Table
 * action type, sets a title and summary, and registers sixteen actions, each with a short summary
 * and a private builder method. Every builder gets an ActionTypeBuilder and declares one Variant
 * with the same enum value it was registered under. Each Variant lists parameters, each with a
 * kind, optional Required or RequiredWhen rules, allowed values, a description and sometimes an
 * example, plus any named results. No fields or shared state exist. The builders only describe
 * parameters; none of them reads or changes a table.
 */
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.Table;
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;

using static CyneRex.TemplateManipulator.Schema.Builder.Category;

namespace CyneRex.TemplateManipulator.Schema.Categories
{
    /// <summary>
    /// Static holder with no instances; the category comes from Build and the per-action builders
    /// below.
    /// </summary>
    public static class TableCategory
    {
        /// <summary>
        /// Expression-bodied, so the whole Define chain runs again on every call instead of being
        /// cached. Each Action call pairs an enum value with a method group, and that builder
        /// passes the same value to Variant. For example, GetSell here goes with BuildGetCell,
        /// which also uses GetSell. When adding an action, keep the two values in step and finish
        /// the chain with Build, which turns the builder into the ActionCategory.
        /// </summary>
        public static ActionCategory Build() => Define(ActionAvailableTypeV4.Table)
            .Title("Table")
            .Summary("Operations on table variables: rows / cells / columns, sort, " +
                     "deduplicate, save, bind to file or Google Sheet.")

            .Action(TableActionTypeV4.AddRow,        "Add row — append a row to the table.", BuildAddRow)
            .Action(TableActionTypeV4.GetRow,        "Get row — retrieve a row by index, optionally filtered.", BuildGetRow)
            .Action(TableActionTypeV4.GetRowCount,   "Get row count — number of rows.", BuildGetRowCount)
            .Action(TableActionTypeV4.GetColCount,   "Get column count — number of columns.", BuildGetColCount)
            .Action(TableActionTypeV4.GetSell,       "Get cell — read a single cell value.", BuildGetCell)
            .Action(TableActionTypeV4.SetSell,       "Set cell — write a single cell value.", BuildSetCell)
            .Action(TableActionTypeV4.Sort,          "Sort — sort table rows by columns.", BuildSort)
            .Action(TableActionTypeV4.DeleteRow,     "Delete row — remove rows.", BuildDeleteRow)
            .Action(TableActionTypeV4.DeleteColumn,  "Delete column — remove a column.", BuildDeleteColumn)
            .Action(TableActionTypeV4.GetColumnToList,"Get column to list — copy a column into a list variable.", BuildGetColumnToList)
            .Action(TableActionTypeV4.AddListToTable,"Add list to table — fill a column from a list variable.", BuildAddListToTable)
            .Action(TableActionTypeV4.SaveToFile,    "Save to file — save the table to a file.", BuildSaveToFile)
            .Action(TableActionTypeV4.BindToFile,    "Bind to file — keep the table synced with a file on disk.", BuildBindToFile)
            .Action(TableActionTypeV4.BindToGoogle,  "Bind to Google Spreadsheet — sync the table with a Google Sheet.", BuildBindToGoogle)
            .Action(TableActionTypeV4.Reload,        "Reload — re-pull a Google-bound table from its source.", BuildReload)
            .Action(TableActionTypeV4.RemoveDuplicates,"Remove duplicates — drop duplicate rows by selected columns.", BuildRemoveDuplicates)
            .Build();

        // -------- per-action builders --------

        private static void BuildAddRow(ActionTypeBuilder a) => a.Variant(
            TableActionTypeV4.AddRow,
            "Append a row to the table. Value is a single literal string with cells " +
            "separated by the table's column delimiter; macro values are resolved at " +
            "runtime. To pull from project lists, use AddListToTable (one column at a " +
            "time) or write a CSharp/JavaScript cube — there is no `{-Lists.X-}` macro.",
            v => v
                .Param(ActionTableParametersTypeV4.Table, p => p
                    .OfKind(ParameterKind.TableName).Required()
                    .Description("Table variable name."))
                .Param(ActionTableParametersTypeV4.String, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Row data as a single string — cells joined by the table's " +
                                 "ColSeparator (default ';'). Cells can be literals or " +
                                 "{-Variable.NAME-} macros (variable values resolved at runtime). " +
                                 "There are NO indexing macros — {-Lists.NAME[i]-}, " +
                                 "{-List.NAME.Item-}, {-Table.NAME.Cell(r,c)-} all do NOT exist. " +
                                 "To fill rows in a loop from parallel lists by index, use " +
                                 "OwnCode|CSharp with project.Lists[\"X\"][i] (or read each list " +
                                 "element into a Variable on each iteration via List|GetString and " +
                                 "substitute {-Variable.X-}). To populate a column from an existing " +
                                 "list in one shot, use Table|AddListToTable instead of this cube.")
                    .Example("{-Variable.Title-};{-Variable.Price-};{-Variable.Seller-};{-Variable.Url-}")));

        /// <summary>
        /// RowIndex is a String kind rather than Int, so it can take the words First, Last or
        /// Random as well as a number. DeleteRow is required and limited to "true" and "false".
        /// DeleteType and Regex have no Required call, so they can be left unset when no filter is
        /// used. It declares two results, so the row can go into separate variables, a list, or
        /// both.
        /// </summary>
        private static void BuildGetRow(ActionTypeBuilder a) => a.Variant(
            TableActionTypeV4.GetRow, "Get a row from the table.",
            v => v
                .Param(ActionTableParametersTypeV4.Table, p => p
                    .OfKind(ParameterKind.TableName).Required()
                    .Description("Table variable name."))
                .Param(ActionTableParametersTypeV4.RowIndex, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Row selector: First, Last, Random or 0-based row number.")
                    .Example("First"))
                .Param(ActionTableParametersTypeV4.DeleteRow, p => p
                    .OfKind(ParameterKind.Bool).Required().Values("true", "false")
                    .Description("If true, delete the row after retrieval."))
                .Param(ActionTableParametersTypeV4.DeleteType, p => p
                    .OfKind(ParameterKind.Enum).Values<TableDeleteTypeV4>()
                    .Description("Filter type for selecting the row."))
                .Param(ActionTableParametersTypeV4.Regex, p => p
                    .OfKind(ParameterKind.Regex)
                    .Description("Regex/text filter (per DeleteType)."))
                .Result("OutputVariables", "Map columns to named variables.")
                .Result("OutputList", "Variable to receive the row as a list of cells."));

        /// <summary>
        /// Smallest shape in the category: only the required table name and one OutputVariable
        /// result. GetColCount below copies it and changes only the enum value and the wording.
        /// </summary>
        private static void BuildGetRowCount(ActionTypeBuilder a) => a.Variant(
            TableActionTypeV4.GetRowCount, "Get the number of rows in the table.",
            v => v
                .Param(ActionTableParametersTypeV4.Table, p => p
                    .OfKind(ParameterKind.TableName).Required()
                    .Description("Table variable name."))
                .Result("OutputVariable", "Variable to store the row count."));

        /// <summary>
        /// Same parameter and result layout as GetRowCount. Only the action type and descriptions
        /// tell the two apart, so a change to one may need mirroring in the other.
        /// </summary>
        private static void BuildGetColCount(ActionTypeBuilder a) => a.Variant(
            TableActionTypeV4.GetColCount, "Get the number of columns in the table.",
            v => v
                .Param(ActionTableParametersTypeV4.Table, p => p
                    .OfKind(ParameterKind.TableName).Required()
                    .Description("Table variable name."))
                .Result("OutputVariable", "Variable to store the column count."));

        /// <summary>
        /// RowNumber and CellIndex use the Int kind, unlike GetRow's string RowIndex, so the First,
        /// Last and Random selectors do not apply here. Both are 0-based: RowNumber 2 with
        /// CellIndex 0 names the first cell of the third row. The registration in Build must keep
        /// using the GetSell enum member, because the variant is keyed by it.
        /// </summary>
        private static void BuildGetCell(ActionTypeBuilder a) => a.Variant(
            TableActionTypeV4.GetSell, "Get a single cell value (note: enum value is 'GetSell' for legacy reasons).",
            v => v
                .Param(ActionTableParametersTypeV4.Table, p => p
                    .OfKind(ParameterKind.TableName).Required()
                    .Description("Table variable name."))
                .Param(ActionTableParametersTypeV4.RowNumber, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("0-based row index."))
                .Param(ActionTableParametersTypeV4.CellIndex, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("0-based column index."))
                .Result("OutputVariable", "Variable to store the cell value."));

        /// <summary>
        /// Takes the same three addressing parameters as GetCell, plus a required String value. It
        /// declares no Result, so the write happens inside the table and nothing comes back to a
        /// variable. RowNumber 0, CellIndex 1 and value "x" puts "x" in the second column of the
        /// first row.
        /// </summary>
        private static void BuildSetCell(ActionTypeBuilder a) => a.Variant(
            TableActionTypeV4.SetSell, "Set a single cell value (note: enum value is 'SetSell' for legacy reasons).",
            v => v
                .Param(ActionTableParametersTypeV4.Table, p => p
                    .OfKind(ParameterKind.TableName).Required()
                    .Description("Table variable name."))
                .Param(ActionTableParametersTypeV4.RowNumber, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("0-based row index."))
                .Param(ActionTableParametersTypeV4.CellIndex, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("0-based column index."))
                .Param(ActionTableParametersTypeV4.String, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Value to write.")));

        /// <summary>
        /// All four parameters are required. ByColumns is a String holding comma-separated 0-based
        /// indices, so the example "0,2" names the first and third columns. AscDesc accepts exactly
        /// the two listed strings, so "Acs" must be supplied in that spelling. SortType chooses
        /// between text and number comparison, so "10" and "9" can order differently depending on
        /// it.
        /// </summary>
        private static void BuildSort(ActionTypeBuilder a) => a.Variant(
            TableActionTypeV4.Sort, "Sort the table by one or more columns.",
            v => v
                .Param(ActionTableParametersTypeV4.Table, p => p
                    .OfKind(ParameterKind.TableName).Required()
                    .Description("Table variable name."))
                .Param(ActionTableParametersTypeV4.ByColumns, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Comma-separated 0-based column indices to sort by.")
                    .Example("0,2"))
                .Param(ActionTableParametersTypeV4.AscDesc, p => p
                    .OfKind(ParameterKind.Enum).Required().Values("Acs", "Desc")
                    .Description("Sort order ('Acs' is ascending — legacy spelling)."))
                .Param(ActionTableParametersTypeV4.SortType, p => p
                    .OfKind(ParameterKind.Enum).Required().Values("Alphabetic", "Numeric")
                    .Description("Comparison type.")));

        /// <summary>
        /// Shares RowIndex, DeleteType and Regex with GetRow, but its selector words differ. GetRow
        /// offers First, Last, Random or a number; this one offers All, First, Last, Number and
        /// ByRegex. As in GetRow, DeleteType and Regex are optional, so a plain positional delete
        /// needs only Table and RowIndex.
        /// </summary>
        private static void BuildDeleteRow(ActionTypeBuilder a) => a.Variant(
            TableActionTypeV4.DeleteRow, "Delete rows from the table.",
            v => v
                .Param(ActionTableParametersTypeV4.Table, p => p
                    .OfKind(ParameterKind.TableName).Required()
                    .Description("Table variable name."))
                .Param(ActionTableParametersTypeV4.RowIndex, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Row selector: All / First / Last / Number / ByRegex."))
                .Param(ActionTableParametersTypeV4.DeleteType, p => p
                    .OfKind(ParameterKind.Enum).Values<TableDeleteTypeV4>()
                    .Description("Filter type for selecting rows."))
                .Param(ActionTableParametersTypeV4.Regex, p => p
                    .OfKind(ParameterKind.Regex)
                    .Description("Regex/text filter (per DeleteType).")));

        /// <summary>
        /// The column is addressed through the ColumnIndex key. The other column-based actions use
        /// CellIndex or ListColumnIndex for the same idea, so the key here cannot be swapped for
        /// theirs without changing what the schema advertises.
        /// </summary>
        private static void BuildDeleteColumn(ActionTypeBuilder a) => a.Variant(
            TableActionTypeV4.DeleteColumn, "Delete a column from the table.",
            v => v
                .Param(ActionTableParametersTypeV4.Table, p => p
                    .OfKind(ParameterKind.TableName).Required()
                    .Description("Table variable name."))
                .Param(ActionTableParametersTypeV4.ColumnIndex, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("0-based column index to delete.")));

        /// <summary>
        /// The source column is given through ListColumnIndex, a key of its own. The copied values
        /// go to the OutputList result. Index 0 copies the first column, one list item per row.
        /// </summary>
        private static void BuildGetColumnToList(ActionTypeBuilder a) => a.Variant(
            TableActionTypeV4.GetColumnToList, "Copy a column into a list variable.",
            v => v
                .Param(ActionTableParametersTypeV4.Table, p => p
                    .OfKind(ParameterKind.TableName).Required()
                    .Description("Table variable name."))
                .Param(ActionTableParametersTypeV4.ListColumnIndex, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("0-based column index to copy."))
                .Result("OutputList", "Variable to receive the column."));

        /// <summary>
        /// The target column is given through CellIndex, the same key that GetCell and SetCell use
        /// for a column. The source is a ListName kind, naming a list variable rather than holding
        /// literal data. No Result is declared, so the table itself is the only thing changed.
        /// </summary>
        private static void BuildAddListToTable(ActionTypeBuilder a) => a.Variant(
            TableActionTypeV4.AddListToTable, "Fill a column from a list variable (extending the table if needed).",
            v => v
                .Param(ActionTableParametersTypeV4.Table, p => p
                    .OfKind(ParameterKind.TableName).Required()
                    .Description("Table variable name."))
                .Param(ActionTableParametersTypeV4.CellIndex, p => p
                    .OfKind(ParameterKind.Int).Required()
                    .Description("0-based target column index."))
                .Param(ActionTableParametersTypeV4.List, p => p
                    .OfKind(ParameterKind.ListName).Required()
                    .Description("Source list variable name.")));

        /// <summary>
        /// Declares exactly two parameters, Table then DestFile, matching the order given in the
        /// variant text. DestFile uses the FilePath kind, unlike BindToGoogle, where DestFile is a
        /// plain String holding a URL.
        /// </summary>
        private static void BuildSaveToFile(ActionTypeBuilder a) => a.Variant(
            TableActionTypeV4.SaveToFile,
            "Save the table to a file. Real parameter array is [Table, DestFile].",
            v => v
                .Param(ActionTableParametersTypeV4.Table, p => p
                    .OfKind(ParameterKind.TableName).Required()
                    .Description("Table variable name."))
                .Param(ActionTableParametersTypeV4.DestFile, p => p
                    .OfKind(ParameterKind.FilePath).Required()
                    .Description("Destination file path.")));

        /// <summary>
        /// Compared with BindToGoogle, Table uses the TableName kind, DestFile is a required
        /// FilePath, and no MinVersion is set. The variant text tells the two apart, but the
        /// parameter kinds are what make the schema separate them. CreateFileIfNotExist has no
        /// Required call, so it may be omitted.
        /// </summary>
        private static void BuildBindToFile(ActionTypeBuilder a) => a.Variant(
            TableActionTypeV4.BindToFile,
            "Keep a regular Table static synced with a file on disk. Target must be " +
            "a Table static (created via AddTables) — NOT a GoogleSpreadsheet static " +
            "(use BindToGoogle for those). Same executor branch as BindToGoogle; the " +
            "Google-specific fields are ignored when DestFile is a local path.",
            v => v
                .Param(ActionTableParametersTypeV4.Table, p => p
                    .OfKind(ParameterKind.TableName).Required()
                    .Description("Table static name (a regular Table — NOT a " +
                                 "GoogleSpreadsheet, those use BindToGoogle)."))
                .Param(ActionTableParametersTypeV4.DestFile, p => p
                    .OfKind(ParameterKind.FilePath).Required()
                    .Description("Local file path to bind to."))
                .Param(ActionTableParametersTypeV4.CreateFileIfNotExist, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description("If true, create the destination if it does not exist.")));

        private static void BuildBindToGoogle(ActionTypeBuilder a) => a.Variant(
            TableActionTypeV4.BindToGoogle,
            "Sync a GoogleSpreadsheet static with a Google Sheet. Target must be a " +
            "GoogleSpreadsheet static (created via AddGoogleSpreadsheets) — NOT a " +
            "regular Table (use BindToFile for those); ProjectMaker silently " +
            "rewrites BindToGoogle→BindToFile if Table points at a regular Table " +
            "static. Same executor branch as BindToFile. BindToGoogleType picks " +
            "the mode: ExistingURL (DestFile = sheet URL); NewSheet (DestFile = " +
            "spreadsheet URL, SheetName = new tab name); NewGoogleSpreadsheet " +
            "(SpreadsheetName + SheetName, DestFile unused).",
            v => v.MinVersion("7.2.0.0")
                .Param(ActionTableParametersTypeV4.Table, p => p
                    .OfKind(ParameterKind.GoogleSpreadsheetName).Required()
                    .Description("GoogleSpreadsheet static name (NOT a regular " +
                                 "Table — those use BindToFile)."))
                .Param(ActionTableParametersTypeV4.BindToGoogleType, p => p
                    .OfKind(ParameterKind.Enum).Required().Values<BindToGoogleParametersType>()
                    .Description("Google bind mode: ExistingURL / NewSheet / " +
                                 "NewGoogleSpreadsheet (selects which of DestFile / " +
                                 "SpreadsheetName / SheetName become required)."))
                .Param(ActionTableParametersTypeV4.DestFile, p => p
                    .OfKind(ParameterKind.String)
                    .RequiredWhen(ActionTableParametersTypeV4.BindToGoogleType,
                        BindToGoogleParametersType.ExistingURL,
                        BindToGoogleParametersType.NewSheet)
                    .Description("Google Spreadsheet URL (required when " +
                                 "BindToGoogleType=ExistingURL or NewSheet; ignored for " +
                                 "NewGoogleSpreadsheet)."))
                .Param(ActionTableParametersTypeV4.SpreadSheetName, p => p
                    .OfKind(ParameterKind.String)
                    .RequiredWhen(ActionTableParametersTypeV4.BindToGoogleType,
                        BindToGoogleParametersType.NewGoogleSpreadsheet)
                    .Description("Spreadsheet name (required when " +
                                 "BindToGoogleType=NewGoogleSpreadsheet)."))
                .Param(ActionTableParametersTypeV4.SheetName, p => p
                    .OfKind(ParameterKind.String)
                    .RequiredWhen(ActionTableParametersTypeV4.BindToGoogleType,
                        BindToGoogleParametersType.NewSheet,
                        BindToGoogleParametersType.NewGoogleSpreadsheet)
                    .Description("Sheet (tab) name within the spreadsheet (required " +
                                 "when creating a new sheet or a new spreadsheet)."))
                .Param(ActionTableParametersTypeV4.CreateFileIfNotExist, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description("If true, create the destination if it does not exist."))
                .Result("OutputVariable", r => r
                    .RequiredWhen(ActionTableParametersTypeV4.BindToGoogleType,
                        BindToGoogleParametersType.NewSheet,
                        BindToGoogleParametersType.NewGoogleSpreadsheet)
                    .Description("Project variable that receives the URL of the newly-created " +
                                 "sheet/spreadsheet (required when BindToGoogleType=NewSheet or " +
                                 "NewGoogleSpreadsheet; ignored for ExistingURL since the URL is " +
                                 "already known).")));

        private static void BuildReload(ActionTypeBuilder a) => a.Variant(
            TableActionTypeV4.Reload,
            "Re-pull a GoogleSpreadsheet-bound static from its source. Target must be " +
            "a GoogleSpreadsheet static (created via AddGoogleSpreadsheets) — regular " +
            "Tables have no Google binding and this action no-ops on them.",
            v => v.MinVersion("7.6.1.0")
                .Param(ActionTableParametersTypeV4.Table, p => p
                    .OfKind(ParameterKind.GoogleSpreadsheetName).Required()
                    .Description("GoogleSpreadsheet static name (must already be bound " +
                                 "to a Google Spreadsheet).")));

        /// <summary>
        /// Reuses the ByColumns key from Sort with the same comma-separated 0-based format. For
        /// example, "1,3" compares rows on their second and fourth columns only. No Result is
        /// declared, so duplicates are dropped inside the table.
        /// </summary>
        private static void BuildRemoveDuplicates(ActionTypeBuilder a) => a.Variant(
            TableActionTypeV4.RemoveDuplicates, "Drop duplicate rows.",
            v => v
                .Param(ActionTableParametersTypeV4.Table, p => p
                    .OfKind(ParameterKind.TableName).Required()
                    .Description("Table variable name."))
                .Param(ActionTableParametersTypeV4.ByColumns, p => p
                    .OfKind(ParameterKind.String).Required()
                    .Description("Comma-separated 0-based column indices to compare; empty = all columns.")));
    }
}
