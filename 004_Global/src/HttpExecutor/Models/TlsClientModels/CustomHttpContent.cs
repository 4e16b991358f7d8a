/*
 * Turns a response body string into bytes and keeps only its encoding headers. When isBase64 is
 * set, the body is base64-decoded, with any data: URL prefix up to the first comma dropped first.
 * Otherwise, or if decoding fails, it is UTF-8 encoded, and a null body gives an empty array. Only
 * headers whose names start with Content-Encoding, in any case, are kept, so a decoder can find
 * the body's encoding.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace HttpExecutor.Models.TlsClientModels
{
    public sealed class CustomHttpContent
    {
        private readonly CustomHttpHeaders headers;
        private readonly byte[] rawBytes;

        public CustomHttpContent(string body, Dictionary<string, string[]> headers, bool isBase64 = false)
        {
            if (body != null)
            {
                if (isBase64)
                {
                    try
                    {
                        var base64Body = body;
                        // For example, "data:image/png;base64,AAEC" decodes "AAEC" to the bytes 0,
                        // 1, 2. A data: string with no comma is decoded whole.
                        if (body.StartsWith("data:", System.StringComparison.OrdinalIgnoreCase))
                        {
                            int commaIndex = body.IndexOf(',');
                            if (commaIndex >= 0)
                            {
                                base64Body = body.Substring(commaIndex + 1);
                            }
                        }

                        rawBytes = System.Convert.FromBase64String(base64Body);
                    }
                    catch
                    {
                        // Invalid base64 falls back to the UTF-8 bytes of the whole original
                        // string, prefix included.
                        rawBytes = System.Text.Encoding.UTF8.GetBytes(body);
                    }
                }
                else
                {
                    rawBytes = System.Text.Encoding.UTF8.GetBytes(body);
                }
            }
            else
            {
                rawBytes = System.Array.Empty<byte>();
            }

            // A null header dictionary short-circuits the whole chain, and CustomHttpHeaders then
            // substitutes an empty one. Matching is by prefix, so longer names that begin with
            // Content-Encoding are kept too.
            this.headers = new CustomHttpHeaders(headers?.Where(a => a.Key.StartsWith("Content-Encoding", System.StringComparison.OrdinalIgnoreCase))
                .ToDictionary(a => a.Key, a => a.Value));
        }

        public CustomHttpHeaders Headers => headers;

        public Task<byte[]> ReadAsByteArrayAsync()
        {
            // Returns the same array on every call, not a copy.
            return Task.FromResult(rawBytes);
        }
    }
}
