/*
 * Carries a proxied HTTP response as plain mutable properties over private fields, with no
 * validation. Headers map a name to several values and cookies map a name to one value. Body holds
 * either text or base64, depending on how CustomHttpResponse is told to read it. Null Headers or
 * Cookies are accepted here and replaced with empty collections by the response wrappers.
 */
using System.Collections.Generic;

namespace HttpExecutor.Models.TlsClientModels
{
    public sealed class ProxyHttpResponseDto
    {
        private Dictionary<string, string[]> headers;
        private Dictionary<string, string> cookies;
        private string id;
        private string body;
        private string sessionId;
        private string target;
        /// <summary>
        /// Read as "HTTP/major.minor"; anything else is treated as 1.1 by CustomHttpResponse.
        /// </summary>
        private string usedProtocol;
        /// <summary>
        /// Copied unchanged as the status code and defaults to 0 when never set.
        /// </summary>
        private int status;

        public Dictionary<string, string[]> Headers { get => headers; set => headers = value; }
        public Dictionary<string, string> Cookies { get => cookies; set => cookies = value; }
        public string Id { get => id; set => id = value; }
        public string Body { get => body; set => body = value; }
        public string SessionId { get => sessionId; set => sessionId = value; }
        public string Target { get => target; set => target = value; }
        public string UsedProtocol { get => usedProtocol; set => usedProtocol = value; }
        public int Status { get => status; set => status = value; }
    }
}
