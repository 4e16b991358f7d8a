using System;
using System.Globalization;
using System.Linq;
using GemBox.Spreadsheet;
using NLog;
using CyneRex.InterfacesLibrary.Enums.Table;

namespace CyneRex.FileManager.Table
{
    /// <summary>
    /// A table of a spreadsheet file (xlsx, xlsm, xls, ods, csv): read through GemBox into rows split by tab, saved
    /// back in the file's own format (see <see cref="TableFile"/>'s SaveChanges)
    /// </summary>
    public class ExcelTableFile : TableFile
    {
        private static readonly Logger _log = LogManager.GetCurrentClassLogger();

        public override bool TryParseType { get; set; }

        internal override bool MakeTable(string path, bool headerLine, bool synchronize, string separatorLines = null,
            SeparatorType separatorLinesType = SeparatorType.String,
            string separatorColumn = null, SeparatorType separatorColumnType = SeparatorType.String, string csvSplitter = ";",
            bool isCorrectDisplayInExcel = false, bool tryParseType = false)
        {
            lock (this)
            {
                _log.Trace("### ExcelTableFile.MakeTable ### : {0} {1}", path, synchronize);
                Path = path;
                Synchronize = synchronize;
                HeaderLine = headerLine;
                RowSeparator = separatorLines ?? "\r\n";
                RowSeparatorType = separatorLinesType;
                ColSeparator = separatorColumn ?? "\t";
                ColSeparatorType = separatorColumnType;
                CsvSeparator = string.IsNullOrEmpty(csvSplitter) ? ";" : csvSplitter;
                IsCorrectDisplayInExcel = isCorrectDisplayInExcel;
                TryParseType = tryParseType;
                HeaderLineContent = null;
                File.Clear();

                if (!System.IO.File.Exists(path))
                {
                    IsDeleted = true;
                    return true;
                }
                IsDeleted = false;

                ExcelFile workbook;
                using (new Global.FileSystem.FileHelper.MutexLocker(path))
                    workbook = System.IO.Path.GetExtension(path).ToLower(CultureInfo.InvariantCulture) == ".csv"
                        ? ExcelFile.Load(path, new CsvLoadOptions(CsvSeparator[0]))
                        : ExcelFile.Load(path);

                var sheet = workbook.Worksheets.FirstOrDefault();
                for (var r = 0; sheet != null && r < sheet.Rows.Count; r++)
                {
                    var cells = sheet.Rows[r].AllocatedCells;
                    var line = new TableLine { Separator = RowSeparator, SeparatorType = RowSeparatorType };
                    for (var c = 0; c < cells.Count; c++)
                        line.Data.Add(new TableColumn(TextOf(cells[c].Value), ColSeparator, ColSeparatorType));

                    if (headerLine && r == 0)
                        HeaderLineContent = line;
                    else
                        File.Add(line);
                }
                return true;
            }
        }

        private static string TextOf(object value)
        {
            return value is double number ? number.ToString("R", CultureInfo.InvariantCulture)
                : Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
        }
    }
}
