using System.IO;
using System.Linq;
using System.Xml.Linq;
using CyneRex.FileManager;
using Xunit;

namespace CyneRex.Desktop.Tests.FileManager
{
    [Collection("FileManager")]
    public class ListTests
    {
        private readonly ManagerFixture _f;

        public ListTests(ManagerFixture fixture)
        {
            _f = fixture;
        }

        [Fact]
        public void A_synchronised_list_is_made_from_its_file_and_dumped_back_and_an_emptied_one_deletes_it()
        {
            var path = _f.File("list.txt", "a|b||c");
            Assert.True(_f.Manager.MakeListFile(path, "|", true, true, false));
            var list = _f.Manager.GetListFile(path);
            Assert.Equal(new[] { "a", "b", "c" }, list);
            Assert.True(_f.Manager.HasAttachedListOrTable(path));

            list.RemoveAt(0);
            list.Add("d");
            _f.Manager.DumpFiles();
            Assert.Equal("b|c|d", File.ReadAllText(path));

            list.Clear();
            _f.Manager.DumpFiles();
            Assert.False(File.Exists(path));
            _f.Manager.RemoveTempListFile(path);
            Assert.Null(_f.Manager.GetListFile(path));
        }

        [Fact]
        public void ReadLineListFile_takes_each_line_of_any_line_break()
        {
            var path = _f.File("lines.txt", "one\r\ntwo\nthree\r\n\r\n");
            Assert.True(_f.Manager.ReadLineListFile(path, false));
            Assert.Equal(new[] { "one", "two", "three" }, _f.Manager.GetListFile(path));
            _f.Manager.RemoveTempListFile(path);
        }

        [Fact]
        public void In_memory_lists_share_the_file_block_until_one_is_changed()
        {
            var path = _f.File("shared.txt", "x\r\ny\r\nz");
            var first = _f.Manager.MakeInMemoryListFile(path, "{-String.Enter-}", true);
            var second = _f.Manager.MakeInMemoryListFile(path, "{-String.Enter-}", true);

            first[1] = "changed";
            first.RemoveAt(0);
            Assert.Equal(new[] { "changed", "z" }, first);
            Assert.Equal(new[] { "x", "y", "z" }, second);
            Assert.Equal("x\r\ny\r\nz", second.ToString());
            Assert.Null(_f.Manager.GetListFile(path));
        }

        [Fact]
        public void A_preview_with_a_regular_expression_takes_its_matches()
        {
            var path = _f.File("emails.txt", "to: a@x.org, b@y.net; junk c@z.com");
            var preview = _f.Manager.PreviewListFile(path, @"\w+@\w+\.\w+", false);
            Assert.Equal(new[] { "a@x.org", "b@y.net", "c@z.com" }, preview.ToArray());
            Assert.Equal("a@x.org\r\nb@y.net\r\nc@z.com", preview.ToString());
            Assert.False(_f.Manager.HasAttachedListOrTable(path));
        }

        [Fact]
        public void Loaded_settings_give_each_file_its_change_action_and_are_saved_again()
        {
            var path = _f.File("set.txt", "1");
            var settings = _f.File("settings.xml");
            new XDocument(new XElement("FileManagerSettings",
                new XElement("ListFiles", new XElement("Item", new XElement("Path", path), new XElement("Value", "AlwaysRead"))),
                new XElement("TableFiles"))).Save(settings);

            _f.Manager.LoadSettings(settings);
            Assert.True(_f.Manager.MakeListFile(path, "{-String.Enter-}", true, true, false));
            _f.Manager.SaveSettings(settings);

            var item = XDocument.Load(settings).Descendants("ListFiles").Elements("Item").Single(e => (string)e.Element("Path") == path);
            Assert.Equal(nameof(FileChangeActionType.AlwaysRead), (string)item.Element("Value"));
            _f.Manager.RemoveTempListFile(path);
            _f.Manager.LoadSettings(_f.File("none.xml"));
        }
    }
}
