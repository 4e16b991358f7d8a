using System.Globalization;
using GemBox.Spreadsheet;

namespace CyneRex.FileManager.Table.Utils
{
    public static class ExcelUtils
    {
        /// <summary>
        /// Sets the cell to the value; with <paramref name="tryParseType"/> a whole number is written as a number
        /// </summary>
        public static void SetValue(ExcelCell cell, string value, bool tryParseType)
        {
            if (tryParseType && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
                cell.Value = number;
            else
                cell.Value = value;
        }
    }
}
