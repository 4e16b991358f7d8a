using System.Threading;

namespace CyneRex.CommunicationInterfaces
{
    /// <summary>
    /// Executes command-center messages in a browser instance that lives in this process (the MemoryObject transport)
    /// </summary>
    public interface IMessagePerformer
    {
        /// <summary>
        /// Executes one message for the instance on <paramref name="port"/>; the reply is "errorFlag\r\ncommand\r\npayload"
        /// </summary>
        string SendMessage(string message, int port, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Hands out the message performer of each instance port; the host registers it in ZServiceLocator
    /// </summary>
    public interface IMessagePerformerFactory
    {
        IMessagePerformer Create(int port);

        void Release(int port);
    }
}
