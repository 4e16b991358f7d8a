using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace CyneRex.Diagnostic.Tracing.Perfetto
{
    public sealed class PerfettoConverterOptions
    {
        /// <summary>Records outside [FromUtc, ToUtc] are left out; null leaves that side open.</summary>
        public DateTime? FromUtc { get; set; }

        public DateTime? ToUtc { get; set; }

        /// <summary>The UTC offset of the local times in the plain text logs.</summary>
        public TimeSpan LogTimeZoneOffset { get; set; }
    }

    /// <summary>
    /// Builds one trace in the Chrome trace event JSON that Perfetto opens: spans become slices ("X") on their
    /// process and thread, counter samples counter tracks ("C"), log records and log lines instants ("i"), and a
    /// span whose parent ran in another process gets a flow arrow ("s"/"f") from the parent.
    /// </summary>
    public sealed class PerfettoConverter
    {
        private static readonly Regex _logStamp = new Regex(@"^(\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}(?:[.,]\d{1,7})?)\s?(.*)$", RegexOptions.Compiled);
        private static readonly DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private readonly PerfettoConverterOptions _options;
        private readonly Dictionary<int, string> _processes = new Dictionary<int, string>();
        private readonly List<SpanRecord> _spans = new List<SpanRecord>();
        private readonly List<object> _events = new List<object>();
        private int _counters;
        private int _logs;
        private int _flows;
        private int _nextLogThread = 1000000;

        public PerfettoConverter(PerfettoConverterOptions options)
        {
            _options = options;
        }

        public IEnumerable<int> ProcessIds { get { return _processes.Keys; } }

        public string Stats
        {
            get
            {
                return string.Format("{0} process(es), {1} span(s), {2} counter sample(s), {3} log line(s), {4} flow(s)",
                    _processes.Count, _spans.Count, _counters, _logs, _flows);
            }
        }

        public void AddTraceFile(string file)
        {
            TraceRecords records = TraceRecordReader.ReadFile(file);

            foreach (SpanRecord span in records.Spans.Where(s => InWindow(s.StartUtc, s.EndUtc)))
            {
                AddProcess(span.ProcessId, span.Resource);
                _spans.Add(span);
            }

            foreach (CounterExtraction sample in records.Counters.Where(c => InWindow(c.Counters.TimestampUtc, c.Counters.TimestampUtc)))
            {
                AddProcess(sample.Counters.ProcessId, sample.Resource);
                foreach (var value in sample.Counters.Values)
                {
                    _events.Add(new { name = value.Key, ph = "C", ts = Micros(sample.Counters.TimestampUtc), pid = sample.Counters.ProcessId, args = new { value = value.Value } });
                }
                _counters++;
            }

            foreach (LogRecord log in records.Logs.Where(l => InWindow(l.TimestampUtc, l.TimestampUtc)))
            {
                AddProcess(log.ProcessId, log.Resource);
                Instant(log.ProcessId, log.ThreadId, log.TimestampUtc, log.Message, log.Level);
            }
        }

        public int? FindProcessId(string name)
        {
            return _processes.Where(p => string.Equals(p.Value, name, StringComparison.OrdinalIgnoreCase)).Select(p => (int?)p.Key).FirstOrDefault();
        }

        /// <summary>A process of its own for records that no traced process owns.</summary>
        public int RegisterSyntheticProcess(string name)
        {
            int pid = _processes.Count == 0 ? 1 : _processes.Keys.Max() + 1;
            _processes[pid] = name;
            return pid;
        }

        /// <summary>
        /// A plain text log ("yyyy-MM-dd HH:mm:ss[.fff] text" in local time) as instants on a thread of its own
        /// in process pid; lines without a stamp continue the record before them.
        /// </summary>
        public void AddLogFile(string file, int pid)
        {
            int tid = _nextLogThread++;
            _events.Add(new { name = "thread_name", ph = "M", pid, tid, args = new { name = Path.GetFileName(file) } });

            DateTime? time = null;
            var message = new StringBuilder();

            foreach (string line in File.ReadLines(file, Encoding.UTF8))
            {
                Match match = _logStamp.Match(line);
                if (!match.Success)
                {
                    if (time.HasValue) message.Append('\n').Append(line);
                    continue;
                }

                Flush(pid, tid, time, message);
                DateTime local;
                time = DateTime.TryParse(match.Groups[1].Value.Replace(',', '.'), CultureInfo.InvariantCulture, DateTimeStyles.None, out local)
                    ? DateTime.SpecifyKind(local - _options.LogTimeZoneOffset, DateTimeKind.Utc)
                    : (DateTime?)null;
                message.Clear().Append(match.Groups[2].Value);
            }

            Flush(pid, tid, time, message);
        }

        public void WriteFile(string path)
        {
            var events = new List<object>();
            events.AddRange(_processes.Where(p => p.Value != null).Select(p => new { name = "process_name", ph = "M", pid = p.Key, args = new { name = p.Value } }));
            events.AddRange(_events);

            var byId = new Dictionary<string, SpanRecord>();
            foreach (SpanRecord span in _spans.Where(s => s.SpanId != null))
            {
                byId[span.SpanId] = span;
            }

            _flows = 0;
            foreach (SpanRecord span in _spans)
            {
                events.Add(new { name = span.Name, cat = "span", ph = "X", ts = Micros(span.StartUtc), dur = Math.Max(0, (span.EndUtc - span.StartUtc).Ticks / 10.0), pid = span.ProcessId, tid = span.ThreadId, args = span.Tags });

                SpanRecord parent;
                if (span.ParentSpanId != null && byId.TryGetValue(span.ParentSpanId, out parent) && parent.ProcessId != span.ProcessId)
                {
                    // the start sits inside the parent's slice, the end binds to the child's
                    DateTime from = span.StartUtc < parent.StartUtc ? parent.StartUtc : span.StartUtc > parent.EndUtc ? parent.EndUtc : span.StartUtc;
                    _flows++;
                    events.Add(new { name = "flow", cat = "flow", ph = "s", id = _flows, ts = Micros(from), pid = parent.ProcessId, tid = parent.ThreadId });
                    events.Add(new { name = "flow", cat = "flow", ph = "f", bp = "e", id = _flows, ts = Micros(span.StartUtc), pid = span.ProcessId, tid = span.ThreadId });
                }
            }

            File.WriteAllText(path, JsonConvert.SerializeObject(new { traceEvents = events, displayTimeUnit = "ms" }), new UTF8Encoding(false));
        }

        private void AddProcess(int pid, string name)
        {
            if (!_processes.ContainsKey(pid) || _processes[pid] == null)
            {
                _processes[pid] = name;
            }
        }

        private void Flush(int pid, int tid, DateTime? utc, StringBuilder message)
        {
            if (utc.HasValue && InWindow(utc.Value, utc.Value))
            {
                Instant(pid, tid, utc.Value, message.ToString(), null);
            }
        }

        private void Instant(int pid, int tid, DateTime utc, string message, string level)
        {
            string first = message.Split('\n')[0];
            _events.Add(new { name = first.Length > 120 ? first.Substring(0, 120) : first, cat = "log", ph = "i", s = "t", ts = Micros(utc), pid, tid, args = new { level, message } });
            _logs++;
        }

        private bool InWindow(DateTime startUtc, DateTime endUtc)
        {
            return (!_options.FromUtc.HasValue || endUtc >= _options.FromUtc.Value)
                && (!_options.ToUtc.HasValue || startUtc <= _options.ToUtc.Value);
        }

        private static double Micros(DateTime utc)
        {
            return (utc - _epoch).Ticks / 10.0;
        }
    }
}
