/*
 * Collects tracing-*.txt files from the Metrics folder under the resolved logs directory into the
 * "traces" section. Each file is cut to the request window when either bound is set and copied
 * whole otherwise. Files that keep records are then read again to write counters.jsonl and a
 * Perfetto JSON trace with a README, each step optional. Every file, the counters step and the
 * Perfetto step report failures through ctx.Error without stopping the others. The Perfetto step
 * also adds .txt logs from a logs folder under ctx.WorkDirectory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using CyneRex.Diagnostic.Tracing.Perfetto;

namespace Diagnostic.Bundle
{
    /// <summary>
    /// tracing-*.txt files from the Metrics folder, cut by the window, plus counters.jsonl and
    /// trace.perfetto.json built from the copied records. Files last written before the window are skipped.
    /// </summary>
    public sealed class TracesSection : IBundleSection
    {
        public string Name { get { return "traces"; } }

        public void Collect(BundleContext ctx)
        {
            BundleRequest request = ctx.Request;
            // Uses the logs section's lookup: an explicit request directory must exist, otherwise
            // a Logs folder beside the application is used.
            string logsDirectory = LogsSection.ResolveLogsDirectory(ctx);

            if (logsDirectory == null)
            {
                ctx.Error("Logs directory not found; no traces", null);
                return;
            }

            string metricsDirectory = Path.Combine(logsDirectory, "Metrics");

            if (!Directory.Exists(metricsDirectory))
            {
                ctx.Progress("No Metrics folder; no traces recorded");
                return;
            }

            string folder = ctx.SectionDirectory(Name);
            // Open bounds become MinValue and MaxValue, so the cut and the error message always
            // have two dates.
            DateTime from = request.FromUtc ?? DateTime.MinValue;
            DateTime to = request.ToUtc ?? DateTime.MaxValue;

            // 1. window-cut copies of tracing files (whole file if there is no window)
            var traceFiles = new List<string>();

            foreach (string file in Directory.GetFiles(metricsDirectory, "tracing-*.txt"))
            {
                // The age skip applies only when FromUtc is set; with only ToUtc set, every file
                // is cut.
                if (request.FromUtc.HasValue && File.GetLastWriteTimeUtc(file) < from)
                {
                    continue; // last written before the window
                }

                string target = Path.Combine(folder, Path.GetFileName(file));

                try
                {
                    // Either bound triggers a cut. CopyWhole returns 1, so a whole copy always
                    // counts as having records.
                    int lines = request.FromUtc.HasValue || request.ToUtc.HasValue
                        ? LogWindowFilter.CopyJsonLines(file, target, from, to)
                        : CopyWhole(file, target);

                    // Files whose cut kept no lines are left out of the counters and Perfetto
                    // input.
                    if (lines > 0)
                    {
                        traceFiles.Add(target);
                    }
                }
                catch (Exception ex)
                {
                    ctx.Error("Trace " + Path.GetFileName(file), ex);
                }
            }

            ctx.Progress(string.Format("Traces: {0} file(s)", traceFiles.Count));

            if (traceFiles.Count == 0)
            {
                // The Metrics folder is listed again to tell an empty window apart from absent
                // files; for example, three files with nothing inside the window produce the first
                // message.
                bool hadFiles = Directory.GetFiles(metricsDirectory, "tracing-*.txt").Length > 0;

                if (hadFiles)
                {
                    ctx.Error(string.Format("Tracing files exist but none has records inside {0:O} .. {1:O}", from, to), null);
                }
                else
                {
                    ctx.Error("No tracing files were found in " + metricsDirectory, null);
                }

                return;
            }

            if (request.IncludeCounters)
            {
                WriteCounters(ctx, folder, traceFiles);
            }

            if (request.IncludePerfetto)
            {
                WritePerfetto(ctx, folder, traceFiles);
            }
        }

        /// <summary>
        /// Overwrites the target and reports a placeholder line count of 1 instead of counting
        /// lines.
        /// </summary>
        private static int CopyWhole(string source, string target)
        {
            File.Copy(source, target, true);

            return 1;
        }

        private static void WriteCounters(BundleContext ctx, string dir, List<string> traceFiles)
        {
            try
            {
                int written = 0;

                // Passing false for append truncates any existing file; each sample is written as
                // one JSON object per line.
                using (var writer = new StreamWriter(Path.Combine(dir, "counters.jsonl"), false, new System.Text.UTF8Encoding(false)))
                {
                    foreach (string file in traceFiles)
                    {
                        // Samples are sorted by timestamp within each file only, so the output
                        // stays grouped by file in listing order.
                        foreach (var extraction in TraceRecordReader.ReadFile(file).Counters.OrderBy(c => c.Counters.TimestampUtc))
                        {
                            writer.WriteLine(JsonConvert.SerializeObject(new
                            {
                                resource = extraction.Resource,
                                pid = extraction.Counters.ProcessId,
                                tsUtc = extraction.Counters.TimestampUtc,
                                values = extraction.Counters.Values,
                            }));
                            // Counts lines written across all files for the progress message.
                            written++;
                        }
                    }
                }

                ctx.Progress(string.Format("Counters: {0} sample(s)", written));
            }
            catch (Exception ex)
            {
                ctx.Error("Counters", ex);
            }
        }

        private static void WritePerfetto(BundleContext ctx, string dir, List<string> traceFiles)
        {
            try
            {
                // The window bounds go to the converter as given, even when null. The time zone
                // offset is taken at ToUtc, else FromUtc, else now, so the daylight-saving state
                // at that moment applies to every log line.
                var converter = new PerfettoConverter(new PerfettoConverterOptions
                {
                    FromUtc = ctx.Request.FromUtc,
                    ToUtc = ctx.Request.ToUtc,
                    LogTimeZoneOffset = TimeZoneInfo.Local.GetUtcOffset(ctx.Request.ToUtc ?? ctx.Request.FromUtc ?? DateTime.UtcNow),
                });

                foreach (string file in traceFiles)
                {
                    converter.AddTraceFile(file);
                }

                // txt logs: regular logs join the ZenviRex.Core process (or the first known one);
                // instance_cdp logs go to their own shared track; commandTransfer logs are skipped
                string logsDirectory = Path.Combine(ctx.WorkDirectory, "logs");

                if (Directory.Exists(logsDirectory))
                {
                    // Falls back to the first known process id, or to 0 when the converter knows
                    // none.
                    int coreProcess = converter.FindProcessId("ZenviRex.Core") ?? converter.ProcessIds.FirstOrDefault();
                    // 0 means no synthetic track is registered yet.
                    int instanceTrack = 0;

                    foreach (string file in Directory.GetFiles(logsDirectory, "*.txt"))
                    {
                        string name = Path.GetFileName(file);

                        if (name.StartsWith("commandTransfer-", StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        if (name.IndexOf("instance_cdp", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // all "instance_cdp" files share one synthetic track
                            if (instanceTrack == 0)
                            {
                                // Registered on the first instance_cdp file only; later files
                                // reuse the id.
                                instanceTrack = converter.RegisterSyntheticProcess("BrowserInstance logs (all browsers)");
                            }

                            converter.AddLogFile(file, instanceTrack);
                        }
                        else
                        {
                            converter.AddLogFile(file, coreProcess);
                        }
                    }
                }

                string output = Path.Combine(dir, "trace.perfetto.json");
                // Written after every trace and log file has been added, so the output holds all
                // of them.
                converter.WriteFile(output);

                // Encoding.UTF8 writes a byte order mark, unlike the BOM-less counters file.
                File.WriteAllText(Path.Combine(dir, "README.txt"),
                    "Open trace.perfetto.json at https://ui.perfetto.dev (Open trace file)." + Environment.NewLine +
                    "Spans are slices per thread, log lines are instants, counters are counter tracks; host and instance" + Environment.NewLine +
                    "spans of one browser command are connected by flow arrows." + Environment.NewLine +
                    "Stats: " + converter.Stats + Environment.NewLine, System.Text.Encoding.UTF8);

                // The same Stats text is shown as progress and stored in the README.
                ctx.Progress("Perfetto: " + converter.Stats);
            }
            catch (Exception ex)
            {
                ctx.Error("Perfetto conversion", ex);
            }
        }
    }
}
