// Part of the GemBox.Spreadsheet stand-in: reads and writes the first worksheet as delimited text (UTF-8),
// quoting a value that holds the separator, a quote or a line break.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace GemBox.Spreadsheet
{
    internal static class CsvFormat
    {
        public static void Read(ExcelFile file, Stream stream, char separator)
        {
            var sheet = file.Worksheets.Add("Sheet1");
            string text;
            using (var reader = new StreamReader(stream, Encoding.UTF8, true))
                text = reader.ReadToEnd();

            int row = 0, column = 0;
            var value = new StringBuilder();
            bool quoted = false, any = false;
            for (var i = 0; i <= text.Length; i++)
            {
                var c = i < text.Length ? text[i] : '\n';
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                        value.Append(text[++i]);
                    else if (c == '"')
                        quoted = false;
                    else if (i < text.Length)
                        value.Append(c);
                    continue;
                }
                if (c == '"')
                {
                    quoted = any = true;
                }
                else if (c == separator || c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        continue;
                    if (value.Length > 0 || any)
                        sheet.Cells[row, column].Value = value.ToString();
                    value.Clear();
                    any = false;
                    if (c == separator)
                    {
                        column++;
                    }
                    else
                    {
                        row++;
                        column = 0;
                    }
                }
                else
                {
                    value.Append(c);
                }
            }
        }

        public static void Write(ExcelFile file, Stream stream, char separator)
        {
            var writer = new StreamWriter(stream, new UTF8Encoding(false));
            var rows = file.Worksheets.Count > 0 ? file.Worksheets[0].Data : new List<List<ExcelCell>>();
            foreach (var row in rows)
            {
                for (var c = 0; c < row.Count; c++)
                {
                    if (c > 0)
                        writer.Write(separator);
                    var value = Convert.ToString(row[c].Value, CultureInfo.InvariantCulture) ?? string.Empty;
                    if (value.IndexOfAny(new[] { separator, '"', '\r', '\n' }) >= 0)
                        value = "\"" + value.Replace("\"", "\"\"") + "\"";
                    writer.Write(value);
                }
                writer.Write("\r\n");
            }
            writer.Flush();
        }
    }
}
