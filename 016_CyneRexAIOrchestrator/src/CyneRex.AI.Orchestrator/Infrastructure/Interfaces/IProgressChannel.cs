using System.Threading;
using System.Threading.Tasks;

namespace CyneRex.AI.Orchestrator.Infrastructure.Interfaces;

// Output sink the kernel pushes progress events to.
public interface IProgressChannel
{
    /// <summary>
    /// Returns a ValueTask, which may finish synchronously. Await each returned value only once.
    /// </summary>
    ValueTask WriteAsync(ProgressEvent evt, CancellationToken ct = default);
}
