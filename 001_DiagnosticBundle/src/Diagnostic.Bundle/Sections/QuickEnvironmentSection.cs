/*
 * Takes a snapshot of running processes, ready drives, memory and runtime facts and writes it as
 * indented JSON to environment.json in the "environment" section directory. A process or drive
 * that throws while being read is left out silently. A memory failure is reported through
 * ctx.Error and leaves memory null. The process list is sorted by working set, largest first.
 */
using Diagnostic.DataCollectors;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace Diagnostic.Bundle
{
    /// <summary>
    /// Volatile machine state: processes (with memory and threads), drives, memory usage and OS facts.
    /// </summary>
    public sealed class QuickEnvironmentSection : IBundleSection
    {
        public string Name { get { return "environment"; } }

        public void Collect(BundleContext ctx)
        {
            string folder = ctx.SectionDirectory(Name);
            ctx.Progress("Collecting environment snapshot");

            var processes = new List<object>();

            foreach (var process in System.Diagnostics.Process.GetProcesses())
            {
                try
                {
                    // Sizes are bytes divided by 1048576 and rounded to one decimal; for example,
                    // a working set of 157286400 bytes becomes 150.0.
                    processes.Add(new
                    {
                        process.ProcessName,
                        Id = process.Id,
                        WorkingSetMb = Math.Round(process.WorkingSet64 / 1048576.0, 1),
                        PrivateMb = Math.Round(process.PrivateMemorySize64 / 1048576.0, 1),
                        Threads = process.Threads.Count,
                        Handles = process.HandleCount,
                    });
                }
                catch (Exception)
                {
                    // process exited or access denied - skip
                }
                finally
                {
                    // Disposed in finally, so each Process object is released even when reading
                    // its properties throws.
                    process.Dispose();
                }
            }

            var drives = new List<object>();

            foreach (var drive in DriveInfo.GetDrives())
            {
                try
                {
                    // IsReady guards the size reads; the catch covers drives that throw anyway.
                    if (drive.IsReady)
                    {
                        // 1073741824 is 2^30, so 536870912000 free bytes become 500.0.
                        drives.Add(new
                        {
                            drive.Name,
                            drive.DriveFormat,
                            FreeGb = Math.Round(drive.TotalFreeSpace / 1073741824.0, 1),
                            TotalGb = Math.Round(drive.TotalSize / 1073741824.0, 1),
                        });
                    }
                }
                catch (Exception)
                {
                    // not ready, e.g. empty optical drive
                }
            }

            object memory = null;

            try
            {
                memory = SoftwareInfoCollector.GetMemoryInaformation();
            }
            catch (Exception ex)
            {
                ctx.Error("Memory information", ex);
            }

            // The processes list holds plain objects, so sorting reads the anonymous type's
            // WorkingSetMb back through reflection.
            var data = new
            {
                buildId = ctx.Request.BuildId,
                assembly = Assembly.GetEntryAssembly()?.GetName().ToString(),
                collectedAtUtc = DateTime.UtcNow,
                osVersion = Environment.OSVersion.VersionString,
                is64BitOperatingSystem = Environment.Is64BitOperatingSystem,
                is64BitProcess = Environment.Is64BitProcess,
                clrVersion = Environment.Version.ToString(),
                processorCount = Environment.ProcessorCount,
                timeZone = new { TimeZoneInfo.Local.Id, Offset = TimeZoneInfo.Local.BaseUtcOffset.ToString() },
                memory = memory,
                drives = drives,
                processes = processes.OrderByDescending(p => (double)p.GetType().GetProperty("WorkingSetMb").GetValue(p)).ToList(),
            };

            // UTF8Encoding(false) writes the file without a byte order mark.
            File.WriteAllText(Path.Combine(folder, "environment.json"), JsonConvert.SerializeObject(data, Formatting.Indented), new System.Text.UTF8Encoding(false));
        }
    }
}
