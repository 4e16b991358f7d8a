// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.V4.Enums.Mail
{
    public enum ActionMailParametersTypeV4
    {
        Email,
        Login,
        ManualSetting,
        Password,
        ProtocolType,
        Server,
        Port,
        SSL,
        SearchTimeout,
        EmailsLoadCountLimit,
        Folders,
        ParserProfile,
        ParserRegExp,
        ContentType,
        DeleteAll,
        DeleteCurrent,
        Error,
        ErrorVariable,
        ProviderId,
        Subject,
        Body,
        MailContentType,
        AttachedFiles,
        ProxyConnectionType,
        ProxyHost,
        ProxyPort,
        ProxyType,
        ProxyAuthorization,
        ProxyLogin,
        ProxyPassword,
        SingleStringProxy,
    }

    public enum MailActionTypeV4
    {
        Receive,
        Send,
    }

    public enum MailContentTypeV4
    {
        TEXT,
        HTML,
    }

    public enum MailProtocolTypeV4
    {
        IMAP,
        POP3,
    }
}
