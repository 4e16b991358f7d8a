using System.Net;

namespace CyneRex.AI.Chat.Api.Orchestration.Exceptions;

/// <summary>
/// Orchestration-level failure that carries a deliberate HTTP status.
/// </summary>
public sealed class AiServiceException : Exception
{
    public HttpStatusCode StatusCode { get; }

    /// <summary>
    /// The status is fixed at construction and travels with the message.
    /// </summary>
    public AiServiceException(string message, HttpStatusCode statusCode) : base(message)
    {
        StatusCode = statusCode;
    }
}
