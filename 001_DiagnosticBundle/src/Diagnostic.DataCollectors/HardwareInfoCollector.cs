using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using DiagnosticTools.DataTypes;

namespace Diagnostic.DataCollectors
{
    /// <summary>
    /// Hardware through WMI where Windows has it; the processor count, memory and drives also through the
    /// runtime's own APIs, so they answer under Mono too. A value that no source gives stays out (N/A).
    /// </summary>
    public static class HardwareInfoCollector
    {
        public static Dictionary<HardData, string> GetHardInformation()
        {
            var data = new Dictionary<HardData, string>();

            var cpus = Wmi("Win32_Processor").Select(o => string.Format("{0} ({1} cores, {2} logical processors, {3} MHz)",
                o["Name"], o["NumberOfCores"], o["NumberOfLogicalProcessors"], o["MaxClockSpeed"])).ToList();
            data[HardData.CPU] = cpus.Count > 0
                ? Lines(cpus)
                : Environment.ProcessorCount + " logical processors";

            Put(data, HardData.RAM, Wmi("Win32_PhysicalMemory").Select(o => string.Format("{0} {1} Gb, {2} MHz",
                o["Manufacturer"], Math.Round(Convert.ToDouble(o["Capacity"]) / (1L << 30), 2), o["Speed"])));

            object total;
            if (SoftwareInfoCollector.GetMemoryInaformation().TryGetValue(MemoryData.PhysicalTotal, out total))
            {
                data[HardData.RAMTotal] = Math.Round((double)total / 1024, 2).ToString();
            }

            Put(data, HardData.VideoCards, Wmi("Win32_VideoController").Select(o => string.Format("{0} ({1})", o["Name"], o["DriverVersion"])));
            Put(data, HardData.HardDrive, Wmi("Win32_DiskDrive").Select(o => string.Format("{0} {1} Gb",
                o["Model"], Math.Round(Convert.ToDouble(o["Size"]) / (1L << 30), 2))));
            Put(data, HardData.LogicalDrives, SoftwareInfoCollector.ReadyDrives().Select(d => string.Format("{0} {1} {2}: {3} Gb free of {4} Gb",
                d.Name, d.DriveType, d.DriveFormat, Math.Round(d.TotalFreeSpace / (double)(1L << 30), 2), Math.Round(d.TotalSize / (double)(1L << 30), 2))));

            return data;
        }

        /// <summary>The instances of a WMI class; none where WMI is missing (Mono) or refuses.</summary>
        internal static List<ManagementBaseObject> Wmi(string wmiClass, string scope = @"root\cimv2")
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher(scope, "SELECT * FROM " + wmiClass))
                {
                    return searcher.Get().Cast<ManagementBaseObject>().ToList();
                }
            }
            catch (Exception)
            {
                return new List<ManagementBaseObject>();
            }
        }

        private static void Put(Dictionary<HardData, string> data, HardData key, IEnumerable<string> lines)
        {
            var list = lines.ToList();
            if (list.Count > 0)
            {
                data[key] = Lines(list);
            }
        }

        private static string Lines(IEnumerable<string> lines)
        {
            return string.Join("\r\n", lines);
        }
    }
}
