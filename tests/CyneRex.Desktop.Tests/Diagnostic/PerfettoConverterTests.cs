using System;
using System.IO;
using System.Linq;
using CyneRex.Diagnostic.Tracing.Perfetto;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CyneRex.Desktop.Tests.Diagnostic
{
    public class PerfettoConverterTests
    {
        [Fact]
        public void Log_lines_are_shifted_by_the_log_offset_and_carry_their_continuation_lines()
        {
            using (var folder = new DiagnosticFolder())
            {
                string log = folder.Write("app.txt", string.Join("\n",
                    "orphan line",
                    "2024-01-15 12:01:00,500 failed",
                    "   at Frame()",
                    "2024-01-15 13:00:00 outside"));
                var converter = new PerfettoConverter(new PerfettoConverterOptions { ToUtc = DiagnosticFolder.To, LogTimeZoneOffset = TimeSpan.FromHours(2) });

                converter.AddLogFile(log, converter.RegisterSyntheticProcess("logs"));
                converter.WriteFile(Path.Combine(folder.Root, "trace.json"));

                var instant = ((JArray)JObject.Parse(File.ReadAllText(Path.Combine(folder.Root, "trace.json")))["traceEvents"]).Single(e => (string)e["ph"] == "i");
                Assert.Equal((DiagnosticFolder.From.AddSeconds(60.5) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).Ticks / 10.0, (double)instant["ts"]);
                Assert.Equal("failed\n   at Frame()", (string)instant["args"]["message"]);
                Assert.StartsWith("1 process(es), 0 span(s), 0 counter sample(s), 1 log line(s)", converter.Stats);
            }
        }
    }
}
