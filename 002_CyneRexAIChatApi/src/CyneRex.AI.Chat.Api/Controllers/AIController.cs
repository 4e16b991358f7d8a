/*
 * Serves the chat HTTP API under api/ai. It offers plain and SSE-streamed chat, cancellation,
 * session and chat-history management, per-service model list editing, and read-only configuration
 * endpoints. A chat request is validated first. Its session id is resolved through the session
 * service, its module is looked up by service name and its mode is parsed into ChatModeKind. An
 * AiContext is then built from request values, history seeds and the module's agent config, and
 * handed to ExecutionRouter. The finished turn is appended to the history store and a usage report
 * is queued. In the streaming path, SseStreamContent fires a callback that does that persisting
 * when a final line passes through. The project name and directory come from the global project
 * provider when it holds a value, else from the request, and CreateSession clears the provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using CyneRex.AI.Abstracts.Dtos;
using CyneRex.AI.Abstracts.Enums;
using CyneRex.AI.Abstracts.Interfaces;
using CyneRex.AI.Application.Services;
using CyneRex.AI.Chat.Api.Helpers;
using CyneRex.AI.Chat.Api.Orchestration;
using CyneRex.AI.Chat.Api.Orchestration.Exceptions;
using CyneRex.AI.Chat.Api.Orchestration.Models;
using CyneRex.AI.Chat.Api.Services;
using CyneRex.CommonAiLibrary;
using CyneRex.AI.Domain.Entities.Chat;

namespace CyneRex.AI.Chat.Api.Controllers
{
    /// <summary>
    /// Every route below is relative to this prefix, so Chat answers at api/ai/chat.
    /// </summary>
    [RoutePrefix("api/ai")]
    public class AIController : ApiController
    {
        private readonly ToolManagementService _toolManagementService;
        private readonly ChatConfigurationService _chatConfigurationService;
        private readonly IAIServiceManager _aiServiceManager;
        private readonly ExecutionRouter _executionRouter;
        private readonly ChatSessionService _chatSessionService;
        private readonly ChatHistoryStore _chatHistoryStore;
        private readonly IChatProjectProvider _chatProjectProvider;
        private readonly IChatUsageReporter _chatUsageReporter;

        /// <summary>
        /// Each dependency is required: a null argument throws ArgumentNullException when the
        /// controller is built, so no handler below checks its fields for null.
        /// </summary>
        public AIController(
            ToolManagementService toolManagementService,
            ChatConfigurationService chatConfigurationService,
            IAIServiceManager aiServiceManager,
            ExecutionRouter executionRouter,
            ChatSessionService chatSessionService,
            ChatHistoryStore chatHistoryStore,
            IChatProjectProvider chatProjectProvider,
            IChatUsageReporter chatUsageReporter)
        {
            _toolManagementService = toolManagementService ?? throw new ArgumentNullException(nameof(toolManagementService));
            _chatConfigurationService = chatConfigurationService ?? throw new ArgumentNullException(nameof(chatConfigurationService));
            _aiServiceManager = aiServiceManager ?? throw new ArgumentNullException(nameof(aiServiceManager));
            _executionRouter = executionRouter ?? throw new ArgumentNullException(nameof(executionRouter));
            _chatSessionService = chatSessionService ?? throw new ArgumentNullException(nameof(chatSessionService));
            _chatHistoryStore = chatHistoryStore ?? throw new ArgumentNullException(nameof(chatHistoryStore));
            _chatProjectProvider = chatProjectProvider ?? throw new ArgumentNullException(nameof(chatProjectProvider));
            _chatUsageReporter = chatUsageReporter ?? throw new ArgumentNullException(nameof(chatUsageReporter));
        }

        [HttpPost, Route("chat")]
        public async Task<IHttpActionResult> Chat([FromBody] ChatRequest request, CancellationToken cancellationToken)
        {
            // Only null or empty text is rejected here, so a whitespace-only message still goes on
            // to the router.
            if (request == null || string.IsNullOrEmpty(request.Message))
            {
                return JsonHelper.ToErrorResponse(Request, "Message is required", HttpStatusCode.BadRequest);
            }

            // Resolved before the try block so the OperationCanceledException handler can pass the
            // same id to CancelAsync.
            var sessionId = _chatSessionService.ResolveOrCreate(request.SessionId);

            try
            {
                var aiService = _aiServiceManager.FindModuleByName(request.Service);

                if (aiService is null)
                {
                    return JsonHelper.ToErrorResponse(Request, $"Service '{request.Service}' not found", HttpStatusCode.NotFound);
                }

                // Parsing ignores case, so "agent" and "AGENT" both succeed; a null or empty mode
                // fails and returns 400.
                if (!Enum.TryParse<ChatModeKind>(request.Mode, ignoreCase: true, out var mode))
                {
                    return JsonHelper.ToErrorResponse(Request,
                        "Invalid or missing 'mode' (expected: Agent, Assistant)",
                        HttpStatusCode.BadRequest);
                }

                // Mixes request values with the seed messages the history store returns for this
                // session; Temperature and MaxTokens fall back to the ChatRequest defaults when
                // the body omits them.
                var aiContext = new AiContext
                {
                    AiModule = aiService,
                    ServiceName = request.Service,
                    SessionId = sessionId,
                    Model = request.Model,
                    Mode = mode,
                    Temperature = request.Temperature,
                    MaxTokens = request.MaxTokens,
                    SeedMessages = _chatHistoryStore.TakeSeeds(sessionId),
                };

                // The token and endpoint come from the module's own agent config, never from the
                // request body.
                var aiConfig = aiService.GetAgentConfig();
                aiContext.Token = aiConfig.Token;
                aiContext.ServerEndpoint = aiConfig.ServerEndpoint;

                // Times only the router call; the elapsed milliseconds become the latency in the
                // usage report.
                var sw = System.Diagnostics.Stopwatch.StartNew();
                var reply = await _executionRouter
                    .ExecuteAsync(aiContext, request.Message, cancellationToken)
                    .ConfigureAwait(false);
                sw.Stop();

                var projectName = ResolveProjectName(request.ProjectName);
                var projectDirectory = ResolveProjectDirectory(request.ProjectDirectory);

                // Runs only after ExecuteAsync returns, so a failed or cancelled call stores no
                // turn. It stores the raw mode string from the request, not the parsed enum.
                _chatHistoryStore.AppendTurn(
                    sessionId,
                    request.Message,
                    reply,
                    request.Service,
                    request.Model,
                    request.Mode,
                    projectName,
                    projectDirectory);

                // ReportUsage swallows its own exceptions, so a reporter failure cannot turn a
                // successful reply into a 500.
                ReportUsage(sessionId, request.Mode, request.Model, request.Message, reply, sw.ElapsedMilliseconds);

                return JsonHelper.ToJsonResponse(
                    Request,
                    new { response = reply, success = true, contentType = "markdown", timestamp = DateTime.UtcNow },
                    HttpStatusCode.OK);
            }
            catch (AiServiceException aiEx)
            {
                // AiServiceException supplies its own HTTP status code, which is passed through
                // unchanged.
                return JsonHelper.ToErrorResponse(Request, aiEx.Message, aiEx.StatusCode);
            }
            catch (OperationCanceledException)
            {
                // The request token is already cancelled at this point, so CancellationToken.None
                // is passed. The returned task is discarded and not awaited, so the 499 answer
                // does not wait for the cancel to finish.
                _ = _executionRouter.CancelAsync(sessionId, CancellationToken.None);
                // 499 is not a standard HttpStatusCode member, hence the cast from the integer.
                return StatusCode((HttpStatusCode)499);
            }
            catch (Exception ex)
            {
                // Any other failure becomes a 500 whose body carries the exception message.
                return JsonHelper.ToErrorResponse(Request, ex.Message, HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Returns a raw HttpResponseMessage because the body is produced lazily by
        /// SseStreamContent after this method returns. Validation failures give bare status codes
        /// with no JSON body, unlike Chat.
        /// </summary>
        [HttpPost, Route("chat/stream")]
        public HttpResponseMessage ChatStream([FromBody] ChatRequest request, CancellationToken cancellationToken)
        {
            if (request == null || string.IsNullOrEmpty(request.Message))
            {
                return new HttpResponseMessage(HttpStatusCode.BadRequest);
            }

            var sessionId = _chatSessionService.ResolveOrCreate(request.SessionId);
            var aiService = _aiServiceManager.FindModuleByName(request.Service);
            if (aiService is null)
            {
                return new HttpResponseMessage(HttpStatusCode.NotFound);
            }

            if (!Enum.TryParse<ChatModeKind>(request.Mode, ignoreCase: true, out var mode))
            {
                return new HttpResponseMessage(HttpStatusCode.BadRequest);
            }

            // Read before the response exists; if it throws, the exception escapes this action,
            // because no try block surrounds it.
            var aiConfig = aiService.GetAgentConfig();
            var context = new AiContext
            {
                AiModule = aiService,
                ServiceName = request.Service,
                SessionId = sessionId,
                Model = request.Model,
                Mode = mode,
                Temperature = request.Temperature,
                MaxTokens = request.MaxTokens,
                Token = aiConfig.Token,
                ServerEndpoint = aiConfig.ServerEndpoint,
                SeedMessages = _chatHistoryStore.TakeSeeds(sessionId),
            };

            // Ответ известен только после стрима.
            // Сохраняем пару user→reply callback'ом в HttpContent — он выстрелит, когда строка
            // "type":"final" прошла через поток.
            var capturedMsg = request.Message;
            // Copied into locals so the onFinal closure captures plain values instead of the
            // request object.
            var capturedService = request.Service;
            var capturedModel = request.Model;
            var capturedMode = request.Mode;
            // Resolved now, at request time, so a CreateSession that resets the global project
            // while the stream runs does not change what this turn records.
            var capturedProjectName = ResolveProjectName(request.ProjectName);
            var capturedProjectDir = ResolveProjectDirectory(request.ProjectDirectory);

            // Started before the response is returned, so the reported latency runs until the
            // final line reaches the content, not just until headers are sent.
            var sw = System.Diagnostics.Stopwatch.StartNew();
            // Invoked from TryFireFinalCallback each time a line whose type is "final" arrives. If
            // the stream ends without such a line, for example on cancellation, no turn is stored
            // and no usage is reported.
            Action<string> onFinal = reply =>
            {
                sw.Stop();
                _chatHistoryStore.AppendTurn(
                    sessionId, capturedMsg, reply, capturedService, capturedModel, capturedMode,
                    capturedProjectName, capturedProjectDir);
                ReportUsage(sessionId, capturedMode, capturedModel, capturedMsg, reply, sw.ElapsedMilliseconds);
            };

            // Nothing executes yet; the router runs only when Web API asks the content to
            // serialize itself into the response stream.
            var response = new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new SseStreamContent(_executionRouter, context, request.Message, cancellationToken, onFinal),
            };

            // no-cache keeps proxies and browsers from storing events, and "X-Accel-Buffering: no"
            // tells nginx not to buffer them. Chunked transfer is required because
            // TryComputeLength reports no length.
            response.Headers.CacheControl = new CacheControlHeaderValue { NoCache = true };
            response.Headers.Add("X-Accel-Buffering", "no");
            response.Headers.TransferEncodingChunked = true;
            return response;
        }

        /// <summary>
        /// Only SessionId is read from the body; any Message sent with it is ignored.
        /// </summary>
        [HttpPost, Route("chat/cancel")]
        public async Task<IHttpActionResult> CancelAsync([FromBody] ChatRequest request, CancellationToken cancellationToken)
        {
            if (request == null || string.IsNullOrEmpty(request.SessionId))
            {
                return JsonHelper.ToErrorResponse(Request, "SessionId is required", HttpStatusCode.BadRequest);
            }

            try
            {
                // Awaited with the caller's token, unlike the fire-and-forget cancel in Chat, so
                // router errors surface here as a 500.
                await _executionRouter.CancelAsync(request.SessionId, cancellationToken).ConfigureAwait(false);
                return Ok();
            }
            catch (Exception ex)
            {
                return JsonHelper.ToErrorResponse(Request, ex.Message, HttpStatusCode.InternalServerError);
            }
        }

        [HttpGet, Route("health")]
        public IHttpActionResult Health()
            => Ok(new { status = "healthy", timestamp = DateTime.UtcNow });

        [HttpGet, Route("tools")]
        public IHttpActionResult GetTools()
        {
            var tools = _toolManagementService.GetAllTools();
            return Ok(tools);
        }

        [HttpGet, Route("ui-config")]
        public IHttpActionResult GetUiConfig()
        {
            // A fixed list of four quick-action prompts; the isLoaded flag sent alongside is
            // always true.
            var quickActions = new[]
            {
                new { id = "Summarize", prompt = "Summarize the following content:" },
                new { id = "Explain", prompt = "Explain this in simple terms:" },
                new { id = "Generate", prompt = "Generate a checklist for:" },
                new { id = "Debug", prompt = "Help me debug the following:" }
            };

            return Ok(new { quickActions, isLoaded = true });
        }

        [HttpGet, Route("config")]
        public IHttpActionResult GetChatConfiguration()
        {
            var settings = _chatConfigurationService.GetConfiguration();
            return JsonHelper.ToJsonResponse(Request, settings, HttpStatusCode.OK);
        }

        [HttpGet, Route("services")]
        public IHttpActionResult GetAIServices()
        {
            // Id and DisplayName are the same module name, and IsCustom is asked of the manager
            // once per name.
            var services = _aiServiceManager.GetModuleNamesWithoutExtension()
                .Select(s => new ChatServiceOption
                {
                    Id = s,
                    DisplayName = s,
                    IsCustom = _aiServiceManager.IsCustomModule(s),
                })
                .ToList();

            return JsonHelper.ToJsonResponse(Request, services, HttpStatusCode.OK);
        }

        [HttpPost, Route("session")]
        public IHttpActionResult CreateSession()
        {
            // The global project is reset to empty strings so that ResolveProjectName and
            // ResolveProjectDirectory fall back to request values for later turns.
            var sessionId = _chatSessionService.CreateSession();
            // Глобальные данные проекта сбрасываются.
            _chatProjectProvider.Update(projectDirectory: "", projectName: "");

            return JsonHelper.ToJsonResponse(Request, new { sessionId }, HttpStatusCode.OK);
        }

        [HttpDelete, Route("session/{sessionId}")]
        public async Task<IHttpActionResult> DeleteSession(string sessionId, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                return JsonHelper.ToErrorResponse(Request, "sessionId is required", HttpStatusCode.BadRequest);
            }

            // Removes the session and then cancels running work for it. Stored history is left
            // untouched, unlike DeleteChat. There is no try block, so a router failure escapes the
            // action.
            _chatSessionService.RemoveSession(sessionId);
            await _executionRouter.CancelAsync(sessionId, cancellationToken).ConfigureAwait(false);
            return StatusCode(HttpStatusCode.NoContent);
        }

        [HttpPost, Route("chats/{sessionId}/select")]
        public IHttpActionResult SelectChatAndGetMessages(string sessionId)
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                return JsonHelper.ToErrorResponse(Request, "sessionId is required", HttpStatusCode.BadRequest);
            }

            // Both reads happen before ResolveOrCreate is called; that call's return value is
            // ignored, so it is made only for its effect on the session service.
            var messages = _chatHistoryStore.GetMessages(sessionId);
            var summary = _chatHistoryStore.GetSummary(sessionId);
            _chatSessionService.ResolveOrCreate(sessionId);

            // A missing summary yields empty strings for every metadata field instead of nulls.
            return JsonHelper.ToJsonResponse(
                Request,
                new
                {
                    sessionId,
                    messages,
                    service = summary?.Service ?? string.Empty,
                    model = summary?.Model ?? string.Empty,
                    mode = summary?.Mode ?? string.Empty,
                    projectName = summary?.ProjectName ?? string.Empty,
                    projectDirectory = summary?.ProjectDirectory ?? string.Empty,
                },
                HttpStatusCode.OK);
        }

        [HttpGet, Route("chats")]
        public IHttpActionResult GetChats()
        {
            var chats = _chatHistoryStore.GetChatList();
            return JsonHelper.ToJsonResponse(Request, chats, HttpStatusCode.OK);
        }

        [HttpGet, Route("chats/{sessionId}/messages")]
        public IHttpActionResult GetChatMessages(string sessionId)
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                return JsonHelper.ToErrorResponse(Request, "sessionId is required", HttpStatusCode.BadRequest);
            }

            var messages = _chatHistoryStore.GetMessages(sessionId);
            return JsonHelper.ToJsonResponse(Request, messages, HttpStatusCode.OK);
        }

        [HttpDelete, Route("chats/{sessionId}")]
        public IHttpActionResult DeleteChat(string sessionId)
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                return JsonHelper.ToErrorResponse(Request, "sessionId is required", HttpStatusCode.BadRequest);
            }

            try
            {
                // History is deleted before the session is removed, so if DeleteChat throws, the
                // session remains and the client gets a 500. Running execution is not cancelled
                // here.
                _chatHistoryStore.DeleteChat(sessionId);
                _chatSessionService.RemoveSession(sessionId);
                return StatusCode(HttpStatusCode.NoContent);
            }
            catch (Exception ex)
            {
                return JsonHelper.ToErrorResponse(Request, ex.Message, HttpStatusCode.InternalServerError);
            }
        }

        [HttpPost, Route("models")]
        public IHttpActionResult SaveModel([FromBody] SaveModelRequest request)
        {
            // Unlike Chat, whitespace-only values are rejected as well.
            if (request == null ||
                string.IsNullOrWhiteSpace(request.ServiceId) ||
                string.IsNullOrWhiteSpace(request.ModelId))
            {
                return JsonHelper.ToErrorResponse(Request, "ServiceId and ModelId are required.", HttpStatusCode.BadRequest);
            }

            var module = _aiServiceManager.FindModuleByName(request.ServiceId);
            if (module == null)
            {
                return JsonHelper.ToErrorResponse(Request, $"Service '{request.ServiceId}' not found.", HttpStatusCode.NotFound);
            }

            try
            {
                // Only CommonAIModule instances keep an editable model list; for any other module
                // nothing changes and the caller still gets 204.
                if (module is CyneRex.CommonAiLibrary.CommonAIModule commonAiModule)
                {
                    var configurator = commonAiModule.GetConfiguration();
                    // A null DefaultModels is treated as empty. The model is added only if it is
                    // missing from both lists, compared ignoring case. Example: with factory
                    // ["gpt-4"] and defaults ["a"], saving "GPT-4" changes nothing, while saving
                    // "b" assigns ["a","b"] back through the setter.
                    var defaults = (configurator.DefaultModels ?? Enumerable.Empty<string>()).ToList();

                    if (!defaults.Contains(request.ModelId, StringComparer.OrdinalIgnoreCase) &&
                        !configurator.FactoryDefaultModels.Contains(request.ModelId, StringComparer.OrdinalIgnoreCase))
                    {
                        defaults.Add(request.ModelId);
                        configurator.DefaultModels = defaults;
                    }
                }
            }
            catch (Exception ex)
            {
                return JsonHelper.ToErrorResponse(Request, ex.Message, HttpStatusCode.InternalServerError);
            }

            return StatusCode(HttpStatusCode.NoContent);
        }

        [HttpDelete, Route("models")]
        public IHttpActionResult DeleteModel(
            [FromUri] string serviceId,
            [FromUri] string modelId)
        {
            if (string.IsNullOrWhiteSpace(serviceId) || string.IsNullOrWhiteSpace(modelId))
            {
                return JsonHelper.ToErrorResponse(Request, "serviceId and modelId are required.", HttpStatusCode.BadRequest);
            }

            var module = _aiServiceManager.FindModuleByName(serviceId);
            if (module == null)
            {
                return JsonHelper.ToErrorResponse(Request, $"Service '{serviceId}' not found.", HttpStatusCode.NotFound);
            }

            try
            {
                if (module is CyneRex.CommonAiLibrary.CommonAIModule commonAiModule)
                {
                    var configurator = commonAiModule.GetConfiguration();

                    // Factory defaults are protected: the request fails with 400 before any list
                    // is touched.
                    if (configurator.FactoryDefaultModels.Contains(modelId, StringComparer.OrdinalIgnoreCase))
                    {
                        return JsonHelper.ToErrorResponse(
                            Request,
                            $"Model '{modelId}' is a factory default of '{serviceId}' and cannot be deleted.",
                            HttpStatusCode.BadRequest);
                    }

                    var defaults = (configurator.DefaultModels ?? Enumerable.Empty<string>()).ToList();
                    // RemoveAll drops every case-insensitive match, duplicates included. The list
                    // is written back only when something was removed, and deleting an absent
                    // model still returns 204.
                    var removed = defaults.RemoveAll(m => string.Equals(m, modelId, StringComparison.OrdinalIgnoreCase));
                    if (removed > 0)
                        configurator.DefaultModels = defaults;
                }
            }
            catch (Exception ex)
            {
                return JsonHelper.ToErrorResponse(Request, ex.Message, HttpStatusCode.InternalServerError);
            }

            return StatusCode(HttpStatusCode.NoContent);
        }

        [HttpGet, Route("models")]
        public async Task<IHttpActionResult> GetModelsAsync([FromUri] string serviceId, CancellationToken cancellationToken)
        {
            if (string.IsNullOrEmpty(serviceId))
            {
                return JsonHelper.ToErrorResponse(Request, "Service ID is required.", HttpStatusCode.BadRequest);
            }

            var service = _aiServiceManager.FindModuleByName(serviceId);
            if (service is null)
            {
                return JsonHelper.ToErrorResponse(Request, $"Service '{serviceId}' not found", HttpStatusCode.NotFound);
            }

            try
            {
                // A null result from the module is treated as an empty remote list.
                var remote = await service.GetModelsAsync(cancellationToken);
                var remoteList = remote?.ToList() ?? new List<string>();

                // For modules other than CommonAIModule, configurator is null, so the merger gets
                // null for both local lists and only the remote names are passed with content.
                var commonAiModule = service as CyneRex.CommonAiLibrary.CommonAIModule;
                var configurator = commonAiModule?.GetConfiguration();

                var merged = ModelListMerger.MergeModelLists(
                    remoteList,
                    configurator?.DefaultModels,
                    configurator?.FactoryDefaultModels);

                return JsonHelper.ToJsonResponse(Request, merged, HttpStatusCode.OK);
            }
            catch (Exception ex)
            {
                return JsonHelper.ToErrorResponse(Request, ex.Message, HttpStatusCode.InternalServerError);
            }
        }

        /// <summary>
        /// Builds a report from the turn and queues it. Any exception, including one from Enqueue
        /// itself, is swallowed so chat responses never depend on the reporter.
        /// </summary>
        private void ReportUsage(string sessionId, string mode, string model,
                                string requestText, string responseText, long latencyMs)
        {
            try
            {
                _chatUsageReporter.Enqueue(new ChatUsageReport
                {
                    SessionId = sessionId,
                    Mode = mode,
                    Model = model,
                    RequestText = requestText,
                    ResponseText = responseText,
                    LatencyMs = latencyMs,
                });
            }
            catch
            {
                // UI path никогда не должен падать из-за репортера.
            }
        }

        /// <summary>
        /// The global provider value wins whenever it is non-empty. Example: provider "Alpha" and
        /// request "Beta" give "Alpha"; provider "" and request "Beta" give "Beta"; provider "" and
        /// request null give "".
        /// </summary>
        private string ResolveProjectName(string fromRequest)
        {
            var global = _chatProjectProvider.ProjectName;
            return string.IsNullOrEmpty(global) ? fromRequest ?? string.Empty : global;
        }

        /// <summary>
        /// Follows the same precedence as ResolveProjectName, applied to the directory.
        /// </summary>
        private string ResolveProjectDirectory(string fromRequest)
        {
            var global = _chatProjectProvider.ProjectDirectory;
            return string.IsNullOrEmpty(global) ? fromRequest ?? string.Empty : global;
        }
    }

    /// <summary>
    /// Shared body for chat, stream and cancel. Temperature defaults to 0.7 and MaxTokens to 1000
    /// when the JSON omits them, while Mode and Service must be supplied for the chat routes to
    /// succeed.
    /// </summary>
    public class ChatRequest
    {
        public string Message { get; set; }
        public string SessionId { get; set; }
        public double Temperature { get; set; } = 0.7;
        public int MaxTokens { get; set; } = 1000;
        public bool EnableTools { get; set; }
        public string Mode { get; set; }
        public string Service { get; set; }
        public string Model { get; set; }
        public string ProjectName { get; set; }
        public string ProjectDirectory { get; set; }
    }

    /// <summary>
    /// Body of POST models; DELETE models takes the same two values from the query string instead.
    /// </summary>
    public class SaveModelRequest
    {
        public string ServiceId { get; set; }
        public string ModelId { get; set; }
    }

    /// <summary>
    /// SSE-контент. Пишет вывод ExecutionRouter.StreamAsync(context, prompt, callback) напрямую в response stream —
    /// каждая строка становится отдельным SSE-эвентом.
    /// </summary>
    internal sealed class SseStreamContent : HttpContent
    {
        /// <summary>
        /// The encoder is set not to emit a byte-order mark, and one shared instance serves every
        /// stream.
        /// </summary>
        private static readonly System.Text.UTF8Encoding Utf8NoBom = new System.Text.UTF8Encoding(
            encoderShouldEmitUTF8Identifier: false);

        private readonly ExecutionRouter _router;
        private readonly AiContext _context;
        private readonly string _prompt;
        private readonly CancellationToken _ct;
        private readonly Action<string> _onFinalReply;

        /// <summary>
        /// The token passed in is the request's token; it aborts both the router run and each
        /// write. The content type is fixed here, so callers cannot override it per response.
        /// </summary>
        public SseStreamContent(ExecutionRouter router, AiContext context, string prompt, CancellationToken ct, Action<string> onFinalReply = null)
        {
            _router = router;
            _context = context;
            _prompt = prompt;
            _ct = ct;
            _onFinalReply = onFinalReply;
            Headers.ContentType = new MediaTypeHeaderValue("text/event-stream") { CharSet = "utf-8" };
        }

        /// <summary>
        /// Each line the router yields is first checked for a final reply and then written as one
        /// SSE event. For example, {"type":"delta"} becomes the bytes of "data: {"type":"delta"}"
        /// followed by a blank line. Every event is flushed at once so the client sees it
        /// immediately. Because the callback runs before the write, the turn is stored even if that
        /// write fails.
        /// </summary>
        protected override async Task SerializeToStreamAsync(System.IO.Stream stream, TransportContext context)
        {
            try
            {
                await _router.StreamAsync(_context, _prompt, async line =>
                {
                    if (_onFinalReply != null)
                    {
                        TryFireFinalCallback(line);
                    }

                    // SSE-эвент: одна строка + пустая строка.
                    var bytes = Utf8NoBom.GetBytes("data: " + line + "\n\n");
                    await stream.WriteAsync(bytes, 0, bytes.Length, _ct).ConfigureAwait(false);
                    await stream.FlushAsync(_ct).ConfigureAwait(false);
                }, _ct).ConfigureAwait(false);
            }
            catch (Exception) when (NotifyCancel())
            {
                throw;
            }
        }

        /// <summary>
        /// Если строка содержит type=final — забираем message и вызываем коллбек.
        /// Строки без "final" пропускаем без десериализации.
        /// </summary>
        private void TryFireFinalCallback(string line)
        {
            // Дешевый фильтр до парсинга.
            if (!line.Contains("\"final\""))
            {
                // Cheap pre-filter: a line without the quoted word "final" is never parsed. A line
                // that has it only inside a message text still gets parsed and is then rejected by
                // the type check.
                return;
            }

            try
            {
                // Any parse failure, or a type value that is not a string (GetString throws),
                // lands in the outer catch and the line is skipped without stopping the stream.
                using var doc = JsonDocument.Parse(line);
                var root = doc.RootElement;
                if (!root.TryGetProperty("type", out var typeElement) || typeElement.GetString() != "final")
                {
                    return;
                }

                // A missing or non-string message leaves a default element, so the reply becomes
                // empty. Example: {"type":"final","message":"Hi"} yields "Hi", while
                // {"type":"final"} yields "".
                root.TryGetProperty("message", out var msgElement);
                var reply = msgElement.ValueKind == JsonValueKind.String ? msgElement.GetString() : string.Empty;
                // Exceptions from the callback, such as a history store failure, are swallowed so
                // they cannot abort the stream.
                try { _onFinalReply(reply ?? string.Empty); } catch { /* наружу не всплываем */ }
            }
            catch
            {
                // Невалидная строка для коллбека — просто пропускаем. Стрим при этом продолжается.
            }
        }

        /// <summary>
        /// Runs as an exception filter, before the stack unwinds, for any exception from streaming,
        /// not only cancellation. It asks the router to cancel the session without awaiting, then
        /// returns false, so the catch never matches and the original exception propagates
        /// unchanged.
        /// </summary>
        private bool NotifyCancel()
        {
            try { _ = _router.CancelAsync(_context.SessionId, CancellationToken.None); }
            catch { }
            return false;
        }

        /// <summary>
        /// Reports an unknown length, so no Content-Length header is sent and the body goes out
        /// chunked.
        /// </summary>
        protected override bool TryComputeLength(out long length)
        {
            length = -1L;
            return false;
        }
    }
}
