using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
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
    /// Sealed thread-safe singleton implementation of HttpConnectionPool for Chilkat.Http connections.
    /// Manages pooling of HTTP connections per thread with caching and timeout functionality.
    /// </summary>
    public sealed class HttpConnectionPoolChilkat
    {
        /// <summary>
        /// Represents a pooled HTTP connection object with its last use time and busy state.
        /// </summary>
        public sealed class HttpConnectionObject
        {
            private readonly Http _http;
            private long _lastUse;
            private readonly int _threadId;
            private readonly string _key;
            private bool _isBusy;

            /// <summary>
            /// Initializes a new instance of the HttpConnectionObject class.
            /// </summary>
            internal HttpConnectionObject(Http http, long lastUse, int threadId, string key)
            {
                _http = http;
                SetLastUse(lastUse);
                _threadId = threadId;
                _key = key;
                SetIsBusy(false);
            }

            internal Http GetHttp()
            {
                return _http;
            }

            internal long GetLastUse()
            {
                return _lastUse;
            }

            internal void SetLastUse(long lastUse)
            {
                _lastUse = lastUse;
            }

            internal int GetThreadId()
            {
                return _threadId;
            }

            internal string GetKey()
            {
                return _key;
            }

            internal bool IsBusy()
            {
                return _isBusy;
            }

            internal void SetIsBusy(bool isBusy)
            {
                _isBusy = isBusy;
            }
        }

        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();

        // Thread-safe singleton instance using Lazy<T>
        private static readonly Lazy<HttpConnectionPoolChilkat> _instance = new Lazy<HttpConnectionPoolChilkat>(() => new HttpConnectionPoolChilkat());

        /// <summary>
        /// Gets the singleton instance of HttpConnectionPoolChilkat.
        /// </summary>
        public static HttpConnectionPoolChilkat Instance
        {
            get { return _instance.Value; }
        }

        private readonly ConcurrentDictionary<string, HttpConnectionObject> _pool = new ConcurrentDictionary<string, HttpConnectionObject>();
        private readonly ConcurrentDictionary<int, List<string>> _threadConnections = new ConcurrentDictionary<int, List<string>>();
        private readonly object _lockObject = new object();
        private bool _useHttpConnectionPool;
        private int _maxConnectionLifetimeSeconds;
        private readonly Timer _cleanupTimer;
        private int _maxPoolSize;

        /// <summary>
        /// Private constructor to enforce singleton pattern.
        /// Reads the pool settings and starts the cleanup timer.
        /// </summary>
        private HttpConnectionPoolChilkat()
        {
            ReadSettings();
            _cleanupTimer = new Timer(CleanupExpiredConnections, null, TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(30));
        }

        /// <summary>
        /// Gets an HTTP connection from the pool, either by reusing an existing connection
        /// or creating a new one if none is available. If the pool is disabled, returns a new unpooled connection.
        /// </summary>
        public HttpConnectionObject GetHttp(ParseData data)
        {
            try
            {
                int threadId = data.ThreadId;
                if (!_useHttpConnectionPool)
                {
                    return CreateNewHttpObject(-1, "");
                }

                int port = data.ProxyPort;
                string proxyKey = data.ProxyAddress + port.ToString();
                string key = GetCachedKey(proxyKey, data.TargetAddress, data.UserAgent, threadId, 
                    data.ProxyLogin, data.ProxyPassword);

                lock (_lockObject)
                {
                    HttpConnectionObject existing;
                    if (_pool.TryGetValue(key, out existing))
                    {
                        if (!existing.IsBusy())
                        {
                            existing.SetIsBusy(true);
                            return existing;
                        }
                    }
                    else
                    {
                        existing = CreateNewHttpObject(threadId, key);
                        if (RegisterHttpObject(existing))
                        {
                            existing.SetIsBusy(true);
                            return existing;
                        }
                    }
                }

                var newConnection = CreateNewHttpObject(threadId, Guid.NewGuid().ToString());
                newConnection.SetIsBusy(true);
                List<string> threadKeys = _threadConnections.GetOrAdd(threadId, new List<string>());
                lock (threadKeys)
                {
                    threadKeys.Add(newConnection.GetKey());
                }
                RegisterHttpObject(newConnection);
                return newConnection;
            }
            catch (Exception ex)
            {
                _logger.Debug(ex, "Error while trying to get an HTTP object.");
            }

            return CreateNewHttpObject(-1, "");
        }

        /// <summary>
        /// Returns an HTTP connection object back to the pool after use.
        /// Updates the last used timestamp and marks the connection as not busy.
        /// If the pool is disabled, closes and disposes it.
        /// </summary>
        public void ReturnHttp(HttpConnectionObject httpConnectionObject, ParseData data)
        {
            Http http = httpConnectionObject.GetHttp();

            try
            {
                http.ClearInMemoryCookies();
                if (!string.IsNullOrEmpty(http.StreamResponseBodyPath))
                {
                    http.StreamResponseBodyPath = null;
                }

                int threadId = data.ThreadId;
                if (!_useHttpConnectionPool)
                {
                    http.CloseAllConnections();
                    http.Dispose();
                    return;
                }

                string key = httpConnectionObject.GetKey();
                lock (_lockObject)
                {
                    HttpConnectionObject existing;
                    if (_pool.TryGetValue(key, out existing))
                    {
                        httpConnectionObject.SetIsBusy(false);
                        httpConnectionObject.SetLastUse(DateTime.Now.Ticks);
                    }
                }
            }
            catch (Exception exception)
            {
                _logger.Debug(exception, "Error occurred during returning HTTP object to the pool.");
                try
                {
                    http.CloseAllConnections();
                    http.Dispose();
                }
                catch { }
            }
        }

        /// <summary>
        /// Closes all HTTP connections associated with the specified thread ID.
        /// Removes connections from the thread mapping and releases resources.
        /// </summary>
        public void CloseConnectionsForCurrentThread(int threadId)
        {
            HttpConnectionPoolZenvalorLib.Instance.CloseConnectionsForCurrentThread(threadId);
            try
            {
                List<string> keys;
                if (!_threadConnections.TryRemove(threadId, out keys)) return;
                if (keys == null) return;

                List<string> keysCopy = keys.ToList();
                foreach (var key in keysCopy)
                {
                    HttpConnectionObject connectionObject;
                    if (_pool.TryRemove(key, out connectionObject))
                    {
                        connectionObject.GetHttp().CloseAllConnections();
                        connectionObject.GetHttp().Dispose();
                    }
                }
                keysCopy.Clear();
            }
            catch (Exception exception)
            {
                _logger.Debug(exception, "Error occurred while removing thread from HttpConnectionPool");
            }
        }

        /// <summary>
        /// Generates a unique key for caching HTTP connections based on proxy, target address,
        /// user agent, thread ID, and authentication credentials.
        /// </summary>
        private string GetCachedKey(string proxy, string targetAddress, string userAgent, int threadId,
            string authUsername, string authPassword)
        {
            try
            {               
                Uri uri;
                try
                {
                    uri = new Uri(targetAddress);
                }
                catch
                {
                    if (!targetAddress.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                    {
                        targetAddress = "https://" + targetAddress;
                    }
                    uri = new Uri(targetAddress);
                }
                targetAddress = uri.Host;
                userAgent = userAgent.Split(new[] { " ", "(", "/" }, StringSplitOptions.RemoveEmptyEntries)[0];
            }
            catch (Exception exception)
            {
                _logger.Trace(exception, "Could not create Uri");
            }

            string key = threadId.ToString() + proxy + targetAddress + userAgent + authUsername + authPassword;

            // Register key to thread mapping for future removal
            List<string> threadKeys = _threadConnections.GetOrAdd(threadId, new List<string>());
            lock (threadKeys)
            {
                if (!threadKeys.Contains(key))
                {
                    threadKeys.Add(key);
                }
            }

            return key;
        }

        /// <summary>
        /// Creates a new HttpConnectionObject instance with the given thread ID and key.
        /// </summary>
        private HttpConnectionObject CreateNewHttpObject(int threadId, string key)
        {
            return new HttpConnectionObject(new Http(), DateTime.Now.Ticks, threadId, key);
        }

        /// <summary>
        /// Registers an HTTP connection object into the pool with size limit control.
        /// If pool size exceeds limit, removes the oldest idle connections.
        /// Uses locking to ensure thread-safety.
        /// </summary>
        private bool RegisterHttpObject(HttpConnectionObject httpObject)
        {
            lock (_lockObject)
            {
                // Permit maximum number of connections to the pool
                if (_maxPoolSize > 0 && _pool.Count >= _maxPoolSize)
                {
                    try
                    {
                        var entriesToRemove = _pool.Count - _maxPoolSize + 1;
                        foreach (var entry in _pool.Where(kvp => !kvp.Value.IsBusy())
                            .OrderBy(kvp => kvp.Value.GetLastUse())
                            .Take(entriesToRemove).ToList())
                        {
                            CloseConnectionObject(entry.Value);
                        }
                    }
                    catch (Exception exception)
                    {
                        _logger.Debug(exception, "Error occurred while closing the connection(s).");
                    }
                }

                return _pool.TryAdd(httpObject.GetKey(), httpObject);
            }
        }

        /// <summary>
        /// Periodic cleanup method that rereads the settings and removes expired connections from the pool.
        /// </summary>
        private void CleanupExpiredConnections(object state)
        {
            try
            {
                _cleanupTimer.Change(-1, -1); 

                ReadSettings();
                CloseExpiredConnections();
            }
            catch (Exception exception)
            {
                _logger.Trace(exception, "Error occurred during connections cleanup.");
            }
            finally
            {
                _cleanupTimer.Change(TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(30));
            }
        }

        /// <summary>
        /// Removes idle connections whose last use is older than the configured connection lifetime.
        /// </summary>
        private void CloseExpiredConnections()
        {
            try
            {
                long thresholdTicks = DateTime.Now.Ticks - _maxConnectionLifetimeSeconds * TimeSpan.TicksPerSecond;
                lock (_lockObject)
                {
                    List<HttpConnectionObject> expired = _pool.Values.Where(conn => !conn.IsBusy() && conn.GetLastUse() < thresholdTicks).ToList();
                    foreach (var connection in expired)
                    {
                        CloseConnectionObject(connection);
                    }
                    expired.Clear();
                }
            }
            catch (Exception exception)
            {
                _logger.Trace(exception, "Error occurred while computing expired connections.");
            }
        }

        /// <summary>
        /// Closes and disposes a connection object and removes it from the pool and thread mapping.
        /// </summary>
        private void CloseConnectionObject(HttpConnectionObject conn)
        {
            // Close and dispose connection and other resources
            HttpConnectionObject existingHttpObject;
            if (_pool.TryRemove(conn.GetKey(), out existingHttpObject))
            {
                conn.GetHttp().CloseAllConnections();
                conn.GetHttp().Dispose();
            }
            
            // Remove from thread mapping
            int threadId = conn.GetThreadId();
            List<string> threadKeys;
            if (_threadConnections.TryGetValue(threadId, out threadKeys))
            {
                lock (threadKeys)
                {
                    threadKeys.Remove(conn.GetKey());
                }
            }
        }

        /// <summary>
        /// Reads pool settings (enabled, lifetime, max size) from the global settings.
        /// </summary>
        private void ReadSettings()
        {
            _useHttpConnectionPool = Settings.ReadSetting<bool>(Folder.Network, SubFolder.Proxy, HttpExecSetting.NetworkHttpConnectionPool, true, false);
            _maxConnectionLifetimeSeconds = Settings.ReadSetting<int>(Folder.Network, SubFolder.Proxy, HttpExecSetting.NetworkHttpConnectionMaxConnectionLifetimeSeconds, 120, false);
            int maxPoolSize = Settings.ReadSetting<int>(Folder.Network, SubFolder.Proxy, HttpExecSetting.NetworkHttpConnectionMaxPoolSize, 2000, false);
            _maxPoolSize = Math.Max(maxPoolSize, 250);
        }
    }
}
