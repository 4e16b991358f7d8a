using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Google.Apis.Sheets.v4;
using Google.Apis.Sheets.v4.Data;
using GoogleAPI;
using CyneRex.FileManager.Table;
using CyneRex.InterfacesLibrary.Enums.Table;

namespace CyneRex.FileManager
{
    /// <summary>
    /// A table bound to one sheet of a Google spreadsheet. Its values are read when it is made and when the manager
    /// finds the spreadsheet changed; its changes are kept and sent by the manager's dump, at most one request of
    /// each kind per dump: the grid's size, the clearing, the changed cells and the appended rows.
    /// </summary>
    public class GoogleSpreadsheet
    {
        private readonly object _sync = new object();
        /// <summary>The sheet's rows, the header row included</summary>
        private List<List<string>> _rows = new List<List<string>>();
        private readonly HashSet<(int Row, int Column)> _changed = new HashSet<(int Row, int Column)>();
        /// <summary>How many of the rows the spreadsheet holds; the rows after them are to be appended</summary>
        private int _serverRows;
        private bool _clearRequired;
        private string _title;
        private int _gridRows;
        private int _gridColumns;
        private int? _frozenRows;
        private int? _frozenColumns;

        /// <param name="url">The spreadsheet's URL; without #gid= the first sheet</param>
        /// <param name="colSeparator">Joins and splits the cells of a row given as text</param>
        /// <param name="colSeparatorType">How <paramref name="colSeparator"/> splits</param>
        /// <param name="rowSeparator">Joins rows given as text</param>
        /// <param name="rowSeparatorType">How <paramref name="rowSeparator"/> splits</param>
        /// <param name="isFirstLineContainsHeaders">Whether the sheet's first row holds the headers, outside the table's rows</param>
        /// <param name="isMemorizePinned">Whether the pinned (frozen) rows and columns are read with the values and kept when the grid grows</param>
        public GoogleSpreadsheet(string url, string colSeparator, SeparatorType colSeparatorType, string rowSeparator, SeparatorType rowSeparatorType,
            bool isFirstLineContainsHeaders, bool isMemorizePinned)
        {
            SpreadsheetId = Utils.GetSpreadsheetID(url);
            SheetId = Utils.GetSheetID(url) ?? -1;
            ColSeparator = colSeparator;
            ColSeparatorType = colSeparatorType;
            RowSeparator = rowSeparator == "{-String.Enter-}" ? "\r\n" : rowSeparator;
            RowSeparatorType = rowSeparatorType;
            IsFirstLineContainsHeaders = isFirstLineContainsHeaders;
            IsMemorizePinnedRowsAndCols = isMemorizePinned;
            AssociatedTasks = new List<Guid>();
            LastActivityTime = DateTime.Now;
            ReadProperties();
            ReadValues();
        }

        private static SheetsService Sheets => GoogleSpreadsheetsServiceDecorator.Instance.SheetsService;

        public string SpreadsheetId { get; }
        public int SheetId { get; private set; }
        public string ColSeparator { get; set; }
        public SeparatorType ColSeparatorType { get; set; }
        public string RowSeparator { get; set; }
        public SeparatorType RowSeparatorType { get; set; }
        public bool IsFirstLineContainsHeaders { get; }
        public bool IsMemorizePinnedRowsAndCols { get; }
        /// <summary>Set by the manager when the spreadsheet changed on the server</summary>
        public bool IsLoadRequestRequired { get; set; }
        /// <summary>The tasks that use the spreadsheet</summary>
        public List<Guid> AssociatedTasks { get; }
        public DateTime LastActivityTime { get; set; }

        private int HeaderRows => IsFirstLineContainsHeaders ? 1 : 0;

        private string SheetRange => "'" + _title.Replace("'", "''") + "'";

        public int RowCount
        {
            get
            {
                lock (_sync)
                    return Math.Max(0, _rows.Count - HeaderRows);
            }
        }

        public int ColCount
        {
            get
            {
                lock (_sync)
                    return _rows.Count == 0 ? 0 : _rows.Max(r => r.Count);
            }
        }

        public string GetCell(int column, int row)
        {
            lock (_sync)
            {
                row += HeaderRows;
                return row < _rows.Count && column < _rows[row].Count ? _rows[row][column] : string.Empty;
            }
        }

        public void SetCell(int column, int row, string value)
        {
            lock (_sync)
            {
                row += HeaderRows;
                Cell(row, column);
                _rows[row][column] = value ?? string.Empty;
                if (row < _serverRows)
                    _changed.Add((row, column));
            }
        }

        /// <summary>Adds a row given as text, its cells split by the column separator</summary>
        public void AddRow(string row)
        {
            var cells = new TableLine().MakeLine(row, ColSeparator, ColSeparatorType).Data.Select(c => c.Data).ToList();
            lock (_sync)
            {
                while (_rows.Count < HeaderRows)
                    _rows.Add(new List<string>());
                _rows.Add(cells);
            }
        }

        /// <summary>Removes the rows (the header row stays); the dump clears them in the spreadsheet</summary>
        public void Clear()
        {
            lock (_sync)
            {
                _rows = _rows.Take(HeaderRows).ToList();
                _changed.Clear();
                _serverRows = Math.Min(_serverRows, HeaderRows);
                _clearRequired = true;
            }
        }

        private void Cell(int row, int column)
        {
            while (_rows.Count <= row)
                _rows.Add(new List<string>());
            while (_rows[row].Count <= column)
                _rows[row].Add(string.Empty);
        }

        /// <summary>
        /// Brings the pending ranges up to date before a dump: cells of rows that are still to be appended go with them
        /// </summary>
        public void ResetRanges()
        {
            lock (_sync)
                _changed.RemoveWhere(cell => cell.Row >= _serverRows || cell.Row >= _rows.Count);
        }

        /// <summary>Grows the sheet's grid to the table's size; true when the request was sent</summary>
        public bool UpdateSpreadsheetPropertiesRequest(int quota)
        {
            lock (_sync)
            {
                int rows = Math.Max(_gridRows, _rows.Count), columns = Math.Max(_gridColumns, ColCount);
                if (quota <= 0 || (rows == _gridRows && columns == _gridColumns))
                    return false;
                if (!IsMemorizePinnedRowsAndCols)
                    _frozenRows = _frozenColumns = null;
                var grid = new GridProperties { RowCount = rows, ColumnCount = columns, FrozenRowCount = _frozenRows, FrozenColumnCount = _frozenColumns };
                Send(new Request
                {
                    UpdateSheetProperties = new UpdateSheetPropertiesRequest
                    {
                        Properties = new SheetProperties { SheetId = SheetId, GridProperties = grid },
                        Fields = "gridProperties"
                    }
                });
                _gridRows = rows;
                _gridColumns = columns;
                return true;
            }
        }

        /// <summary>Clears the rows of the sheet after the header, when the table was cleared; the number of requests sent</summary>
        public int BatchClearRequest(int quota)
        {
            lock (_sync)
            {
                if (quota <= 0 || !_clearRequired)
                    return 0;
                var range = SheetRange + "!" + (HeaderRows + 1) + ":" + Math.Max(_gridRows, HeaderRows + 1);
                Sheets.Spreadsheets.Values.BatchClear(new BatchClearValuesRequest { Ranges = new List<string> { range } }, SpreadsheetId).Execute();
                _clearRequired = false;
                return 1;
            }
        }

        /// <summary>Writes the changed cells, one range per changed row; the number of requests sent</summary>
        public int BatchUpdateRequest(int quota)
        {
            lock (_sync)
            {
                if (quota <= 0 || _clearRequired || _changed.Count == 0)
                    return 0;
                var data = _changed.GroupBy(cell => cell.Row).Select(row =>
                {
                    int first = row.Min(c => c.Column), last = row.Max(c => c.Column);
                    return new ValueRange
                    {
                        Range = SheetRange + "!" + TableFile.ParseNumberInExcelFormatColums(first) + (row.Key + 1),
                        Values = new List<IList<object>> { _rows[row.Key].Skip(first).Take(last - first + 1).Cast<object>().ToList() }
                    };
                }).ToList();
                Sheets.Spreadsheets.Values.BatchUpdate(new BatchUpdateValuesRequest { ValueInputOption = "RAW", Data = data }, SpreadsheetId).Execute();
                _changed.Clear();
                return 1;
            }
        }

        /// <summary>
        /// Appends the added rows after the sheet's last row with data, with the empty rows between; the number of requests sent
        /// </summary>
        public int AppendCellsRequest(int quota)
        {
            lock (_sync)
            {
                if (quota <= 0 || _clearRequired || _serverRows >= _rows.Count)
                    return 0;
                var from = _serverRows;
                while (from > 0 && _rows[from - 1].All(v => v.Length == 0))
                    from--;
                var rows = _rows.Skip(from).Select(r => new RowData
                {
                    Values = r.Select(v => new CellData { UserEnteredValue = new ExtendedValue { StringValue = v } }).ToList()
                }).ToList();
                Send(new Request { AppendCells = new AppendCellsRequest { SheetId = SheetId, Rows = rows, Fields = "userEnteredValue" } });
                _serverRows = _rows.Count;
                return 1;
            }
        }

        /// <summary>
        /// Reads the sheet's values anew (and, when pinned rows and columns are memorized, its properties first);
        /// with <paramref name="onlyIfRequired"/> only when the spreadsheet changed, and never over changes not sent yet.
        /// True when read.
        /// </summary>
        public bool GetValuesRequest(bool onlyIfRequired)
        {
            lock (_sync)
            {
                if (onlyIfRequired && !IsLoadRequestRequired || _clearRequired || _changed.Count > 0 || _serverRows < _rows.Count)
                    return false;
                if (IsMemorizePinnedRowsAndCols)
                    ReadProperties();
                ReadValues();
                IsLoadRequestRequired = false;
                return true;
            }
        }

        private void ReadProperties()
        {
            var sheet = Sheets.Spreadsheets.Get(SpreadsheetId).Execute().Sheets
                .Select(s => s.Properties)
                .Single(p => SheetId < 0 ? p.Index == 0 : p.SheetId == SheetId);
            SheetId = sheet.SheetId ?? 0;
            _title = sheet.Title;
            _gridRows = sheet.GridProperties?.RowCount ?? 0;
            _gridColumns = sheet.GridProperties?.ColumnCount ?? 0;
            _frozenRows = sheet.GridProperties?.FrozenRowCount;
            _frozenColumns = sheet.GridProperties?.FrozenColumnCount;
        }

        private void ReadValues()
        {
            var values = Sheets.Spreadsheets.Values.Get(SpreadsheetId, SheetRange).Execute().Values;
            _rows = (values ?? new List<IList<object>>())
                .Select(r => r.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture) ?? string.Empty).ToList())
                .ToList();
            _serverRows = _rows.Count;
        }

        private void Send(Request request)
        {
            Sheets.Spreadsheets.BatchUpdate(new BatchUpdateSpreadsheetRequest { Requests = new List<Request> { request } }, SpreadsheetId).Execute();
        }
    }
}
