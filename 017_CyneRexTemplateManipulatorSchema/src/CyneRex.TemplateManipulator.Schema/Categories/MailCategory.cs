/*
 * Defines the schema for the e-mail action category: Build starts a category keyed by the
 * mail-checking action type, registers a Receive and a Send action, and finishes the fluent chain
 * to produce an ActionCategory. Each action is given a callback that adds one variant and its
 * parameter list. BuildReceive describes reading an inbox, with parameters that become required
 * depending on the ManualSetting and Error values, and then appends the proxy parameters through
 * AddProxy. BuildSend describes sending over SMTP and sets a minimum version on its variant. The
 * class has no fields, so no state carries over between calls.
 */
namespace CyneRex.TemplateManipulator.Schema.Categories
{
    using CyneRex.TemplateManipulator.Schema.Builder;
    using CyneRex.TemplateManipulator.Schema.Model;
    using CyneRex.TemplateManipulator.V4.Enums;
    using CyneRex.TemplateManipulator.V4.Enums.Mail;

    public static class MailCategory
    {
        /// <summary>
        /// Each Action call pairs a MailActionTypeV4 key with a summary text and the method that
        /// fills in that action's variants. The closing Build turns the accumulated definition into
        /// the returned ActionCategory.
        /// </summary>
        public static ActionCategory Build()
        {
            // The category is keyed by CheckingMail even though it holds both the receiving and
            // the sending action.
            return Category.Define(ActionAvailableTypeV4.CheckingMail)
                .Title("E-mail")
                .Summary("Send and receive e-mail messages.")
                .Action<MailActionTypeV4>(MailActionTypeV4.Receive,
                    "Receive e-mails — connect to the inbox via IMAP/POP3 and parse messages.",
                    BuildReceive)
                .Action<MailActionTypeV4>(MailActionTypeV4.Send,
                    "Send e-mail — send a message via SMTP.",
                    BuildSend)
                .Build();
        }

        /// <summary>
        /// Adds one Receive variant whose parameter list covers login, server, search, parsing,
        /// deletion and error handling, followed by the proxy block.
        /// </summary>
        private static void BuildReceive(ActionTypeBuilder a)
        {
            a.Variant(MailActionTypeV4.Receive,
                "Connect to the inbox, find a matching message and parse it.",
                v =>
                {
                    // RequiredWhen conditions compare against the string literals "true" and
                    // "false", the same values the Bool parameters list. For example, with
                    // ManualSetting set to "false", Login, Server and Port become required; with
                    // "true" they stay optional. Likewise, ErrorVariable becomes required only
                    // when Error is "true".
                    v.Param(ActionMailParametersTypeV4.Email, p => p
                        .OfKind(ParameterKind.String).Required()
                        .Description("Mailbox e-mail address."))
                    .Param(ActionMailParametersTypeV4.Login, p => p
                        .OfKind(ParameterKind.String).RequiredWhen(ActionMailParametersTypeV4.ManualSetting, "false")
                        .Description("Login (defaults to Email)."))
                    .Param(ActionMailParametersTypeV4.Password, p => p
                        .OfKind(ParameterKind.String).Required()
                        .Description("Mailbox password / app-password."))
                    .Param(ActionMailParametersTypeV4.ProtocolType, p => p
                        .OfKind(ParameterKind.Enum).Required().Values<MailProtocolTypeV4>()
                        .Description("Receive protocol: IMAP or POP3 (SMTP is for sending only)."))
                    .Param(ActionMailParametersTypeV4.ManualSetting, p => p
                        .OfKind(ParameterKind.Bool).Required().Values("true", "false")
                        .Description("Auto-detect server / port from the e-mail domain. When false, Login/Server/Port become required."))
                    .Param(ActionMailParametersTypeV4.Server, p => p
                        .OfKind(ParameterKind.String).RequiredWhen(ActionMailParametersTypeV4.ManualSetting, "false")
                        .Description("Mail server hostname."))
                    .Param(ActionMailParametersTypeV4.Port, p => p
                        .OfKind(ParameterKind.Int).RequiredWhen(ActionMailParametersTypeV4.ManualSetting, "false")
                        .Description("Mail server port."))
                    .Param(ActionMailParametersTypeV4.SSL, p => p
                        .OfKind(ParameterKind.Bool).Values("true", "false")
                        .Description("Use TLS/SSL."))
                    .Param(ActionMailParametersTypeV4.SearchTimeout, p => p
                        .OfKind(ParameterKind.String).Required()
                        .Description("Wait timeout for matching e-mails. Format 'min;mid;max' (seconds).")
                        .Example("5;30;120"))
                    .Param(ActionMailParametersTypeV4.EmailsLoadCountLimit, p => p
                        .OfKind(ParameterKind.Int)
                        .Description("Maximum number of messages to scan."))
                    .Param(ActionMailParametersTypeV4.Folders, p => p
                        .OfKind(ParameterKind.String)
                        .Description("IMAP folders to scan, delimited by the literal string '$$$$$1$$$$$'. Default INBOX. Do NOT use commas.")
                        .Example("INBOX$$$$$1$$$$$Spam"))
                    .Param(ActionMailParametersTypeV4.ParserRegExp, p => p
                        .OfKind(ParameterKind.Regex).Required()
                        .Description("Regex to identify the target message (matched against subject/from). Example finds messages whose subject contains 'confirm'.")
                        .Example("confirm"))
                    .Param(ActionMailParametersTypeV4.ParserProfile, p => p
                        .OfKind(ParameterKind.String)
                        .Description("Body-parser regex profile — list of 4-field records joined by the '$$$$$1$$$$$' delimiter. Within each 4-tuple: <name>$$$$$1$$$$$<regex>$$$$$1$$$$$<matchNumber>$$$$$1$$$$${-Variable.<TargetVar>-}. Multiple tuples concatenate with the same delimiter. Write the body regexes here; 'ParserRegExp' only identifies the message.")
                        .Example("code$$$$$1$$$$$(\\d{6})$$$$$1$$$$$0$$$$$1$$$$${-Variable.Code-}"))
                    .Param(ActionMailParametersTypeV4.ContentType, p => p
                        .OfKind(ParameterKind.Enum).Required().Values<MailContentTypeV4>()
                        .Description("Parse the TEXT or HTML body."))
                    .Param(ActionMailParametersTypeV4.DeleteAll, p => p
                        .OfKind(ParameterKind.Bool).Values("true", "false")
                        .Description("If true, delete all loaded e-mails after processing."))
                    .Param(ActionMailParametersTypeV4.DeleteCurrent, p => p
                        .OfKind(ParameterKind.Bool).Values("true", "false")
                        .Description("If true, delete only the identified e-mail."))
                    .Param(ActionMailParametersTypeV4.Error, p => p
                        .OfKind(ParameterKind.Bool).Values("true", "false")
                        .Description("If true, save the error message into ErrorVariable instead of failing the action."))
                    .Param(ActionMailParametersTypeV4.ErrorVariable, p => p
                        .OfKind(ParameterKind.VariableName).RequiredWhen(ActionMailParametersTypeV4.Error, "true")
                        .Description("Variable name to receive the error text."));
                    // Runs after the chain above, so the eight proxy parameters follow the Receive
                    // parameters in the variant. Only the Receive variant gets them.
                    AddProxy(v);
                });
        }

        /// <summary>
        /// Adds one Send variant with a required provider id, recipient, subject and body, plus an
        /// optional content type and attachments. It does not call AddProxy, so Send has no proxy
        /// parameters.
        /// </summary>
        private static void BuildSend(ActionTypeBuilder a)
        {
            a.Variant(MailActionTypeV4.Send,
                "Send an e-mail via SMTP.",
                v =>
                {
                    // Sets the version before the parameters, as a separate statement from the
                    // parameter chain on the next line.
                    v.MinVersion("7.6.0.0");
                    // Email reuses the same parameter key as in Receive but is described here as
                    // the recipient rather than the mailbox address. The body format uses the
                    // MailContentType key and is optional, whereas Receive uses the required
                    // ContentType key.
                    v.Param(ActionMailParametersTypeV4.ProviderId, p => p
                        .OfKind(ParameterKind.String).Required()
                        .Description("Configured mail provider id."))
                    .Param(ActionMailParametersTypeV4.Email, p => p
                        .OfKind(ParameterKind.String).Required()
                        .Description("Recipient address."))
                    .Param(ActionMailParametersTypeV4.Subject, p => p
                        .OfKind(ParameterKind.String).Required()
                        .Description("Subject of the message."))
                    .Param(ActionMailParametersTypeV4.Body, p => p
                        .OfKind(ParameterKind.String).Required()
                        .Description("Message body."))
                    .Param(ActionMailParametersTypeV4.MailContentType, p => p
                        .OfKind(ParameterKind.Enum).Values<MailContentTypeV4>()
                        .Description("TEXT or HTML body."))
                    .Param(ActionMailParametersTypeV4.AttachedFiles, p => p
                        .OfKind(ParameterKind.String)
                        .Description("Semicolon-separated list of file paths to attach."));
                });
        }

        /// <summary>
        /// Appends the shared proxy parameters to a variant. None of them is marked Required or
        /// RequiredWhen, so the schema makes ProxyLogin and ProxyPassword optional even when
        /// ProxyAuthorization is "true".
        /// </summary>
        private static void AddProxy(VariantBuilder v)
        {
            // ProxyConnectionType and ProxyType are plain strings rather than Enum kinds, so no
            // value list is attached and any text passes the kind check.
            v.Param(ActionMailParametersTypeV4.ProxyConnectionType, p => p
                .OfKind(ParameterKind.String)
                .Description("Proxy connection type (per ConnectionTypeV4)."))
            .Param(ActionMailParametersTypeV4.ProxyHost, p => p
                .OfKind(ParameterKind.String)
                .Description("Proxy host."))
            .Param(ActionMailParametersTypeV4.ProxyPort, p => p
                .OfKind(ParameterKind.Int)
                .Description("Proxy port."))
            .Param(ActionMailParametersTypeV4.ProxyType, p => p
                .OfKind(ParameterKind.String)
                .Description("Proxy protocol (e.g. http / socks5)."))
            .Param(ActionMailParametersTypeV4.ProxyAuthorization, p => p
                .OfKind(ParameterKind.Bool).Values("true", "false")
                .Description("Whether the proxy needs login/password."))
            .Param(ActionMailParametersTypeV4.ProxyLogin, p => p
                .OfKind(ParameterKind.String)
                .Description("Proxy login."))
            .Param(ActionMailParametersTypeV4.ProxyPassword, p => p
                .OfKind(ParameterKind.String)
                .Description("Proxy password."))
            .Param(ActionMailParametersTypeV4.SingleStringProxy, p => p
                .OfKind(ParameterKind.String)
                .Description("Single-string proxy override (format: 'protocol://host:port:login:password')."));
        }
    }
}
