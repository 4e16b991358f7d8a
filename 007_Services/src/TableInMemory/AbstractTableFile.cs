using System;
using System.Collections.Generic;
using System.IO;
using CyneRex.FileManager.List;
using CyneRex.InterfacesLibrary.Enums.Table;
using CyneRex.InterfacesLibrary.ProjectModel;

namespace CyneRex.FileManager.Table
{
    /// <summary>
    /// Raised when a table file is ready to be deleted
    /// </summary>
    public delegate void ReadyToDelete(object sender, EventArgs e);

    /// <summary>
    /// A table held in memory and bound to a file: its rows (<see cref="File"/>), how they are split, and the
    /// state that the manager keeps for synchronising it with the file
    /// </summary>
    public abstract class AbstractTableFile : IZenvalorTable
    {
        public string Path { get; set; }
        public List<TableLine> File { get; set; }

        public string RowSeparator { get; set; }
        public SeparatorType RowSeparatorType { get; set; }
        public string ColSeparator { get; set; }
        public SeparatorType ColSeparatorType { get; set; }
        /// <summary>Separator of the values in a csv file</summary>
        public string CsvSeparator { get; set; } = ";";
        /// <summary>Whether the first row of the file holds the column headers</summary>
        public bool HeaderLine { get; set; }
        /// <summary>The header row, kept apart from the rows, when the file has one</summary>
        public TableLine HeaderLineContent { get; set; }
        public bool IsCorrectDisplayInExcel { get; set; }

        /// <summary>Whether changes are written back to the file, and changes of the file read in</summary>
        public bool Synchronize { get; set; }
        /// <summary>Whether an empty table leaves an empty file instead of deleting it</summary>
        public bool LeaveBlankFile { get; set; }
        public bool IsChanged { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>Set when the table was read anew from its changed file</summary>
        public bool IsRefreshed { get; set; }
        /// <summary>The tasks that use the table</summary>
        public List<Guid> AssociatedTasks { get; set; }
        public DateTime LastActivityTime { get; set; }
        public StreamReader FileReader { get; set; }

        internal abstract void SaveChanges();
        internal abstract void AddString(string item);
        internal abstract void AddString(TableLine tableLine);
        internal abstract void DeleteString(int i);

        internal abstract bool MakeTable(string path, bool headerLine, bool synchronize, string separatorLines = null,
            SeparatorType separatorLinesType = SeparatorType.String,
            string separatorColumn = null, SeparatorType separatorColumnType = SeparatorType.String, string csvSplitter = ";",
            bool isCorrectDisplayInExcel = false, bool tryParseType = false);

        public abstract ListFile ToListFile();
        public abstract event ReadyToDelete DeleteFile;
        public abstract void Clear();
        /// <summary>Frees the rows when the manager unloads the table</summary>
        public abstract void Release();
        public abstract void Bind(string filename);

        public abstract IEnumerable<string> GetColumnsNames();
        public abstract IEnumerable<string> GetItem(string filter, bool removeItem = false);
        public abstract IEnumerable<IEnumerable<string>> GetItems(string filter, bool removeItems = false);

        public abstract string GetCell(int column, int row);
        public abstract string GetCell(string column, int row);
        public abstract void SetCell(int column, int row, string value);
        public abstract void SetCell(string column, int row, string value);
        public abstract void SetCellStyle(int column, int row, ZenvalorTableStyle style);
        public abstract void SetRowStyle(int row, ZenvalorTableStyle style);
        public abstract void SetColumnStyle(int column, ZenvalorTableStyle style);
        public abstract ZenvalorTableStyle GetCellStyle(int column, int row);
        public abstract ZenvalorTableStyle GetRowStyle(int row);
        public abstract ZenvalorTableStyle GetColumnStyle(int column);

        public abstract bool ContainsHeaderLine { get; set; }
        public abstract IEnumerable<string> GetRow(int row);
        public abstract int ColCount { get; }
        public abstract int RowCount { get; }
        public abstract void AddRow(string row);
        public abstract void AddRow(IEnumerable<string> values);
        public abstract void DeleteRow(int rowNumber);
        public abstract void DeleteRow(IEnumerable<int> rows);
        public abstract void DeleteColumn(int columnNumber);
        public abstract void DeleteColumn(string columnName);
        public abstract IEnumerable<string> GetColumn(int columnNumber);
        public abstract IEnumerable<string> GetColumn(string columnName);

        public abstract bool TryParseType { get; set; }
        public abstract bool IsRowSeparatorRegEx { get; set; }
        public abstract bool IsColSeparatorRegEx { get; set; }
    }
}
