/*
 * Holds the settings for one HTTP request made through a TLS client as plain settable properties
 * with no logic of its own.
 */
using System.Collections.Generic;

namespace HttpExecutor.Models.TlsClientModels
{
    public sealed class RequestPayload
    {
        public string TlsClientIdentifier { get; set; }
        public bool FollowRedirects { get; set; }
        public bool InsecureSkipVerify { get; set; }
        public bool WithoutCookieJar { get; set; }
        public bool WithCustomCookieJar { get; set; }
        public bool IsByteRequest { get; set; }
        public bool IsByteResponse { get; set; }
        public bool ForceHttp1 { get; set; }
        public bool WithDebug { get; set; }
        public bool CatchPanics { get; set; }
        /// <summary>
        /// This is the only flag that starts as true; every other bool starts false, so random
        /// extension ordering stays on unless a caller turns it off.
        /// </summary>
        public bool WithRandomTLSExtensionOrder { get; set; } = true;
        public string SessionId { get; set; }
        /// <summary>
        /// Both timeout properties start at zero and are set on their own; neither one is worked
        /// out from the other.
        /// </summary>
        public int TimeoutSeconds { get; set; }
        public int TimeoutMilliseconds { get; set; }
        public string ProxyUrl { get; set; }
        public bool IsRotatingProxy { get; set; }
        /// <summary>
        /// Headers and HeaderOrder stay null until they are assigned.
        /// </summary>
        public Dictionary<string, string> Headers { get; set; }
        public List<string> HeaderOrder { get; set; }
        public string RequestUrl { get; set; }
        public string RequestMethod { get; set; }
        public string RequestBody { get; set; }
    }
}
