using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace CyneRex.CommunicationInterfaces
{
    /// <summary>
    /// The browser-instance process's command service over a duplex named pipe (the Pipe transport):
    /// messages go one way, the replies come back through <see cref="IDuplexMessageCallback"/>
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IDuplexMessageCallback))]
    public interface IDuplexMessageService
    {
        [OperationContract(IsOneWay = true)]
        void SendMessage(string message, Guid id);

        /// <summary>
        /// Asks for the ids of the messages that the instance is executing (answered by ResponseTasksIds)
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void RequestTasksIds();
    }

    public interface IDuplexMessageCallback
    {
        [OperationContract(IsOneWay = true)]
        void Performed(string result, int port, Guid id);

        [OperationContract(IsOneWay = true)]
        void ResponseTasksIds(IList<Guid> ids, int port);
    }
}
