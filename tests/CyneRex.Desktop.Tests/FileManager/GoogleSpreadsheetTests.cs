using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyneRex.InterfacesLibrary.Enums.Table;
using Google.Apis.Services;
using Google.Apis.Sheets.v4.Data;
using GoogleAPI;
using Xunit;

namespace CyneRex.Desktop.Tests.FileManager
{
    [Collection("FileManager")]
    public class GoogleSpreadsheetTests
    {
        private readonly ManagerFixture _f;

        public GoogleSpreadsheetTests(ManagerFixture fixture)
        {
            _f = fixture;
            GoogleSpreadsheetsService.Instance.Initialize(new BaseClientService.Initializer { BaseUri = Path.Combine(fixture.Folder, "google") });
        }

        private CyneRex.FileManager.GoogleSpreadsheet Reopen(string url)
        {
            _f.Manager.DeleteGoogleSpreadsheet(url);
            return _f.Manager.MakeGoogleSpreadsheet(url, ";", SeparatorType.ByString, "{-String.Enter-}", SeparatorType.ByString, true, false);
        }

        [Fact]
        public void A_spreadsheet_is_made_changed_cleared_and_dumped_to_the_store()
        {
            var url = _f.Manager.CreateNewGoogleSpreadsheet("Book", "Data");
            var sheet = Reopen(url);
            Assert.Same(sheet, _f.Manager.GetGoogleSpreadsheet(url));
            sheet.AddRow("apple;3;" + string.Join(";", Enumerable.Range(0, 30)));
            sheet.AddRow("pear;5");
            Assert.True(_f.Manager.DumpGoogleSheets());

            sheet = Reopen(url);
            Assert.Equal(2, sheet.RowCount);
            Assert.Equal(32, sheet.ColCount);
            Assert.StartsWith("apple{-String.Enter-}pear;3{-String.Enter-}5;0{-String.Enter-};", _f.Manager.GetDefaultItems(sheet));

            sheet.SetCell(1, 1, "6");
            _f.Manager.DumpGoogleSheets();
            Assert.Equal("6", Reopen(url).GetCell(1, 1));

            sheet = _f.Manager.GetGoogleSpreadsheet(url);
            sheet.Clear();
            sheet.AddRow("plum;7");
            _f.Manager.DumpGoogleSheets();
            sheet = Reopen(url);
            Assert.Equal(1, sheet.RowCount);
            Assert.Equal("plum", sheet.GetCell(0, 0));
            _f.Manager.ClearGoogleSpreadsheets();
        }

        [Fact]
        public void A_dump_reads_a_spreadsheet_that_changed_in_the_store()
        {
            var url = _f.Manager.CreateNewGoogleSpreadsheet("Shared", "Data");
            var sheet = Reopen(url);
            var other = GoogleSpreadsheetsService.Instance.SheetsService.Spreadsheets.Values.BatchUpdate(new BatchUpdateValuesRequest
            {
                Data = new List<ValueRange> { new ValueRange { Range = "Data!A1", Values = new List<IList<object>> { new List<object> { "h" }, new List<object> { "v" } } } }
            }, Utils.GetSpreadsheetID(url));
            other.Execute();
            Assert.Equal(0, sheet.RowCount);

            _f.Manager.DumpGoogleSheets();
            Assert.Equal("v", sheet.GetCell(0, 0));
            _f.Manager.ClearGoogleSpreadsheets();
        }
    }
}
