using System.Collections.Generic;

namespace CyneRex.InterfacesLibrary.ProjectModel
{
    /// <summary>
    /// A table of the project: cells addressed by column (index, or "A"-style name) and row
    /// </summary>
    public interface IZenvalorTable
    {
        int RowCount { get; }
        int ColCount { get; }
        /// <summary>Whether cell values that look like numbers are written as numbers</summary>
        bool TryParseType { get; set; }
        bool ContainsHeaderLine { get; set; }

        string GetCell(int column, int row);
        string GetCell(string column, int row);
        void SetCell(int column, int row, string value);
        void SetCell(string column, int row, string value);
        IEnumerable<string> GetRow(int row);
        IEnumerable<string> GetColumn(int columnNumber);
        IEnumerable<string> GetColumn(string columnName);
        IEnumerable<string> GetColumnsNames();
        void AddRow(string row);
        void AddRow(IEnumerable<string> values);
        void DeleteRow(int rowNumber);
        void DeleteRow(IEnumerable<int> rows);
        void DeleteColumn(int columnNumber);
        void DeleteColumn(string columnName);
        /// <summary>The first row that the filter (numbers, ranges "a-b", First, Last, Random, All) selects</summary>
        IEnumerable<string> GetItem(string filter, bool removeItem = false);
        IEnumerable<IEnumerable<string>> GetItems(string filter, bool removeItems = false);
        void Clear();

        void SetCellStyle(int column, int row, ZenvalorTableStyle style);
        void SetRowStyle(int row, ZenvalorTableStyle style);
        void SetColumnStyle(int column, ZenvalorTableStyle style);
        ZenvalorTableStyle GetCellStyle(int column, int row);
        ZenvalorTableStyle GetRowStyle(int row);
        ZenvalorTableStyle GetColumnStyle(int column);
    }
}
