// Stand-in for Google's servers behind the Sheets v4 and Drive v3 clients (Google can't be reached here):
// a folder of spreadsheets, one JSON file each, named by the spreadsheet's id. Both services of one folder
// share its lock; each change of a spreadsheet raises its Drive version by one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Google.Apis.Services;
using Newtonsoft.Json;

namespace Google.Apis
{
    internal sealed class LocalStore
    {
        private static readonly Dictionary<string, LocalStore> Stores = new Dictionary<string, LocalStore>(StringComparer.OrdinalIgnoreCase);
        private static readonly Random Ids = new Random();
        private readonly string _folder;

        private LocalStore(string folder)
        {
            _folder = folder;
            Directory.CreateDirectory(folder);
        }

        /// <summary>The store in the folder that the initializer's BaseUri names (a path or a file: URI)</summary>
        public static LocalStore Of(BaseClientService.Initializer initializer)
        {
            var baseUri = initializer?.BaseUri ?? throw new ArgumentException("BaseUri names the folder of the local store.");
            var folder = Path.GetFullPath(Uri.TryCreate(baseUri, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : baseUri);
            lock (Stores)
                return Stores.TryGetValue(folder, out var store) ? store : Stores[folder] = new LocalStore(folder);
        }

        public T Read<T>(string service, string id, Func<StoredSpreadsheet, T> read)
        {
            lock (this)
                return read(Load(service, id));
        }

        public T Change<T>(string service, string id, Func<StoredSpreadsheet, T> change)
        {
            lock (this)
            {
                var spreadsheet = Load(service, id);
                var result = change(spreadsheet);
                spreadsheet.Version++;
                Save(spreadsheet);
                return result;
            }
        }

        public StoredSpreadsheet Create(string title, IEnumerable<StoredSheet> sheets)
        {
            lock (this)
            {
                var spreadsheet = new StoredSpreadsheet { Id = Guid.NewGuid().ToString("N"), Title = title, Version = 1, Sheets = sheets.ToList() };
                for (var i = 0; i < spreadsheet.Sheets.Count; i++)
                {
                    var sheet = spreadsheet.Sheets[i];
                    sheet.Index = i;
                    if (sheet.SheetId < 0)
                        lock (Ids)
                            sheet.SheetId = i == 0 ? 0 : Ids.Next(1, int.MaxValue);
                }
                Save(spreadsheet);
                return spreadsheet;
            }
        }

        private StoredSpreadsheet Load(string service, string id)
        {
            var path = Path.Combine(_folder, id + ".json");
            if (!Regex.IsMatch(id ?? string.Empty, "^[A-Za-z0-9_-]+$") || !File.Exists(path))
                throw new GoogleApiException(service, service == "drive" ? "File not found: " + id + "." : "Requested entity was not found.")
                {
                    HttpStatusCode = HttpStatusCode.NotFound
                };
            return JsonConvert.DeserializeObject<StoredSpreadsheet>(File.ReadAllText(path));
        }

        private void Save(StoredSpreadsheet spreadsheet)
        {
            File.WriteAllText(Path.Combine(_folder, spreadsheet.Id + ".json"), JsonConvert.SerializeObject(spreadsheet, Formatting.Indented));
        }
    }

    internal sealed class StoredSpreadsheet
    {
        public string Id;
        public string Title;
        public long Version;
        public List<StoredSheet> Sheets = new List<StoredSheet>();

        public StoredSheet Sheet(int? sheetId) =>
            Sheets.FirstOrDefault(s => s.SheetId == sheetId) ?? throw BadRequest("No grid with id: " + sheetId);

        /// <summary>
        /// The sheet and the zero-based cell rectangle (end exclusive) of an A1 range: 'Title'!A1:C3, Title!B2, 'Title'!2:5,
        /// 'Title'!A:C or the whole sheet
        /// </summary>
        public (StoredSheet Sheet, int Row, int Column, int EndRow, int EndColumn) Range(string a1)
        {
            var m = Regex.Match(a1 ?? string.Empty, @"^(?:'((?:[^']|'')+)'|([^!]+?))(?:!([A-Za-z]*)(\d*)(?::([A-Za-z]*)(\d*))?)?$");
            var title = m.Groups[1].Success ? m.Groups[1].Value.Replace("''", "'") : m.Groups[2].Value;
            var sheet = m.Success ? Sheets.FirstOrDefault(s => s.Title == title) : null;
            if (sheet == null)
                throw BadRequest("Unable to parse range: " + a1);
            int Column(Group g, int otherwise) => g.Value.Length == 0 ? otherwise
                : g.Value.ToUpperInvariant().Aggregate(0, (n, c) => n * 26 + c - 'A' + 1) - 1;
            int Row(Group g, int otherwise) => g.Value.Length == 0 ? otherwise : int.Parse(g.Value) - 1;
            var single = !m.Groups[5].Success;
            return (sheet, Row(m.Groups[4], 0), Column(m.Groups[3], 0),
                single && m.Groups[4].Value.Length > 0 ? Row(m.Groups[4], 0) + 1 : Row(m.Groups[6], sheet.RowCount - 1) + 1,
                single && m.Groups[3].Value.Length > 0 ? Column(m.Groups[3], 0) + 1 : Column(m.Groups[5], sheet.ColumnCount - 1) + 1);
        }

        public static GoogleApiException BadRequest(string message) =>
            new GoogleApiException("sheets", message) { HttpStatusCode = HttpStatusCode.BadRequest };
    }

    internal sealed class StoredSheet
    {
        public int SheetId = -1;
        public int Index;
        public string Title;
        public int RowCount = 1000;
        public int ColumnCount = 26;
        public int FrozenRowCount;
        public int FrozenColumnCount;
        public List<List<string>> Values = new List<List<string>>();

        /// <summary>Writes one cell, inside the grid only; null or "" clears it</summary>
        public void Set(int row, int column, string value)
        {
            if (row >= RowCount || column >= ColumnCount)
                throw StoredSpreadsheet.BadRequest($"Range ('{Title}'!{row + 1}:{column + 1}) exceeds grid limits. Max rows: {RowCount}, max columns: {ColumnCount}");
            while (Values.Count <= row)
                Values.Add(new List<string>());
            while (Values[row].Count <= column)
                Values[row].Add(string.Empty);
            Values[row][column] = value ?? string.Empty;
        }

        /// <summary>Drops trailing empty cells and rows, as the service returns them</summary>
        public void Trim()
        {
            foreach (var row in Values)
                while (row.Count > 0 && row[row.Count - 1].Length == 0)
                    row.RemoveAt(row.Count - 1);
            while (Values.Count > 0 && Values[Values.Count - 1].Count == 0)
                Values.RemoveAt(Values.Count - 1);
        }
    }
}
