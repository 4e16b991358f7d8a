using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace GoogleAPI
{
    /// <summary>
    /// Reads the ids out of a Google spreadsheet's URL (…/spreadsheets/d/ID/edit#gid=SHEET)
    /// </summary>
    public static class Utils
    {
        private static readonly Regex SpreadsheetPattern = new Regex(@"/spreadsheets/d/([A-Za-z0-9_-]+)");
        private static readonly Regex SheetPattern = new Regex(@"[#?&]gid=(\d+)");

        public static string GetSpreadsheetID(string url)
        {
            var match = SpreadsheetPattern.Match(url ?? string.Empty);
            if (!match.Success)
                throw new ArgumentException("Not the URL of a Google spreadsheet: " + url, nameof(url));
            return match.Groups[1].Value;
        }

        /// <summary>The sheet's id, or null when the URL names none (then it is the first sheet)</summary>
        public static int? GetSheetID(string url)
        {
            var match = SheetPattern.Match(url ?? string.Empty);
            return match.Success ? int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) : (int?)null;
        }

        /// <summary>Whether the URL names this sheet; a URL without a sheet id names every sheet of its spreadsheet</summary>
        public static bool IsEquals(string spreadsheetId, int? sheetId, string url)
        {
            var match = SpreadsheetPattern.Match(url ?? string.Empty);
            if (!match.Success || match.Groups[1].Value != spreadsheetId)
                return false;
            var urlSheetId = GetSheetID(url);
            return urlSheetId == null || urlSheetId == sheetId;
        }
    }
}
