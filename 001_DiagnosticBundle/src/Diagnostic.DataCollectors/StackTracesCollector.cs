using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using DiagnosticTools.DataTypes;
using Microsoft.Diagnostics.Runtime;

namespace Diagnostic.DataCollectors
{
    /// <summary>
    /// Managed stacks of the running CyneRex processes (named after the .exe files of the installed programs),
    /// read with ClrMD while the process is suspended; one name-pid.txt per process.
    /// </summary>
    public static class StackTracesCollector
    {
        public static void CopyStackTraces(string dir, Dictionary<ZPData, object> zpData)
        {
            var names = new HashSet<string>(SoftwareInfoCollector.Programs(zpData)
                .Where(p => Directory.Exists(p.InstallDir))
                .SelectMany(p => Directory.GetFiles(p.InstallDir, "*.exe"))
                .Select(Path.GetFileNameWithoutExtension), StringComparer.OrdinalIgnoreCase);
            int self = Process.GetCurrentProcess().Id;

            foreach (Process process in Process.GetProcesses())
            {
                using (process)
                {
                    string name;
                    try
                    {
                        name = process.ProcessName;
                    }
                    catch (InvalidOperationException)
                    {
                        continue; // exited meanwhile
                    }

                    if (process.Id != self && names.Contains(name))
                    {
                        File.WriteAllText(Path.Combine(dir, name + "-" + process.Id + ".txt"), Stacks(process, name), Encoding.UTF8);
                    }
                }
            }
        }

        private static string Stacks(Process process, string name)
        {
            var text = new StringBuilder();
            text.AppendLine(string.Format("{0} ({1}) at {2:yyyy-MM-dd HH:mm:ss}", name, process.Id, DateTime.Now));

            try
            {
                using (DataTarget target = DataTarget.AttachToProcess(process.Id, true))
                {
                    if (target.ClrVersions.Length == 0)
                    {
                        text.AppendLine("No .NET runtime found in the process.");
                    }

                    foreach (ClrInfo clr in target.ClrVersions)
                    {
                        using (ClrRuntime runtime = clr.CreateRuntime())
                        {
                            foreach (ClrThread thread in runtime.Threads.Where(t => t.IsAlive))
                            {
                                text.AppendLine();
                                text.AppendLine(string.Format("Thread {0} (OS 0x{1:x})", thread.ManagedThreadId, thread.OSThreadId));
                                foreach (ClrStackFrame frame in thread.EnumerateStackTrace())
                                {
                                    text.AppendLine("   " + frame);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                text.AppendLine("Stacks not read: " + ex.Message);
            }

            return text.ToString();
        }
    }
}
