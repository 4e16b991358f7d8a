/*
 * Gathers the OS, memory, hardware, software, process and server data from the collectors, reusing
 * the program data already held in the context. It renders everything through
 * EnvironmentReport.CreateHtml and writes report.html into this section's directory.
 */
using System.IO;
using System.Text;
using Diagnostic.DataCollectors;
using DiagnosticTools;

namespace Diagnostic.Bundle
{
    /// <summary>
    /// Collects the operating system, memory, hardware, software and process data
    /// into one html report.
    /// </summary>
    public sealed class EnvironmentSection : IBundleSection
    {
        public string Name { get { return "environment"; } }

        public void Collect(BundleContext ctx)
        {
            var directory = ctx.SectionDirectory(Name);
            ctx.Progress("Collecting environment");

            var zpData = ctx.ZpData;
            var osData = SoftwareInfoCollector.GetOSInaformation();
            var memoryData = SoftwareInfoCollector.GetMemoryInaformation();
            var hardData = HardwareInfoCollector.GetHardInformation();
            var softData = SoftwareInfoCollector.GetSoftInformation();
            var processes = SoftwareInfoCollector.GetActiveProcesses();
            var serversData = SoftwareInfoCollector.GetServersData();

            // A missing build id is shown as N/A in the report heading.
            var html = EnvironmentReport.CreateHtml(ctx.Request.BuildId ?? "N/A",
                                                    zpData, osData, memoryData, hardData, softData,
                                                    processes, serversData);
            // Only a blank result is skipped. A partial document returned after a render failure
            // is still written.
            if (!string.IsNullOrWhiteSpace(html))
            {
                File.WriteAllText(Path.Combine(directory, "report.html"), html, Encoding.UTF8);
            }
        }
    }
}
