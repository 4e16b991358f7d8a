using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Diagnostic.Bundle
{
    /// <summary>
    /// Runs the sections of a request into the context's work directory and zips it.
    /// </summary>
    public static class BundleRunner
    {
        public static IEnumerable<IBundleSection> Sections(BundleRequest request)
        {
            // logs before traces: the Perfetto step reads the copied logs
            yield return new LogsSection();
            yield return new TracesSection();
            // both environment sections write "environment": one per bundle
            yield return request.EnvironmentMode == EnvironmentMode.Quick
                ? (IBundleSection)new QuickEnvironmentSection()
                : new EnvironmentSection();
            yield return new RecentRecordingsSection();
            yield return new MiniDumpsSection();
            yield return new LegacyExtrasSection();

            if (request.IncludeStackTraces)
            {
                yield return new StackTracesSection();
            }
        }

        /// <summary>Writes zipPath (replacing it) and removes the work directory; failed steps go to errors.txt.</summary>
        public static void Run(BundleContext ctx, string zipPath)
        {
            foreach (IBundleSection section in Sections(ctx.Request))
            {
                try
                {
                    section.Collect(ctx);
                }
                catch (Exception ex)
                {
                    ctx.Error("Section " + section.Name, ex);
                }
            }

            if (ctx.Errors.Count > 0)
            {
                File.WriteAllLines(Path.Combine(ctx.WorkDirectory, "errors.txt"), ctx.Errors);
            }

            File.Delete(zipPath);
            ZipFile.CreateFromDirectory(ctx.WorkDirectory, zipPath);
            Directory.Delete(ctx.WorkDirectory, true);
        }
    }
}
