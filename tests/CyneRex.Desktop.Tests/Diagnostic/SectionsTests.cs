using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Diagnostic.Bundle;
using Newtonsoft.Json.Linq;
using Xunit;
using static CyneRex.Desktop.Tests.Diagnostic.DiagnosticFolder;

namespace CyneRex.Desktop.Tests.Diagnostic
{
    public class SectionsTests
    {
        private static string Lines(params string[] lines) => string.Join("\n", lines);

        private static string Names(string directory) =>
            string.Join(",", Directory.GetFileSystemEntries(directory).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));

        private static string Stamp(DateTime utc) => utc.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");

        private static double Micros(DateTime utc) => (utc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).Ticks / 10.0;

        [Fact]
        public void Logs_are_cut_to_the_window_without_excluded_or_older_files_and_copied_whole_without_one()
        {
            using (var folder = new DiagnosticFolder())
            {
                folder.Write("install/Logs/app.txt", Lines(Line(From.AddMinutes(-5), "before"), Line(From.AddMinutes(5), "inside"), "  detail", Line(To.AddMinutes(5), "after")));
                folder.Write("install/Logs/CommandTransfer-1.txt", Line(From.AddMinutes(5), "excluded"));
                folder.Write("install/Logs/old.txt", Line(From.AddMinutes(5), "old"), From.AddMinutes(-1));
                var ctx = folder.Context(new BundleRequest { FromUtc = From, ToUtc = To, LogsDirectory = folder.Logs, ExcludedLogPrefixes = new[] { "commandtransfer-" } });

                new LogsSection().Collect(ctx);

                Assert.Equal("app.txt", Names(folder.Output("logs")));
                Assert.Equal(new[] { Line(From.AddMinutes(5), "inside"), "  detail" }, File.ReadAllLines(folder.Output("logs/app.txt")));
                Assert.Empty(ctx.Errors);

                Directory.Delete(folder.Work, true);
                new LogsSection().Collect(folder.Context(new BundleRequest { FromUtc = From }));
                Assert.Equal("CommandTransfer-1.txt,app.txt,old.txt", Names(folder.Output("logs")));
                Assert.Equal(4, File.ReadAllLines(folder.Output("logs/app.txt")).Length);

                var missing = folder.Context(new BundleRequest { FromUtc = From, ToUtc = To, LogsDirectory = Path.Combine(folder.Root, "missing") });
                new LogsSection().Collect(missing);
                Assert.Equal(new[] { "Logs directory not found" }, missing.Errors);
            }
        }

        [Fact]
        public void Traces_are_cut_to_the_window_and_give_counters_and_a_perfetto_trace_with_the_logs()
        {
            using (var folder = new DiagnosticFolder())
            {
                DateTime t = From.AddMinutes(1);
                folder.Write("install/Logs/app.txt", Line(t, "core says hi"));
                folder.Write("install/Logs/instance_cdp-9222.txt", Line(t.AddSeconds(2), "cdp says hi"));
                folder.Write("install/Logs/commandTransfer-1.txt", Line(t, "transfer"));
                folder.Write("install/Logs/Metrics/tracing-host.txt", Lines(
                    $"{{\"@t\":\"{Stamp(t.AddSeconds(1.5))}\",\"@st\":\"{Stamp(t.AddSeconds(1))}\",\"@mt\":\"browser.command\",\"@sp\":\"a1\",\"@tr\":\"t1\",\"Resource\":\"ZenviRex.Core\",\"ProcessId\":100,\"ThreadId\":7,\"zp.command.name\":\"Tab_Navigate\"}}",
                    $"{{\"@t\":\"{Stamp(t.AddSeconds(10))}\",\"@mt\":\"counters\",\"Resource\":\"ZenviRex.Core\",\"ProcessId\":100,\"Counters\":{{\"cpu\":12.5,\"memoryMb\":300}}}}",
                    $"{{\"@t\":\"{Stamp(t.AddSeconds(5))}\",\"@mt\":\"counters\",\"Resource\":\"ZenviRex.Core\",\"ProcessId\":100,\"Counters\":{{\"cpu\":10}}}}",
                    $"{{\"@t\":\"{Stamp(From.AddHours(-1))}\",\"@st\":\"{Stamp(From.AddHours(-1))}\",\"@mt\":\"early\",\"@sp\":\"x\",\"ProcessId\":100}}"));
                folder.Write("install/Logs/Metrics/tracing-instance.txt", Lines(
                    $"{{\"@t\":\"{Stamp(t.AddSeconds(1.4))}\",\"@st\":\"{Stamp(t.AddSeconds(1.1))}\",\"@mt\":\"Tab_Navigate\",\"@sp\":\"b1\",\"@ps\":\"a1\",\"@tr\":\"t1\",\"Resource\":\"BrowserInstance\",\"ProcessId\":200,\"ThreadId\":3}}",
                    $"{{\"@t\":\"{Stamp(t.AddSeconds(1.2))}\",\"@mt\":\"page loaded\",\"@l\":\"Debug\",\"Resource\":\"BrowserInstance\",\"ProcessId\":200,\"ThreadId\":3}}"));
                folder.Write("install/Logs/Metrics/tracing-old.txt", $"{{\"@t\":\"{Stamp(t)}\",\"@mt\":\"stale\"}}", From.AddMinutes(-1));
                var ctx = folder.Context(new BundleRequest { FromUtc = From, ToUtc = To, LogsDirectory = folder.Logs });

                new LogsSection().Collect(ctx);
                new TracesSection().Collect(ctx);

                Assert.Empty(ctx.Errors);
                Assert.Equal("README.txt,counters.jsonl,trace.perfetto.json,tracing-host.txt,tracing-instance.txt", Names(folder.Output("traces")));
                Assert.Equal(3, File.ReadAllLines(folder.Output("traces/tracing-host.txt")).Length);

                var counters = File.ReadAllLines(folder.Output("traces/counters.jsonl")).Select(JObject.Parse).ToList();
                Assert.Equal(new[] { 10.0, 12.5 }, counters.Select(c => (double)c["values"]["cpu"]));
                Assert.All(counters, c => Assert.Equal("ZenviRex.Core|100", c["resource"] + "|" + c["pid"]));

                var events = ((JArray)JObject.Parse(File.ReadAllText(folder.Output("traces/trace.perfetto.json")))["traceEvents"]).Cast<JObject>().ToList();
                var processes = events.Where(e => (string)e["name"] == "process_name").ToDictionary(e => (string)e["args"]["name"], e => (int)e["pid"]);
                Assert.Equal(new[] { "BrowserInstance", "BrowserInstance logs (all browsers)", "ZenviRex.Core" }, processes.Keys.OrderBy(k => k, StringComparer.Ordinal));
                Assert.Equal(new[] { "Tab_Navigate|200|", "browser.command|100|Tab_Navigate" },
                    events.Where(e => (string)e["ph"] == "X").Select(e => e["name"] + "|" + e["pid"] + "|" + e["args"]?["zp.command.name"]).OrderBy(n => n, StringComparer.Ordinal));
                Assert.Equal(new[] { "s|100", "f|200" }, events.Where(e => (string)e["cat"] == "flow").Select(e => e["ph"] + "|" + e["pid"]));
                Assert.Equal(3, events.Count(e => (string)e["ph"] == "C"));

                var instants = events.Where(e => (string)e["ph"] == "i").ToDictionary(e => (string)e["name"]);
                Assert.Equal(new[] { "cdp says hi", "core says hi", "page loaded" }, instants.Keys.OrderBy(k => k, StringComparer.Ordinal));
                Assert.Equal(100, (int)instants["core says hi"]["pid"]);
                Assert.Equal(Micros(t), (double)instants["core says hi"]["ts"]);
                Assert.Equal(processes["BrowserInstance logs (all browsers)"], (int)instants["cdp says hi"]["pid"]);

                var late = folder.Context(new BundleRequest { FromUtc = To.AddDays(1), ToUtc = To.AddDays(2), LogsDirectory = folder.Logs });
                File.SetLastWriteTimeUtc(Path.Combine(folder.Logs, "Metrics", "tracing-host.txt"), To.AddDays(3));
                new TracesSection().Collect(late);
                Assert.Contains("none has records inside", late.Errors.Single());
            }
        }

        [Theory]
        [InlineData(EnvironmentMode.Full, "report.html", "</html>")]
        [InlineData(EnvironmentMode.Quick, "environment.json", "\"processes\"")]
        public void The_request_mode_picks_the_environment_section(EnvironmentMode mode, string file, string expected)
        {
            using (var folder = new DiagnosticFolder())
            {
                var request = new BundleRequest { EnvironmentMode = mode, BuildId = "build-7" };
                var ctx = folder.Context(request);

                BundleRunner.Sections(request).Single(s => s.Name == "environment").Collect(ctx);

                Assert.Equal(file, Names(folder.Output("environment")));
                string text = File.ReadAllText(folder.Output("environment/" + file));
                Assert.Contains(expected, text);
                Assert.Contains("build-7", text);
                Assert.Empty(ctx.Errors);
            }
        }

        [Fact]
        public void Recent_recordings_are_the_newest_zips()
        {
            using (var folder = new DiagnosticFolder())
            {
                DateTime now = DateTime.UtcNow;
                folder.Write("rec/a.zip", "a", now.AddHours(-3));
                folder.Write("rec/b.zip", "b", now.AddHours(-1));
                folder.Write("rec/c.zip", "c", now.AddHours(-2));
                folder.Write("rec/notes.txt", "n", now);

                new RecentRecordingsSection().Collect(folder.Context(new BundleRequest { RecordingsDirectory = Path.Combine(folder.Root, "rec"), RecentRecordingsCount = 2 }));
                Assert.Equal("b.zip,c.zip", Names(folder.Output("recordings")));
            }
        }

        [Fact]
        public void Dumps_and_legacy_extras_come_from_the_machine_and_program_folders()
        {
            using (var folder = new DiagnosticFolder())
            {
                string id = Guid.NewGuid().ToString("N");
                string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string programData = Path.Combine(appData, "CyneRex", folder.Program.Name, folder.Program.Version);
                folder.WriteMachine(Path.Combine(localAppData, "CrashDumps", id + ".dmp"), "dump");
                folder.WriteMachine(Path.Combine(programData, "Settings", "global.xml"), "<settings/>");
                folder.WriteMachine(Path.Combine(programData, "Layouts", "main.xml"), "<layout/>");
                folder.WriteMachine(Path.Combine(programData, "extra.json"), "{}");
                folder.WriteMachine(Path.Combine(appData, "Microsoft", "VisualStudio", id, "ActivityLog.xml"), "<activity/>");
                folder.WriteMachine(Path.Combine(localAppData, "CyneRex", "VsExtension", "Logs", id + ".log"), "vs ext");
                folder.WriteMachine(Path.Combine(Path.GetTempPath(), "CyneRex" + id + "Setup.log"), "setup");
                folder.Write("install/BS/Logs/bs.txt", "bs");
                var ctx = folder.Context(new BundleRequest());
                string program = folder.Program.Name + " 1.2";

                new MiniDumpsSection().Collect(ctx);
                new LegacyExtrasSection().Collect(ctx);

                Assert.True(File.Exists(folder.Output("dumps/" + id + ".dmp")));
                foreach (string file in new[] { "Settings/" + program + "/global.xml", "Layouts/" + program + "/main.xml", "Additional/" + program + "/extra.json",
                                                "VisualStudio/" + id + "/ActivityLog.xml", "VsExtension/" + id + ".log", "Installer/CyneRex" + id + "Setup.log", "BS logs/" + program + "/bs.txt" })
                {
                    Assert.True(File.Exists(folder.Output("extras/" + file)), file);
                }
                Assert.Empty(ctx.Errors);
            }
        }

        [Fact]
        public void Stacks_are_written_for_processes_named_after_the_programs_exes_which_then_run_on()
        {
            using (var folder = new DiagnosticFolder())
            using (var child = Process.Start(new ProcessStartInfo("sleep", "30") { UseShellExecute = false }))
            {
                try
                {
                    folder.Write("install/sleep.exe", "");

                    new StackTracesSection().Collect(folder.Context(new BundleRequest()));

                    Assert.StartsWith("sleep (" + child.Id + ")", File.ReadAllText(folder.Output("stacks/sleep-" + child.Id + ".txt")));
                    Assert.DoesNotContain(File.ReadAllText("/proc/" + child.Id + "/stat").Split(' ')[2], new[] { "T", "t" });
                }
                finally
                {
                    child.Kill();
                }
            }
        }
    }
}
