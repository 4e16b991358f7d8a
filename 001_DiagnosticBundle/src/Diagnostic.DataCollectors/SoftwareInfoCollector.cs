using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using DiagnosticTools.DataTypes;
using Microsoft.Win32;

namespace Diagnostic.DataCollectors
{
    /// <summary>
    /// Operating system, memory, software and processes, and the file copies of the bundle.
    ///
    /// Where the files are: per program, its logs in InstallDir\Logs (*.txt) and the BS logs in
    /// InstallDir\BS\Logs; its settings (Settings\), layouts (Layouts\) and additional top-level files in its
    /// AppData folder (ApplicationData\CyneRex\name\version). Per machine: minidumps in
    /// LocalApplicationData\CrashDumps, the VS extension's logs in LocalApplicationData\CyneRex\VsExtension\Logs,
    /// Visual Studio's ActivityLog.xml in ApplicationData\Microsoft\VisualStudio\*, the installer's logs
    /// (CyneRex*Setup*.log) in the temp folder, the OS logs from the Application and System event logs.
    /// </summary>
    public static class SoftwareInfoCollector
    {
        private const double Mb = 1024 * 1024;

        /// <summary>The program this tool is installed with (its base directory) and the current user.</summary>
        public static Dictionary<ZPData, object> GetZPData()
        {
            var program = new ProgramData
            {
                Name = "CyneRex",
                Version = typeof(SoftwareInfoCollector).Assembly.GetName().Version.ToString(),
                Locale = CultureInfo.CurrentUICulture.Name,
                InstallDir = AppDomain.CurrentDomain.BaseDirectory,
                User = Environment.UserName,
                HashesChecking = HashesChecking.Cancel, // no hash list ships with the programs
            };

            return new Dictionary<ZPData, object>
            {
                [ZPData.Users] = new List<string> { Environment.UserName },
                [ZPData.ZPData] = new List<ProgramData> { program },
            };
        }

        public static Dictionary<OSData, object> GetOSInaformation()
        {
            string system = Environment.SystemDirectory;

            return new Dictionary<OSData, object>
            {
                [OSData.Os] = RuntimeInformation.OSDescription,
                [OSData.Version] = Environment.OSVersion.Version.ToString(),
                [OSData.X64Bit] = Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit",
                // Mono has no system directory: the root of the system drive stands for it
                [OSData.SystemDirectory] = string.IsNullOrEmpty(system) ? Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory) : system,
                [OSData.LocalDisks] = ReadyDrives().Where(d => d.DriveType == DriveType.Fixed).Select(d => new LocalDiskData
                {
                    Name = d.Name.Split(new[] { ":", "\\" }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? d.Name,
                    FileSystem = d.DriveFormat,
                    FreeSize = d.TotalFreeSpace,
                    Size = d.TotalSize,
                }).ToList(),
                [OSData.Time] = DateTime.Now.ToString(CultureInfo.InvariantCulture),
                [OSData.UtcLocal] = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture),
                [OSData.Calendar] = CultureInfo.CurrentCulture.Calendar.GetType().Name,
            };
        }

        /// <summary>Sizes in Mb: WMI on Windows, the runtime's memory counters under Mono.</summary>
        public static Dictionary<MemoryData, object> GetMemoryInaformation()
        {
            var data = new Dictionary<MemoryData, object>();
            var os = HardwareInfoCollector.Wmi("Win32_OperatingSystem").FirstOrDefault();

            if (os != null)
            {
                // WMI gives kilobytes
                double totalVirtual = Convert.ToDouble(os["TotalVirtualMemorySize"]);
                data[MemoryData.PhysicalTotal] = Math.Round(Convert.ToDouble(os["TotalVisibleMemorySize"]) / 1024, 1);
                data[MemoryData.PhysicalAvailable] = Math.Round(Convert.ToDouble(os["FreePhysicalMemory"]) / 1024, 1);
                data[MemoryData.CommitLimit] = Math.Round(totalVirtual / 1024, 1);
                data[MemoryData.CommitTotal] = Math.Round((totalVirtual - Convert.ToDouble(os["FreeVirtualMemory"])) / 1024, 1);
            }
            else
            {
                PutCounter(data, MemoryData.PhysicalTotal, "Total Physical Memory");
                PutCounter(data, MemoryData.PhysicalAvailable, "Available Physical Memory");
            }

            int processes = 0, threads = 0, handles = 0;
            foreach (Process process in Process.GetProcesses())
            {
                using (process)
                {
                    try
                    {
                        threads += process.Threads.Count;
                        handles += process.HandleCount;
                        processes++;
                    }
                    catch (Exception)
                    {
                        // exited or denied
                    }
                }
            }

            data[MemoryData.ProcessCount] = processes;
            data[MemoryData.ThreadCount] = threads;
            data[MemoryData.HandleCount] = handles;
            return data;
        }

        /// <summary>.NET versions, antivirus, the VC++ redistributables and the installed software.</summary>
        public static Dictionary<SoftData, object> GetSoftInformation()
        {
            var data = new Dictionary<SoftData, object>();
            var dotNet = new List<string>();

            using (RegistryKey ndp = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP"))
            {
                foreach (string name in ndp?.GetSubKeyNames() ?? new string[0])
                {
                    using (RegistryKey key = ndp.OpenSubKey(name))
                    using (RegistryKey full = key?.OpenSubKey("Full"))
                    {
                        object version = (full ?? key)?.GetValue("Version");
                        if (version != null) dotNet.Add(name + ": " + version);
                    }
                }
            }

            dotNet.Add("Running: " + RuntimeInformation.FrameworkDescription);
            data[SoftData.DotNet] = string.Join("\r\n", dotNet);

            var antivirus = HardwareInfoCollector.Wmi("AntiVirusProduct", @"root\SecurityCenter2").Select(o => "[" + o["displayName"] + "]").ToList();
            if (antivirus.Count > 0)
            {
                data[SoftData.Antivirus] = string.Concat(antivirus);
            }

            var software = InstalledSoftware();
            foreach (SoftData key in Enum.GetValues(typeof(SoftData)))
            {
                // VCRedist_2015_2019_x64_ -> "Visual C++ 2015-2019 " ... "x64"
                string[] parts = key.ToString().Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts[0] != "VCRedist") continue;

                string year = "Visual C++ " + string.Join("-", parts.Skip(1).Take(parts.Length - 2)) + " ";
                data[key] = software.Any(s => s.Contains(year) && s.Contains("Redistributable") && s.Contains(parts.Last())) ? "true" : "false";
            }

            data[SoftData.Software] = software;
            return data;
        }

        public static IEnumerable<ProcessData> GetActiveProcesses()
        {
            // CPU: processor time used over a short sample, in percent of all processors
            var before = new Dictionary<int, TimeSpan>();
            foreach (Process process in Process.GetProcesses())
            {
                using (process)
                {
                    TimeSpan? time = Try<TimeSpan?>(() => process.TotalProcessorTime);
                    if (time.HasValue) before[process.Id] = time.Value;
                }
            }

            var watch = Stopwatch.StartNew();
            Thread.Sleep(500);

            var commandLines = HardwareInfoCollector.Wmi("Win32_Process")
                .ToDictionary(o => Convert.ToInt32(o["ProcessId"]), o => o["CommandLine"] as string);
            var list = new List<ProcessData>();

            foreach (Process process in Process.GetProcesses())
            {
                using (process)
                {
                    try
                    {
                        TimeSpan start;
                        TimeSpan? now = Try<TimeSpan?>(() => process.TotalProcessorTime);
                        double cpu = now.HasValue && before.TryGetValue(process.Id, out start)
                            ? (now.Value - start).TotalMilliseconds / watch.Elapsed.TotalMilliseconds / Environment.ProcessorCount * 100
                            : 0;

                        list.Add(new ProcessData
                        {
                            Name = process.ProcessName,
                            Id = process.Id,
                            CPU = Math.Round(cpu, 1),
                            Size = Math.Round(process.WorkingSet64 / Mb, 1),
                            ThreadCount = process.Threads.Count,
                            HandleCount = process.HandleCount,
                            MainModulesPath = Try(() => process.MainModule.FileName),
                            Priority = Try(() => process.PriorityClass.ToString()),
                            Args = CommandLine(process.Id, commandLines),
                        });
                    }
                    catch (Exception)
                    {
                        // exited or denied
                    }
                }
            }

            return list.OrderByDescending(p => p.CPU).ThenByDescending(p => p.Size).ToList();
        }

        /// <summary>
        /// Reaches each server of the AuthServers setting (URLs separated by spaces or semicolons) and tells
        /// how it answered.
        /// </summary>
        public static string GetServersData()
        {
            string[] servers = (ConfigurationManager.AppSettings["AuthServers"] ?? "")
                .Split(new[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);

            if (servers.Length == 0)
            {
                return "<div>N/A (no AuthServers set)</div>";
            }

            var html = new StringBuilder();
            foreach (string server in servers)
            {
                var watch = Stopwatch.StartNew();
                string status;
                try
                {
                    var request = WebRequest.CreateHttp(server);
                    request.Timeout = 10000;
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        status = string.Format("<span class=\"ok\">{0} {1} ({2} ms)</span>", (int)response.StatusCode, response.StatusDescription, watch.ElapsedMilliseconds);
                    }
                }
                catch (WebException ex) when (ex.Response is HttpWebResponse)
                {
                    // it answered, with an error status
                    var response = (HttpWebResponse)ex.Response;
                    status = string.Format("<span class=\"ok\">{0} {1} ({2} ms)</span>", (int)response.StatusCode, response.StatusDescription, watch.ElapsedMilliseconds);
                    response.Dispose();
                }
                catch (Exception ex)
                {
                    status = string.Format("<span class=\"not\">{0}</span>", WebUtility.HtmlEncode(ex.Message));
                }

                html.AppendLine(string.Format("<div>{0}: {1}</div>", WebUtility.HtmlEncode(server), status));
            }

            return html.ToString();
        }

        /// <summary>ApplicationData\CyneRex\name\version, or null when there is none.</summary>
        public static string GetAppDataPath(string name, string version)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CyneRex", name ?? "", version ?? "");
            return Directory.Exists(path) ? path : null;
        }

        public static void CopyZPLogs(string dir, Dictionary<ZPData, object> zpData)
        {
            foreach (ProgramData program in Programs(zpData))
            {
                CopyFiles(Path.Combine(program.InstallDir, "Logs"), "*.txt", dir);
            }
        }

        public static void CopyBSLogs(string dir, Dictionary<ZPData, object> zpData)
        {
            foreach (ProgramData program in Programs(zpData))
            {
                CopyFiles(Path.Combine(program.InstallDir, "BS", "Logs"), "*", Path.Combine(dir, "BS logs", Folder(program)));
            }
        }

        public static void CopyGlobalsettngs(string dir, Dictionary<ZPData, object> zpData)
        {
            CopyFromAppData(dir, zpData, "Settings");
        }

        public static void CopyLayouts(string dir, Dictionary<ZPData, object> zpData)
        {
            CopyFromAppData(dir, zpData, "Layouts");
        }

        /// <summary>The top-level files of each program's AppData folder.</summary>
        public static void CopyAdditionalFiles(string dir, Dictionary<ZPData, object> zpData)
        {
            CopyFromAppData(dir, zpData, "");
        }

        public static void CopyVsExtLogs(string dir)
        {
            CopyFiles(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CyneRex", "VsExtension", "Logs"), "*", Path.Combine(dir, "VsExtension"));
        }

        public static void CopyVisualStudioLogs(string dir)
        {
            string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "VisualStudio");
            if (!Directory.Exists(root)) return;

            foreach (string version in Directory.GetDirectories(root))
            {
                CopyFiles(version, "ActivityLog.xml", Path.Combine(dir, "VisualStudio", Path.GetFileName(version)));
            }
        }

        public static void CopyInstallerLog(string dir)
        {
            CopyFiles(Path.GetTempPath(), "CyneRex*Setup*.log", Path.Combine(dir, "Installer"));
        }

        /// <summary>Errors and warnings of the last week from the Application and System event logs.</summary>
        public static void CopyOSLogs(string dir)
        {
            DateTime since = DateTime.Now.AddDays(-7);

            foreach (string name in new[] { "Application", "System" })
            {
                var lines = new List<string>();
                using (var log = new EventLog(name))
                {
                    foreach (EventLogEntry entry in log.Entries)
                    {
                        if (entry.TimeGenerated >= since && (entry.EntryType == EventLogEntryType.Error || entry.EntryType == EventLogEntryType.Warning))
                        {
                            lines.Add(string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2} ({3}): {4}", entry.TimeGenerated, entry.EntryType, entry.Source, entry.InstanceId, entry.Message));
                        }
                    }
                }

                if (lines.Count > 0)
                {
                    Directory.CreateDirectory(Path.Combine(dir, "OS"));
                    File.WriteAllLines(Path.Combine(dir, "OS", name + ".txt"), lines, Encoding.UTF8);
                }
            }
        }

        public static void CopyMiniDumpsFiles(string dir)
        {
            CopyFiles(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CrashDumps"), "*.dmp", dir);
        }

        internal static IEnumerable<DriveInfo> ReadyDrives()
        {
            return DriveInfo.GetDrives().Where(d => Try(() => d.IsReady && d.TotalSize > 0));
        }

        internal static List<ProgramData> Programs(Dictionary<ZPData, object> zpData)
        {
            object programs;
            return zpData != null && zpData.TryGetValue(ZPData.ZPData, out programs) ? (List<ProgramData>)programs : new List<ProgramData>();
        }

        private static void CopyFromAppData(string dir, Dictionary<ZPData, object> zpData, string folder)
        {
            foreach (ProgramData program in Programs(zpData))
            {
                string appData = GetAppDataPath(program.Name, program.Version);
                if (appData != null)
                {
                    CopyFiles(Path.Combine(appData, folder), "*", Path.Combine(dir, folder.Length == 0 ? "Additional" : folder, Folder(program)));
                }
            }
        }

        private static string Folder(ProgramData program)
        {
            return (program.Name + " " + program.Version).Trim();
        }

        /// <summary>Copies the top-level files of source that match pattern into target (created when there is one).</summary>
        private static void CopyFiles(string source, string pattern, string target)
        {
            if (!Directory.Exists(source)) return;

            foreach (string file in Directory.GetFiles(source, pattern))
            {
                Directory.CreateDirectory(target);
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
        }

        private static List<string> InstalledSoftware()
        {
            var names = new List<string>();

            foreach (RegistryKey root in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                foreach (string path in new[] { @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall" })
                {
                    using (RegistryKey uninstall = root.OpenSubKey(path))
                    {
                        foreach (string name in uninstall?.GetSubKeyNames() ?? new string[0])
                        {
                            using (RegistryKey key = uninstall.OpenSubKey(name))
                            {
                                string display = key?.GetValue("DisplayName") as string;
                                if (!string.IsNullOrEmpty(display)) names.Add((display + " " + key.GetValue("DisplayVersion")).Trim());
                            }
                        }
                    }
                }
            }

            return names.Distinct().OrderBy(n => n).ToList();
        }

        /// <summary>The command line: from WMI on Windows, from /proc where the system has it.</summary>
        private static List<string> CommandLine(int pid, Dictionary<int, string> commandLines)
        {
            string line;
            if (commandLines.TryGetValue(pid, out line) && line != null) return new List<string> { line };

            string proc = "/proc/" + pid + "/cmdline";
            return File.Exists(proc)
                ? Try(() => File.ReadAllText(proc).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries).ToList()) ?? new List<string>()
                : new List<string>();
        }

        private static void PutCounter(Dictionary<MemoryData, object> data, MemoryData key, string counter)
        {
            long? bytes = Try<long?>(() => { using (var pc = new PerformanceCounter("Mono Memory", counter)) return pc.RawValue; });
            if (bytes.HasValue) data[key] = Math.Round(bytes.Value / Mb, 1);
        }

        private static T Try<T>(Func<T> read)
        {
            try
            {
                return read();
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}
