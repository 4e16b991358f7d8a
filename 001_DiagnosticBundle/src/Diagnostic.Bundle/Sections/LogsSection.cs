using Diagnostic.DataCollectors;
using System;
using System.IO;
using System.Linq;

namespace Diagnostic.Bundle
{
    /// <summary>
    /// Instance logs (.txt). With a complete time window each file is cut line by line to it and files
    /// last written before the window are skipped; otherwise all logs are copied.
    /// </summary>
    public sealed class LogsSection : IBundleSection
    {
        public string Name { get { return "logs"; } }

        public void Collect(BundleContext ctx)
        {
            string folder = ctx.SectionDirectory(Name);
            BundleRequest request = ctx.Request;

            // no complete window -> everything
            if (!request.FromUtc.HasValue || !request.ToUtc.HasValue)
            {
                // A half window (only From or only To) also lands here, so then nothing is
                // filtered.
                ctx.Progress("Copying all CyneRex logs");
                SoftwareInfoCollector.CopyZPLogs(folder, ctx.ZpData);
                return;
            }

            // location: explicit directory, else Logs beside the application
            string logsDirectory = ResolveLogsDirectory(ctx);
            // An explicit LogsDirectory that does not exist gives null, with no fallback to the
            // application folder.
            if (logsDirectory == null)
            {
                ctx.Error("Logs directory not found", null);
                return;
            }

            ctx.Progress(string.Format("Cutting logs to {0:O} .. {1:O}", request.FromUtc, request.ToUtc));

            DateTime from = request.FromUtc.Value;
            DateTime to = request.ToUtc.Value;

            foreach (string file in Directory.GetFiles(logsDirectory, "*.txt"))
            {
                string name = Path.GetFileName(file);

                // Prefixes match case-insensitively, and an empty prefix would exclude every file.
                if (request.ExcludedLogPrefixes.Any(p => name.StartsWith(p, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                // This write-time check assumes lines are appended as they happen, so an older
                // file cannot hold lines inside the window.
                if (File.GetLastWriteTimeUtc(file) < from)
                {
                    continue; // last written before the window - nothing from it
                }

                // A failing file is reported and the loop goes on with the remaining files.
                try
                {
                    LogWindowFilter.CopyText(file, Path.Combine(folder, name), from, to);
                }
                catch (Exception ex)
                {
                    ctx.Error("Log " + name, ex);
                }
            }
        }

        /// <summary>
        /// TracesSection also calls this, so logs and traces are looked up in the same place.
        /// </summary>
        internal static string ResolveLogsDirectory(BundleContext ctx)
        {
            if (!string.IsNullOrEmpty(ctx.Request.LogsDirectory))
            {
                return Directory.Exists(ctx.Request.LogsDirectory) ? ctx.Request.LogsDirectory : null;
            }

            string applicationLogs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");

            return Directory.Exists(applicationLogs) ? applicationLogs : null;
        }
    }
}
