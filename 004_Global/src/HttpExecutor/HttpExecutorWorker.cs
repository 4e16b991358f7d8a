/*
 * Runs one worker process that carries out HTTP downloads for a parent host process, which talks
 * to it over named-pipe WCF. InitAndRunLoop opens this object's service endpoint, connects a
 * channel back to the host, sends the host the worker's own URL and returns a watchdog task.
 * DownloadDirectly returns at once and runs the request on the thread pool. It chooses an executor
 * singleton by HttpClientSetting and sends the outcome back through SetResult under the caller's
 * guid. The jobCount and partialAllocations counters are shared by the download tasks, the
 * watchdog and GetStatus. InitAndRunLoop must run first, because every callback to the host uses
 * the channel it sets up.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using NLog;
using System.Threading.Tasks;
using System.Net.Http;
using CyneRex.InterfacesLibrary;
using System.Linq;
using CyneRex.EventArguments.TrafficMonitor;
using CyneRex.InterfacesLibrary.Enums.Http;
using System.Threading;
using Global.WcfHelpers;
using Global.Browser;
using Global.Http;
using Global.Utilities;
using ChilkatUtils;
using System.Web;
using System.Runtime.ExceptionServices;

namespace HttpExecutor
{
    /// <summary>
    /// One instance serves all calls, and they may run at the same time, so the shared counters are
    /// only touched through Interlocked. Calls are not marshalled onto a synchronization context.
    /// </summary>
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single, 
        ConcurrencyMode = ConcurrencyMode.Multiple, 
        IncludeExceptionDetailInFaults = true, 
        UseSynchronizationContext = false
    )]
    public class HttpExecutorWorker : IHttpExecutorWorker, IWcfService
    {
        private Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// InitAndRunLoop registers whichever object it is called on as the service object, passing
        /// `this`, not necessarily this static instance.
        /// </summary>
        public static HttpExecutorWorker Instance = new HttpExecutorWorker();

        private ServiceHost serviceHost;
        private Process parentProcess;
        private WcfKeeper<IHttpExecutorHost> httpExecutorHostChannel;
        private string connectUrl;
        /// <summary>
        /// Downloads that have been accepted but whose result has not yet been delivered:
        /// incremented on entry, decremented only after SetResult returns.
        /// </summary>
        private long jobCount;
        /// <summary>
        /// Only ever incremented in this class, so it counts every download accepted since the
        /// process started.
        /// </summary>
        private long partialAllocations;
        /// <summary>
        /// The ourId given by the host, returned from DownloadDirectly and GetStatus so the host
        /// can tell which worker answered.
        /// </summary>
        private uint LocalThreadId;

        public HttpExecutorWorker()
        {
            // constructor
        }

        public Task InitAndRunLoop(int hostPid, string hostAddress, uint ourId)
        {
            // This local is filled by CreateHost through ref and copied to the field only on
            // success.
            ServiceHost serviceHost = null;
            
            LocalThreadId = ourId;
            var hostAddresses = new[] { new Uri($"net.pipe://localhost/worker_{hostPid}_{ourId}") };
            var hostInfo = new HostInfo
            {
                HostAdresses = hostAddresses,

                HostType = typeof(HttpExecutorWorker),
                HostObj = this,
                
                EndPointAdresses = new[] { "HTTP-Executor-Worker" },
                EndPointType = typeof(IHttpExecutorWorker),

                CloseTimeout = TimeSpan.FromMinutes(20),
                ReceiveTimeout = TimeSpan.FromHours(48),
                SendTimeout = TimeSpan.FromMinutes(20),
                OverrideBufferSize = int.MaxValue
            };

            connectUrl = $"{hostAddresses.FirstOrDefault()}/{hostInfo.EndPointAdresses.First()}";

            // Without its own endpoint the worker cannot receive work, so a failed host creation
            // ends the process.
            if (WcfHelper.CreateHost(ref serviceHost, hostInfo))
                this.serviceHost = serviceHost;
            else
            {
                logger.Fatal("Cannot create WCF Host");
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }

            // Process.GetProcessById throws if no process has that id, and nothing here catches
            // it.
            parentProcess = Process.GetProcessById(hostPid);

            // The watchdog runs its first check at once and then keeps polling from the thread
            // pool while the channel below retries its connection.
            var idleRestartTask = IdleRestarter();
            InitResourceExecutorService(hostAddress);

            // The loop never returns on its own, so the returned task only ends when the process
            // is killed.
            return idleRestartTask;
        }

        private void InitResourceExecutorService(string hostAddress)
        {
            var hostAddressInfo = new ChannelInfo
            {
                EndPointAdress = hostAddress,

                ConnectTriesCount = 6,

                ReceiveTimeout = TimeSpan.FromMinutes(20),
                SendTimeout = TimeSpan.FromMinutes(20),
                OperationTimeout = TimeSpan.FromMinutes(1),

                MaxConnections = 1000
            };

            // A failed connection to the parent ends the worker.
            if (!WcfHelper.CreateChannel(ref httpExecutorHostChannel, hostAddressInfo))
            {
                logger.Debug("Cannot connect to parent host");
                Process.GetCurrentProcess().Kill();
            }

            // A failed announcement is swallowed, and the worker keeps running under the watchdog.
            try
            {
                httpExecutorHostChannel.Service.ConnectToWorker(connectUrl);
            }
            catch { }
        }

        /// <summary>
        /// Checks once a second and kills its own process in two cases: the parent is gone, or more
        /// than 100,000 downloads have been accepted and none are pending.
        /// </summary>
        private async Task IdleRestarter()
        {
            while (true)
            {
                try
                {
                    if(parentProcess == null || parentProcess.HasExited)
                        Process.GetCurrentProcess().Kill();

                    // For example, after the 100,001st download has delivered its result, jobCount
                    // is 0 and the process ends on the next tick. While any job is pending, it
                    // keeps running.
                    if (Interlocked.Read(ref partialAllocations) > 100 * 1000 && Interlocked.Read(ref jobCount) == 0)
                        Process.GetCurrentProcess().Kill();
                }
                catch (Exception e)
                {
                    logger.Debug(e, "IdleRestarter");
                    // The log is flushed first because Kill ends the process without running
                    // NLog's shutdown.
                    NLog.LogManager.Flush();
                    Process.GetCurrentProcess().Kill();
                }

                await Task.Delay(1000).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// An empty body, so a call that returns only confirms the worker is reachable.
        /// </summary>
        public void IsAlive() { }

        public (uint, bool) GetStatus()
        {
            // True once the cumulative counter passes the same threshold the watchdog uses, not
            // when downloads are pending.
            var hasJobs = Interlocked.Read(ref partialAllocations) > 100 * 1000;
            return (LocalThreadId, hasJobs);
        }

        /// <summary>
        /// Queues the request and returns LocalThreadId immediately; the result reaches the host
        /// later through SetResult with the same guid.
        /// </summary>
        public uint DownloadDirectly(ParseData data, Guid guid, 
            bool needThread = false, bool needDoEvents = false, 
            Func<bool> checkFunc = null, 
            bool useLegacyMultipartHandler = true
        )
        {
            // Both counters go up before Task.Run, so the watchdog cannot see zero pending jobs
            // while a queued task has not yet started.
            Interlocked.Increment(ref jobCount);
            Interlocked.Increment(ref partialAllocations);
            Task.Run(() =>
            {
                // These defaults are what SetResult sends if an exception happens before an
                // executor fills them.
                var URL = string.Empty;
                byte[] response = null;

                var status = 0;
                var isError = false;
                string errorMessage = null;

                var htmlErrorCode = string.Empty;
                byte[] refreshCookieContainerResponse = null;

                try
                {
                    // Called before dispatch; if it throws, the catch reports the exception
                    // message to the host as an error result.
                    data.AfterTransfer();

                    // Three settings are handled; any other value, including an unset one, throws
                    // and turns into an error result.
                    switch (data.HttpClientSetting)
                    {
                        case HttpClientSettings.ChilkatFromPipe:
                            ResourceExecutorChilkat.Instance
                                .DownloadDirectly(data, 
                                    out URL, 
                                    out response, 
                                    out status, 
                                    out isError, 
                                    out errorMessage, 
                                    out htmlErrorCode, 
                                    needThread, 
                                    needDoEvents, 
                                    checkFunc, 
                                    useLegacyMultipartHandler);
                            break;

                        case HttpClientSettings.ZenvalorHttpClientFromPipe:
                            ResourceExecutorZenvalorLib.Instance
                                .DownloadDirectly(data,
                                    out URL, 
                                    out response, 
                                    out status, 
                                    out isError, 
                                    out errorMessage, 
                                    out htmlErrorCode, 
                                    needThread, 
                                    needDoEvents, 
                                    checkFunc, 
                                    useLegacyMultipartHandler);
                            break;

                        case HttpClientSettings.CommonIdentTls:
                            ResourceExecutorTlsClient.Instance
                                .DownloadDirectly(data,
                                    out URL, 
                                    out response, 
                                    out status, 
                                    out isError, 
                                    out errorMessage, 
                                    out htmlErrorCode, 
                                    needThread, 
                                    needDoEvents, 
                                    checkFunc, 
                                    useLegacyMultipartHandler);
                            break;
                        default:
                            throw new Exception("HttpClientSetting not set");
                    }

                    // The cookie state after the request goes back to the host, and is null when
                    // the data has no cookie container.
                    refreshCookieContainerResponse = data.CookieContainer?.Export();
                }
                catch (Exception e)
                {
                    // Exceptions are never rethrown from the task; they become isError plus the
                    // message.
                    logger.Debug(e, "DownloadDirectly");
                    isError = true;
                    errorMessage = e.Message;
                }
                finally
                {
                    try
                    {
                        // Wrapped in AttemptMakerHelper.AttemptAction; if delivery still throws,
                        // the catch below ends the process.
                        AttemptMakerHelper.AttemptAction(() =>
                        {
                            httpExecutorHostChannel.Service.SetResult(guid, URL, response,
                                status, isError, errorMessage, htmlErrorCode,
                                refreshCookieContainerResponse);
                        }, null, 10);
                        // Runs only after SetResult succeeded; on failure the process is killed,
                        // so the count is not left high in a live worker.
                        Interlocked.Decrement(ref jobCount);
                    }
                    catch(Exception e)
                    {
                        logger.Fatal(e, "DownloadDirectly_finally");
                        Process.GetCurrentProcess().Kill();
                    }
                }
            });

            return LocalThreadId;
        }

        /// <summary>
        /// Does nothing; the call is accepted and ignored.
        /// </summary>
        public void EnablePool(int threadId)
        {
        }

        public void ClosePool(int threadId)
        {
            // Only Chilkat's pool is closed here, for the given thread id.
            HttpConnectionPoolChilkat.Instance.CloseConnectionsForCurrentThread(threadId);
        }

        public void InvokeRequestNotify(RequestNotifyEventArgs e, ParseData data)
        {
            // Requests marked IgnoreObserverEvents are not forwarded to the host's traffic
            // observers.
            if (data.IgnoreObserverEvents)
                return;

            AttemptMakerHelper.AttemptAction(() => httpExecutorHostChannel.Service.OnRequestNotify(e), null, 3);
        }

        public void InvokeResponsetNotify(ResponseNotifyEventArgs e, ParseData data)
        {
            if (data.IgnoreObserverEvents)
                return;

            // Forwarded the same way as request notifications, through AttemptAction with 3.
            AttemptMakerHelper.AttemptAction(() => httpExecutorHostChannel.Service.OnResponseNotify(e), null, 3);
        }
    }
}
