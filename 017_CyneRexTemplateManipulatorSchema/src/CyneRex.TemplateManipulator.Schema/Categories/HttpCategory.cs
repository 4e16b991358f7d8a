/*
 * Describes the HTTP action category as schema data and sends no requests itself. Build registers
 * three action types with the fluent Category builder, each paired with a method that adds
 * variants to an ActionTypeBuilder. Every variant calls AddCommon for URL, connection, proxy,
 * response and request-option parameters. The POST, PUT and PATCH variants then call
 * AddBodyParams. Each variant ends by declaring a required OutputVariable result, so within a
 * variant the common parameters are declared before the body parameters and the result.
 */
using System;

using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.HyperTextTransferProtocol;
using CyneRex.TemplateManipulator.V4.Enums.Network;

namespace CyneRex.TemplateManipulator.Schema.Categories
{
    /// <summary>
    /// Category for HTTP action families (Get / Post / Put).
    /// HTTP enums are shared across the three families because the parameter
    /// shapes overlap heavily.
    /// </summary>
    public static class HttpCategory
    {
        /// <summary>
        /// The three Action calls pass BuildGet, BuildPost and BuildOtherMethods as delegates, with
        /// the call to BuildOtherMethods keyed by HttpActionTypeV4.Put. That one action type
        /// therefore holds the PUT, DELETE, HEAD, OPTIONS, PATCH and TRACE variants rather than
        /// each verb getting its own action type.
        /// </summary>
        public static ActionCategory Build() =>
            Category.Define(ActionAvailableTypeV4.Http)
                .Title("HTTP")
                .Summary("Server-side HTTP requests (independent of the browser): GET / POST / PUT / DELETE / HEAD / OPTIONS / PATCH / TRACE.")
                .Action(
                    HttpActionTypeV4.Get,
                    "HTTP GET — perform an HTTP GET request.",
                    BuildGet)
                .Action(
                    HttpActionTypeV4.Post,
                    "HTTP POST — perform an HTTP POST request with a body.",
                    BuildPost)
                .Action(
                    HttpActionTypeV4.Put,
                    "HTTP requests — PUT / DELETE / HEAD / OPTIONS / PATCH / TRACE.",
                    BuildOtherMethods)
                .Build();

        static void BuildGet(ActionTypeBuilder a)
        {
            // The GET variant has no body, so it declares only the common parameters plus the
            // result.
            a.Variant(HttpActionTypeV4.Get, "Perform an HTTP GET request.", v =>
            {
                AddCommon(v);
                // What ends up in OutputVariable depends on the ResponceType value declared in
                // AddCommon, such as body only, headers only or the full message.
                v.Result("OutputVariable", r => r.Required()
                    .Description("Variable to receive the response body / headers per Responce."));
            });
        }

        static void BuildPost(ActionTypeBuilder a)
        {
            a.Variant(HttpActionTypeV4.Post, "Perform an HTTP POST request with a body.", v =>
            {
                AddCommon(v);
                // Body parameters are declared after the common set and before the result,
                // matching the order used by the PUT and PATCH variants.
                AddBodyParams(v);
                v.Result("OutputVariable", r => r.Required()
                    .Description("Variable to receive the response body / headers per Responce."));
            });
        }

        /// <summary>
        /// Six variants are registered under one action type, and only PUT and PATCH call
        /// AddBodyParams. DELETE, HEAD, OPTIONS and TRACE get the common parameters alone.
        /// </summary>
        static void BuildOtherMethods(ActionTypeBuilder a)
        {
            a.Variant(HttpActionTypeV4.Put, "HTTP PUT — perform an HTTP PUT request with a body.", v =>
            {
                AddCommon(v);
                AddBodyParams(v);
                v.Result("OutputVariable", r => r.Required().Description("Variable to receive the response."));
            });
            a.Variant(HttpActionTypeV4.Delete, "HTTP DELETE — perform an HTTP DELETE request.", v =>
            {
                AddCommon(v);
                v.Result("OutputVariable", r => r.Required().Description("Variable to receive the response."));
            });
            a.Variant(HttpActionTypeV4.Head, "HTTP HEAD — perform an HTTP HEAD request.", v =>
            {
                AddCommon(v);
                v.Result("OutputVariable", r => r.Required().Description("Variable to receive the response headers."));
            });
            a.Variant(HttpActionTypeV4.Options, "HTTP OPTIONS — perform an HTTP OPTIONS request.", v =>
            {
                AddCommon(v);
                v.Result("OutputVariable", r => r.Required().Description("Variable to receive the response."));
            });
            a.Variant(HttpActionTypeV4.Patch, "HTTP PATCH — perform an HTTP PATCH request with a body.", v =>
            {
                AddCommon(v);
                AddBodyParams(v);
                v.Result("OutputVariable", r => r.Required().Description("Variable to receive the response."));
            });
            a.Variant(HttpActionTypeV4.Trace, "HTTP TRACE — perform an HTTP TRACE request.", v =>
            {
                AddCommon(v);
                v.Result("OutputVariable", r => r.Required().Description("Variable to receive the response."));
            });
        }

        /// <summary>Shared parameters for all HTTP methods (url + proxy + headers + follow-redirects + empty-responce check).</summary>
        static void AddCommon(VariantBuilder v)
        {
            // The URL is the only parameter here with the Url kind and is required for every verb.
            v.Param(ActionHttpParametersTypeV4.Url, p => p.OfKind(ParameterKind.Url).Required()
                .Description("Request URL.")
                .Example("https://api.example.com/data"));

            // ConnectionType drives the RequiredWhen conditions further down. CustomString makes
            // Proxystring required, while CustomProxy makes host, port, protocol and the
            // authorization flag required.
            v.Param(ActionHttpParametersTypeV4.ConnectionType, p => p.OfKind(ParameterKind.Enum).Required()
                .Values<ConnectionTypeV4>()
                .Description("How to source the proxy: Direct, CurrentProxy (project), CustomProxy (Proxy* fields below), CustomString (ProxyString)."));

            // Values<ResponceTypeV4>() takes the allowed values from the enum type, so adding an
            // enum member widens this list without editing this method.
            v.Param(ActionHttpParametersTypeV4.ResponceType, p => p.OfKind(ParameterKind.Enum).Required()
                .Values<ResponceTypeV4>()
                .Description("What to capture from the response: body, headers, full message, file, or file-and-headers."));
            v.Param(ActionHttpParametersTypeV4.ResponceEncoding, p => p.OfKind(ParameterKind.String).Required()
                .Description("Response encoding name (e.g. 'UTF-8').")
                .Example("UTF-8"));

            // Optional because it has no Required call; the example 30000 ms is 30 seconds.
            v.Param(ActionHttpParametersTypeV4.TimeoutMSec, p => p.OfKind(ParameterKind.Int)
                .Description("Request timeout in milliseconds.")
                .Example("30000"));

            v.Param(ActionHttpParametersTypeV4.UserAgent, p => p.OfKind(ParameterKind.String)
                .Description("User-Agent header."));
            v.Param(ActionHttpParametersTypeV4.Referer, p => p.OfKind(ParameterKind.String)
                .Description("Referer header."));
            v.Param(ActionHttpParametersTypeV4.Coockie, p => p.OfKind(ParameterKind.String)
                .Description("Cookie header (legacy 'Coockie' parameter is used as fallback)."));

            // Required only when ConnectionType equals CustomString and optional for every other
            // connection type.
            v.Param(ActionHttpParametersTypeV4.Proxystring, p => p.OfKind(ParameterKind.String)
                .RequiredWhen(ActionHttpParametersTypeV4.ConnectionType, ConnectionTypeV4.CustomString)
                .Description("Proxy connection string (when ConnectionType=CustomString). Format: 'protocol://host:port:login:password'."));
            v.Param(ActionHttpParametersTypeV4.ProxyHost, p => p.OfKind(ParameterKind.String)
                .RequiredWhen(ActionHttpParametersTypeV4.ConnectionType, ConnectionTypeV4.CustomProxy)
                .Description("Proxy host (when ConnectionType=CustomProxy)."));
            v.Param(ActionHttpParametersTypeV4.ProxyPort, p => p.OfKind(ParameterKind.Int)
                .RequiredWhen(ActionHttpParametersTypeV4.ConnectionType, ConnectionTypeV4.CustomProxy)
                .Description("Proxy port (when ConnectionType=CustomProxy)."));
            v.Param(ActionHttpParametersTypeV4.ProxyProtocol, p => p.OfKind(ParameterKind.String)
                .RequiredWhen(ActionHttpParametersTypeV4.ConnectionType, ConnectionTypeV4.CustomProxy)
                .Description("Proxy protocol, e.g. 'http' or 'socks5' (when ConnectionType=CustomProxy)."));
            // Bool parameters list "true" and "false" explicitly as values. The ProxyLogin
            // condition below compares against the string "true", so only that spelling triggers
            // it.
            v.Param(ActionHttpParametersTypeV4.ProxyRequiresAuthorization, p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                .RequiredWhen(ActionHttpParametersTypeV4.ConnectionType, ConnectionTypeV4.CustomProxy)
                .Description("Whether the custom proxy requires login/password."));
            // The conditions chain: with ConnectionType=CustomProxy and
            // ProxyRequiresAuthorization="true", the required set grows to host, port, protocol,
            // the flag and the login. With "false", the login stays optional.
            v.Param(ActionHttpParametersTypeV4.ProxyLogin, p => p.OfKind(ParameterKind.String)
                .RequiredWhen(ActionHttpParametersTypeV4.ProxyRequiresAuthorization, "true")
                .Description("Proxy login (required when ProxyRequiresAuthorization=true)."));
            // No RequiredWhen is set, so the password stays optional even when authorization is
            // required, unlike ProxyLogin.
            v.Param(ActionHttpParametersTypeV4.ProxyPassword, p => p.OfKind(ParameterKind.String)
                .Description("Proxy password (when ProxyRequiresAuthorization=true)."));

            // Neither redirect parameter is tied to the other, so MaximumNumberOfRedirects is not
            // made required when FollowRedirects is true.
            v.Param(ActionHttpParametersTypeV4.FollowRedirects, p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                .Description("Follow HTTP redirects."));
            v.Param(ActionHttpParametersTypeV4.MaximumNumberOfRedirects, p => p.OfKind(ParameterKind.Int)
                .Description("Maximum number of redirects to follow."));

            v.Param(ActionHttpParametersTypeV4.SessionCookies, p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                .Description("Reuse cookies between requests in this run."));
            v.Param(ActionHttpParametersTypeV4.DoNotNormalizeUrl, p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                .Description("If true, do not normalise the URL before sending."));

            v.Param(ActionHttpParametersTypeV4.UseDefaultRequestParameters, p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                .Description("Use default request parameters. Legacy flag; defaults to true when missing."));
            // Declared as a plain Int with no Values list, so the 0/1/2 meanings live only in the
            // description and no value range is declared.
            v.Param(ActionHttpParametersTypeV4.ParametersType, p => p.OfKind(ParameterKind.Int)
                .Description("Parameters source: 0 = default, 1 = profile, 2 = custom."));
            // Not conditionally required; the description links it to ParametersType=1, but no
            // RequiredWhen rule expresses that.
            v.Param(ActionHttpParametersTypeV4.ProfileFilePath, p => p.OfKind(ParameterKind.FilePath)
                .Description("Path to the project profile file used to source headers/cookies (when ParametersType=1 / Profile)."));

            v.Param(ActionHttpParametersTypeV4.FailIfEmptyResponceReceived, p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                .Description("Fail the action when the response returned by the server is empty."));
            v.MinVersionWhen(ActionHttpParametersTypeV4.FailIfEmptyResponceReceived, "7.9.1.0", "true", "True");
        }

        /// <summary>Body / content parameters shared between POST, PUT and PATCH.</summary>
        static void AddBodyParams(VariantBuilder v)
        {
            // The body is optional for POST, PUT and PATCH, so a request with no body still fits
            // these variants.
            v.Param(ActionHttpParametersTypeV4.PostBody, p => p.OfKind(ParameterKind.String)
                .Description("Request body."));
            // The allowed values come from ContentPostingTypeV4, the same way ResponceType takes
            // its values from its enum.
            v.Param(ActionHttpParametersTypeV4.ContentPostingType, p => p.OfKind(ParameterKind.Enum)
                .Values<ContentPostingTypeV4>()
                .Description("Content type: form-urlencoded or multipart/form-data."));
            // Despite the name, the description treats this as the body charset, which is separate
            // from the encoding choice made by ContentPostingType.
            v.Param(ActionHttpParametersTypeV4.PostContentType, p => p.OfKind(ParameterKind.String)
                .Description("Request body charset (e.g. 'UTF-8')."));
        }
    }
}
