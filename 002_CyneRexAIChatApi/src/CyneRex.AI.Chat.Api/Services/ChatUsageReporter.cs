/*
 * Collects chat usage events in an in-memory queue and posts them one by one as JSON to a
 * statistics service in the background. Enqueue only wraps each report with a new event id and the
 * configured product, contour and version, then returns. A timer runs FlushAsync at a fixed
 * interval, and FlushAsync drains the queue through SendAsync. When reporting is disabled or has
 * nowhere to send, the constructor leaves the queue, timer and client unset and the public methods
 * do nothing.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;


using CyneRex.AI.Abstracts.Dtos;

namespace CyneRex.AI.Chat.Api.Services
{
    public sealed class ChatUsageReporter : IChatUsageReporter, IDisposable
    {
        /// <summary>
        /// Relative path, resolved against the client's BaseAddress.
        /// </summary>
        private const string Endpoint = "api/statistics/chat";

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web);

        private readonly ChatUsageReporterOptions _options;
        private readonly ILogger<ChatUsageReporter> _logger;
        private readonly HttpClient _http;
        private readonly ConcurrentQueue<ChatUsageEventDto> _queue;
        private readonly Timer _timer;
        private readonly int _capacity;
        /// <summary>
        /// Drain gate: 1 while a FlushAsync loop runs and 0 otherwise, changed only through
        /// Interlocked.
        /// </summary>
        private int _draining;
        /// <summary>
        /// Running total of events dropped because the queue was full, used to throttle the warning
        /// log.
        /// </summary>
        private long _droppedCount;

        public ChatUsageReporter(IOptions<ChatUsageReporterOptions> options, ILogger<ChatUsageReporter> logger)
            : this(options.Value, null, logger)
        {
        }

        public ChatUsageReporter(
            ChatUsageReporterOptions options,
            HttpClient httpClient,
            ILogger<ChatUsageReporter> logger = null)
        {
            _options = options ?? new ChatUsageReporterOptions();
            _logger = logger ?? NullLogger<ChatUsageReporter>.Instance;

            // With an injected HttpClient, ServiceUrl may be empty. Without one, an empty
            // ServiceUrl disables reporting the same way Enabled = false does.
            if (!_options.Enabled || (httpClient == null && string.IsNullOrWhiteSpace(_options.ServiceUrl)))
            {
                return;
            }

            // The trailing slash matters: a base path /stats would lose its last segment when
            // Endpoint is resolved, while /stats/ gives /stats/api/statistics/chat.
            _http = httpClient ?? new HttpClient
            {
                BaseAddress = new Uri(_options.ServiceUrl.EndsWith("/")
                    ? _options.ServiceUrl
                    : _options.ServiceUrl + "/"),
                Timeout = _options.HttpTimeout
            };

            // A non-positive QueueCapacity falls back to 1000, and a non-positive FlushInterval
            // falls back to 2 seconds below.
            _capacity = _options.QueueCapacity > 0 ? _options.QueueCapacity : 1000;
            _queue = new ConcurrentQueue<ChatUsageEventDto>();

            var interval = _options.FlushInterval > TimeSpan.Zero
                ? _options.FlushInterval
                : TimeSpan.FromSeconds(2);
            // The first tick comes one interval after construction. The returned task is
            // discarded, and FlushAsync catches and logs each send failure itself.
            _timer = new Timer(_ => { _ = FlushAsync(); }, null, interval, interval);
        }

        public void Enqueue(ChatUsageReport report)
        {
            if (report == null || _queue == null)
            {
                return;
            }

            // Events are dropped when the queue is full rather than waited on. The warning is
            // logged on the 1st drop and then on every 100th, for example at counts 1, 100 and
            // 200.
            if (_queue.Count >= _capacity)
            {
                var dropped = System.Threading.Interlocked.Increment(ref _droppedCount);
                if (dropped == 1 || dropped % 100 == 0)
                {
                    _logger.LogWarning(
                        "ChatUsageReporter queue full; dropped {Count} events so far", dropped);
                }
                return; // back-pressure: drop rather than block the chat stream
            }

            _queue.Enqueue(new ChatUsageEventDto
            {
                EventId = Guid.NewGuid().ToString("N"),
                Product = _options.Product,
                Contour = _options.Contour,
                AppVersion = _options.AppVersion,
                SessionId = report.SessionId,
                Mode = report.Mode,
                Model = report.Model,
                RequestText = report.RequestText,
                ResponseText = report.ResponseText,
                LatencyMs = report.LatencyMs
            });
        }

        private async Task FlushAsync()
        {
            // If an earlier tick is still draining, this call returns at once instead of dequeuing
            // alongside it.
            if (Interlocked.Exchange(ref _draining, 1) == 1)
            {
                return;
            }

            try
            {
                // Events are sent sequentially. A failed send is logged and that event is not
                // requeued, so it is lost.
                while (_queue != null && _queue.TryDequeue(out var dto))
                {
                    try
                    {
                        await SendAsync(dto).ConfigureAwait(false);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogWarning(ex,
                            "Failed to send chat-usage event {EventId}", dto.EventId);
                    }
                }
            }
            finally
            {
                Interlocked.Exchange(ref _draining, 0);
            }
        }

        private async Task SendAsync(ChatUsageEventDto dto)
        {
            // One timeout source covers both the token fetch and the HTTP send for this event.
            using (var cts = new CancellationTokenSource(_options.HttpTimeout))
            {
                var json = JsonSerializer.Serialize(dto, JsonOptions);
                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                using (var request = new HttpRequestMessage(HttpMethod.Post, Endpoint)
                {
                    Content = content
                })
                {
                    if (_options.TokenAccessor != null)
                    {
                        var token = await _options.TokenAccessor(cts.Token).ConfigureAwait(false);
                        if (!string.IsNullOrEmpty(token))
                        {
                            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                        }
                    }

                    using (var response = await _http.SendAsync(request, cts.Token).ConfigureAwait(false))
                    {
                        // A non-success status is only logged, not thrown, so the event is not
                        // retried.
                        if (!response.IsSuccessStatusCode)
                        {
                            _logger.LogWarning(
                                "Analytics endpoint returned {Status} for event {EventId}",
                                (int)response.StatusCode, dto.EventId);
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            if (_queue == null)
            {
                return;
            }

            try
            {
                // The timer is disposed first so no new tick starts. The final drain is waited on
                // for at most 5 seconds, and any error from it is swallowed.
                _timer?.Dispose();
                // Best-effort drain on shutdown.
                FlushAsync().Wait(TimeSpan.FromSeconds(5));
            }
            catch
            {
            }
            finally
            {
                // Disposed even when the client was passed in through the constructor.
                _http?.Dispose();
            }
        }
    }
}
