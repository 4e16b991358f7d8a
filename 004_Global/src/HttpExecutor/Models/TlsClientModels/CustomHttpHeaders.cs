/*
 * Wraps a header dictionary so it enumerates as KeyValuePair<string, IEnumerable<string>>, the
 * shape System.Net.Http.HttpHeaders enumerates, with a Count method. A null dictionary becomes an
 * empty one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace HttpExecutor.Models.TlsClientModels
{
    public sealed class CustomHttpHeaders : IEnumerable<KeyValuePair<string, IEnumerable<string>>>
    {
        private readonly Dictionary<string, string[]> headers;

        public CustomHttpHeaders(Dictionary<string, string[]> headers)
        {
            this.headers = headers ?? new Dictionary<string, string[]>();
        }

        public int Count()
        {
            return headers.Count;
        }

        public IEnumerator<KeyValuePair<string, IEnumerable<string>>> GetEnumerator()
        {
            // Each value array is handed out as IEnumerable<string> without copying, so the pairs
            // share the arrays held in the dictionary.
            return headers.Select(a => new KeyValuePair<string, IEnumerable<string>>(a.Key, a.Value)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
