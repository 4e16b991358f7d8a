/*
 * Runs eight independent copy steps into the "extras" section directory, in a fixed order. Each
 * step goes through Step, so a step that throws is reported through ctx.Error and the steps after
 * it still run.
 */
using Diagnostic.DataCollectors;
using System;

namespace Diagnostic.Bundle
{
    /// <summary>
    /// The pre-existing collectors unchanged - VS/VS-extension logs, BS logs, installer/OS logs, settings.
    /// </summary>
    public sealed class LegacyExtrasSection : IBundleSection
    {
        public string Name { get { return "extras"; } }

        public void Collect(BundleContext ctx)
        {
            // The directory and ZpData are read once, and each delegate below captures them.
            string dir = ctx.SectionDirectory(Name);
            var zpData = ctx.ZpData;

            Step(ctx, "VS extension logs", delegate { SoftwareInfoCollector.CopyVsExtLogs(dir); });
            Step(ctx, "Visual Studio logs", delegate { SoftwareInfoCollector.CopyVisualStudioLogs(dir); });
            Step(ctx, "BS logs", delegate { SoftwareInfoCollector.CopyBSLogs(dir, zpData); });
            Step(ctx, "installer log", delegate { SoftwareInfoCollector.CopyInstallerLog(dir); });
            Step(ctx, "OS logs", delegate { SoftwareInfoCollector.CopyOSLogs(dir); });
            Step(ctx, "global settings", delegate { SoftwareInfoCollector.CopyGlobalsettngs(dir, zpData); });
            Step(ctx, "additional files", delegate { SoftwareInfoCollector.CopyAdditionalFiles(dir, zpData); });
            Step(ctx, "layouts", delegate { SoftwareInfoCollector.CopyLayouts(dir, zpData); });
        }

        /// <summary>
        /// Posts "Copying " plus the label as progress before running the action. Any exception
        /// goes to ctx.Error under the same label instead of being rethrown.
        /// </summary>
        private static void Step(BundleContext ctx, string what, System.Action action)
        {
            try
            {
                ctx.Progress("Copying " + what);
                action();
            }
            catch (Exception ex)
            {
                ctx.Error(what, ex);
            }
        }
    }
}
