using System.Collections.Generic;

namespace DiagnosticTools.DataTypes
{
    /// <summary>One installed CyneRex program.</summary>
    public sealed class ProgramData
    {
        public string Name { get; set; }

        public string Version { get; set; }

        public string Locale { get; set; }

        public string InstallDir { get; set; }

        public string User { get; set; }

        public HashesChecking HashesChecking { get; set; }

        public List<string> HashesChanged { get; set; }

        public List<string> FileAreAbsent { get; set; }
    }
}
