/*
 * Copies minidump files into the "dumps" section directory after a progress message; exceptions
 * are not caught here.
 */
using Diagnostic.DataCollectors;
using System;

namespace Diagnostic.Bundle
{
    /// <summary>
    /// Minidumps.
    /// </summary>
    public sealed class MiniDumpsSection : IBundleSection
    {
        public string Name { get { return "dumps"; } }

        public void Collect(BundleContext ctx)
        {
            ctx.Progress("Copying minidumps");
            SoftwareInfoCollector.CopyMiniDumpsFiles(ctx.SectionDirectory(Name));
        }
    }
}
