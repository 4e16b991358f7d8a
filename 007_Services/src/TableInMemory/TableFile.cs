/*
 * Holds a delimited text file as an in-memory table of TableLine rows and TableColumn cells.
 * MakeTable reads it from disk, and SaveChanges writes it back either as text or, for spreadsheet
 * extensions, through an ExcelFile workbook. Rows live in one of two forms: the File list of
 * parsed lines, or a compact shared block of raw lines (_compact) with an optional index map
 * (_rowMap), where a row is split into columns only when it is read. Reads go through
 * LogicalRowCount and RowAt so they work on either form, while editing paths other than row
 * deletion call MaterializeTable first to turn the compact form into File. Public members take the
 * object's own lock, and disk access is also serialized per path through FileHelper.MutexLocker.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using GemBox.Spreadsheet;
using Global;
using Global.FileSystem;
using NLog;
using CyneRex.FileManager.List;
using CyneRex.FileManager.Properties;
using CyneRex.FileManager.Table.Utils;
using CyneRex.InterfacesLibrary.Enums.Log;
using CyneRex.InterfacesLibrary.Enums.Table;
using CyneRex.InterfacesLibrary.ProjectModel;
using CyneRex.LogLibrary;
using Ude;


namespace CyneRex.FileManager.Table
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public partial class TableFile : AbstractTableFile, ICloneable
    {
        private static Logger _log;

        /// <summary>
        /// Creates the class-wide logger once, before the type is first used.
        /// </summary>
        static TableFile()
        {
            _log = LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// Starts with an empty path, an empty row list and no associated tasks; the constructor
        /// itself reads no file.
        /// </summary>
        public TableFile()
        {
            Path = "";
            LastActivityTime = DateTime.Now;
            AssociatedTasks = new List<Guid>();
            File = new List<TableLine>();
            IsRefreshed = false;
        }

        /// <summary>
        /// Writes the table back to Path, but only for synchronized tables. Both places in this
        /// class that create a compact view set Synchronize to false, so such views return here
        /// without touching disk. The object lock is taken before the per-path mutex.
        /// </summary>
        internal override void SaveChanges()
        {
            if (!Synchronize) return;
            lock (this)
            using (new FileHelper.MutexLocker(Path))
            {
                _log.Trace("### TableFile.SaveChanges Enter ### {0} {1} {2} {3}", Path, System.IO.File.Exists(Path), RowCount, LeaveBlankFile);
                IsRefreshed = false;
                try
                {
                    // An empty table removes an existing file unless LeaveBlankFile is set, and
                    // IsDeleted records that the file is gone; IsChanged is left as it was on this
                    // path.
                    if (RowCount == 0 && System.IO.File.Exists(Path) && !LeaveBlankFile)
                    {
                        System.IO.File.Delete(Path);
                        IsDeleted = true;
                        return;
                    }

                    // An empty table with no file on disk needs nothing written, so no empty file
                    // is created.
                    if (RowCount == 0 && !System.IO.File.Exists(Path)) return;

                    // The lower-cased extension picks the writer: the five spreadsheet extensions
                    // go through the workbook writer, and anything else is written as text. When
                    // GetExtension returns null nothing is written and IsChanged stays as it was.
                    var extension = System.IO.Path.GetExtension(Path);
                    if (extension != null)
                    {
                        extension = extension.ToLower(CultureInfo.InvariantCulture);
                        switch (extension)
                        {
                            case ".xlsx":
                            case ".xls":
                            case ".ods":
                            case ".csv":
                            case ".xlsm":
                                SaveChangesSpecializedFormat();
                                break;
                            default:   
                                // The text comes from ToString, which rebuilds the content through
                                // ToListFile with each row's own separator.
                                var fileText = ToString();
 
                                // With this setting on, an empty text is written as just the UTF-8
                                // byte order mark instead of zero bytes; the setting defaults to
                                // false.
                                var needSaveEmptyFileInUtf = GlobalSettings.Settings.ReadSetting<bool>("ZenvalorPoster", "FileManager", "SaveEmptyFileInUtf", false);
                                if (string.IsNullOrEmpty(fileText) && needSaveEmptyFileInUtf)
                                {
                                    FileHelper.WriteAllBytes(Path, Encoding.UTF8.GetPreamble());
                                }
                                else
                                {
                                    FileHelper.WriteAllText(Path, fileText);
                                }

                                IsDeleted = false;
                                break;
                        }
                        IsChanged = false;
                    }

                }
                catch (Exception ex)
                {
                    // Errors are logged at Debug level and rethrown unchanged, so the caller sees
                    // the original exception and IsChanged is not reset.
                    _log.Debug(ex, CyneRex_FileManagerStringResources.ошибка_сохранения_файла);
                    throw;
                }

                _log.Trace("### TableFile.SaveChanges Exit ###");
            }
        }

        /// <summary>
        /// Builds a one-sheet workbook from the rows, serializes it into a memory stream in the
        /// format that matches the extension, then writes the stream to Path under the per-path
        /// mutex. Cell values pass through ExcelUtils.SetValue with TryParseType, which this class
        /// reports as false. Rows are read from File directly, so the table must already be in the
        /// File form.
        /// </summary>
        private void SaveChangesSpecializedFormat()
        {
            lock (this)
            {
                _log.Trace("### TableFile.SaveChangesSpecializedFormat Enter ### {0}", HeaderLineContent);
                IsRefreshed = false;
                var xls = new ExcelFile();
                var worksheet = xls.Worksheets.Add("Writing");

                // With a header line, its cells fill sheet row 0 and every data row moves down by
                // one, so File[0] lands in sheet row 1; without a header, File[i] goes to sheet
                // row i.
                if (HeaderLineContent != null)
                {
                    for (var i = 0; i < HeaderLineContent.Data.Count; i++)
                        ExcelUtils.SetValue(worksheet.Cells[0, i], HeaderLineContent.Data[i].Data, TryParseType);

                    for (var i = 0; i < File.Count; i++)
                    for (var j = 0; j < File[i].Data.Count; j++)
                        ExcelUtils.SetValue(worksheet.Cells[i + 1, j], File[i].Data[j].Data, TryParseType);
                }
                else
                {
                    for (var i = 0; i < File.Count; i++)
                    for (var j = 0; j < File[i].Data.Count; j++)
                        ExcelUtils.SetValue(worksheet.Cells[i, j], File[i].Data[j].Data, TryParseType);
                }

                var extension = System.IO.Path.GetExtension(Path);
                if (extension != null)
                    using (new FileHelper.MutexLocker(Path))
                    using (var str = new MemoryStream())
                    {
                        // An .xlsm file is saved with the xlsx options, and .csv is written
                        // semicolon-delimited whatever the CsvSeparator property holds.
                        switch (extension.ToLower(CultureInfo.InvariantCulture))
                        {
                            case ".xlsx":
                                xls.Save(str, SaveOptions.XlsxDefault);
                                break;
                            case ".xls":
                                xls.Save(str, SaveOptions.XlsDefault);
                                break;
                            case ".ods":
                                xls.Save(str, SaveOptions.OdsDefault);
                                break;
                            case ".xlsm":
                                xls.Save(str, SaveOptions.XlsxDefault);
                                break;

                            case ".csv":
                                xls.Save(str, new CsvSaveOptions(CsvType.SemicolonDelimited));
                                break;
                        }

                        FileHelper.WriteAllStream(Path, str);
                    }

                IsDeleted = false;
                _log.Trace("### TableFile.SaveChangesSpecializedFormat Exit ###");
            }
        }

        /// <summary>
        /// Parses one line of raw text into cells with the table's column separator and appends it
        /// as the new last row. MaterializeTable runs first because reads ignore File while
        /// _compact is set, so a row added there would not be seen.
        /// </summary>
        internal override void AddString(string item)
        {
            lock (this)
            {
                _log.Trace("### TableFile.AddString ### {0}", item);
                MaterializeTable();

                IsChanged = true;
                File.Add(new TableLine
                    {
                        Separator = RowSeparator,
                        SeparatorType = RowSeparatorType
                    }
                    .MakeLine(item, ColSeparator, ColSeparatorType));
            }
        }

        /// <summary>
        /// Appends an already built TableLine as given, keeping its own separators instead of the
        /// table's.
        /// </summary>
        internal override void AddString(TableLine tableLine)
        {
            lock (this)
            {
                _log.Trace("### TableFile.AddStrings ###");
                MaterializeTable();

                IsChanged = true;
                File.Add(tableLine);
            }
        }

        /// <summary>
        /// Removes the row at logical index i, and later rows move up one index; an index outside
        /// the table throws from RemoveAt.
        /// </summary>
        internal override void DeleteString(int i)
        {
            lock (this)
            {
                _log.Trace("### TableFile.DeleteString ### {0}", i);
                IsChanged = true;
                // На табличном (компактном) вью и обычном пути строка удаляется локально;
                // остальные проекции (общий блок при отложенном обеднении) её всё ещё видят.
                if (_compact != null)
                {
                    // The identity map has to exist before the first removal; after that, i
                    // indexes the map, not the block.
                    EnsureRowDeleteOverlay();
                    _rowMap.RemoveAt(i);
                    return;
                }
                File.RemoveAt(i);
            }
        }

        /// <summary>
        /// Removes several rows given by logical index. The indexes are sorted and removed from the
        /// highest down, so each removal leaves the lower indexes pointing at their rows: for {3,
        /// 1}, row 3 goes first and row 1 is still row 1.
        /// </summary>
        private void DeleteStrings(IEnumerable<int> rows)
        {
            lock (this)
            {
                _log.Trace("### TableFile.DeleteStrings ###");
                IsChanged = true;
                var numbers = new List<int>(rows);
                numbers.Sort();
                if (_compact != null)
                {
                    // Compact views get the same descending removal, applied to the index map.
                    EnsureRowDeleteOverlay();
		    for (var i = numbers.Count; i > 0; i--)
                        _rowMap.RemoveAt(numbers[i - 1]);
                    return;
                }
                for (var i = numbers.Count; i > 0; i--)
                    File.RemoveAt(numbers[i - 1]);
            }
        }

        #region Интерфейс ILogic

        /// <summary>
        /// Converts the table to a ListFile of whole text lines with the same Path, one FileString
        /// per row. It materializes first, so afterwards this table is in the File form even though
        /// it was only read.
        /// </summary>
        public override List.ListFile ToListFile()
        {
            lock (this)
            {
                MaterializeTable();
                var rezult = new List.ListFile
                {
                    Path = Path
                };

               foreach (var t in File)
                {
                    var sep = t.Separator;
                    // For a Character row separator only its first character is passed on as the
                    // line terminator, so a CR and LF character set becomes just CR.
                    if (t.SeparatorType == SeparatorType.Character)
                        sep = sep.Substring(0, 1);

                    rezult.File.Add(new FileString(t.ToString(), sep));
                }
                return rezult;
            }
        }

        /// <summary>
        /// The text form of the table; it goes through ToListFile and so also materializes a
        /// compact view.
        /// </summary>
        public override string ToString()
        {
            return ToListFile().ToString();
        }

        /// <summary>
        /// Returns a deep copy of the rows and cells: new TableLine and TableColumn objects with
        /// the same data and separators, so edits to the clone do not reach this table.
        /// Materializing first means the clone gets its rows in the File list, with no shared block
        /// or index map. The remaining settings are copied as plain property values.
        /// </summary>
        public object Clone()
        {
            lock (this)
            {
                MaterializeTable();
            }
            return new TableFile
            {
                IsChanged = IsChanged,
                File = File.Select(t => new TableLine
                    {
                        Separator = t.Separator,
                        SeparatorType = t.SeparatorType,
                        Data = t.Data.Select(c => new TableColumn(c.Data, c.Separator, c.SeparatorType)).ToList()
                    }).ToList(),

                ColSeparator = ColSeparator,
                RowSeparator = RowSeparator,
                FileReader = FileReader,
                RowSeparatorType = RowSeparatorType,
                ColSeparatorType = ColSeparatorType,
                Path = Path,
                ContainsHeaderLine = ContainsHeaderLine,
                HeaderLine = HeaderLine,
                Synchronize = Synchronize,
                CsvSeparator = CsvSeparator,
                IsCorrectDisplayInExcel = IsCorrectDisplayInExcel
            };
        }

        /// <summary>
        /// Converts a spreadsheet column name to a one-based number: "A" gives 0 from
        /// ColumnNameToIndex plus 1, so 1, and "AA" gives 27. Callers subtract 1 again to get a
        /// zero-based index.
        /// </summary>
        public static int ParseExcelFormatColums(string column)
        {
            return ExcelColumnCollection.ColumnNameToIndex(column) + 1;
        }

        /// <summary>
        /// Converts a zero-based column index to its letter name, so 0 gives "A" and 26 gives "AA";
        /// this direction is zero-based, while ParseExcelFormatColums returns one-based numbers.
        /// </summary>
        public static string ParseNumberInExcelFormatColums(int column)
        {
            return ExcelColumnCollection.ColumnIndexToName(column);
        }

        public override event ReadyToDelete DeleteFile;

        /// <summary>
        /// Empties the table and drops any compact block and index map, so later reads see zero
        /// rows from File. IsChanged is set, so a synchronized table saved after this takes
        /// SaveChanges's empty-table path and removes the file unless LeaveBlankFile is set.
        /// </summary>
        public override void Clear()
        {
            lock (this)
            {
                _log.Trace("### TableFile.Clear Enter ###");
                _compact = null;
                _rowMap = null;
                File.Clear();
                IsChanged = true;
                _log.Trace("### TableFile.Clear Exit ###");
            }
        }

        /// <summary>
        /// Does the same as Clear: detaches from the shared block, empties File and marks the table
        /// changed.
        /// </summary>
        public override void Release()
        {
            lock (this)
            {
                _log.Trace("### TableFile.Release Enter ###");
                _compact = null;
                _rowMap = null;
                File.Clear();
                IsChanged = true;
                _log.Trace("### TableFile.Release Exit ###");
            }
        }

        // Подключает вью к общему разобранному блоку файла.
        // Своя карта строк, несинхронизируемый вью.
        internal void AttachSharedBlock(ListFile.CompactLines block, string path,
            string rowSep, SeparatorType rowSepType, string colSep, SeparatorType colSepType)
        {
            lock (this)
            {
                Path = path;
                RowSeparator = rowSep;
                RowSeparatorType = rowSepType;
                ColSeparator = colSep;
                ColSeparatorType = colSepType;
                // With Synchronize false, SaveChanges returns at once for this view, so it never
                // writes the shared lines to disk.
                Synchronize = false;
                IsDeleted = false;
                // Any earlier index map is dropped, so the view starts with every line of the
                // block visible; File is left as it is but is ignored while _compact is set.
                _compact = block;
                _rowMap = null;
            }
        }

        /// <summary>
        /// Number of rows readers see: the index map's length if a delete overlay exists, otherwise
        /// the block's line count, otherwise File.Count. The map comes first because it holds only
        /// the rows that survived deletion.
        /// </summary>
        private int LogicalRowCount
        {
            get
            {
                var map = _rowMap;
                if (map != null) return map.Count;
                return _compact != null ? _compact.Count : File.Count;
            }
        }

        // Строка компактного вью разбирается на колонки по требованию;
        // обычный вью возвращает готовую TableLine.
        private TableLine RowAt(int i)
        {
            if (_compact != null)
            {
                var block = _compact.GetLine(_rowMap != null ? _rowMap[i] : i);
                return new TableLine
                {
                    Separator = RowSeparator,
                    SeparatorType = RowSeparatorType
                }.MakeLine(block, ColSeparator, ColSeparatorType);
            }
            return File[i];
        }

        // Обеднять общий сырой блок нельзя — строки видят и вью в простое; карта изолирует удаление.
        private void EnsureRowDeleteOverlay()
        {
            // Builds the identity map 0..Count-1 only once; a second call, or a view without a
            // block, changes nothing. A 4-line block gets [0, 1, 2, 3], and deleting row 1 then
            // leaves [0, 2, 3].
            if (_rowMap != null || _compact == null) return;
            var map = new List<int>(_compact.Count);
            for (var k = 0; k < _compact.Count; k++) map.Add(k);
            _rowMap = map;
        }

        // Явное редактирование вью: разбирает все удерживаемые строки
        // и переключает представление на обычное (File) — дальнейшие правки не зависят от
        // общего блока и от карты строк.
        private void MaterializeTable()
        {
            // Does nothing for a view that is already in the File form.
            var block = _compact;
            if (block == null) return;
            var map = _rowMap;
            // The fields are cleared before File is rebuilt, and the local copies keep the block
            // and map for the loop below.
            _compact = null;
            _rowMap = null;
            int n = map != null ? map.Count : block.Count;
            if (File == null)
                File = new List<TableLine>(n);
            else
            {
                // Rows already in File are discarded; they were hidden while the block was set.
                File.Clear();
                if (File.Capacity < n) File.Capacity = n;
            }
            for (var k = 0; k < n; k++)
            {
                // Rows are taken in map order, so deleted lines stay deleted and the surviving
                // lines keep their logical positions.
                var idx = map != null ? map[k] : k;
                File.Add(new TableLine
                    {
                        Separator = RowSeparator,
                        SeparatorType = RowSeparatorType
                    }
                    .MakeLine(block.GetLine(idx), ColSeparator, ColSeparatorType));
            }
        }

        /// <summary>
        /// The body is empty, so calling it changes nothing.
        /// </summary>
        public override void Bind(string filename)
        {
        }

        /// <summary>
        /// Returns letter names for as many columns as the widest row has; a widest row of 3 cells
        /// gives A, B, C.
        /// </summary>
        public override IEnumerable<string> GetColumnsNames()
        {
            var res = new List<string>();
            if (File == null) return res;
            var c = ColCount;
            for (var i = 0; i < c; i++)
                res.Add(ParseNumberInExcelFormatColums(i));
            return res;
        }

        /// <summary>
        /// Takes the row indexes that ElementsFromCollection.NumbersOfElementCollection selects for
        /// the filter and returns the cells of the first one, optionally deleting that row
        /// afterwards. The cells are copied into a list before the delete so the result survives
        /// it. Returns an empty array when no selected index lies inside the table.
        /// </summary>
        public override IEnumerable<string> GetItem(string filter, bool removeItem = false)
        {
            var waitingNumbers = ElementsFromCollection.NumbersOfElementCollection(RowCount, filter);
            if (waitingNumbers.Length != 0 && waitingNumbers.Any(o => o >= 0 && o < RowCount))
            {
                var res = GetRow(waitingNumbers[0]).ToList();
                if (removeItem) DeleteRow(waitingNumbers[0]);
                return res;
            }
            return new string[0];
        }

        /// <summary>
        /// Like GetItem, but returns every selected row in the filter's order, each as its own
        /// list.
        /// </summary>
        public override IEnumerable<IEnumerable<string>> GetItems(string filter, bool removeItems = false)
        {
            var waitingNumbers = ElementsFromCollection.NumbersOfElementCollection(RowCount, filter);
            var rowsToRemove = new List<int>();
            if (waitingNumbers.Length != 0 && waitingNumbers.Any(o => o >= 0 && o < RowCount))
            {
                var res = new List<IEnumerable<string>>();
                foreach (var i in waitingNumbers) res.Add(GetRow(i).ToList());
                rowsToRemove.AddRange(waitingNumbers);

                // Deletion runs after all rows are read and goes from the highest index down, so
                // earlier removals do not shift indexes still to be deleted: a selection of {2, 5}
                // removes row 5, then row 2.
                if (removeItems)
                {
                    rowsToRemove.Sort();
                    for (var j = rowsToRemove.Count - 1; j >= 0; j--)
                    {
                        DeleteRow(rowsToRemove[j]);
                    }
                }

                return res;
            }
            return new List<IEnumerable<string>>();
        }

        /// <summary>
        /// Loads the file at path into this table with the given separators and returns true; a
        /// missing file gives an empty table with IsDeleted set. The separators and flags are
        /// stored before reading, so they hold even if reading fails. The value {-String.Enter-}
        /// for the row separator is replaced with CR LF. Any error is logged, reported through
        /// InternalError and rethrown as a new Exception that carries only a resource message.
        /// </summary>
        internal override bool MakeTable(string path, bool headerLine, bool synchronize, string separatorLines = null,
            SeparatorType separatorLinesType = SeparatorType.String,
            string separatorColumn = null, SeparatorType separatorColumnType = SeparatorType.String, string csvSplitter = ";", bool isCorrectDisplayInExcel = false, bool tryParseType = false)
        {
            lock (this)
            {
                _log.Trace("### TableFile.MakeTable ### : {0} {1}", path, separatorLinesType);
                var rowSeparator = separatorLines == "{-String.Enter-}" ? "\r\n" : separatorLines;
                Synchronize = synchronize;
                Path = path;
                ColSeparator = separatorColumn;
                RowSeparator = rowSeparator;
                ColSeparatorType = separatorColumnType;
                RowSeparatorType = separatorLinesType;
                TryParseType = tryParseType;
                try
                {
                    var fileText = string.Empty;

                    using (new FileHelper.MutexLocker(Path))
                    {
                        if (System.IO.File.Exists(Path))
                        {
                            _log.Trace("### TableFile.MakeTable Exist File ###");
                            IsDeleted = false;
                            // The whole file is read as UTF-8 under the per-path mutex, and
                            // parsing starts only after the mutex is released. StreamReader
                            // detects a byte order mark and keeps it out of the text.
                            FileReader = new StreamReader(Path, Encoding.UTF8);
                            fileText = FileReader.ReadToEnd();
                            FileReader.Dispose();
                            FileReader.Close();
                        }
                        else
                        {
                            _log.Trace("### TableFile.MakeTable Not Exist File ###");
                            IsDeleted = true;
                        }
                    }

                    // Несинхронизируемая таблица со строковым разделителем строк хранится компактно:
                    // строки разбиваются на колонки только при обращении к ним.
                    // Поведение отключается настройкой UseCompactFiles.
                    if (!synchronize && RowSeparatorType == SeparatorType.String
                        && GlobalSettings.Settings.ReadSetting<bool>("ZenvalorPoster", "FileManager", "UseCompactFiles", true))
                    {
                        // An empty or missing file leaves _compact unset, so the table reads from
                        // the File list; the method returns true either way without filling File.
                        if (!string.IsNullOrEmpty(fileText))
                        {
                            // Та же нарезка разделителя, что у обычного разбора
                            var rows = fileText.Split(new[] {RowSeparator}, StringSplitOptions.None);
                            _compact = ListFile.CompactLines.FromLines(rows, RowSeparator);
                        }
                        return true;
                    }

                    // Outside the compact case, rows are parsed into File at once, and each row
                    // separator type cuts the text differently.
                    switch (RowSeparatorType)
                    {
                        case SeparatorType.String:
                        {
                            if (!string.IsNullOrEmpty(fileText))
                            {
                                // Splitting keeps empty pieces, so a trailing separator yields an
                                // empty last row: a, CR LF, b, CR LF gives rows a, b and an empty
                                // row.
                                var rows = fileText.Split(new[]
                                    {
                                        RowSeparator
                                    }
                                    , StringSplitOptions.None);

                                foreach (var t in rows)
                                    File.Add(new TableLine
                                        {
                                            Separator = RowSeparator,
                                            SeparatorType = RowSeparatorType
                                        }
                                        .MakeLine(t, ColSeparator, ColSeparatorType));
                            }

                            break;
                        }

                        case SeparatorType.RegEx:
                        {
                            // For a regular expression each match is a row, not a gap between
                            // rows; text between matches is not kept.
                            var r = new Regex(RowSeparator);
                            var matches = r.Matches(fileText);
                            foreach (Match match in matches)
                                if (match.Success)
                                    File.Add(new TableLine
                                        {
                                            Separator = RowSeparator,
                                            SeparatorType = RowSeparatorType
                                        }
                                        .MakeLine(match.Value, ColSeparator, ColSeparatorType));

                            break;
                        }

                        case SeparatorType.Character:
                        {
                            if (!string.IsNullOrEmpty(fileText))
                            {
                                // A Character separator is a set, and the text is split at any one
                                // of its characters: with CR and LF as the set, a, CR LF, b gives
                                // a, an empty row and b.
                                var rows = fileText.Split(RowSeparator.ToCharArray(), StringSplitOptions.None);
                                foreach (var t in rows)
                                    File.Add(new TableLine
                                        {
                                            Separator = RowSeparator,
                                            SeparatorType = RowSeparatorType
                                        }
                                        .MakeLine(t, ColSeparator, ColSeparatorType));
                            }

                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    InternalError.PutError(InternalErrorStruct.ErrorType.Bug, CyneRex_FileManagerStringResources.ошибка_открытия_файла, CyneRex_FileManagerStringResources.открытие_файла, CyneRex_FileManagerStringResources.таблица, LogColor.Empty);
                    _log.Debug(ex, CyneRex_FileManagerStringResources.ошибка_открытия_файла);
                    throw new Exception(CyneRex_FileManagerStringResources.не_удалось_создать_таблицу);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the cell at a zero-based column and row, or an empty string when the row or
        /// column lies past the table. It works on both forms without materializing. Any exception,
        /// such as a negative index, is reported through InternalError and also yields an empty
        /// string.
        /// </summary>
        public override string GetCell(int column, int row)
        {
            try
            {
                lock (this)
                {
                    _log.Trace("### TableFile.GetCell ### {0} {1}", column, row);
                    if (LogicalRowCount <= row) return @"";
                    var line = RowAt(row);
                    return line.Data.Count <= column ? @"" : line.Data[column].Data;
                }
            }
            catch (Exception ex)
            {
                InternalError.PutError(InternalErrorStruct.ErrorType.Bug, CyneRex_FileManagerStringResources.ошибка_чтения_ячейки, CyneRex_FileManagerStringResources.не_удалось_прочитать_ячейку, CyneRex_FileManagerStringResources.таблица, LogColor.Empty);
                _log.Debug(ex, CyneRex_FileManagerStringResources.ошибка_чтения_ячейки);
                return @"";
            }
        }

        /// <summary>
        /// Overwrites an existing cell only; unlike the string overload it adds no columns. An
        /// index outside the table throws inside the try and is reported and logged, and the call
        /// returns normally with the value not stored.
        /// </summary>
        public override void SetCell(int column, int row, string value)
        {
            try
            {
                lock (this)
                {
                    _log.Trace("### TableFile.SetCell ### {0} {1} {2}", column, row, value);
                    MaterializeTable();
                    File[row].Data[column].Data = value;
                    IsChanged = true;
                }
            }
            catch (Exception ex)
            {
                InternalError.PutError(InternalErrorStruct.ErrorType.Bug, CyneRex_FileManagerStringResources.ошибка_записи_ячейки, CyneRex_FileManagerStringResources.не_удалось_записать_в_ячейку, CyneRex_FileManagerStringResources.таблица, LogColor.Empty);
                _log.Debug(ex, CyneRex_FileManagerStringResources.ошибка_записи_ячейки);
            }
        }

        /// <summary>
        /// Styling is not available for plain text tables; each of the six style getters and
        /// setters here throws NotSupportedException.
        /// </summary>
        public override void SetCellStyle(int column, int row, ZenvalorTableStyle style)
		{
			throw new NotSupportedException("Only Excel like tables support styling");
		}

		public override void SetRowStyle(int row, ZenvalorTableStyle style)
        {
			throw new NotSupportedException("Only Excel like tables support styling");
        }

        public override void SetColumnStyle(int column, ZenvalorTableStyle style)
        {
			throw new NotSupportedException("Only Excel like tables support styling");
        }

        public override ZenvalorTableStyle GetCellStyle(int column, int row)
        {
			throw new NotSupportedException("Only Excel like tables support styling");
        }

        public override ZenvalorTableStyle GetRowStyle(int row)
        {
			throw new NotSupportedException("Only Excel like tables support styling");
        }

        public override ZenvalorTableStyle GetColumnStyle(int column)
        {
			throw new NotSupportedException("Only Excel like tables support styling");
        }

        /// <summary>
        /// Header flag backed by HeaderLine; both names read and write the same value.
        /// </summary>
        public override bool ContainsHeaderLine {
            get => HeaderLine;
            set => HeaderLine = value;
        }

        /// <summary>
        /// A column given as digits is taken as a zero-based index, any other text as a letter
        /// name: "2" reads column 2, while "B" becomes 2 - 1 = 1.
        /// </summary>
        public override string GetCell(string column, int row)
        {
            lock (this)
            {
                _log.Trace("### TableFile.GetCell ### {0} {1}", column, row);
                if (!int.TryParse(column, out var o))
                    o = ParseExcelFormatColums(column) - 1;

                return GetCell(o, row);
            }
        }

        /// <summary>
        /// Returns a copy of the row's cell values, or an empty list for a row past the end or when
        /// reading fails.
        /// </summary>
        public override IEnumerable<string> GetRow(int row)
        {
            try
            {
                lock (this)
                {
                    _log.Trace("### TableFile.GetRow ### {0}", row);
                    if (LogicalRowCount <= row) return new List<string>();
                    return RowAt(row).Data.Select(column => column.Data).ToList();
                }
            }
            catch (Exception e)
            {
                _log.Debug(e, @"GetRow");
                return new List<string>();
            }
        }

        /// <summary>
        /// Sets a cell by zero-based numeric column or letter name, widening the table when that
        /// row lacks the column. This overload has no try block, so a bad row index throws to the
        /// caller.
        /// </summary>
        public override void SetCell(string column, int row, string value)
        {
            lock (this)
            {
                _log.Trace("### TableFile.SetCell ### {0} {1} {2}", column, row, value);
                MaterializeTable();
                var line = File[row];
                if (int.TryParse(column, out var num))
                    if (line.Data.Count > num)
                    {
                        line.Data[num].Data = value;
                    }
                    else
                    {
                        // Padding runs over every row, not just the target one, adding empty cells
                        // until each row has num + 1 cells; rows already that wide get none. For
                        // num = 4, a row of 2 cells gets 4 - 2 + 1 = 3 new cells, so index 4
                        // exists.
                        foreach (var f in File)
                            for (int i = num - f.Data.Count + 1, j = 0; j < i; j++)
                                f.Data.Add(new TableColumn("", ColSeparator, ColSeparatorType));
                        line.Data[num].Data = value;
                    }
                else
                {
                    var parseNumber = ParseExcelFormatColums(column) - 1;
                    if (line.Data.Count > parseNumber)
                    {
                        line.Data[parseNumber].Data = value;
                    }
                    else
                    {
                        // Same widening for a letter name, with parseNumber as the zero-based
                        // index.
                        foreach (var f in File)
                            for (int i = parseNumber - f.Data.Count + 1, j = 0; j < i; j++)
                                f.Data.Add(new TableColumn("", ColSeparator, ColSeparatorType));
                        line.Data[parseNumber].Data = value;
                    }
                }

                IsChanged = true;
            }
        }

        /// <summary>
        /// Width of the widest row, or 0 for an empty table.
        /// </summary>
        public override int ColCount
        {
            get
            {
                lock (this)
                {
                    // On a compact view every row is parsed just to count its cells, so each call
                    // costs a full pass over the table without materializing it.
                    if (_compact != null)
                    {
                        var n = LogicalRowCount;
                        if (n == 0) return 0;
                        int max = 0;
                        for (var k = 0; k < n; k++)
                        {
                            int c = RowAt(k).Data.Count;
                            if (c > max) max = c;
                        }
                        return max;
                    }
                    if (File != null && File.Count > 0)
                        try
                        {
                            // A failure while taking the maximum is reported, and the property
                            // falls back to 0.
                            return File.Max(o => o.Data.Count);
                        }
                        catch (Exception e)
                        {
                            InternalError.PutError(InternalErrorStruct.ErrorType.Bug, CyneRex_FileManagerStringResources.ошибка_получения_колонок, "", CyneRex_FileManagerStringResources.таблица, LogColor.Empty);
                            _log.Debug(e, CyneRex_FileManagerStringResources.ошибка_получения_колонок);
                        }

                    return 0;
                }
            }
        }

        public override int RowCount
        {
            get
            {
                // Uses the logical count, so deletions made through a compact view's index map are
                // already reflected.
                lock (this) return LogicalRowCount;
            }
        }

        public override void AddRow(string row)
        {
            _log.Trace("### TableFile.AddRow ### {0}", row);
            AddString(row);
        }

        public override void AddRow(IEnumerable<string> values)
        {
            _log.Trace("### TableFile.AddRows ###");
            // The values are joined with the column separator and parsed again by AddString, not
            // stored as the given cells.
            AddString(string.Join(ColSeparator, values));
        }

        public override void DeleteRow(int rowNumber)
        {
            _log.Trace("### TableFile.DeleteRow ### {0}", rowNumber);
            DeleteString(rowNumber);
        }

        public override void DeleteRow(IEnumerable<int> rows)
        {
            _log.Trace("### TableFile.DeleteRows ###");
            DeleteStrings(rows);
        }

        /// <summary>
        /// Removes the cell at columnNumber from every row after materializing. Each row must have
        /// that cell; otherwise RemoveAt throws partway, after earlier rows have already lost
        /// theirs.
        /// </summary>
        public override void DeleteColumn(int columnNumber)
        {
            _log.Trace(@"### TableFile.DeleteColumn(int) ###");
            lock (this)
            {
                MaterializeTable();
                foreach (var t in File) t.Data.RemoveAt(columnNumber);
                IsChanged = true;
            }
        }

        public override void DeleteColumn(string columnName)
        {
            _log.Trace(@"### TableFile.DeleteColumn(string) ###");
            // Same digit-or-letter rule as GetCell(string): digits are zero-based, and letters go
            // through ParseExcelFormatColums minus 1.
            DeleteColumn(int.TryParse(columnName, out var num) ? num : ParseExcelFormatColums(columnName) - 1);
        }

        /// <summary>
        /// Collects one cell from each logical row without materializing; every row must have at
        /// least columnNumber + 1 cells, or the indexer throws.
        /// </summary>
        public override IEnumerable<string> GetColumn(int columnNumber)
        {
            _log.Trace(@"### TableFile.GetColumn(int) ###");
            lock (this)
            {
                var res = new List<string>();
                var rows = LogicalRowCount;
                for (var i = 0; i < rows; i++) res.Add(RowAt(i).Data[columnNumber].Data);
                return res;
            }
        }

        public override IEnumerable<string> GetColumn(string columnName)
        {
            _log.Trace(@"### TableFile.GetColumn(string) ###");
            return GetColumn(int.TryParse(columnName, out var num) ? num : ParseExcelFormatColums(columnName) - 1);
        }

        #endregion

        #region PropertiesAndMethods

        /// <summary>
        /// Reports false and ignores assignments, so the tryParseType value given to MakeTable is
        /// not kept and the workbook writer receives false.
        /// </summary>
        public override bool TryParseType
        {
            get { return false; }
            set { }
        }

        public override bool IsRowSeparatorRegEx
        {
            get => RowSeparatorType == SeparatorType.RegEx;
            // Assigning false selects String, so a table with a Character row separator switches
            // to String after such an assignment.
            set => RowSeparatorType = value ? SeparatorType.RegEx : SeparatorType.String;
        }

        public override bool IsColSeparatorRegEx
        {
            get => ColSeparatorType == SeparatorType.RegEx;
            // Same mapping for the column separator: false selects String, true selects RegEx.
            set => ColSeparatorType = value ? SeparatorType.RegEx : SeparatorType.String;
        }

        #endregion
    }
}
