// Part of the GemBox.Spreadsheet stand-in: reads and writes OpenDocument spreadsheets (a zip holding
// mimetype, META-INF/manifest.xml and content.xml with one table:table per worksheet).
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace GemBox.Spreadsheet
{
    internal static class OdsFormat
    {
        private const string MimeType = "application/vnd.oasis.opendocument.spreadsheet";
        private static readonly XNamespace Office = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
        private static readonly XNamespace Table = "urn:oasis:names:tc:opendocument:xmlns:table:1.0";
        private static readonly XNamespace Text = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";
        private static readonly XNamespace Manifest = "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0";

        public static void Read(ExcelFile file, Stream stream)
        {
            XDocument content;
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Read, true))
            using (var entry = (zip.GetEntry("content.xml") ?? throw new InvalidDataException("content.xml is missing")).Open())
                content = XDocument.Load(entry);

            foreach (var table in content.Descendants(Table + "table"))
            {
                var sheet = file.Worksheets.Add((string)table.Attribute(Table + "name") ?? "Sheet" + (file.Worksheets.Count + 1));
                var r = 0;
                foreach (var row in table.Descendants(Table + "table-row"))
                {
                    var rows = (int?)row.Attribute(Table + "number-rows-repeated") ?? 1;
                    var filled = false;
                    for (var n = 0; n < rows && (n == 0 || filled); n++, r++)
                    {
                        var c = 0;
                        foreach (var cell in row.Elements().Where(e => e.Name == Table + "table-cell" || e.Name == Table + "covered-table-cell"))
                        {
                            var columns = (int?)cell.Attribute(Table + "number-columns-repeated") ?? 1;
                            var value = ValueOf(cell);
                            for (var k = 0; k < columns; k++, c++)
                            {
                                if (value == null)
                                    continue;
                                sheet.Cells[r, c].Value = value;
                                filled = true;
                            }
                        }
                    }
                    r += filled ? 0 : rows - 1;
                }
            }
        }

        private static object ValueOf(XElement cell)
        {
            var paragraphs = cell.Elements(Text + "p").Select(p => p.Value).ToList();
            switch ((string)cell.Attribute(Office + "value-type"))
            {
                case "float":
                case "percentage":
                case "currency":
                    return double.Parse((string)cell.Attribute(Office + "value"), CultureInfo.InvariantCulture);
                case "boolean":
                    return (bool)cell.Attribute(Office + "boolean-value");
                case "date":
                    return DateTime.Parse((string)cell.Attribute(Office + "date-value"), CultureInfo.InvariantCulture);
                case null:
                    return paragraphs.Count == 0 ? null : string.Join("\n", paragraphs);
                default:
                    return (string)cell.Attribute(Office + "string-value") ?? string.Join("\n", paragraphs);
            }
        }

        public static void Write(ExcelFile file, Stream stream)
        {
            var spreadsheet = new XElement(Office + "spreadsheet");
            foreach (var sheet in file.Worksheets)
            {
                var table = new XElement(Table + "table", new XAttribute(Table + "name", sheet.Name));
                foreach (var row in sheet.Data)
                    table.Add(new XElement(Table + "table-row", row.Select(CellOf)));
                spreadsheet.Add(table);
            }
            var content = new XDocument(new XElement(Office + "document-content",
                new XAttribute(XNamespace.Xmlns + "office", Office), new XAttribute(XNamespace.Xmlns + "table", Table),
                new XAttribute(XNamespace.Xmlns + "text", Text), new XAttribute(Office + "version", "1.2"),
                new XElement(Office + "body", spreadsheet)));
            var manifest = new XDocument(new XElement(Manifest + "manifest",
                new XAttribute(XNamespace.Xmlns + "manifest", Manifest), new XAttribute(Manifest + "version", "1.2"),
                new XElement(Manifest + "file-entry", new XAttribute(Manifest + "full-path", "/"), new XAttribute(Manifest + "media-type", MimeType)),
                new XElement(Manifest + "file-entry", new XAttribute(Manifest + "full-path", "content.xml"), new XAttribute(Manifest + "media-type", "text/xml"))));

            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                using (var writer = new StreamWriter(zip.CreateEntry("mimetype", CompressionLevel.NoCompression).Open()))
                    writer.Write(MimeType);
                using (var entry = zip.CreateEntry("META-INF/manifest.xml").Open())
                    manifest.Save(entry, System.Xml.Linq.SaveOptions.DisableFormatting);
                using (var entry = zip.CreateEntry("content.xml").Open())
                    content.Save(entry, System.Xml.Linq.SaveOptions.DisableFormatting);
            }
        }

        private static XElement CellOf(ExcelCell cell)
        {
            switch (cell.Value)
            {
                case null:
                    return new XElement(Table + "table-cell");
                case bool flag:
                    return new XElement(Table + "table-cell", new XAttribute(Office + "value-type", "boolean"),
                        new XAttribute(Office + "boolean-value", flag), new XElement(Text + "p", flag));
                case string text:
                    return new XElement(Table + "table-cell", new XAttribute(Office + "value-type", "string"),
                        text.Split('\n').Select(line => new XElement(Text + "p", line)));
                case DateTime date:
                    return new XElement(Table + "table-cell", new XAttribute(Office + "value-type", "date"),
                        new XAttribute(Office + "date-value", date.ToString("s", CultureInfo.InvariantCulture)));
                default:
                    var number = Convert.ToDouble(cell.Value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
                    return new XElement(Table + "table-cell", new XAttribute(Office + "value-type", "float"),
                        new XAttribute(Office + "value", number), new XElement(Text + "p", number));
            }
        }
    }
}
