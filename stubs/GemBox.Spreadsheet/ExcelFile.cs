// Stand-in for GemBox.Spreadsheet (not served here): a workbook of worksheets of cell values, with only the
// members that the file manager (007) calls. Files are read and written by NpoiFormat (xlsx, xls),
// CsvFormat and OdsFormat beside this file.
using System;
using System.Collections.Generic;
using System.IO;

namespace GemBox.Spreadsheet
{
    public class ExcelFile
    {
        public ExcelWorksheetCollection Worksheets { get; } = new ExcelWorksheetCollection();

        /// <summary>Loads an xlsx, xlsm, xls, ods or csv (comma-separated) file, by its extension</summary>
        public static ExcelFile Load(string path)
        {
            return Load(path, Path.GetExtension(path).ToLowerInvariant() == ".csv" ? new CsvLoadOptions(',') : null);
        }

        public static ExcelFile Load(string path, LoadOptions options)
        {
            var file = new ExcelFile();
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (options is CsvLoadOptions csv)
                    CsvFormat.Read(file, stream, csv.Separator);
                else if (Path.GetExtension(path).ToLowerInvariant() == ".ods")
                    OdsFormat.Read(file, stream);
                else
                    NpoiFormat.Read(file, stream);
            }
            return file;
        }

        public void Save(Stream stream, SaveOptions options)
        {
            switch (options)
            {
                case CsvSaveOptions csv:
                    CsvFormat.Write(this, stream, csv.Separator);
                    break;
                default:
                    if (options.Format == SaveOptions.Kind.Ods)
                        OdsFormat.Write(this, stream);
                    else
                        NpoiFormat.Write(this, stream, options.Format == SaveOptions.Kind.Xls);
                    break;
            }
        }
    }

    public class ExcelWorksheetCollection : List<ExcelWorksheet>
    {
        public ExcelWorksheet Add(string name)
        {
            var sheet = new ExcelWorksheet(name);
            Add(sheet);
            return sheet;
        }
    }

    public class ExcelWorksheet
    {
        internal ExcelWorksheet(string name)
        {
            Name = name;
            Cells = new CellRange(this);
            Rows = new ExcelRowCollection(this);
        }

        public string Name { get; }

        public CellRange Cells { get; }

        /// <summary>The rows up to the last one that holds an allocated cell</summary>
        public ExcelRowCollection Rows { get; }

        internal readonly List<List<ExcelCell>> Data = new List<List<ExcelCell>>();

        internal ExcelCell Allocate(int row, int column)
        {
            if (row < 0 || column < 0)
                throw new ArgumentOutOfRangeException(row < 0 ? nameof(row) : nameof(column));
            while (Data.Count <= row)
                Data.Add(new List<ExcelCell>());
            var cells = Data[row];
            while (cells.Count <= column)
                cells.Add(new ExcelCell());
            return cells[column];
        }
    }

    public class CellRange
    {
        private readonly ExcelWorksheet _sheet;

        internal CellRange(ExcelWorksheet sheet)
        {
            _sheet = sheet;
        }

        public ExcelCell this[int row, int column] => _sheet.Allocate(row, column);
    }

    public class ExcelRowCollection
    {
        private readonly ExcelWorksheet _sheet;

        internal ExcelRowCollection(ExcelWorksheet sheet)
        {
            _sheet = sheet;
        }

        public int Count => _sheet.Data.Count;

        public ExcelRow this[int index] => new ExcelRow(_sheet.Data[index]);
    }

    public class ExcelRow
    {
        internal ExcelRow(List<ExcelCell> cells)
        {
            AllocatedCells = new ExcelCellCollection(cells);
        }

        public ExcelCellCollection AllocatedCells { get; }
    }

    public class ExcelCellCollection
    {
        private readonly List<ExcelCell> _cells;

        internal ExcelCellCollection(List<ExcelCell> cells)
        {
            _cells = cells;
        }

        public int Count => _cells.Count;

        public ExcelCell this[int index] => _cells[index];
    }

    public class ExcelCell
    {
        /// <summary>null, a string, a number, a bool or a DateTime</summary>
        public object Value { get; set; }
    }

    public static class ExcelColumnCollection
    {
        /// <summary>0 is "A", 25 is "Z", 26 is "AA"</summary>
        public static string ColumnIndexToName(int columnIndex)
        {
            if (columnIndex < 0)
                throw new ArgumentOutOfRangeException(nameof(columnIndex));
            var name = string.Empty;
            for (var n = columnIndex + 1; n > 0; n = (n - 1) / 26)
                name = (char)('A' + (n - 1) % 26) + name;
            return name;
        }

        public static int ColumnNameToIndex(string columnName)
        {
            if (string.IsNullOrEmpty(columnName))
                throw new ArgumentException("A column name is one or more letters.", nameof(columnName));
            var n = 0;
            foreach (var c in columnName.ToUpperInvariant())
            {
                if (c < 'A' || c > 'Z')
                    throw new ArgumentException("A column name is one or more letters.", nameof(columnName));
                n = n * 26 + (c - 'A' + 1);
            }
            return n - 1;
        }
    }
}
