/*
 * Hosts and connects to base services over WCF named pipes. A server process calls
 * CreateBaseService to open a ServiceHost for implementation T under contract I. A client calls
 * ConnectToBaseService to get a channel to that same endpoint. The client keeps retrying
 * TestConnection until it succeeds or a configured wait runs out. Both sides build matching
 * NetNamedPipeBinding quotas from the same MaxBufferSize setting, so messages the server can send
 * are also accepted by the client.
 */
using CyneRex.CommunicationInterfaces;
using System;
using System.ServiceModel;
using NLog;
using Global;

namespace CyneRex.Communication.BaseService
{
    public class BaseServicePipeFactory
    {
        private static readonly Logger _log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Used only to spread retry sleeps over 1000–1499 ms, so clients waiting on the same pipe
        /// do not retry in lockstep; it is seeded from the shared Variables.MainRandom.
        /// </summary>
        private static readonly System.Random _rnd = new System.Random(Variables.MainRandom.GetNext());
        /// <summary>
        /// Default base address shared by both overloads; the service key is appended directly, so
        /// it is expected to end with a slash.
        /// </summary>
        internal static string DEFAULT_BASE_URL = @"net.pipe://localhost/BaseService/";

        public static void CreateBaseService<T, I>(string serviceKey, out ServiceHost host)
            where T : class, I
            where I : CyneRex.CommunicationInterfaces.IBaseService
        {
            CreateBaseService<T, I>(DEFAULT_BASE_URL, serviceKey, out host);
        }

        public static void CreateBaseService<T, I>(string baseUrl, string serviceKey, out ServiceHost host)
            where T : class, I
            where I : CyneRex.CommunicationInterfaces.IBaseService
        {
            // Assigned first so the out parameter is set before anything can throw; failures are
            // rethrown below, so the caller never gets a half-opened host back as a success.
            host = null;

            try
            {
                host = new ServiceHost(typeof(T), new Uri(baseUrl + serviceKey));

                // One setting drives every size quota below; the default 10485760 is 10 * 1024 *
                // 1024 bytes.
                var bufferSize = GlobalSettings.Settings.ReadSetting<int>(
                        "ZenvalorPoster", "Threads", "MaxBufferSize",
                        10485760); // 10 Mb

                // Server timeouts: close and send allow 20 minutes. TimeSpan(0, 24, 10, 0) is 0
                // days, 24 hours and 10 minutes, so an idle client session survives about a day.
                var binding = new NetNamedPipeBinding()
                {
                    MaxConnections = 200,
                    MaxBufferSize = bufferSize,
                    MaxBufferPoolSize = bufferSize,
                    MaxReceivedMessageSize = bufferSize,
                    ReaderQuotas =
                    {
                        MaxArrayLength = bufferSize,
                        MaxBytesPerRead = bufferSize,
                        MaxStringContentLength = bufferSize,
                        MaxNameTableCharCount = bufferSize
                    },
                    CloseTimeout = new TimeSpan(0, 20, 0),
                    ReceiveTimeout = new TimeSpan(0, 24, 10, 0),
                    SendTimeout = new TimeSpan(0, 20, 0)
                };

                // The relative endpoint address is resolved against the host base address. For key
                // "k" this gives .../BaseService/k/BaseEndPoint/k, which is the address
                // ConnectToBaseService builds by hand.
                host.AddServiceEndpoint(typeof(I), binding, "BaseEndPoint/" + serviceKey);
                host.Open();
            }
            catch (Exception ex)
            {
                _log.Debug(ex, "Error in BaseServicePipeFactory.CreateBaseService T");
                // Flushed before the rethrow so the debug entry reaches the log targets even if
                // the exception ends the process.
                LogManager.Flush();
                throw;
            }
        }

        public static bool ConnectToBaseService<I>(string serviceKey, out ChannelFactory<I> factory, out I service)
            where I : CyneRex.CommunicationInterfaces.IBaseService
        {
            return ConnectToBaseService<I>(DEFAULT_BASE_URL, serviceKey, out factory, out service);
        }

        public static bool ConnectToBaseService<I>(string baseUrl, string serviceKey, out ChannelFactory<I> factory, out I service)
            where I : CyneRex.CommunicationInterfaces.IBaseService
        {
            factory = null;
            service = default(I);

            int sendTimeout;

            try
            {
                // The send timeout in seconds is the setting doubled. A value of 45 gives 90, and
                // a missing or non-positive value gives 30 * 2 = 60. If reading the setting
                // throws, it falls back straight to 60.
                sendTimeout = GlobalSettings.Settings.ReadSetting<int>(
                "ZenvalorPoster", "Threads", "BasePipeTimeout", 30);
                if (sendTimeout <= 0)
                {
                    sendTimeout = 30;
                }
                sendTimeout *= 2;
            }
            catch
            {
                sendTimeout = 60;
            }

            var bufferSize = GlobalSettings.Settings.ReadSetting<int>(
                        "ZenvalorPoster", "Threads", "MaxBufferSize",
                        10485760);

            // Total seconds to keep retrying the connection, 60 unless configured.
            var waitTo = GlobalSettings.Settings.ReadSetting<int>("ZenvalorPoster", 
                "Instance", "LoadBaseTimeout_sec",
                60);

            // Client binding: quotas match the server. ReceiveTimeout is 48 hours 20 minutes, and
            // SendTimeout uses the doubled value from above.
            var binding = new NetNamedPipeBinding()
            {
                MaxConnections = 200,
                MaxBufferSize = bufferSize,
                MaxBufferPoolSize = bufferSize,
                MaxReceivedMessageSize = bufferSize,
                ReaderQuotas =
                {
                    MaxArrayLength = bufferSize,
                    MaxBytesPerRead = bufferSize,
                    MaxStringContentLength = bufferSize,
                    MaxNameTableCharCount = bufferSize
                },
                CloseTimeout = new TimeSpan(0, 20, 0),
                ReceiveTimeout = new TimeSpan(48, 20, 0),
                SendTimeout = new TimeSpan(0, 0, sendTimeout)
            };

            // The timer starts before the first attempt, so waitTo bounds the whole retry loop.
            var startTime = DateTime.Now;
            do
            {
                try
                {
                    factory = new ChannelFactory<I>(binding,
                        new EndpointAddress(baseUrl + serviceKey + @"/BaseEndPoint/" + serviceKey));
                    // OperationTimeout is set on each new channel. TimeSpan(0, 0, n, 0) reads n as
                    // minutes, so InstanceCommandTimeout is a count of minutes per call.
                    service = factory.CreateChannel();
                    ((IContextChannel)service).OperationTimeout = new TimeSpan(0, 0, GlobalSettings.InstanceCommandTimeout, 0);
                    // A real round trip, which throws if no host is listening yet; only a
                    // completed call ends the loop.
                    service.TestConnection();
                    break;
                }
                catch (Exception ex)
                {
                    _log.Trace(ex, "Waiting connection to I");
                    // Elapsed time is checked only after a failure, so the total wait can exceed
                    // waitTo by one attempt plus one sleep. On false, factory and service still
                    // hold whatever the last attempt assigned.
                    if ((DateTime.Now - startTime).TotalSeconds > waitTo)
                    {
                        _log.Error(ex, "Error connect to I");
                        return false;
                    }
                    // Random.Next excludes its upper bound, so each pause is 1000–1499 ms.
                    System.Threading.Thread.Sleep(_rnd.Next(1000, 1500));
                }
            }
            while (true);
            return true;
        }
    }
}
