// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.V4.Enums.Table
{
    public enum ActionTableParametersTypeV4
    {
        Table,
        String,
        RowIndex,
        DeleteRow,
        DeleteType,
        Regex,
        RowNumber,
        CellIndex,
        ByColumns,
        AscDesc,
        SortType,
        ColumnIndex,
        ListColumnIndex,
        List,
        DestFile,
        CreateFileIfNotExist,
        BindToGoogleType,
        SpreadSheetName,
        SheetName,
    }

    public enum BindToGoogleParametersType
    {
        ExistingURL,
        NewSheet,
        NewGoogleSpreadsheet,
    }

    public enum TableActionTypeV4
    {
        AddRow,
        GetRow,
        GetRowCount,
        GetColCount,
        GetSell,
        SetSell,
        Sort,
        DeleteRow,
        DeleteColumn,
        GetColumnToList,
        AddListToTable,
        SaveToFile,
        BindToFile,
        BindToGoogle,
        Reload,
        RemoveDuplicates,
    }

    public enum TableDeleteTypeV4
    {

    }
}
