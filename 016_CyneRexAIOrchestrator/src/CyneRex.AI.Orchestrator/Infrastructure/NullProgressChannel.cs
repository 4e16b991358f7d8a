using CyneRex.AI.Orchestrator.Infrastructure.Interfaces;

namespace CyneRex.AI.Orchestrator.Infrastructure;

// Null-object IProgressChannel: WriteAsync is a no-op. Used where progress
// does not need to be forwarded anywhere.
internal sealed class NullProgressChannel : IProgressChannel
{
    /// <summary>
    /// The constructor is private, so this shared instance is the only one.
    /// </summary>
    public static readonly NullProgressChannel Instance = new();
    private NullProgressChannel() { }

    /// <summary>
    /// A default ValueTask is already completed, so awaiting it allocates nothing.
    /// </summary>
    public ValueTask WriteAsync(ProgressEvent evt, CancellationToken ct = default)
        => default;
}
