// Stand-in for Google.Apis.Sheets.v4.Data (not served here): the request and response bodies that the file
// manager (007) and the SheetsService stand-in use.
using System.Collections.Generic;

namespace Google.Apis.Sheets.v4.Data
{
    public class Spreadsheet
    {
        public string SpreadsheetId { get; set; }
        public string SpreadsheetUrl { get; set; }
        public SpreadsheetProperties Properties { get; set; }
        public IList<Sheet> Sheets { get; set; }
    }

    public class SpreadsheetProperties
    {
        public string Title { get; set; }
    }

    public class Sheet
    {
        public SheetProperties Properties { get; set; }
    }

    public class SheetProperties
    {
        public int? SheetId { get; set; }
        public int? Index { get; set; }
        public string Title { get; set; }
        public GridProperties GridProperties { get; set; }
    }

    public class GridProperties
    {
        public int? RowCount { get; set; }
        public int? ColumnCount { get; set; }
        public int? FrozenRowCount { get; set; }
        public int? FrozenColumnCount { get; set; }
    }

    public class ValueRange
    {
        public string Range { get; set; }
        public string MajorDimension { get; set; }
        public IList<IList<object>> Values { get; set; }
    }

    public class BatchUpdateValuesRequest
    {
        /// <summary>RAW: values are stored as given</summary>
        public string ValueInputOption { get; set; }
        public IList<ValueRange> Data { get; set; }
    }

    public class BatchUpdateValuesResponse
    {
        public string SpreadsheetId { get; set; }
        public int? TotalUpdatedCells { get; set; }
    }

    public class BatchClearValuesRequest
    {
        public IList<string> Ranges { get; set; }
    }

    public class BatchClearValuesResponse
    {
        public string SpreadsheetId { get; set; }
        public IList<string> ClearedRanges { get; set; }
    }

    public class BatchUpdateSpreadsheetRequest
    {
        public IList<Request> Requests { get; set; }
    }

    public class BatchUpdateSpreadsheetResponse
    {
        public string SpreadsheetId { get; set; }
    }

    /// <summary>One change of a batch update; the one that is set is applied</summary>
    public class Request
    {
        public UpdateSheetPropertiesRequest UpdateSheetProperties { get; set; }
        public AppendCellsRequest AppendCells { get; set; }
    }

    public class UpdateSheetPropertiesRequest
    {
        public SheetProperties Properties { get; set; }
        /// <summary>The properties to change: title, gridProperties (all of the grid's, unset ones reset)</summary>
        public string Fields { get; set; }
    }

    public class AppendCellsRequest
    {
        public int? SheetId { get; set; }
        public IList<RowData> Rows { get; set; }
        public string Fields { get; set; }
    }

    public class RowData
    {
        public IList<CellData> Values { get; set; }
    }

    public class CellData
    {
        public ExtendedValue UserEnteredValue { get; set; }
    }

    public class ExtendedValue
    {
        public string StringValue { get; set; }
    }
}
