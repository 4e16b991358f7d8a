// Stand-in for Google.Apis.Sheets.v4 (not served here; Google can't be reached): SheetsService with the
// spreadsheet and value requests that the file manager (007) sends, executed against the LocalStore of the
// folder that the initializer's BaseUri names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Google.Apis.Services;
using Google.Apis.Sheets.v4.Data;

namespace Google.Apis.Sheets.v4
{
    public class SheetsService
    {
        public SheetsService(BaseClientService.Initializer initializer)
        {
            Spreadsheets = new SpreadsheetsResource(LocalStore.Of(initializer));
        }

        public SpreadsheetsResource Spreadsheets { get; }
    }

    /// <summary>A request that runs against the store when executed</summary>
    public class StoreRequest<TResponse>
    {
        private readonly Func<TResponse> _execute;

        internal StoreRequest(Func<TResponse> execute)
        {
            _execute = execute;
        }

        /// <summary>The fields to return; the store returns them all</summary>
        public string Fields { get; set; }

        public TResponse Execute() => _execute();
    }

    public class SpreadsheetsResource
    {
        private const string Service = "sheets";
        private readonly LocalStore _store;

        internal SpreadsheetsResource(LocalStore store)
        {
            _store = store;
            Values = new ValuesResource(store);
        }

        public ValuesResource Values { get; }

        public StoreRequest<Spreadsheet> Get(string spreadsheetId) =>
            new StoreRequest<Spreadsheet>(() => _store.Read(Service, spreadsheetId, ToSpreadsheet));

        public StoreRequest<Spreadsheet> Create(Spreadsheet body) => new StoreRequest<Spreadsheet>(() =>
        {
            var sheets = (body.Sheets ?? new List<Sheet>()).Select(s => s.Properties ?? new SheetProperties()).Select((p, i) => new StoredSheet
            {
                SheetId = p.SheetId ?? -1,
                Title = p.Title ?? "Sheet" + (i + 1),
                RowCount = p.GridProperties?.RowCount ?? 1000,
                ColumnCount = p.GridProperties?.ColumnCount ?? 26
            }).ToList();
            if (sheets.Count == 0)
                sheets.Add(new StoredSheet { Title = "Sheet1" });
            return ToSpreadsheet(_store.Create(body.Properties?.Title ?? "Untitled spreadsheet", sheets));
        });

        public StoreRequest<BatchUpdateSpreadsheetResponse> BatchUpdate(BatchUpdateSpreadsheetRequest body, string spreadsheetId) =>
            new StoreRequest<BatchUpdateSpreadsheetResponse>(() => _store.Change(Service, spreadsheetId, s =>
            {
                foreach (var request in body.Requests)
                {
                    if (request.UpdateSheetProperties != null)
                        UpdateSheetProperties(s, request.UpdateSheetProperties);
                    if (request.AppendCells != null)
                        AppendCells(s.Sheet(request.AppendCells.SheetId), request.AppendCells.Rows);
                }
                return new BatchUpdateSpreadsheetResponse { SpreadsheetId = s.Id };
            }));

        private static void UpdateSheetProperties(StoredSpreadsheet spreadsheet, UpdateSheetPropertiesRequest request)
        {
            var sheet = spreadsheet.Sheet(request.Properties.SheetId);
            foreach (var field in (request.Fields ?? string.Empty).Split(',').Select(f => f.Trim()))
            {
                if (field == "title")
                {
                    sheet.Title = request.Properties.Title;
                }
                else if (field == "gridProperties")
                {
                    var grid = request.Properties.GridProperties ?? new GridProperties();
                    sheet.RowCount = grid.RowCount ?? throw StoredSpreadsheet.BadRequest("gridProperties.rowCount is required");
                    sheet.ColumnCount = grid.ColumnCount ?? throw StoredSpreadsheet.BadRequest("gridProperties.columnCount is required");
                    sheet.FrozenRowCount = grid.FrozenRowCount ?? 0;
                    sheet.FrozenColumnCount = grid.FrozenColumnCount ?? 0;
                    sheet.Values = sheet.Values.Take(sheet.RowCount).Select(r => r.Take(sheet.ColumnCount).ToList()).ToList();
                }
                else
                {
                    throw StoredSpreadsheet.BadRequest("Invalid field mask: " + field);
                }
            }
        }

        /// <summary>Appends the rows after the last row with data, inserting rows into the grid where needed</summary>
        private static void AppendCells(StoredSheet sheet, IList<RowData> rows)
        {
            sheet.Trim();
            var start = sheet.Values.Count;
            sheet.RowCount = Math.Max(sheet.RowCount, start + rows.Count);
            for (var r = 0; r < rows.Count; r++)
            {
                var cells = rows[r].Values ?? new List<CellData>();
                for (var c = 0; c < cells.Count; c++)
                    sheet.Set(start + r, c, cells[c]?.UserEnteredValue?.StringValue);
            }
        }

        internal static Spreadsheet ToSpreadsheet(StoredSpreadsheet s) => new Spreadsheet
        {
            SpreadsheetId = s.Id,
            SpreadsheetUrl = "https://docs.google.com/spreadsheets/d/" + s.Id + "/edit",
            Properties = new SpreadsheetProperties { Title = s.Title },
            Sheets = s.Sheets.Select(sheet => new Sheet
            {
                Properties = new SheetProperties
                {
                    SheetId = sheet.SheetId,
                    Index = sheet.Index,
                    Title = sheet.Title,
                    GridProperties = new GridProperties
                    {
                        RowCount = sheet.RowCount,
                        ColumnCount = sheet.ColumnCount,
                        FrozenRowCount = sheet.FrozenRowCount,
                        FrozenColumnCount = sheet.FrozenColumnCount
                    }
                }
            }).ToList()
        };
    }

    public class ValuesResource
    {
        private const string Service = "sheets";
        private readonly LocalStore _store;

        internal ValuesResource(LocalStore store)
        {
            _store = store;
        }

        /// <summary>The values of the range as strings, rows and cells after the last non-empty one left out</summary>
        public StoreRequest<ValueRange> Get(string spreadsheetId, string range) => new StoreRequest<ValueRange>(() =>
            _store.Read(Service, spreadsheetId, s =>
            {
                var (sheet, row, column, endRow, endColumn) = s.Range(range);
                var result = new StoredSheet
                {
                    Values = sheet.Values.Skip(row).Take(endRow - row).Select(r => r.Skip(column).Take(endColumn - column).ToList()).ToList()
                };
                result.Trim();
                return new ValueRange
                {
                    Range = range,
                    MajorDimension = "ROWS",
                    Values = result.Values.Count == 0 ? null : result.Values.Select(r => (IList<object>)r.Cast<object>().ToList()).ToList()
                };
            }));

        /// <summary>Writes each value range from its top left cell</summary>
        public StoreRequest<BatchUpdateValuesResponse> BatchUpdate(BatchUpdateValuesRequest body, string spreadsheetId) =>
            new StoreRequest<BatchUpdateValuesResponse>(() => _store.Change(Service, spreadsheetId, s =>
            {
                var cells = 0;
                foreach (var data in body.Data)
                {
                    var (sheet, row, column, _, _) = s.Range(data.Range);
                    var values = data.Values ?? new List<IList<object>>();
                    for (var r = 0; r < values.Count; r++)
                    for (var c = 0; c < values[r].Count; c++, cells++)
                        sheet.Set(row + r, column + c, Convert.ToString(values[r][c], CultureInfo.InvariantCulture));
                }
                return new BatchUpdateValuesResponse { SpreadsheetId = s.Id, TotalUpdatedCells = cells };
            }));

        public StoreRequest<BatchClearValuesResponse> BatchClear(BatchClearValuesRequest body, string spreadsheetId) =>
            new StoreRequest<BatchClearValuesResponse>(() => _store.Change(Service, spreadsheetId, s =>
            {
                foreach (var range in body.Ranges)
                {
                    var (sheet, row, column, endRow, endColumn) = s.Range(range);
                    for (var r = row; r < Math.Min(endRow, sheet.Values.Count); r++)
                    for (var c = column; c < Math.Min(endColumn, sheet.Values[r].Count); c++)
                        sheet.Values[r][c] = string.Empty;
                    sheet.Trim();
                }
                return new BatchClearValuesResponse { SpreadsheetId = s.Id, ClearedRanges = body.Ranges };
            }));
    }
}
