/*
 * Builds a read-only response from a ProxyHttpResponseDto, which must not be null. The status is
 * copied and the reason phrase is always empty. UsedProtocol is parsed into a Version, headers are
 * wrapped whole, and the body is decoded by CustomHttpContent, with isByteResponse as its base64
 * flag. Null cookies become an empty dictionary.
 */
using System;
using System.Collections.Generic;

namespace HttpExecutor.Models.TlsClientModels
{
    public sealed class CustomHttpResponse
    {
        private readonly int statusCode;
        private readonly string reasonPhrase;
        private readonly Version version;
        private readonly CustomHttpHeaders headers;
        private readonly CustomHttpContent content;
        private readonly Dictionary<string, string> cookies;

        public CustomHttpResponse(
            ProxyHttpResponseDto dto,
            bool isByteResponse = false
            )
        {
            this.statusCode = dto.Status;
            this.reasonPhrase = string.Empty;
            this.version = ParseProtocolVersion(dto.UsedProtocol);
            this.headers = new CustomHttpHeaders(dto.Headers);
            // Content gets the same header dictionary but keeps only its Content-Encoding entries.
            this.content = new CustomHttpContent(dto.Body, dto.Headers, isByteResponse);
            this.cookies = dto.Cookies ?? new Dictionary<string, string>();
        }

        public int StatusCode => statusCode;

        public string ReasonPhrase => reasonPhrase;

        public Version Version => version;

        public CustomHttpHeaders Headers => headers;

        public CustomHttpContent Content => content;

        public Dictionary<string, string> Cookies => cookies;

        /// <summary>
        /// Parses the text after "HTTP/": "HTTP/2.0" gives 2.0. "HTTP/2" fails because
        /// Version.TryParse needs at least major and minor, so it falls back to 1.1, as do null,
        /// blank or other strings.
        /// </summary>
        private static Version ParseProtocolVersion(string protocol)
        {
            if (!string.IsNullOrWhiteSpace(protocol) && protocol.StartsWith("HTTP/"))
            {
                if (Version.TryParse(protocol.Substring(5), out var version))
                {
                    return version;
                }
            }

            return new Version(1, 1);
        }
    }
}
