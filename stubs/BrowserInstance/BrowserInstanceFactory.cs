// Stand-in for the browser-instance process (CefSharp/Chromium, Gecko, ... in the product): one BrowserInstance per port,
// living in this process and reached through the command center's MemoryObject transport.
using System.Collections.Concurrent;
using CyneRex.CommunicationInterfaces;

namespace CyneRex.Stubs.BrowserInstance
{
    /// <summary>
    /// Hands out the browser instance of each port; register it with ZServiceLocator.Register&lt;IMessagePerformerFactory&gt;.
    /// </summary>
    public sealed class BrowserInstanceFactory : IMessagePerformerFactory
    {
        private readonly ConcurrentDictionary<int, BrowserInstance> _instances = new ConcurrentDictionary<int, BrowserInstance>();

        public IMessagePerformer Create(int port) => _instances.GetOrAdd(port, p => new BrowserInstance(p));

        public void Release(int port) => _instances.TryRemove(port, out _);

        /// <summary>
        /// Ends the instance on <paramref name="port"/> as if its process had exited: it answers no more commands.
        /// </summary>
        public void Kill(int port)
        {
            if (_instances.TryGetValue(port, out var instance))
                instance.Exit();
        }
    }
}
