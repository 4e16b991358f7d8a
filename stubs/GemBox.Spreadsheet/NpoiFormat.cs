// Part of the GemBox.Spreadsheet stand-in: reads and writes xlsx and xls workbooks through NPOI.
using System;
using System.Globalization;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace GemBox.Spreadsheet
{
    internal static class NpoiFormat
    {
        public static void Read(ExcelFile file, Stream stream)
        {
            using (var workbook = WorkbookFactory.Create(stream))
            {
                for (var s = 0; s < workbook.NumberOfSheets; s++)
                {
                    var sheet = workbook.GetSheetAt(s);
                    var target = file.Worksheets.Add(sheet.SheetName);
                    for (var r = 0; r <= sheet.LastRowNum; r++)
                    {
                        var row = sheet.GetRow(r);
                        if (row == null)
                            continue;
                        for (var c = 0; c < row.LastCellNum; c++)
                        {
                            var cell = row.GetCell(c);
                            var value = cell == null ? null : ValueOf(cell, cell.CellType);
                            if (value != null)
                                target.Cells[r, c].Value = value;
                        }
                    }
                }
            }
        }

        private static object ValueOf(ICell cell, CellType type)
        {
            switch (type)
            {
                case CellType.String:
                    return cell.StringCellValue;
                case CellType.Numeric:
                    return DateUtil.IsCellDateFormatted(cell) ? (object)cell.DateCellValue : cell.NumericCellValue;
                case CellType.Boolean:
                    return cell.BooleanCellValue;
                case CellType.Formula:
                    return ValueOf(cell, cell.CachedFormulaResultType);
                default:
                    return null;
            }
        }

        public static void Write(ExcelFile file, Stream stream, bool xls)
        {
            using (var workbook = xls ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook())
            {
                foreach (var source in file.Worksheets)
                {
                    var sheet = workbook.CreateSheet(source.Name);
                    for (var r = 0; r < source.Data.Count; r++)
                    {
                        var row = sheet.CreateRow(r);
                        for (var c = 0; c < source.Data[r].Count; c++)
                        {
                            var value = source.Data[r][c].Value;
                            if (value == null)
                                continue;
                            var cell = row.CreateCell(c);
                            switch (value)
                            {
                                case string text:
                                    cell.SetCellValue(text);
                                    break;
                                case bool flag:
                                    cell.SetCellValue(flag);
                                    break;
                                case DateTime _:
                                    cell.SetCellValue(Convert.ToString(value, CultureInfo.InvariantCulture));
                                    break;
                                case IConvertible number:
                                    cell.SetCellValue(number.ToDouble(CultureInfo.InvariantCulture));
                                    break;
                                default:
                                    cell.SetCellValue(value.ToString());
                                    break;
                            }
                        }
                    }
                }
                workbook.Write(stream, true);
            }
        }
    }
}
