/*
 * Dispatches a chat request to one of three runtimes chosen by the context's mode. Non-streaming
 * calls can reach the assistant, agent or AiCube runtime, and streaming calls only the assistant
 * or agent runtime. Cancellation always goes to the agent runtime, whatever the mode. The router
 * holds no state beyond the three runtimes given to its constructor.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using CyneRex.AI.Abstracts.Enums;
using CyneRex.AI.Chat.Api.Orchestration.Abstractions;
using CyneRex.AI.Chat.Api.Orchestration.Models;

namespace CyneRex.AI.Chat.Api.Orchestration
{
    public sealed class ExecutionRouter
    {
        private readonly IAssistantRuntime _assistant;
        private readonly IAgentRuntime _agent;
        private readonly IAiCubeRuntime _aiCube;

        public ExecutionRouter(IAssistantRuntime assistant, IAgentRuntime agent, IAiCubeRuntime aiCube)
        {
            _assistant = assistant ?? throw new ArgumentNullException(nameof(assistant));
            _agent = agent ?? throw new ArgumentNullException(nameof(agent));
            _aiCube = aiCube ?? throw new ArgumentNullException(nameof(aiCube));
        }

        /// <summary>
        /// For ZenvalorAvatar the AiCube runtime is called with no chunk callback, so the caller
        /// gets only the final string. Any other unlisted mode throws NotSupportedException when
        /// the method is called, before any task exists, because the method is not async.
        /// </summary>
        public Task<string> ExecuteAsync(AiContext context, string prompt, CancellationToken cancellationToken)
        {
            return context.Mode switch
            {
                ChatModeKind.Assistant => _assistant.ExecuteAsync(context, prompt, cancellationToken),
                ChatModeKind.Agent => _agent.ExecuteAsync(context, prompt, cancellationToken),
                ChatModeKind.ZenvalorAvatar => _aiCube.ExecuteAsync(context, prompt, onChunk: null, cancellationToken),
                _ => throw new NotSupportedException($"Mode '{context.Mode}' is not supported.")
            };
        }

        /// <summary>
        /// Only Agent and Assistant modes stream. ZenvalorAvatar and every other mode throw
        /// NotSupportedException synchronously.
        /// </summary>
        public Task StreamAsync(AiContext context, string prompt, Func<string, Task> onLine, CancellationToken cancellationToken)
        {
            return context.Mode switch
            {
                ChatModeKind.Agent => _agent.StreamAsync(context, prompt, onLine, cancellationToken),
                ChatModeKind.Assistant => _assistant.StreamAsync(context, prompt, onLine, cancellationToken),
                _ => throw new NotSupportedException($"Mode '{context.Mode}' is not supported.")
            };
        }

        public Task CancelAsync(string sessionId, CancellationToken cancellationToken)
        {
            return _agent.CancelAsync(sessionId, cancellationToken);
        }
    }
}
