using Diagnostic.DataCollectors;

namespace Diagnostic.Bundle
{
    /// <summary>
    /// Managed thread stacks; the processes are suspended briefly while they are captured.
    /// </summary>
    public sealed class StackTracesSection : IBundleSection
    {
        public string Name { get { return "stacks"; } }

        public void Collect(BundleContext ctx)
        {
            // The message warns the user because capturing suspends the target processes for a
            // moment.
            ctx.Progress("Capturing stack traces (processes are suspended briefly)");
            StackTracesCollector.CopyStackTraces(ctx.SectionDirectory(Name), ctx.ZpData);
        }
    }
}
