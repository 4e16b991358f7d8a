/*
 * Holds one chat history per session id in memory, seeded with a system prompt on first request
 * and kept until removed.
 */
using Microsoft.SemanticKernel.ChatCompletion;
using System.Collections.Concurrent;

namespace CyneRex.AI.Orchestrator
{
    public class OrchestratorSessionCache : IDisposable
    {
        private readonly ConcurrentDictionary<string, ChatHistory> _sessions = new();

        public ChatHistory GetOrCreate(string sessionId, string systemPrompt)
        {
            // The prompt is used only when the id is new; later calls return the existing history
            // unchanged.
            return _sessions.GetOrAdd(sessionId, _ => new ChatHistory(systemPrompt));
        }
        public void Remove(string sessionId)
        {
            // An unknown id is ignored.
            _sessions.TryRemove(sessionId, out _);
        }
        public int Count => _sessions.Count;
        public void Dispose()
        {

        }
    }
}
