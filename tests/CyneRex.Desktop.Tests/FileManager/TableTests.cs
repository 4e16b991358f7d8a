using System.IO;
using System.Linq;
using System.Threading;
using CyneRex.FileManager.Table;
using CyneRex.InterfacesLibrary.Enums.Table;
using Xunit;

namespace CyneRex.Desktop.Tests.FileManager
{
    [Collection("FileManager")]
    public class TableTests
    {
        private readonly ManagerFixture _f;

        public TableTests(ManagerFixture fixture)
        {
            _f = fixture;
        }

        [Theory]
        [InlineData("a;b;c\r\nd;e;f", "{-String.Enter-}", SeparatorType.ByString, ";", SeparatorType.ByString)]
        [InlineData("a,b;c\nd;e,f", "\n", SeparatorType.ByChar, ",;", SeparatorType.ByChar)]
        [InlineData("[a b c] junk [d e f]", @"\[[^\]]*\]", SeparatorType.ByRegex, "[a-z]", SeparatorType.ByRegex)]
        public void A_table_is_made_from_its_file_with_each_separator_type(string text, string rowSeparator, SeparatorType rowType,
            string colSeparator, SeparatorType colType)
        {
            var path = _f.File("table.txt", text);
            Assert.True(_f.Manager.MakeTableOfFile(path, rowSeparator, rowType, colSeparator, colType, false, false, false));
            var table = _f.Manager.GetTableFile(path);
            Assert.Equal(2, table.RowCount);
            Assert.Equal(3, table.ColCount);
            Assert.Equal(new[] { "d", "e", "f" }, table.GetRow(1));
            Assert.Equal(new[] { "c", "f" }, table.GetColumn("C"));
            var memory = _f.Manager.MakeInMemoryTableFromFile(path, rowSeparator, rowType, colSeparator, colType);
            memory.DeleteRow(0);
            Assert.Equal(new[] { "d", "e", "f" }, memory.GetRow(0));
            var copy = (TableFile)memory.Clone();
            copy.SetCell(0, 0, "x");
            Assert.Equal(new[] { "d", "e", "f" }, memory.GetRow(0));
            Assert.Equal(new[] { "x", "e", "f" }, copy.GetRow(0));
            Assert.Equal(2, table.RowCount);
            _f.Manager.RemoveTempTableFile(path);
        }

        [Fact]
        public void Cells_rows_and_columns_change_by_index_and_letter_and_are_saved()
        {
            var path = _f.File("cells.txt", "a;b\r\nc;d\r\ne;f");
            Assert.True(_f.Manager.MakeTableOfFile(path, "{-String.Enter-}", SeparatorType.ByString, ";", SeparatorType.ByString, true, false, false));
            var table = _f.Manager.GetTableFile(path);

            Assert.Equal("d", _f.Manager.GetCell(path, 1, 1));
            Assert.Equal(string.Empty, _f.Manager.GetCell(path, 1, 5));
            _f.Manager.SetCell(path, 0, 1, "B");
            Assert.Equal("B", table.GetCell("B", 0));
            table.SetCell("D", 2, "x");
            Assert.Equal(new[] { "e", "f", "", "x" }, table.GetRow(2));

            table.AddRow("g;h");
            table.AddRow(new[] { "i", "j" });
            table.DeleteRow(new[] { 0, 2 });
            table.DeleteColumn("A");
            Assert.Equal(new[] { "d", "h", "j" }, table.GetColumn(0));
            Assert.Equal(new[] { "h" }, table.GetItem("1", true));
            Assert.Equal(new[] { "A", "B", "C" }, table.GetColumnsNames());

            _f.Manager.DumpFiles();
            Assert.Equal("d;;\r\nj", File.ReadAllText(path));
            _f.Manager.RemoveTempTableFile(path);
        }

        [Theory]
        [InlineData(".xlsx")]
        [InlineData(".xls")]
        [InlineData(".csv")]
        [InlineData(".ods")]
        public void A_spreadsheet_table_is_read_changed_and_saved_in_its_format(string extension)
        {
            var source = _f.Manager.PreviewTableFile(_f.File("source.txt", "name;count\r\napple;3\r\npear;5"),
                "{-String.Enter-}", SeparatorType.ByString, ";", SeparatorType.ByString, false, false);
            var path = _f.File("book" + extension);
            CyneRex.FileManager.Manager.SaveInFile(source, path);

            Assert.True(_f.Manager.MakeTableOfFileSpecializedFormat(path, true, true, false));
            var table = _f.Manager.GetTableFile(path);
            Assert.Equal(2, table.RowCount);
            Assert.Equal("pear", table.GetCell("A", 1));
            table.SetCell(1, 0, "4");
            table.AddRow(new[] { "plum", "7" });
            _f.Manager.DumpFiles();

            var saved = _f.Manager.MakeInMemorySpecializedFormatTable(path, true);
            Assert.Equal(new[] { "apple", "4", "pear", "5", "plum", "7" }, Enumerable.Range(0, 3).SelectMany(saved.GetRow));
            Assert.Equal(new[] { "name", "count" }, saved.HeaderLineContent.Data.Select(c => c.Data));
            _f.Manager.RemoveTempTableFile(path);
        }

        [Fact]
        public void The_checking_thread_reads_a_changed_file_into_its_synchronised_table()
        {
            var path = _f.File("watched.txt", "a;b");
            Assert.True(_f.Manager.MakeTableOfFile(path, "{-String.Enter-}", SeparatorType.ByString, ";", SeparatorType.ByString, true, false, false));
            var table = _f.Manager.GetTableFile(path);
            Thread.Sleep(1100);
            File.WriteAllText(path, "a;b\r\nc;d");

            for (var i = 0; i < 300 && table.RowCount < 2; i++)
                Thread.Sleep(100);
            Assert.Equal("d", table.GetCell(1, 1));
            _f.Manager.RemoveTempTableFile(path);
        }
    }
}
