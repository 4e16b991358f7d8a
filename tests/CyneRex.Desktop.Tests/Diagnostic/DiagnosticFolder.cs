using System;
using System.Collections.Generic;
using System.IO;
using Diagnostic.Bundle;
using DiagnosticTools.DataTypes;

namespace CyneRex.Desktop.Tests.Diagnostic
{
    /// <summary>A temp folder with an installed program (install\Logs beside it) and a work directory.</summary>
    internal sealed class DiagnosticFolder : IDisposable
    {
        /// <summary>The time window of the tests (in January: no daylight saving time north of the equator).</summary>
        public static readonly DateTime From = new DateTime(2024, 1, 15, 10, 0, 0, DateTimeKind.Utc);
        public static readonly DateTime To = From.AddMinutes(30);

        private readonly List<string> _machine = new List<string>();

        public DiagnosticFolder()
        {
            Root = Path.Combine(Path.GetTempPath(), "cynerex-diagnostic-" + Guid.NewGuid().ToString("N"));
            Program = new ProgramData { Name = "Test" + Guid.NewGuid().ToString("N"), Version = "1.2", InstallDir = Path.Combine(Root, "install") };
        }

        public string Root { get; }

        public ProgramData Program { get; }

        public string Logs => Path.Combine(Program.InstallDir, "Logs");

        public string Work => Path.Combine(Root, "work");

        public string Write(string path, string text, DateTime? lastWriteUtc = null)
        {
            path = Path.Combine(Root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            if (lastWriteUtc.HasValue) File.SetLastWriteTimeUtc(path, lastWriteUtc.Value);
            return path;
        }

        public BundleContext Context(BundleRequest request)
        {
            return new BundleContext(request, Work)
            {
                ZpData = new Dictionary<ZPData, object>
                {
                    [ZPData.Users] = new List<string> { "tester" },
                    [ZPData.ZPData] = new List<ProgramData> { Program },
                },
            };
        }

        public string Output(string relative) => Path.Combine(Work, relative);

        /// <summary>Writes a file outside Root (a machine folder); Dispose removes it with the folders it made.</summary>
        public string WriteMachine(string path, string text)
        {
            string created = path;
            while (!Directory.Exists(Path.GetDirectoryName(created))) created = Path.GetDirectoryName(created);
            _machine.Add(created);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>A stamped local-time log line ("yyyy-MM-dd HH:mm:ss text").</summary>
        public static string Line(DateTime utc, string text) => utc.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss ") + text;

        public void Dispose()
        {
            foreach (string path in _machine)
            {
                if (Directory.Exists(path)) Directory.Delete(path, true);
                else File.Delete(path);
            }
            if (Directory.Exists(Root)) Directory.Delete(Root, true);
        }
    }
}
