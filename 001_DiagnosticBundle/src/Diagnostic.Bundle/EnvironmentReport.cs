/*
 * Builds one html page from the collected snapshot dictionaries, the process list and a ready-made
 * server fragment, appending sections in a fixed order: installed programs, operating system,
 * memory, auth server connection, hardware, software and running processes. Each keyed value is
 * looked up with ContainsKey and replaced by "N/A" when absent. Two values pass forward between
 * sections: the program section fills a list of install drives that the local disk tags read
 * later, and the bit depth text read in the OS section decides whether x64 redistributable rows
 * appear. So the sections cannot be reordered freely.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DiagnosticTools;
using DiagnosticTools.DataTypes;
using Diagnostic.DataCollectors;
using System.Text;

namespace Diagnostic.Bundle
{
    /// <summary>
    /// Renders the collected environment snapshot as one html report.
    /// </summary>
    public static class EnvironmentReport
    {
        /// <returns>The html document; when rendering fails the failure is logged and
        /// whatever was built so far is returned.</returns>
        public static string CreateHtml(string buildId,
                                        Dictionary<ZPData, object> zpData,
                                        Dictionary<OSData, object> osData,
                                        Dictionary<MemoryData, object> memoryData,
                                        Dictionary<HardData, string> hardData,
                                        Dictionary<SoftData, object> softData,
                                        IEnumerable<ProcessData> processes,
                                        string serversData)
        {
            // Declared outside the try so that, after a failure, the catch falls through and the
            // text appended so far is still returned.
            var builder = new StringBuilder();
            try
            {
                // The head defines every css class the body relies on: label for disk tags, ok and
                // not for redistributable status, right for numeric table cells, and the status
                // family for the per-program detail lines.
                builder.AppendLine("<html>");
                builder.AppendLine("<head>");
                builder.AppendLine("<title>Report</title>");
                builder.AppendLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />");
                builder.AppendLine("<style>body, table{font:12px verdana;color:#424242;}</style>");
                builder.AppendLine("<style>p{text-indent: 2%}</style>");
                builder.AppendLine("<style>div{text-indent: 5%}</style>");
                builder.AppendLine("<style> .label { color: #096BDB;}</style>");
                builder.AppendLine("<style> .ok { color: #00C907; }</style>");
                builder.AppendLine("<style> .not { color: red; }</style>");
                builder.AppendLine("<style> .right { text-align:right; }</style>");
                builder.AppendLine("<style> .status { text-indent: 8%; }</style>");
                builder.AppendLine("<style> .statusOk { text-indent: 11%; color: #00C907; }</style>");
                builder.AppendLine("<style> .statusCancel { text-indent: 11%; color:  #096BDB; }</style>");
                builder.AppendLine("<style> .statusWarning { text-indent: 11%; color: red; }</style>");
                builder.AppendLine("</head>");
                builder.AppendLine("<body>");

                // Filled while listing installed programs with the first path segment of each
                // install directory, for example "D" from "D:\Apps\Tool". The disk loop below
                // compares these, ignoring case, against disk names to add the install-drive tag,
                // so this section has to run first.
                var disks = new List<string>();

                builder.AppendLine("<h2>Information about programs of CyneRex</h2>");
                builder.AppendLine($"<p><b>BuildID:</b> {buildId}</p>");

                // The value is cast to List<string>; a different type throws and ends the report
                // through the catch. Distinct runs before nulls are replaced, so ["a", null, "a",
                // null] becomes "a, N/A".
                var data = zpData.ContainsKey(ZPData.Users)
                    ? string.Join(", ", ((List<string>)zpData[ZPData.Users]).Distinct().Select(s => s ?? "N/A"))
                    : "N/A";
                builder.AppendLine($"<p><b>All used users:</b> {data}</p>");

                // This path comes from the environment of the process building the report, not
                // from zpData, with a fixed folder name appended after a backslash.
                builder.AppendLine($"<p><b>AppData path:</b> {Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)}\\CyneRex</p>");

                builder.AppendLine("<p><b>Installed programs of CyneRex:</b></p>");
                // Without the program list key a single N/A line is written, and the disks list
                // stays empty, so no local disk gets the install-drive tag.
                if (zpData.ContainsKey(ZPData.ZPData))
                {
                    var programDatas = (List<ProgramData>)zpData[ZPData.ZPData];

                    foreach (var programData in programDatas)
                    {
                        // The first program gets 0px top padding and each later one gets 10px,
                        // which visually separates the entries.
                        int first = programData == programDatas.FirstOrDefault() ? 0 : 10;
                        builder.AppendLine($"<div style=\"padding-top: {first}px; padding-bottom:3px;\">" +
                            $"{programData.Name} {programData.Version} {programData.Locale}</div>");
                        // Splitting on ":" and "\" with empty entries removed leaves the drive
                        // letter as the first token. An InstallDir that is empty or made only of
                        // separators yields no token, so the index throws and the report ends here
                        // through the catch.
                        disks.Add(programData.InstallDir.Split(new string[] { ":", "\\" }, StringSplitOptions.RemoveEmptyEntries)[0]);
                        builder.AppendLine($"<div class=\"status\"><b>User: </b>" +
                            $"{programData.User ?? "N/A"}</div>");
                        builder.AppendLine($"<div class=\"status\"><b>Install directory: </b>" +
                            $"{programData.InstallDir}</div>");
                        // The program's name and version are passed to GetAppDataPath to find its
                        // data folder; a null result is shown as N/A.
                        builder.AppendLine($"<div class=\"status\"><b>AppData directory: </b>" +
                            $"{SoftwareInfoCollector.GetAppDataPath(programData.Name, programData.Version) ?? "N/A"}</div>");
                        // Starts empty so that a HashesChecking value outside the three handled
                        // cases prints the label with no status text.
                        string statusHashes = string.Empty;
                        switch (programData.HashesChecking)
                        {
                            case HashesChecking.Ok:
                                statusHashes = $"<span class=\"statusOk\">OK</span>";
                                break;
                            case HashesChecking.Cancel:
                                statusHashes = $"<span class=\"statusCancel\">Cancel</span>";
                                break;
                            case HashesChecking.Warning:
                                statusHashes = $"<span class=\"statusWarning\">Warning</span>";
                                break;
                        }
                        builder.AppendLine($"<div class=\"status\"><b>Hashes verification: </b>{statusHashes}</div>");
                        // The changed and absent file lists appear only for a Warning result. Each
                        // list is printed only when it is non-null and has at least one entry, so
                        // a Warning can show just its status line.
                        if (programData.HashesChecking == HashesChecking.Warning)
                        {
                            if (programData.HashesChanged != null && programData.HashesChanged.Count > 0)
                            {
                                builder.AppendLine($"<div class=\"status\"><b>Hashes changed:</b></div>");
                                foreach (var s in programData.HashesChanged)
                                {
                                    builder.AppendLine($"<div class=\"status\">{s}</div>");
                                }
                            }
                            if (programData.FileAreAbsent != null && programData.FileAreAbsent.Count > 0)
                            {
                                builder.AppendLine($"<div class=\"status\"><b>Files are absent:</b></div>");
                                foreach (var s in programData.FileAreAbsent)
                                {
                                    builder.AppendLine($"<div class=\"status\">{s}</div>");
                                }
                            }
                        }
                    }
                }
                else
                {
                    builder.AppendLine("<div>N/A</div>");
                }

                builder.AppendLine("<h2>Information about the operating system</h2>");
                // Each OS value is shown through its ToString; a missing key shows N/A.
                data = osData.ContainsKey(OSData.Os)
                    ? osData[OSData.Os].ToString()
                    : "N/A";
                builder.AppendLine($"<p><b>Name:</b> {data}</p>");
                data = osData.ContainsKey(OSData.Version)
                    ? osData[OSData.Version].ToString()
                    : "N/A";
                builder.AppendLine($"<p><b>Version:</b> {data}</p>");
                data = osData.ContainsKey(OSData.X64Bit)
                    ? osData[OSData.X64Bit].ToString()
                    : "N/A";
                // The bit depth text only needs to contain "64": "64-bit" gives true and "32-bit"
                // false. A missing value gives "N/A", which is false, so the x64 redistributable
                // rows are then left out.
                bool x64 = data.Contains("64");
                builder.AppendLine($"<p><b>Bit depth:</b> {data}</p>");
                data = osData.ContainsKey(OSData.SystemDirectory)
                    ? osData[OSData.SystemDirectory].ToString()
                    : "N/A";
                builder.AppendLine($"<p><b>System directory:</b> {data}</p>");
                builder.AppendLine("<p><b>Local Disks:</b></p>");
                if (osData.ContainsKey(OSData.LocalDisks))
                {
                    // The cast expects List<LocalDiskData>; an empty list prints N/A, the same as
                    // a missing key.
                    var disksData = (List<LocalDiskData>)osData[OSData.LocalDisks];
                    if (disksData.Count > 0)
                    {
                        // The system drive letter comes from SystemDirectory, for example "C" from
                        // "C:\Windows". The key is read without ContainsKey, so when it is absent
                        // the lookup throws and the report ends through the catch.
                        string systemDisk = osData[OSData.SystemDirectory]
                            .ToString()
                            .Split(new string[] { ":", "\\" }, StringSplitOptions.RemoveEmptyEntries)[0];
                        foreach (var diskData in disksData)
                        {
                            // Sizes are divided by 1024^3 and rounded to two decimals, with the
                            // raw byte count shown next to them. For example, 53687091200 bytes
                            // gives 50 Gb.
                            builder.Append($"<div><b>{diskData.Name}:</b>" +
                                $"Filesystem: {diskData.FileSystem}; " +
                                $"free {Math.Round(diskData.FreeSize / (1024.0 * 1024.0 * 1024.0), 2)} Gb ({diskData.FreeSize} byte) of " +
                                $"{Math.Round(diskData.Size / (1024.0 * 1024.0 * 1024.0), 2)} Gb ({diskData.Size} byte); Tags: ");
                            // Tag rules: the system drive gets System, plus the install-drive tag
                            // when a program is installed there. Any other drive gets the
                            // install-drive tag when it holds a program, and Other otherwise. All
                            // name comparisons use ToLower on both sides.
                            if (diskData.Name.ToLower() == systemDisk.ToLower())
                            {
                                builder.Append("<span class=\"label\">System</span>");
                                if (disks.Any(s => s.ToLower() == diskData.Name.ToLower()))
                                {
                                    builder.AppendLine(", <span class=\"label\">ZenvalorPoster</span>");
                                }
                            }
                            else
                            {
                                bool other = true;
                                if (disks.Any(s => s.ToLower() == diskData.Name.ToLower()))
                                {
                                    builder.AppendLine("<span class=\"label\">ZenvalorPoster</span>");
                                    other = false;
                                }
                                if (other)
                                {
                                    builder.AppendLine("<span class=\"label\">Other</span>");
                                }
                            }
                            builder.AppendLine("</div>");
                        }
                    }
                    else
                    {
                        builder.AppendLine("<div>N/A</div>");
                    }
                }
                else
                {
                    builder.AppendLine("<div>N/A</div>");
                }
                // The time values are printed as the collector stored them; no conversion or
                // comparison between local, NTP and calendar values happens here.
                data = osData.ContainsKey(OSData.Time)
                    ? osData[OSData.Time].ToString()
                    : "N/A";
                builder.AppendLine($"<p><b>Time:</b> {data}</p>");
                data = osData.ContainsKey(OSData.UtcLocal)
                    ? osData[OSData.UtcLocal].ToString()
                    : "N/A";
                builder.AppendLine($"<p><b>UTC Local:</b> {data}</p>");
                data = osData.ContainsKey(OSData.UtcNTP)
                    ? osData[OSData.UtcNTP].ToString()
                    : "N/A";
                builder.AppendLine($"<p><b>UTC NTP:</b> {data}</p>");
                data = osData.ContainsKey(OSData.Calendar)
                    ? osData[OSData.Calendar].ToString()
                    : "N/A";
                builder.AppendLine($"<p><b>Calendar:</b> {data}</p>");

                builder.AppendLine("<h2>Information about the memory</h2>");
                builder.AppendLine("<p><b>Physical:</b></p>");
                // Memory values are printed as given, with a fixed Mb suffix and no unit
                // conversion. A missing value reads "N/A Mb".
                data = memoryData.ContainsKey(MemoryData.PhysicalTotal)
                    ? memoryData[MemoryData.PhysicalTotal].ToString()
                    : "N/A";
                builder.AppendLine($"<div>Total: {data} Mb</div>");
                data = memoryData.ContainsKey(MemoryData.PhysicalAvailable)
                    ? memoryData[MemoryData.PhysicalAvailable].ToString()
                    : "N/A";
                builder.AppendLine($"<div>Available: {data} Mb</div>");
                builder.AppendLine("<p><b>Commit:</b></p>");
                data = memoryData.ContainsKey(MemoryData.CommitLimit)
                    ? memoryData[MemoryData.CommitLimit].ToString()
                    : "N/A";
                builder.AppendLine($"<div>Limit: {data} Mb</div>");
                data = memoryData.ContainsKey(MemoryData.CommitTotal)
                    ? memoryData[MemoryData.CommitTotal].ToString()
                    : "N/A";
                builder.AppendLine($"<div>Total: {data} Mb</div>");
                builder.AppendLine("<p><b>Process:</b></p>");
                // Process, thread and handle counts here are the system-wide figures from
                // memoryData, separate from the per-process table at the end.
                data = memoryData.ContainsKey(MemoryData.ProcessCount)
                    ? memoryData[MemoryData.ProcessCount].ToString()
                    : "N/A";
                builder.AppendLine($"<div>Process Count: {data}</div>");
                data = memoryData.ContainsKey(MemoryData.ThreadCount)
                    ? memoryData[MemoryData.ThreadCount].ToString()
                    : "N/A";
                builder.AppendLine($"<div>Thread Count: {data}</div>");
                data = memoryData.ContainsKey(MemoryData.HandleCount)
                    ? memoryData[MemoryData.HandleCount].ToString()
                    : "N/A";
                builder.AppendLine($"<div>Handles Count: {data}</div>");

                builder.AppendLine("<h2>Information connection to auth servers</h2>");
                // The server fragment is inserted as it is, as ready html. A null string adds only
                // a line break.
                builder.AppendLine(serversData);

                builder.AppendLine("<h2>Information about hardware</h2>");
                // Hardware values are multi-line strings. Each is split on CRLF with empty entries
                // removed and written one div per line, and a missing key yields a single N/A div.
                // Unlike the .NET section below, a lone "\n" is not a separator here.
                data = hardData.ContainsKey(HardData.CPU)
                    ? hardData[HardData.CPU]
                    : "N/A";
                builder.AppendLine("<p><b>CPUs:</b></p>");
                foreach (var s in data.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    builder.AppendLine($"<div>{s}</div>");
                }
                data = hardData.ContainsKey(HardData.RAM)
                    ? hardData[HardData.RAM]
                    : "N/A";
                builder.AppendLine("<p><b>RAM:</b></p>");
                foreach (var s in data.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    builder.AppendLine($"<div>{s}</div>");
                }
                data = hardData.ContainsKey(HardData.RAMTotal)
                    ? hardData[HardData.RAMTotal]
                    : "N/A";
                // The total RAM value is printed with a fixed Gb suffix, so "N/A Gb" appears when
                // the key is missing.
                builder.AppendLine($"<p><div><b>Total size:</b> {data} Gb</div><p>");
                data = hardData.ContainsKey(HardData.VideoCards)
                    ? hardData[HardData.VideoCards]
                    : "N/A";
                builder.AppendLine("<p><b>Video Cards:</b></p>");
                foreach (var s in data.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    builder.AppendLine($"<div>{s}</div>");
                }
                data = hardData.ContainsKey(HardData.HardDrive)
                    ? hardData[HardData.HardDrive]
                    : "N/A";
                builder.AppendLine("<p><b>Hard Drives:</b></p>");
                foreach (var s in data.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    builder.AppendLine($"<div>{s}</div>");
                }
                data = hardData.ContainsKey(HardData.LogicalDrives)
                    ? hardData[HardData.LogicalDrives]
                    : "N/A";
                builder.AppendLine("<p><b>Logical Drives:</b></p>");
                foreach (var s in data.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    builder.AppendLine($"<div>{s}</div>");
                }

                builder.AppendLine("<h2>Information about installed programs and services</h2>");
                data = softData.ContainsKey(SoftData.DotNet)
                    ? softData[SoftData.DotNet].ToString()
                    : "N/A";
                builder.AppendLine($"<p><b>Versions of. Net Framework:</b></p>");
                // The .NET list is split on both CRLF and LF, so either line ending produces one
                // div per version line.
                foreach (var s in data.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    builder.AppendLine($"<div>{s}</div>");
                }
                data = softData.ContainsKey(SoftData.Antivirus)
                    ? softData[SoftData.Antivirus].ToString()
                    : "N/A";
                builder.AppendLine($"<p><b>Antivirus:</b></p>");
                // Antivirus entries are separated by brackets, so "[A][B]" gives two divs, "A" and
                // "B". Text between a closing and an opening bracket also becomes its own entry.
                foreach (var s in data.Split(new string[] { "[", "]" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    builder.AppendLine($"<div>{s}</div>");
                }
                builder.AppendLine("<p><b>Additional software:</b></p>");
                // Each redistributable is marked Installed only when its text equals lowercase
                // "true" exactly. Any other text, including "N/A" for a missing key, shows Not
                // installed.
                data = softData.ContainsKey(SoftData.VCRedist_2008_x86_)
                    ? softData[SoftData.VCRedist_2008_x86_].ToString()
                    : "N/A";
                builder.AppendLine($"<div>Visual C++ redistributable 2008: " +
                    $"{(data == "true" ? "<span class=\"ok\">Installed</span>" : "<span class=\"not\">Not installed</span>")}</div>");
                data = softData.ContainsKey(SoftData.VCRedist_2010_x86_)
                    ? softData[SoftData.VCRedist_2010_x86_].ToString()
                    : "N/A";
                builder.AppendLine($"<div>Visual C++ redistributable 2010 (x86): " +
                    $"{(data == "true" ? "<span class=\"ok\">Installed</span>" : "<span class=\"not\">Not installed</span>")}</div>");
                // The x64 counterpart rows appear only when the bit depth text contained "64";
                // otherwise only the x86 rows are listed.
                if (x64)
                {
                    data = softData.ContainsKey(SoftData.VCRedist_2010_x64_)
                        ? softData[SoftData.VCRedist_2010_x64_].ToString()
                        : "N/A";
                    builder.AppendLine($"<div>Visual C++ redistributable 2010 (x64): " +
                        $"{(data == "true" ? "<span class=\"ok\">Installed</span>" : "<span class=\"not\">Not installed</span>")}</div>");
                }

                data = softData.ContainsKey(SoftData.VCRedist_2013_x86_)
                    ? softData[SoftData.VCRedist_2013_x86_].ToString()
                    : "N/A";
                builder.AppendLine($"<div>Visual C++ redistributable 2013 (x86): " +
                    $"{(data == "true" ? "<span class=\"ok\">Installed</span>" : "<span class=\"not\">Not installed</span>")}</div>");
                if (x64)
                {
                    data = softData.ContainsKey(SoftData.VCRedist_2013_x64_)
                        ? softData[SoftData.VCRedist_2013_x64_].ToString()
                        : "N/A";
                    builder.AppendLine($"<div>Visual C++ redistributable 2013 (x64): " +
                        $"{(data == "true" ? "<span class=\"ok\">Installed</span>" : "<span class=\"not\">Not installed</span>")}</div>");
                }

                data = softData.ContainsKey(SoftData.VCRedist_2015_x86_)
                    ? softData[SoftData.VCRedist_2015_x86_].ToString()
                    : "N/A";
                builder.AppendLine($"<div>Visual C++ redistributable 2015 (x86): " +
                    $"{(data == "true" ? "<span class=\"ok\">Installed</span>" : "<span class=\"not\">Not installed</span>")}</div>");
                if (x64)
                {
                    data = softData.ContainsKey(SoftData.VCRedist_2015_x64_)
                        ? softData[SoftData.VCRedist_2015_x64_].ToString()
                        : "N/A";
                    builder.AppendLine($"<div>Visual C++ redistributable 2015 (x64): " +
                        $"{(data == "true" ? "<span class=\"ok\">Installed</span>" : "<span class=\"not\">Not installed</span>")}</div>");
                }

                data = softData.ContainsKey(SoftData.VCRedist_2017_x86_)
                    ? softData[SoftData.VCRedist_2017_x86_].ToString()
                    : "N/A";
                builder.AppendLine($"<div>Visual C++ redistributable 2017 (x86): " +
                    $"{(data == "true" ? "<span class=\"ok\">Installed</span>" : "<span class=\"not\">Not installed</span>")}</div>");
                if (x64)
                {
                    data = softData.ContainsKey(SoftData.VCRedist_2017_x64_)
                        ? softData[SoftData.VCRedist_2017_x64_].ToString()
                        : "N/A";
                    builder.AppendLine($"<div>Visual C++ redistributable 2017 (x64): " +
                        $"{(data == "true" ? "<span class=\"ok\">Installed</span>" : "<span class=\"not\">Not installed</span>")}</div>");
                }

                data = softData.ContainsKey(SoftData.VCRedist_2015_2019_x86_)
                    ? softData[SoftData.VCRedist_2015_2019_x86_].ToString()
                    : "N/A";
                builder.AppendLine($"<div>Visual C++ redistributable 2015-2019 (x86): " +
                    $"{(data == "true" ? "<span class=\"ok\">Installed</span>" : "<span class=\"not\">Not installed</span>")}</div>");
                if (x64)
                {
                    data = softData.ContainsKey(SoftData.VCRedist_2015_2019_x64_)
                        ? softData[SoftData.VCRedist_2015_2019_x64_].ToString()
                        : "N/A";
                    builder.AppendLine($"<div>Visual C++ redistributable 2015-2019 (x64): " +
                        $"{(data == "true" ? "<span class=\"ok\">Installed</span>" : "<span class=\"not\">Not installed</span>")}</div>");
                }
                builder.AppendLine("<p><b>Other software:</b></p>");
                // There is no else branch here: a missing software key leaves the header with
                // nothing under it, unlike the sections above that write N/A.
                if (softData.ContainsKey(SoftData.Software))
                {
                    foreach (var s in (List<string>)softData[SoftData.Software])
                    {
                        builder.AppendLine($"<div>{s}</div>");
                    }
                }

                builder.AppendLine("<h2>Information about running processes</h2>");
                builder.AppendLine("<table valign=\"top\">");
                builder.AppendLine("<tr>");
                builder.AppendLine("<th>Process name</th>");
                builder.AppendLine("<th>PID</th>");
                builder.AppendLine("<th>CPU (%)</th>");
                builder.AppendLine("<th>Memory (mb)</th>");
                builder.AppendLine("<th>Threads</th>");
                builder.AppendLine("<th>Handles</th>");
                builder.AppendLine("<th>Module path</th>");
                builder.AppendLine("<th>Args</th>");
                builder.AppendLine("<th>Priority</th>");
                builder.AppendLine("</tr>");
                // The highlight threshold is 100 divided by the processor count, then halved. With
                // 4 processors it is 12.5, so a process at 12.5 CPU or more gets a colored row.
                double high = 100d / Environment.ProcessorCount / 2;
                foreach (var p in processes)
                {
                    // Cell values are written as they are. ArgsToString supplies the argument text
                    // for the Args column.
                    builder.AppendLine($"<tr{(p.CPU < high ? "" : " bgcolor=\"#eea899\"")}>" +
                        $"<td>{p.Name}</td>" +
                        $"<td class=\"right\">{p.Id}</td>" +
                        $"<td class=\"right\">{p.CPU}</td>" +
                        $"<td class=\"right\">{p.Size}</td>" +
                        $"<td class=\"right\">{p.ThreadCount}</td>" +
                        $"<td class=\"right\">{p.HandleCount}</td>" +
                        $"<td>{p.MainModulesPath}</td>" +
                        $"<td>{p.ArgsToString()}</td>" +
                        $"<td>{p.Priority}</td>" +
                        "</tr>");
                }
                builder.AppendLine("</table>");
                builder.AppendLine("</body>");
                builder.AppendLine("</html>");
            }
            catch (Exception e)
            {
                // The whole exception text is logged. The closing body and html tags are not
                // appended, so the caller receives a truncated document.
                Logger.Instance.WriteRecord("Error in creating html report:\r\n" + e);
            }
            return builder.ToString();
        }
    }
}
