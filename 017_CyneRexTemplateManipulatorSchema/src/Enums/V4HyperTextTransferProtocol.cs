// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.V4.Enums.HyperTextTransferProtocol
{
    public enum ActionHttpParametersTypeV4
    {
        Url,
        ConnectionType,
        ResponceType,
        ResponceEncoding,
        TimeoutMSec,
        UserAgent,
        Referer,
        Coockie,
        Proxystring,
        ProxyHost,
        ProxyPort,
        ProxyProtocol,
        ProxyRequiresAuthorization,
        ProxyLogin,
        ProxyPassword,
        FollowRedirects,
        MaximumNumberOfRedirects,
        SessionCookies,
        DoNotNormalizeUrl,
        UseDefaultRequestParameters,
        ParametersType,
        ProfileFilePath,
        FailIfEmptyResponceReceived,
        PostBody,
        ContentPostingType,
        PostContentType,
    }

    public enum ContentPostingTypeV4
    {

    }

    public enum HttpActionTypeV4
    {
        Get,
        Post,
        Put,
        Delete,
        Head,
        Options,
        Patch,
        Trace,
    }

    public enum ResponceTypeV4
    {

    }
}
