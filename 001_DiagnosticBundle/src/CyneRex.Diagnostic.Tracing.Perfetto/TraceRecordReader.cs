using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CyneRex.Diagnostic.Tracing.Perfetto
{
    /// <summary>
    /// Reads the tracing-*.txt files of the Metrics folder: JSON Lines, one record a line, in the compact log
    /// event form ("@t" UTC time, "@mt" message or span name, "@l" level) with the properties Resource (the
    /// process's service name), ProcessId and ThreadId. A span adds "@st" (start), "@sp" (span id), "@tr" (trace
    /// id) and "@ps" (parent span id), its other properties being its tags; a counter sample has a Counters
    /// object of name: number; every other record is a log event. Lines that don't parse are skipped.
    /// </summary>
    public static class TraceRecordReader
    {
        public static TraceRecords ReadFile(string file)
        {
            var records = new TraceRecords();

            using (var reader = new StreamReader(file, Encoding.UTF8, true))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    JObject json = Parse(line);
                    DateTime? time = Time(json?["@t"]);
                    if (!time.HasValue)
                    {
                        continue;
                    }

                    string resource = (string)json["Resource"];
                    int pid = (int?)json["ProcessId"] ?? 0;
                    int tid = (int?)json["ThreadId"] ?? 0;
                    DateTime? start = Time(json["@st"]);

                    if (start.HasValue && json["@sp"] != null)
                    {
                        records.Spans.Add(new SpanRecord
                        {
                            Resource = resource,
                            ProcessId = pid,
                            ThreadId = tid,
                            Name = (string)json["@mt"] ?? (string)json["@m"],
                            TraceId = (string)json["@tr"],
                            SpanId = (string)json["@sp"],
                            ParentSpanId = (string)json["@ps"],
                            StartUtc = start.Value,
                            EndUtc = time.Value,
                            Tags = json.Properties()
                                .Where(p => !p.Name.StartsWith("@") && p.Name != "Resource" && p.Name != "ProcessId" && p.Name != "ThreadId")
                                .ToDictionary(p => p.Name, p => (p.Value as JValue)?.Value ?? p.Value.ToString(Formatting.None)),
                        });
                    }
                    else if (json["Counters"] is JObject counters)
                    {
                        records.Counters.Add(new CounterExtraction
                        {
                            Resource = resource,
                            Counters = new CounterSample
                            {
                                ProcessId = pid,
                                TimestampUtc = time.Value,
                                Values = counters.Properties()
                                    .Where(p => p.Value.Type == JTokenType.Integer || p.Value.Type == JTokenType.Float)
                                    .ToDictionary(p => p.Name, p => (double)p.Value),
                            },
                        });
                    }
                    else
                    {
                        records.Logs.Add(new LogRecord
                        {
                            Resource = resource,
                            ProcessId = pid,
                            ThreadId = tid,
                            TimestampUtc = time.Value,
                            Level = (string)json["@l"] ?? "Information",
                            Message = (string)json["@m"] ?? (string)json["@mt"] ?? "",
                        });
                    }
                }
            }

            return records;
        }

        private static JObject Parse(string line)
        {
            try
            {
                using (var reader = new JsonTextReader(new StringReader(line)) { DateParseHandling = DateParseHandling.None })
                {
                    return JToken.ReadFrom(reader) as JObject;
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static DateTime? Time(JToken token)
        {
            DateTime time;
            return token != null && token.Type == JTokenType.String
                && DateTime.TryParse((string)token, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out time)
                ? time
                : (DateTime?)null;
        }
    }

    public sealed class TraceRecords
    {
        public List<SpanRecord> Spans { get; } = new List<SpanRecord>();

        public List<CounterExtraction> Counters { get; } = new List<CounterExtraction>();

        public List<LogRecord> Logs { get; } = new List<LogRecord>();
    }

    public sealed class SpanRecord
    {
        public string Resource { get; set; }

        public int ProcessId { get; set; }

        public int ThreadId { get; set; }

        public string Name { get; set; }

        public string TraceId { get; set; }

        public string SpanId { get; set; }

        public string ParentSpanId { get; set; }

        public DateTime StartUtc { get; set; }

        public DateTime EndUtc { get; set; }

        public Dictionary<string, object> Tags { get; set; }
    }

    /// <summary>A counter sample with the resource that recorded it.</summary>
    public sealed class CounterExtraction
    {
        public string Resource { get; set; }

        public CounterSample Counters { get; set; }
    }

    public sealed class CounterSample
    {
        public int ProcessId { get; set; }

        public DateTime TimestampUtc { get; set; }

        public Dictionary<string, double> Values { get; set; }
    }

    public sealed class LogRecord
    {
        public string Resource { get; set; }

        public int ProcessId { get; set; }

        public int ThreadId { get; set; }

        public DateTime TimestampUtc { get; set; }

        public string Level { get; set; }

        public string Message { get; set; }
    }
}
