using System;
using System.Collections.Generic;
using System.ServiceModel;
using CyneRex.CommunicationInterfaces;
using Global;

namespace CyneRex.CommandCenter.Transfer
{
    /// <summary>
    ///   The Pipe transport: a WCF duplex named-pipe client of the browser-instance process.
    ///   Messages go out one way; the instance answers through <see cref="IDuplexMessageCallback"/>.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class WcfPipeParams : TransferParams, IDuplexMessageCallback, IDisposable
    {
        private readonly object _channelSync = new object();

        private DuplexChannelFactory<IDuplexMessageService> _factory;

        private IDuplexMessageService _service;

        /// <param name="parent">Ссылка на родительский <see cref="CommandTransfer"/></param>
        /// <param name="url">Адрес службы, например "127.0.0.1"</param>
        /// <param name="port">Порт, например 12345</param>
        /// <param name="address">Адрес внутреннего ресурса удаленного сервера, например BotChrome.Instance</param>
        public WcfPipeParams(CommandTransfer parent, string url, int port, string address)
        {
            Parent = parent;
            Url = url;
            Port = port;
            Address = address;
            FullAddress = string.Format("net.pipe://localhost/{0}/{1}", port, address);
            Connect(CommandTransfer.MESSAGE_TIMEOUT);
        }

        private void Connect(int timeOut)
        {
            var bufferSize = GlobalSettings.Settings.ReadSetting<int>("ZenvalorPoster", "Threads", "MaxBufferSize", 10485760);
            var binding = new NetNamedPipeBinding
            {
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
                SendTimeout = TimeSpan.FromSeconds(timeOut),
                ReceiveTimeout = TimeSpan.MaxValue
            };
            _factory = new DuplexChannelFactory<IDuplexMessageService>(new InstanceContext(this), binding, new EndpointAddress(FullAddress));
            _service = _factory.CreateChannel();
        }

        public override void SendMessage(string message, Guid id)
        {
            IDuplexMessageService service;
            lock (_channelSync)
            {
                service = _service;
            }
            service.SendMessage(message, id);
        }

        public override void RequestTasksIds()
        {
            IDuplexMessageService service;
            lock (_channelSync)
            {
                service = _service;
            }
            service.RequestTasksIds();
        }

        /// <summary>
        ///   Drops the faulted channel and opens a new one.
        /// </summary>
        public override void Reinit(int timeOut, Exception ex)
        {
            _log.Trace(ex, "WcfPipeParams: reconnecting to " + FullAddress);
            lock (_channelSync)
            {
                Close();
                Connect(timeOut);
            }
        }

        void IDuplexMessageCallback.Performed(string result, int port, Guid id) => Performed(result, port, id);

        void IDuplexMessageCallback.ResponseTasksIds(IList<Guid> ids, int port) => ResponseTasksIds(ids, port);

        private void Close()
        {
            try
            {
                ((IClientChannel)_service)?.Close();
                _factory?.Close();
            }
            catch (Exception)
            {
                ((IClientChannel)_service)?.Abort();
                _factory?.Abort();
            }
        }

        public void Dispose()
        {
            if (_disposedValue)
            {
                return;
            }
            _disposedValue = true;
            Parent = null;
            lock (_channelSync)
            {
                Close();
            }
        }
    }
}
