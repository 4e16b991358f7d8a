using System.Threading.Channels;
using CyneRex.AI.Orchestrator.Infrastructure.Interfaces;

namespace CyneRex.AI.Orchestrator.Infrastructure;

// Default IProgressChannel implementation: forwards events into the bounded channel
// that executor IAsyncEnumerable iterators read from.
internal sealed class ChannelProgressSink : IProgressChannel
{
    private readonly ChannelWriter<ProgressEvent> _writer;

    public ChannelProgressSink(ChannelWriter<ProgressEvent> writer) => _writer = writer;

    /// <summary>
    /// May wait while the bounded channel is full. Throws if ct is cancelled or the writer has been
    /// completed.
    /// </summary>
    public ValueTask WriteAsync(ProgressEvent evt, CancellationToken ct = default)
        => _writer.WriteAsync(evt, ct);
}
