using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;
using CyneRex.AI.Orchestrator.Configuration;

namespace CyneRex.AI.Orchestrator.Infrastructure;

/// <summary>
/// Per-session human-readable event log. Each chat session gets its own file
/// (<c>{sessionId}.log</c>) with a multi-line, indented representation of
/// every event — paragraph spacing between events, literal newlines preserved
/// inside string values, nested objects rendered as inline JSON on their own
/// indented block.
///
/// This sink goes to a stable location under
/// <c>%LocalAppData%\ZennoPoster\AILogs\</c> by default, so investigating a
/// specific chat conversation is as simple as opening the session file and
/// narrowing by timestamp.
///
/// Why per-session: many sessions can run concurrently, and grepping a
/// single combined log file for one conversation is painful. Each session's
/// events land in one file so the file reads like a standalone transcript.
///
/// Rotation:
///   - <c>MaxFileSizeMB</c> caps the per-file size; when exceeded, the active
///     file is archived as <c>{sessionId}.1.log</c> (most recent rotation),
///     older archives shift up by one index up to <c>MaxFileCount</c>,
///     and a fresh <c>{sessionId}.log</c> opens.
///   - <c>MaxFileCount</c> caps the number of archives per session.
///     0 → delete the primary instead of archiving on rotation.
///   - A best-effort sweep at sink construction applies <c>RetentionDays</c>
///     and <c>MaxTotalMB</c> across all session files, deleting oldest first.
///
/// Lifecycle: per-session StreamWriter is lazy, opened on first event and
/// closed on Dispose().
/// </summary>
public sealed class OrchestratorEventLog : IDisposable
{
    private readonly EventLogOptions _options;
    private readonly string _logDirectory;
    private readonly bool _enabled;
    private readonly ILogger _logger;
    private readonly ConcurrentDictionary<string, SessionWriter> _writers =
        new(StringComparer.Ordinal);

    private int _disposed;

    public bool Enabled => _enabled;
    public string LogDirectory => _logDirectory;

    public OrchestratorEventLog(EventLogOptions options = null, ILogger logger = null)
    {
        _options = options ?? new EventLogOptions();
        _logger = logger ?? Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance;
        _logDirectory = string.IsNullOrWhiteSpace(_options.Directory)
            ? DefaultLogDirectory()
            : _options.Directory;

        if (!_options.Enabled) { _enabled = false; return; }

        try
        {
            System.IO.Directory.CreateDirectory(_logDirectory);
            _enabled = true;

            _logger.LogInformation(
                "OrchestratorEventLog enabled at {Dir}", _logDirectory);

            // Best-effort retention sweep on sink start. Failures don't
            // disable the sink — rotation by size still kicks in at write
            // time and the worst case is a slightly larger-than-cap folder.
            TryRunRetention();
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex,
                "OrchestratorEventLog disabled — cannot create directory {Dir}", _logDirectory);
            _enabled = false;
        }
    }

    /// <summary>
    /// Appends one event to the per-session log file. The record's payload
    /// is rendered as a multi-line structured block so the file reads like a
    /// log rather than a single crammed JSON line — string fields with
    /// embedded newlines stay literal, nested arrays/objects are expanded
    /// inline, and events are separated by a blank line for paragraph-like
    /// spacing. Fire-and-forget; exceptions are swallowed so a full disk or
    /// permission change can't take the orchestrator down.
    /// </summary>
    public void Log(string sessionId, object record)
    {
        if (!_enabled || string.IsNullOrWhiteSpace(sessionId)) return;
        if (Interlocked.CompareExchange(ref _disposed, 0, 0) != 0) return;

        try
        {
            var writer = _writers.GetOrAdd(sessionId, sid =>
                new SessionWriter(
                    Path.Combine(_logDirectory, Sanitize(sid) + ".log"),
                    maxFileSizeBytes: _options.MaxFileSizeMB > 0
                        ? _options.MaxFileSizeMB * 1024L * 1024L
                        : 0,
                    maxFileCount: Math.Max(0, _options.MaxFileCount)));

            var rendered = FormatEvent(record);
            writer.Write(rendered);
        }
        catch (Exception ex)
        {
            _logger.LogDebug(ex, "OrchestratorEventLog write failed for session {SessionId}", sessionId);
        }
    }

    /// <summary>
    /// Flushes and closes every open per-session writer. Idempotent; safe to
    /// call multiple times.
    /// </summary>
    public void Dispose()
    {
        if (Interlocked.Exchange(ref _disposed, 1) != 0) return;
        foreach (var kv in _writers)
        {
            try { kv.Value.Dispose(); } catch { /* best-effort */ }
        }
        _writers.Clear();
    }

    /// <summary>
    /// Multi-line indented rendering of a record. Each record's
    /// properties (timestamp is pulled out as the header) are printed on their
    /// own line with a 2-space indent; string values use YAML-ish `| ` literal
    /// block scalars so embedded newlines are preserved verbatim without JSON
    /// escapes; nested objects/arrays fall back to JSON.
    ///
    /// Records are terminated by a blank line for paragraph-style readability.
    /// </summary>
    private static string FormatEvent(object record)
    {
        // Records are anonymous/record types with simple scalar properties, so
        // property iteration via reflection is cheap and avoids round-tripping
        // through JsonDocument.
        var props = record.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
        DateTimeOffset? timestamp = null;
        string type = null;
        string sessionIdValue = null;
        var rest = new List<(string, object)>();

        foreach (var p in props)
        {
            var value = p.GetValue(record);
            if (value is null) continue;
            if (string.Equals(p.Name, "timestamp", StringComparison.OrdinalIgnoreCase) && value is DateTimeOffset ts) { timestamp = ts; continue; }
            if (string.Equals(p.Name, "type", StringComparison.OrdinalIgnoreCase) && value is string ty) { type = ty; continue; }
            if (string.Equals(p.Name, "sessionId", StringComparison.OrdinalIgnoreCase) && value is string sid) { sessionIdValue = sid; continue; }
            rest.Add((p.Name, value));
        }

        var sb = new StringBuilder(256);
        sb.Append('[').Append((timestamp ?? DateTimeOffset.UtcNow).UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)).Append(" UTC] ");
        sb.Append(type ?? "event");
        if (sessionIdValue is not null) { sb.Append("  session=").Append(sessionIdValue); }
        sb.Append('\n');

        foreach (var (name, value) in rest)
        {
            AppendField(sb, name, value);
        }
        sb.Append('\n'); // paragraph break between events

        return sb.ToString();
    }

    private static void AppendField(StringBuilder sb, string name, object value)
    {
        if (value is string s)
        {
            AppendStringField(sb, name, s);
            return;
        }
        if (IsScalar(value))
        {
            sb.Append("  ").Append(name).Append(": ").Append(Convert.ToString(value, CultureInfo.InvariantCulture)).Append('\n');
            return;
        }
        // Nested collection/object — emit as inline JSON on its own indented
        // block so it's still on one visual paragraph but carries structure.
        string json;
        try { json = JsonSerializer.Serialize(value, _jsonInline); }
        catch { json = value.ToString() ?? string.Empty; }

        if (json.Length <= 200 && json.IndexOf('\n') < 0)
        {
            sb.Append("  ").Append(name).Append(": ").Append(json).Append('\n');
            return;
        }

        sb.Append("  ").Append(name).Append(": |\n");
        foreach (var line in json.Replace("\r\n", "\n").Split('\n'))
        {
            sb.Append("    ").Append(line).Append('\n');
        }
    }

    private static void AppendStringField(StringBuilder sb, string name, string value)
    {
        // Single-line short values stay inline: "  reply: Done!"
        if (value.IndexOf('\n') < 0 && value.Length <= 200)
        {
            sb.Append("  ").Append(name).Append(": ").Append(value).Append('\n');
            return;
        }

        // Multi-line or long values use the literal block-scalar form so
        // YAML-family readers treat newlines as significant. Existing LF
        // sequences in the source stay literal; we don't escape anything.
        sb.Append("  ").Append(name).Append(": |\n");
        foreach (var line in value.Replace("\r\n", "\n").Split('\n'))
        {
            sb.Append("    ").Append(line).Append('\n');
        }
    }

    private static bool IsScalar(object v) =>
        v is bool or sbyte or byte or short or ushort or int or uint or long or ulong
            or float or double or decimal or DateTime or DateTimeOffset or TimeSpan or Guid
        || v.GetType().IsEnum;

    // ---------- Rotation + retention ----------

    /// <summary>
    /// Best-effort sweep of the log directory — enforces <see cref="EventLogOptions.RetentionDays"/>
    /// and <see cref="EventLogOptions.MaxTotalMB"/>, deleting oldest files first.
    /// Called once at sink start.
    /// </summary>
    private void TryRunRetention()
    {
        try
        {
            var di = new DirectoryInfo(_logDirectory);
            if (!di.Exists) return;

            var files = di.EnumerateFiles("*.log*", SearchOption.TopDirectoryOnly).ToList();

            // age-based first
            if (_options.RetentionDays > 0)
            {
                var cutoff = DateTime.UtcNow.AddDays(-_options.RetentionDays);
                foreach (var f in files.Where(f => f.LastWriteTimeUtc < cutoff).ToList())
                {
                    try { f.Delete(); files.Remove(f); }
                    catch (Exception ex) { _logger.LogDebug(ex, "Cannot delete old log {File}", f.FullName); }
                }
            }

            // total-size second
            if (_options.MaxTotalMB > 0)
            {
                var cap = _options.MaxTotalMB * 1024L * 1024L;
                var total = files.Sum(f => f.Length);
                if (total > cap)
                {
                    foreach (var f in files.OrderBy(f => f.LastWriteTimeUtc))
                    {
                        if (total <= cap) break;
                        var size = f.Length;
                        try { f.Delete(); total -= size; }
                        catch (Exception ex) { _logger.LogDebug(ex, "Cannot delete log {File}", f.FullName); }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogDebug(ex, "Log retention sweep failed");
        }
    }

    /// <summary>Defaults to <c>%LocalAppData%\ZennoPoster\AILogs\</c>.</summary>
    private static string DefaultLogDirectory()
    {
        var localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        return Path.Combine(localAppData, "ZenviRex", "AILogs");
    }

    private static string Sanitize(string sessionId)
    {
        // Never trust caller input for a filename.
        var invalid = Path.GetInvalidFileNameChars();
        var chars = sessionId.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
            if (Array.IndexOf(invalid, chars[i]) >= 0) chars[i] = '_';
        return new string(chars);
    }

    private static readonly JsonSerializerOptions _jsonInline = new()
    {
        WriteIndented = false,
        DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull,
    };

    // ---------- Per-session file sink ----------

    /// <summary>
    /// Writes events for one session into its own log file, with optional
    /// size-based rotation. Rotation scheme: primary file + up to <c>maxFileCount</c>
    /// archives named <c>{file}.1.log</c>, <c>{file}.2.log</c>, ...; when the
    /// primary crosses <c>maxFileSizeBytes</c> the oldest archive is deleted,
    /// the rest shift, and a fresh primary opens. Thread-safe.
    /// </summary>
    private sealed class SessionWriter : IDisposable
    {
        private readonly string _path;
        private readonly long _maxFileSizeBytes;
        private readonly int _maxFileCount;
        private StreamWriter _writer;
        private bool _disposed;
        private readonly object _lock = new();

        public SessionWriter(string path, long maxFileSizeBytes, int maxFileCount)
        {
            _path = path;
            _maxFileSizeBytes = maxFileSizeBytes;
            _maxFileCount = maxFileCount;
            _writer = OpenAppend(_path);
        }

        public void Write(string text)
        {
            lock (_lock)
            {
                if (_disposed) return;
                _writer.Write(text);

                if (_maxFileSizeBytes > 0 && _writer.BaseStream.Position >= _maxFileSizeBytes)
                    TryRotate();
            }
        }

        private void TryRotate()
        {
            try
            {
                // Close the active stream so its file handle is released before
                // we shuffle the archives around.
                _writer.Flush();
                _writer.Dispose();

                if (_maxFileCount <= 0)
                {
                    // Single-file mode: just delete and start over.
                    File.Delete(_path);
                }
                else
                {
                    // Shift archives: .1 → .2 → ... → .max, the old .max is deleted
                    var oldest = ArchivePath(_path, _maxFileCount);
                    if (File.Exists(oldest)) File.Delete(oldest);

                    for (int i = _maxFileCount - 1; i >= 1; i--)
                    {
                        var src = ArchivePath(_path, i);
                        var dst = ArchivePath(_path, i + 1);
                        if (File.Exists(src)) File.Move(src, dst);
                    }
                    File.Move(_path, ArchivePath(_path, 1));
                }

                _writer = OpenAppend(_path);
            }
            catch
            {
                // Best-effort rotation — if the rename fails (AV scanner, file
                // locked by explorer), fall back to reopening the primary in
                // append mode so writes keep going; the file just overshoots
                // the cap.
                try { _writer = OpenAppend(_path); } catch { /* give up silently */ }
            }
        }

        /// <summary>
        /// {sessionId}.log + index → {sessionId}.{index}.log. Index 1 is the
        /// most recent archive, index N the oldest.
        /// </summary>
        private static string ArchivePath(string primaryPath, int index)
        {
            var dir = Path.GetDirectoryName(primaryPath) ?? string.Empty;
            var stem = Path.GetFileNameWithoutExtension(primaryPath); // "{sessionId}"
            var ext = Path.GetExtension(primaryPath);                  // ".log"
            return Path.Combine(dir, $"{stem}.{index}{ext}");
        }

        private static StreamWriter OpenAppend(string path)
        {
            var stream = new FileStream(
                path,
                FileMode.Append,
                FileAccess.Write,
                FileShare.Read);
            return new StreamWriter(stream, System.Text.Encoding.UTF8) { AutoFlush = true };
        }

        public void Dispose()
        {
            lock (_lock)
            {
                if (_disposed) return;
                _disposed = true;
                try { _writer.Dispose(); } catch { /* ignore */ }
            }
        }
    }
}
