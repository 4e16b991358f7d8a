/*
 * Copies the newest .zip recordings from the request's recordings directory into the "recordings"
 * section, overwriting files with the same name. An unset or missing directory, or one with no
 * .zip files, ends the section without progress or error.
 */
using System.IO;
using System.Linq;

namespace Diagnostic.Bundle
{
    public sealed class RecentRecordingsSection : IBundleSection
    {
        public string Name { get { return "recordings"; } }

        /// <summary>
        /// Copies the N most recent recordings (.zip) from the recordings directory.
        /// </summary>
        public void Collect(BundleContext ctx)
        {
            string directory = ctx.Request.RecordingsDirectory;

            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
            {
                return;
            }

            // Math.Max(1, ...) makes a count of zero or below still take the newest file; for
            // example, count 0 with five zips copies one.
            var recent = new DirectoryInfo(directory).GetFiles("*.zip")
                .OrderByDescending(f => f.LastWriteTimeUtc)
                .Take(System.Math.Max(1, ctx.Request.RecentRecordingsCount))
                .ToList();

            if (recent.Count == 0)
            {
                return;
            }

            // The section directory is requested only after at least one file is known to exist.
            string folder = ctx.SectionDirectory(Name);

            ctx.Progress(string.Format("Copying {0} recent recording(s)", recent.Count));

            foreach (FileInfo file in recent)
            {
                file.CopyTo(Path.Combine(folder, file.Name), true);
            }
        }
    }
}
