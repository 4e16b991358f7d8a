using System;
using System.IO;

namespace DiagnosticTools
{
    /// <summary>
    /// The diagnostic tool's own log: CyneRex.Diagnostic.log in the temp folder, one stamped record a line.
    /// </summary>
    public sealed class Logger
    {
        private readonly object _sync = new object();
        private readonly string _path = Path.Combine(Path.GetTempPath(), "CyneRex.Diagnostic.log");

        public static Logger Instance { get; } = new Logger();

        public void WriteRecord(string text)
        {
            lock (_sync)
            {
                File.AppendAllText(_path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + text + Environment.NewLine);
            }
        }
    }
}
