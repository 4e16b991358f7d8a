using System.ServiceModel;

namespace CyneRex.CommunicationInterfaces
{
    /// <summary>
    /// The base of every service served over a WCF named pipe
    /// </summary>
    [ServiceContract]
    public interface IPipeService
    {
        [OperationContract]
        bool TestConnection();
    }
}
