using System;
using System.Threading;
using System.Threading.Tasks;

namespace CyneRex.AI.Chat.Api.Services
{
    /// <summary>
    /// Configuration for the async chat-usage telemetry uplink.
    /// Bound from the <c>AiChatLogging</c> configuration section by DI; a
    /// disabled instance (the default) makes the reporter a no-op.
    /// </summary>
    public sealed class ChatUsageReporterOptions
    {
        public const string SectionName = "AiChatLogging";

        /// <summary>
        /// False by default, which leaves the reporter inert even when ServiceUrl is set.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>Base URL of Analytics API or Statistics API.</summary>
        public string ServiceUrl { get; set; }

        public string Contour { get; set; } = "prod";

        public string Product { get; set; } = "zp7";

        public string AppVersion { get; set; }

        /// <summary>
        /// Values of zero or less make the reporter use 1000.
        /// </summary>
        public int QueueCapacity { get; set; } = 1000;

        /// <summary>
        /// Zero or negative intervals fall back to two seconds.
        /// </summary>
        public TimeSpan FlushInterval { get; set; } = TimeSpan.FromSeconds(2);

        /// <summary>
        /// Bounds each event's token fetch and post together. It is also the timeout of a client
        /// the reporter creates itself.
        /// </summary>
        public TimeSpan HttpTimeout { get; set; } = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Optional bearer-token provider. Given the request cancellation
        /// token, returns the current user/service JWT to send as
        /// <c>Authorization: Bearer …</c>; return null/empty to send the
        /// request without an Authorization header.
        /// </summary>
        public Func<CancellationToken, Task<string>> TokenAccessor { get; set; }
    }
}
