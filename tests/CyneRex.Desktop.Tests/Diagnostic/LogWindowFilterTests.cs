using System;
using System.IO;
using Diagnostic.Bundle;
using Xunit;
using static CyneRex.Desktop.Tests.Diagnostic.DiagnosticFolder;

namespace CyneRex.Desktop.Tests.Diagnostic
{
    public class LogWindowFilterTests
    {
        [Fact]
        public void Text_lines_are_kept_by_their_local_stamp_and_unstamped_lines_follow_the_last_stamp()
        {
            using (var folder = new DiagnosticFolder())
            {
                string source = folder.Write("a.txt", string.Join("\n",
                    "no stamp yet",
                    Line(From.AddSeconds(-1), "before"),
                    "   at before",
                    Line(From, "first"),
                    "   at first",
                    Line(To, "last"),
                    Line(To.AddSeconds(1), "after"),
                    "   at after"));
                string target = Path.Combine(folder.Root, "out", "a.txt");
                string none = Path.Combine(folder.Root, "out", "none.txt");

                Assert.Equal(2, LogWindowFilter.CopyText(source, target, From, To));
                Assert.Equal(new[] { Line(From, "first"), "   at first", Line(To, "last") }, File.ReadAllLines(target));
                Assert.Equal(0, LogWindowFilter.CopyText(source, none, To.AddDays(1), To.AddDays(2)));
                Assert.False(File.Exists(none));
            }
        }

        [Fact]
        public void Json_lines_are_kept_by_their_utc_stamp()
        {
            using (var folder = new DiagnosticFolder())
            {
                string source = folder.Write("t.txt", string.Join("\n",
                    "{\"@t\":\"2024-01-15T10:00:00Z\",\"n\":1}",
                    "{\"@t\":\"2024-01-15T12:10:00+02:00\",\"n\":2}",
                    "{\"@t\":\"2024-01-15T10:20:00\",\"n\":3}",
                    "{\"@t\":\"2024-01-15T09:59:59Z\",\"n\":4}",
                    "{\"@t\":\"2024-01-15T10:30:00.001Z\",\"n\":5}",
                    "{\"n\":6}",
                    "{\"@t\":\"soon\",\"n\":7}"));
                string target = Path.Combine(folder.Root, "t-out.txt");

                Assert.Equal(3, LogWindowFilter.CopyJsonLines(source, target, From, To));
                Assert.Equal(new[] { "1", "2", "3" }, Array.ConvertAll(File.ReadAllLines(target), l => l.Substring(l.Length - 2, 1)));
            }
        }
    }
}
