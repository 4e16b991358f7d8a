using System;
using System.Collections.Generic;

namespace Diagnostic.Bundle
{
    /// <summary>
    /// What one bundle collects. Without a complete time window (FromUtc and ToUtc) logs and traces are copied whole.
    /// </summary>
    public sealed class BundleRequest
    {
        public string BuildId { get; set; }

        public DateTime? FromUtc { get; set; }

        public DateTime? ToUtc { get; set; }

        /// <summary>Log files whose names start with one of these are left out of a windowed copy.</summary>
        public IEnumerable<string> ExcludedLogPrefixes { get; set; } = new string[0];

        /// <summary>Empty: the Logs folder beside the application.</summary>
        public string LogsDirectory { get; set; }

        public string RecordingsDirectory { get; set; }

        public int RecentRecordingsCount { get; set; } = 3;

        public bool IncludeCounters { get; set; } = true;

        public bool IncludePerfetto { get; set; } = true;

        public EnvironmentMode EnvironmentMode { get; set; }

        public bool IncludeStackTraces { get; set; }
    }
}
