using System.Collections.Generic;

namespace DiagnosticTools.DataTypes
{
    /// <summary>A running process: CPU in percent of the machine, Size (working set) in Mb.</summary>
    public sealed class ProcessData
    {
        public string Name { get; set; }

        public int Id { get; set; }

        public double CPU { get; set; }

        public double Size { get; set; }

        public int ThreadCount { get; set; }

        public int HandleCount { get; set; }

        public string MainModulesPath { get; set; }

        public string Priority { get; set; }

        public List<string> Args { get; set; } = new List<string>();

        public string ArgsToString()
        {
            return string.Join(" ", Args);
        }
    }
}
