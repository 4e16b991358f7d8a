using System.Collections.Concurrent;

namespace CyneRex.AI.Application.Services;

/// <summary>The registry of live chat session ids.</summary>
public sealed class ChatSessionService
{
    private readonly ConcurrentDictionary<string, bool> _sessions = new();

    /// <summary>Registers and returns the given id, or a new one when none is given.</summary>
    public string ResolveOrCreate(string sessionId)
    {
        if (string.IsNullOrEmpty(sessionId))
        {
            return CreateSession();
        }

        _sessions.TryAdd(sessionId, true);
        return sessionId;
    }

    public string CreateSession()
    {
        var sessionId = Guid.NewGuid().ToString("N");
        _sessions.TryAdd(sessionId, true);
        return sessionId;
    }

    public void RemoveSession(string sessionId) => _sessions.TryRemove(sessionId, out _);
}
