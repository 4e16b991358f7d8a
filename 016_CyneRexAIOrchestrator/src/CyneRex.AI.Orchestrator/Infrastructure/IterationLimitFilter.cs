using Microsoft.Extensions.Logging;
using Microsoft.SemanticKernel;

namespace CyneRex.AI.Orchestrator.Infrastructure;

/// <summary>
/// Auto-function-invocation filter that caps the number of auto-invocation
/// rounds per request. Without it, complex tasks can spin
/// indefinitely — each iteration sends the full growing conversation history
/// back to the model, and on providers billed per input token the cost grows
/// roughly quadratically with iteration count.
///
/// The filter inspects the context's RequestSequenceIndex (the connector's own
/// iteration counter, exposed in the filter context): once the limit is
/// reached we stop requesting further calls by setting
/// context.Terminate = true. The current call still completes first, so no
/// tool call is left without its result.
/// </summary>
internal sealed class IterationLimitFilter : IAutoFunctionInvocationFilter
{
    /// <summary>
    /// Always positive. With 1, the loop stops after the first request's tool calls.
    /// </summary>
    private readonly int _maxIterations;
    private readonly ILogger _logger;

    public IterationLimitFilter(int maxIterations, ILogger logger)
    {
        // Zero or negative would stop on every call, so it is rejected up front.
        if (maxIterations <= 0) throw new ArgumentOutOfRangeException(nameof(maxIterations));
        _maxIterations = maxIterations;
        _logger = logger;
    }

    public async Task OnAutoFunctionInvocationAsync(
        AutoFunctionInvocationContext context,
        Func<AutoFunctionInvocationContext, Task> next)
    {
        // Run the actual tool first so the tool result is a well-formed
        // assistant message — we never want to leave a tool call dangling
        // without its response, because some providers then error on
        // re-dispatch.
        await next(context).ConfigureAwait(false);

        // RequestSequenceIndex is 0-based: 0 for the first model request in the
        // current auto-invocation sequence, 1 for the second, etc. We want a cap
        // of N requests per turn, so at index N-1 we Terminate.
        if (context.RequestSequenceIndex + 1 >= _maxIterations)
        {
            // Example with limit 3: indices 0 and 1 pass. At index 2, the third request, 2 + 1 >=
            // 3 triggers the stop.
            _logger.LogWarning(
                "Auto-invocation iteration limit reached (limit={Limit}, lastFunction={Plugin}.{Function}). Stopping further tool calls.",
                _maxIterations, context.Function.PluginName, context.Function.Name);

            // Take the caller's fallback reply from kernel.Data if it set one,
            // otherwise use the default — so the user sees why the response
            // stopped instead of a cut-off answer.
            if (!context.Kernel.Data.TryGetValue("AIOrchestrator.IterationCapFallbackReply", out var fallback) ||
                fallback is not string fallbackText ||
                string.IsNullOrEmpty(fallbackText))
                fallbackText = "Я выполнил часть работы, но достиг лимита автоматических шагов в одном ответе. Если задача ещё не закончена — напиши «продолжай»; тогда я сначала вызову GetProjectStructure, GetCursor и (если шла запись) GetRecording, чтобы понять, что уже сделано, и продолжу с того места, не дублируя кубики.";

            // Replace the tool's output with the fallback note and mark the cap
            // as hit in kernel.Data so the caller can tell why the turn ended.
            context.Result = new FunctionResult(context.Function, fallbackText);
            // Only ever set to true here and never cleared. A caller reusing the kernel must reset
            // it to tell turns apart.
            context.Kernel.Data["AIOrchestrator.IterationCapHit"] = true;
            // Set after Result is replaced, so the fallback text is the last tool output the model
            // sees before the loop ends.
            context.Terminate = true;
        }
    }
}
