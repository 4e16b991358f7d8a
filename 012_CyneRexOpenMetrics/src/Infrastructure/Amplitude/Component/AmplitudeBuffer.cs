using System.Collections.Concurrent;

// The events produced and not yet taken by the background sender.
internal sealed class AmplitudeBuffer
{
    private readonly ConcurrentQueue<AmplitudeEvent> _events = new();

    public void Add(AmplitudeEvent amplitudeEvent)
    {
        _events.Enqueue(amplitudeEvent);
    }

    public IReadOnlyList<AmplitudeEvent> TakeAll()
    {
        var taken = new List<AmplitudeEvent>();
        while (_events.TryDequeue(out var amplitudeEvent))
        {
            taken.Add(amplitudeEvent);
        }

        return taken;
    }
}
