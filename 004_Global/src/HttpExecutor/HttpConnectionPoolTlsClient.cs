using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Global.GlobalSettings;
using Global.Browser;
using NLog;
using Chilkat;
using Global;


namespace HttpExecutor
{
    /// <summary>
    /// Sealed thread-safe singleton that creates TlsClient sessions per thread.
    /// </summary>
    public sealed class HttpConnectionPoolTlsClient
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        // Thread-safe singleton instance using Lazy<T>.
        private static readonly Lazy<HttpConnectionPoolTlsClient> _instance = new Lazy<HttpConnectionPoolTlsClient>(() => new HttpConnectionPoolTlsClient());

        /// <summary>
        /// Gets the singleton instance of HttpConnectionPool.
        /// </summary>
        public static HttpConnectionPoolTlsClient Instance
        {
            get { return _instance.Value; }
        }

        private readonly object _lockObj = new object();

        public HttpConnectionPoolTlsClient()
        {
        }

        /// <summary>
        /// Retrieves a TlsSession associated with the provided thread identifier.  
        /// On any exception, returns a new TlsSession with a default thread ID of -1.  
        /// Acquires an exclusive lock and then creates the session.
        /// </summary>
        /// <param name="data">Data describing the thread from which to retrieve the TlsSession.</param>
        /// <returns>A TlsSession object corresponding to the provided thread ID or a fallback session in case of an error.</returns>
        public TlsSession GetSession(ParseData data)
        {
            try
            {
                lock (_lockObj)
                {
                    return new TlsSession(data.ThreadId);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }

            return new TlsSession(-1);
        }

        public sealed class TlsSession : IDisposable
        {

            private readonly string sessionId;
            private readonly int _threadId;

            private string _pathToDownloadFileTo;

            public TlsSession(int threadId)
            {
                sessionId = string.Format("ZvUnifier-{0}", threadId);
                _threadId = threadId;
            }

            /// <summary>
            /// Converts a pointer (IntPtr) to a UTF-8 encoded string.
            /// Reads memory at the pointer location until a null terminator is encountered.
            /// </summary>
            private static string PtrToUtf8String(IntPtr ptr)
            {
                if (ptr == IntPtr.Zero)
                    return null;

                int length = 0;
                while (System.Runtime.InteropServices.Marshal.ReadByte(ptr, length) != 0)
                    length++;

                byte[] buffer = new byte[length];
                System.Runtime.InteropServices.Marshal.Copy(ptr, buffer, 0, length);
                return System.Text.Encoding.UTF8.GetString(buffer);
            }

            /// <summary>
            /// Gets the session identifier.
            /// </summary>
            public string SessionId
            {
                get { return sessionId; }
            }


            public int ThreadId
            {
                get { return _threadId; }
            }

            /// <summary>
            /// Gets or sets the path to download file to.
            /// </summary>
            public string PathToDownloadFileTo
            {
                get { return _pathToDownloadFileTo; }
                set { _pathToDownloadFileTo = value; }
            }

            public HttpExecutor.Models.TlsClientModels.CustomHttpResponse Send(HttpExecutor.Models.TlsClientModels.RequestPayload payload)
            {
                payload.SessionId = SessionId;
                var jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(payload);
                byte[] jsonBytes = System.Text.Encoding.UTF8.GetBytes(jsonString);

                var responsePtr = NativeMethods.request(jsonBytes, SessionId);
                var responseCString = PtrToUtf8String(responsePtr);
                var response = Newtonsoft.Json.JsonConvert.DeserializeObject<HttpExecutor.Models.TlsClientModels.ProxyHttpResponseDto>(responseCString);
                if (response != null && !string.IsNullOrEmpty(response.Id))
                {
                    try
                    {
                        NativeMethods.freeMemory(response.Id);
                    }
                    catch
                    {
                    }
                }

                var customResponse = response == null ? null : new HttpExecutor.Models.TlsClientModels.CustomHttpResponse(response, payload.IsByteResponse);
                if (response != null) response.Body = null;
                return customResponse;
            }

            /// <summary>
            /// Implements IDisposable contract; the session holds no resources to release.
            /// </summary>
            public void Dispose()
            {
            }
        }

        internal static class NativeMethods
        {
            [System.Runtime.InteropServices.DllImport("tls.client.windows.dll", EntryPoint = "request", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern IntPtr request(
                byte[] payload,
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string sessionId
            );

            [System.Runtime.InteropServices.DllImport("tls.client.windows.dll", EntryPoint = "freeMemory", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern void freeMemory(
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string responseId
            );
        }
    }
}
