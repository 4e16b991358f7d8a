/*
 * Generic WCF named-pipe hosting and connecting for any IPipeService contract. A server either
 * lets WCF create implementation objects from a type, or hosts one given object. A client loops
 * until the contract's TestConnection call succeeds or 60 seconds pass. Both sides get their
 * binding from CreateBinding with a configured buffer size, and use the relative address
 * "EndPoint/" plus the key.
 */
using System;
using System.ServiceModel;
using Global;
using NLog;
using CyneRex.CommunicationInterfaces;

namespace CyneRex.Communication
{
    public static class PipeServiceFactory
    {
        private static readonly Logger _log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Used only for the 1000–1499 ms pause between connection attempts.
        /// </summary>
        private static readonly Random _rnd = new Random();

        public static void CreateService<TImpl, TContract>(
            string baseUrl,
            string serviceKey,
            out ServiceHost host)
            where TImpl : class, TContract
            where TContract : class, IPipeService
        {
            host = null;

            // Nothing is caught here: a failure in constructing or opening the host propagates to
            // the caller.
            host = new ServiceHost(typeof(TImpl), new Uri(baseUrl + serviceKey));
            NetNamedPipeBinding binding = CreateBinding(GetBufferSize());
            host.AddServiceEndpoint(typeof(TContract), binding, "EndPoint/" + serviceKey);
            host.Open();
        }
        public static void CreateService<TImpl, TContract>(
            string baseUrl,
            string serviceKey,
            TImpl instance,
            out ServiceHost host)
            where TImpl : class, TContract
            where TContract : class, IPipeService
        {
            // Checked before touching host, so a null instance leaves host unassigned by this
            // method, apart from the compiler-required null further down.
            if (instance == null)
                throw new ArgumentNullException(nameof(instance));

            host = null;

            // The ServiceHost(object) constructor serves every call with this one object. WCF
            // accepts that only when the service type is configured for single-instance mode.
            host = new ServiceHost(instance, new Uri(baseUrl + serviceKey));
            NetNamedPipeBinding binding = CreateBinding(GetBufferSize());
            host.AddServiceEndpoint(typeof(TContract), binding, "EndPoint/" + serviceKey);
            host.Open();
        }
        public static bool Connect<TContract>(
            string baseUrl,
            string serviceKey,
            out ChannelFactory<TContract> factory,
            out TContract service)
            where TContract : class, IPipeService
        {
            factory = null;
            service = default;

            NetNamedPipeBinding binding = CreateBinding(GetBufferSize());
            // The per-call timeout and the total retry window are fixed at 60 seconds each, not
            // read from settings.
            int operationTimeoutSec = GetOperationTimeoutSec();
            int waitTotalSec = GetWaitTotalSec();

            DateTime start = DateTime.Now;
            while (true)
            {
                try
                {
                    // Matches the server's base address plus relative endpoint: for key "k",
                    // .../k/EndPoint/k.
                    factory = new ChannelFactory<TContract>(binding,
                        new EndpointAddress(baseUrl + serviceKey + @"/EndPoint/" + serviceKey));
                    service = factory.CreateChannel();

                    ((IContextChannel)service).OperationTimeout = TimeSpan.FromSeconds(operationTimeoutSec);
                    service.TestConnection();
                    // Success returns from inside the loop with factory and service from this
                    // attempt.
                    return true;
                }
                catch (Exception ex)
                {
                    _log.Trace(ex, "Waiting connection to " + typeof(TContract).Name);
                    // As with the other factory, the deadline is checked only after a failure. On
                    // false, the out parameters hold the last attempt's values.
                    if ((DateTime.Now - start).TotalSeconds > waitTotalSec)
                    {
                        _log.Error(ex, "Error connect to " + typeof(TContract).Name);
                        return false;
                    }
                    System.Threading.Thread.Sleep(_rnd.Next(1000, 1500));
                }
            }
        }

        /// <summary>
        /// Shared by host and client so quotas match on both ends. Every size quota uses
        /// bufferSize, with close 20 minutes, receive 48 hours 20 minutes and send
        /// GetConnectTimeoutSec seconds.
        /// </summary>
        private static NetNamedPipeBinding CreateBinding(int bufferSize)
        {
            return new NetNamedPipeBinding()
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
                SendTimeout = new TimeSpan(0, 0, GetConnectTimeoutSec())
            };
        }
        /// <summary>
        /// Defaults to 10 * 1024 * 1024 = 10485760 bytes, the same default the base-service factory
        /// uses.
        /// </summary>
        private static int GetBufferSize() =>
            GlobalSettings.Settings.ReadSetting<int>(
                "ZenvalorPoster", "Threads", "MaxBufferSize", 10 * 1024 * 1024);
        private static int GetConnectTimeoutSec() =>
            60;
        private static int GetOperationTimeoutSec() =>
            60;
        private static int GetWaitTotalSec() =>
            60;
    }
}
