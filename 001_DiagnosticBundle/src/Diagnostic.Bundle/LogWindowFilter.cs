/*
 * Filters a log file line by line into a destination file, keeping lines whose timestamp falls
 * inside an inclusive UTC window. Both copy methods share InWindow and LazyWriter and return how
 * many timestamped lines they kept. No destination file exists when nothing matches.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Diagnostic.Bundle
{
    /// <summary>
    /// Copies the lines whose own timestamp falls into [from, to]. Plain text logs start with
    /// "yyyy-MM-dd HH:mm:ss" in the host's local time; JSON Lines logs carry "@t" in UTC.
    ///
    /// In plain text logs, lines that fail to parse inherit the verdict of the last one that did
    /// (a multi-line log statement), starting out false.
    /// </summary>
    public static class LogWindowFilter
    {
        /// <summary>
        /// Anchored at the line start and captures exactly the date and time part, with no fraction
        /// or offset.
        /// </summary>
        private static readonly Regex _textStamp = new Regex(@"^(\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2})", RegexOptions.Compiled);
        private static readonly Regex _jsonStamp = new Regex(@"""@t""\s*:\s*""([^""]+)""", RegexOptions.Compiled);
        /// <summary>
        /// UTF-8 without a byte order mark, so the filtered files start directly with log text.
        /// </summary>
        private static readonly Encoding _utf8 = new UTF8Encoding(false);

        public static int CopyText(string source, string destination, DateTime fromUtc, DateTime toUtc)
        {
            var kept = 0;
            var inside = false;
            // A byte order mark in the source overrides the default UTF-8 decoding.
            using (var reader = new StreamReader(source, Encoding.UTF8, true))
            using (var writer = new LazyWriter(destination))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var match = _textStamp.Match(line);
                    if (match.Success)
                    {
                        DateTime stamp;
                        // The stamp is read as host local time and converted to UTC before
                        // comparison. For example, on a UTC+3 host, 12:00:00 is compared as
                        // 09:00:00 UTC. A stamp that fails to parse sets inside to false.
                        inside = DateTime.TryParseExact(match.Groups[1].Value,
                                                        "yyyy-MM-dd HH:mm:ss",
                                                        CultureInfo.InvariantCulture,
                                                        DateTimeStyles.AssumeLocal,
                                                        out stamp)
                                 && InWindow(stamp.ToUniversalTime(), fromUtc, toUtc);
                        // Only timestamped lines are counted; continuation lines are written but
                        // add nothing to kept.
                        if (inside) kept++;
                    }
                    // Lines without a stamp reuse the last verdict, so they follow their statement
                    // in or out of the window.
                    if (inside) writer.WriteLine(line);
                }
            }
            return kept;
        }

        public static int CopyJsonLines(string source, string destination, DateTime fromUtc, DateTime toUtc)
        {
            var kept = 0;
            using (var reader = new StreamReader(source, Encoding.UTF8, true))
            using (var writer = new LazyWriter(destination))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var match = _jsonStamp.Match(line);
                    DateTime stamp;
                    // A stamp without an offset is taken as UTC, and one with an offset is
                    // converted to UTC. Lines with a missing or unparsable stamp are dropped; JSON
                    // lines never inherit a verdict.
                    if (match.Success
                        && DateTime.TryParse(match.Groups[1].Value,
                                             CultureInfo.InvariantCulture,
                                             DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal,
                                             out stamp)
                        && InWindow(stamp, fromUtc, toUtc))
                    {
                        writer.WriteLine(line);
                        kept++;
                    }
                }
            }
            return kept;
        }

        private static bool InWindow(DateTime utc, DateTime fromUtc, DateTime toUtc)
        {
            // Both bounds are inclusive, so a line stamped exactly at fromUtc or toUtc is kept.
            return utc >= fromUtc && utc <= toUtc;
        }

        /// <summary>Nothing on disk until the first line survives the filter.</summary>
        private sealed class LazyWriter : IDisposable
        {
            private readonly string _path;
            private StreamWriter _writer;

            public LazyWriter(string path)
            {
                _path = path;
            }

            public void WriteLine(string line)
            {
                // The first surviving line creates the parent directory and opens the file,
                // replacing any existing file. When no line survives, neither the file nor the
                // directory is created.
                if (_writer == null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(_path));
                    _writer = new StreamWriter(_path, false, _utf8);
                }
                _writer.WriteLine(line);
            }

            public void Dispose()
            {
                // Flushes and closes only a writer that was actually opened.
                if (_writer != null) _writer.Dispose();
            }
        }
    }
}
