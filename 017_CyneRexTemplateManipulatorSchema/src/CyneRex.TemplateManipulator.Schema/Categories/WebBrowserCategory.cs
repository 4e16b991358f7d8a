/*
 * Declares the schema of the web browser action category. For each browser action type it records
 * variants, and for each variant it records parameters with their kind, allowed values,
 * conditional requirements and minimum versions, plus any result slots. Build starts one fluent
 * Category definition and gives each action type a private callback. Each callback adds variants
 * to the ActionTypeBuilder, mostly through small helpers that configure a VariantBuilder. Several
 * helpers are shared, so changing one alters every variant that calls it; BoolToggle,
 * DialogButtonOnly and the data-extraction helpers are the main cases. The only state is the
 * read-only DataTakeOptions array, which feeds the Take parameter.
 */
using System;

using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4;
using CyneRex.TemplateManipulator.V4.Enums.WebBrowser;
using CyneRex.TemplateManipulator.V4.Enums.WebBrowser.Extensions;
using CyneRex.TemplateManipulator.V4.Enums.ZbIntegration;

namespace CyneRex.TemplateManipulator.Schema.Categories
{
    /// <summary>
    /// Web browser actions: tabs, navigation, DOM/text/URL extraction, settings,
    /// cookies, extensions, and user-action waits.
    /// </summary>
    public static class WebBrowserCategory
    {
        /// <summary>
        /// The eight accepted values of the Take parameter in AddDataExtraction. Other parameters
        /// and results refer to these names as plain strings. Match is required when Take is
        /// 'Variables', Number when it is 'Number' and Range when it is 'Range', and the
        /// AddDataResults descriptions name them too. Renaming an entry here therefore means
        /// updating those strings as well.
        /// </summary>
        private static readonly string[] DataTakeOptions =
        {
            "All",
            "First",
            "Last",
            "Random",
            "Number",
            "Range",
            "Variables",
            "Table",
        };

        /// <summary>
        /// Assembles the web browser category with all its action types.
        /// </summary>
        /// <returns>The web browser category.</returns>
        public static ActionCategory Build()
        {
            // Registers eight action types, each with a short summary and a builder callback, and
            // sets only the Desktop catalog target for the whole category. The Settings and
            // WaitForUserAction actions both take their keys from WebBrowserSettingsActionTypeV4,
            // but they are separate action types with their own callbacks. The final Build call
            // produces the ActionCategory that is returned.
            return Category.Define(CyneRex.TemplateManipulator.V4.Enums.ActionAvailableTypeV4.WebBrowser)
                .Title("Web browser")
                .Summary("Tabs, navigation, DOM/source/text/URL extraction, browser settings, cookies, extensions, and user-action waits.")
                .Targets(CatalogTarget.Desktop)
                .Action<WebBrowserTabActionTypeV4>(WebBrowserTabActionTypeV4.GoTo, "Go to page — navigate the selected tab to a URL.", BuildNavigate)
                .Action<WebBrowserTabManagementActionTypeV4>(WebBrowserTabManagementActionTypeV4.TabControl, "Tab control — open, close, or activate browser tabs.", BuildTabControl)
                .Action<WebBrowserDataActionTypeV4>(WebBrowserDataActionTypeV4.NeedDOM, "Page data — extract DOM HTML, source HTML, text, or URL with optional regex.", BuildData)
                .Action<WebBrowserTabSettingsActionTypeV4>(WebBrowserTabSettingsActionTypeV4.SetTabTimeout, "Tab navigation timeout — set the page-load wait time for a tab.", BuildTabSettings)
                .Action<WebBrowserSettingsActionTypeV4>(WebBrowserSettingsActionTypeV4.Settings, "Browser settings — proxy, dialogs, content loading, fingerprints, and instance lifecycle.", BuildSettings)
                .Action<WebBrowserSettingsActionTypeV4>(WebBrowserSettingsActionTypeV4.WaitForUserAction, "Wait for user action — pause until the user completes a manual step in the browser.", BuildWaitForUserAction)
                .Action<WebBrowserCookiesActionTypeV4>(WebBrowserCookiesActionTypeV4.Cookies, "Cookies — import, export, or clear browser cookies.", BuildCookies)
                .Action<WebBrowserExtensionsActionTypeV4>(WebBrowserExtensionsActionTypeV4.Extensions, "Extensions — install, uninstall, activate, or list browser extensions.", BuildExtensions)

                .Build();
        }

        /// <summary>
        /// Single variant, keyed by the same GoTo value as its action. Url is required and Referer
        /// is optional. Tab becomes required only when the selector needs a name or an index.
        /// </summary>
        private static void BuildNavigate(ActionTypeBuilder a)
        {
            // The selector values are written out here as four literals, while the other tab
            // selectors in this file use Values<TabSelectorTypeV4>(). A value added to that enum
            // therefore does not appear for this variant. Example: TabSelectorType='ByNumber' with
            // Tab='2' picks the third tab, since the index is 0-based; with 'Active', Tab may stay
            // empty.
            a.Variant(
                WebBrowserTabActionTypeV4.GoTo,
                "Navigate the selected tab to a URL.",
                v => v
                    .Param(ActionWebBrowserTabParametersTypeV4.TabSelectorType,
                        p => p.OfKind(ParameterKind.Enum).Required()
                            .Values(new[] { "Active", "First", "ByName", "ByNumber" })
                            .Description("How to select the tab to navigate: 'Active' (current tab), 'First' (first tab), 'ByName' (Tab = tab name), or 'ByNumber' (Tab = 0-based index)."))
                    .Param(ActionWebBrowserTabParametersTypeV4.Tab,
                        p => p.OfKind(ParameterKind.String)
                            .RequiredWhen(ActionWebBrowserTabParametersTypeV4.TabSelectorType, TabSelectorTypeV4.ByName, TabSelectorTypeV4.ByNumber)
                            .Description("Tab name (when TabSelectorType=ByName) or 0-based index (when ByNumber).")
                            .Example("login"))
                    .Param(ActionWebBrowserTabParametersTypeV4.Url,
                        p => p.OfKind(ParameterKind.Url)
                            .Required()
                            .Description("URL to navigate to. Must include scheme (http/https).")
                            .Example("https://example.com"))
                    .Param(ActionWebBrowserTabParametersTypeV4.Referer,
                        p => p.OfKind(ParameterKind.Url)
                            .Description("Optional HTTP Referer header value.")));
        }

        /// <summary>
        /// Registers every Cmd* variant of the browser settings action. Single on/off flags go
        /// through BoolToggle and dialog button choices through DialogButtonOnly. Commands with
        /// several parameters go through the *Variant methods below. Versioned commands set their
        /// minimum version inside the variant lambda, either directly or in their helper.
        /// </summary>
        private static void BuildSettings(ActionTypeBuilder a)
        {
            // First chain of variants. Cache and cookie clearing, proxy, auth, prompt and
            // geolocation are built by the named methods below. Pop-ups and the image, frame,
            // plugin, JavaScript and opaque-plugin toggles go through BoolToggle, confirm and
            // notification go through DialogButtonOnly, and the download directory goes through
            // SinglePathValue. The upload-paths command takes one required String of
            // semicolon-separated paths, so 'C:\\file1.png;C:\\file2.png' names two files.
            a
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdClearCookie,
                    "Clear browser cookies (optionally for specific domains).",
                    ClearCookieVariant)
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdCacheClear,
                    "Clear the browser cache (optionally for specific domains).",
                    ClearCacheVariant)

                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdSetProxy,
                    "Set the browser proxy and related emulation toggles.",
                    SetProxyVariant)
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdPopUpProcessingPolicy,
                    "Block or allow pop-up windows.",
                    v => BoolToggle(v, "True to block pop-ups, False to allow."))
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdAuthorizationPolicy,
                    "Set the response for the next HTTP authentication dialog.",
                    AuthPolicyVariant)
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdJsConfirmationPolicy,
                    "Set the response for JavaScript confirm() dialogs.",
                    v => DialogButtonOnly(v, "Button to click on JS confirm dialogs."))
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdJsPromptPolicy,
                    "Set the response for JavaScript prompt() dialogs.",
                    JsPromptPolicyVariant)
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdNotificationPolicy,
                    "Set browser notification policy.",
                    v => DialogButtonOnly(v, "Allow (Ok) or block (Cancel) notification permission requests."))
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdGetGeoposition,
                    "Set geolocation policy and coordinates.",
                    GeopositionVariant)
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdDownloadPath,
                    "Set the download directory for the browser.",
                    v => SinglePathValue(v, "Absolute path to the download directory."))
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdSetFileUploadDialogFilePaths,
                    "Pre-set files to upload on the next file-upload form.",
                    v => v.Param(ActionWebBrowserSettingsParametersTypeV4.String,
                        p => p.OfKind(ParameterKind.String).Required()
                            .Description("Semicolon-separated list of absolute file paths.")
                            .Example("C:\\file1.png;C:\\file2.png")))

                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdLoadImages,
                    "Enable or disable image loading.",
                    v => BoolToggle(v, "True to load images, False to block."))
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdLoadFrames,
                    "Enable or disable frame loading.",
                    v => BoolToggle(v, "True to load frames, False to block."))
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdLoadPlugins,
                    "Enable or disable browser plugins.",
                    v => BoolToggle(v, "True to enable plugins, False to disable."))
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdLoadJs,
                    "Enable or disable JavaScript execution.",
                    v => BoolToggle(v, "True to enable JS, False to disable."))
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdOpaquePlugins,
                    "Set opaque plugin loading mode.",
                    v => BoolToggle(v, "True to enable, False to disable."));
            a
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdLoadCss,
                    "Enable or disable CSS loading.",
                    v => BoolToggle(v, "True to load CSS, False to block."))
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdLoadMedia,
                    "Enable or disable media (audio/video) loading.",
                    v => BoolToggle(v, "True to load media, False to block."))
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdBlockAd,
                    "Enable or disable advertisement blocking.",
                    v => BoolToggle(v, "True to block ads, False to allow."))
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdSetContentLoadingPolicy,
                    "Configure content loading whitelist/blacklist by domain.",
                    ContentPolicyVariant)
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdSetEmulation,
                    "Set the browser emulation level.",
                    v => v.Param(ActionWebBrowserSettingsParametersTypeV4.String,
                        p => p.OfKind(ParameterKind.Enum).Required()
                            .Values(new[] { "None", "Middle", "Full", "SuperEmulation" })
                            .Description("Emulation level.")))
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdSetEmulationDelays,
                    "Set keyboard emulation delays.",
                    EmulationDelaysVariant)
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdSetInstanceStateDetection,
                    "Configure busy-state detection (which network activity blocks the 'page is loading' flag).",
                    InstanceStateVariant)
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdSetForceTouch,
                    "Enable or disable force-touch emulation.",
                    v => { v.MinVersion("7.1.6.0"); BoolToggle(v, "True to enable, False to disable."); })

                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdSetCanvasMode,
                    "Set Canvas fingerprint mode.",
                    v => v.Param(ActionWebBrowserSettingsParametersTypeV4.CanvasModeType,
                        p => p.OfKind(ParameterKind.Enum).Required()
                            .Values(new[] { "Allow", "Emulate", "Block", "SuperEmulation" })
                            .Description("Canvas fingerprint mode (CanvasMode enum).")))
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdSetAudioContextMode,
                    "Set AudioContext fingerprint mode.",
                    v => v.Param(ActionWebBrowserSettingsParametersTypeV4.AudioMode,
                        p => p.OfKind(ParameterKind.Enum).Required()
                            .Values(new[] { "Default", "Emulate" })
                            .Description("AudioContext fingerprint mode (AudioMode enum).")))
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdSetClientRectangleMode,
                    "Set ClientRects fingerprint mode.",
                    v => v.Param(ActionWebBrowserSettingsParametersTypeV4.ClientRectType,
                        p => p.OfKind(ParameterKind.Enum).Required()
                            .Values(new[] { "Default", "Emulate" })
                            .Description("ClientRects fingerprint mode (ClientRectMode enum).")))
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdSetTimezone,
                    "Set timezone emulation.",
                    TimezoneVariant)
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdStartBrowserInstance,
                    "Start a browser instance with the given profile / browser mode.",
                    StartInstanceVariant)
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdStopBrowserInstance,
                    "Stop the current browser instance.",
                    v => v.MinVersion("7.8.11.0"))
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdRestartBrowserInstance,
                    "Restart the current browser instance.",
                    v => _ = v)
                .Variant(
                    WebBrowserSettingsActionTypeV4.CmdSetCertificate,
                    "Set a client X509 certificate (PFX) for the active browser instance. NOT supported on Chrome/Chromium engines — use only with Firefox-family instances.",
                    v => v.Param(ActionWebBrowserSettingsParametersTypeV4.String,
                        p => p.OfKind(ParameterKind.String).Required()
                            .Format(@"[^?]+\?.+")
                            .Description("Certificate spec in the form '<path-to-pfx>?<password>'. Both path and password are mandatory; the value is split on the FIRST '?' character.")
                            .Example("C:\\certs\\client.pfx?s3cret")));
        }

        /// <summary>
        /// Shared by every single on/off settings command. The flag goes into the generic String
        /// parameter, and the only listed values are capitalised 'True' and 'False'; the other Bool
        /// parameters in this file list lowercase 'true' and 'false'. Changing the key or the
        /// casing here changes it for all callers at once, including force-touch, which adds its
        /// minimum version before calling this.
        /// </summary>
        private static void BoolToggle(VariantBuilder v, string description)
        {
            v.Param(ActionWebBrowserSettingsParametersTypeV4.String,
                p => p.OfKind(ParameterKind.Bool).Required()
                    .Values(new[] { "True", "False" })
                    .Description(description));
        }

        /// <summary>
        /// Declares only the required JSDialogAnswer parameter, with values taken from the
        /// JavaScriptDialogAnswerTypeV4 enum. It serves the confirm and notification policies,
        /// where no text accompanies the button. AuthPolicyVariant, JsPromptPolicyVariant and
        /// GeopositionVariant declare the same parameter themselves, next to their extra fields.
        /// </summary>
        private static void DialogButtonOnly(VariantBuilder v, string description)
        {
            v.Param(ActionWebBrowserSettingsParametersTypeV4.JSDialogAnswer,
                p => p.OfKind(ParameterKind.Enum).Required()
                    .Values<JavaScriptDialogAnswerTypeV4>()
                    .Description(description));
        }

        /// <summary>
        /// Declares the String parameter as a required FilePath. Its only caller is the
        /// download-directory command, so the value is a directory even though the kind says file
        /// path.
        /// </summary>
        private static void SinglePathValue(VariantBuilder v, string description)
        {
            v.Param(ActionWebBrowserSettingsParametersTypeV4.String, p => p.OfKind(ParameterKind.FilePath).Required().Description(description));
        }

        /// <summary>
        /// Clear-cookies settings command. Its one optional parameter has no allowed values or
        /// format, so any text passes the schema. Per its description, leaving it empty covers
        /// every domain.
        /// </summary>
        private static void ClearCookieVariant(VariantBuilder v)
        {
            v.Param(ActionWebBrowserSettingsParametersTypeV4.ClearCookiesDomainFilter,
                p => p.OfKind(ParameterKind.String)
                    .Description("Optional domain filter; empty = clear cookies for all domains."));
        }

        /// <summary>
        /// Uses the same ClearCookiesDomainFilter key as ClearCookieVariant, with only a different
        /// description. The cache command therefore reads its domain filter from that cookie-named
        /// parameter.
        /// </summary>
        private static void ClearCacheVariant(VariantBuilder v)
        {
            v.Param(ActionWebBrowserSettingsParametersTypeV4.ClearCookiesDomainFilter,
                p => p.OfKind(ParameterKind.String)
                    .Description("Optional domain filter; empty = clear cache for all domains."));
        }

        private static void SetProxyVariant(VariantBuilder v)
        {
            v
                .MinVersionWhen(ActionWebBrowserSettingsParametersTypeV4.OutputIpHandlingType, "7.7.2.0", "Manual")
                .MinVersionWhenAll("7.7.2.0",
                    ("OutputIpHandlingType", new[] { "Auto" }),
                    ("OutputIpHandlingIgnoreErrors", new[] { "false", "False" }))
                .MinVersionWhen(ActionWebBrowserSettingsParametersTypeV4.EnableDnsOverHttps, "7.7.1.0", "true", "True")
                .Param(ActionWebBrowserSettingsParametersTypeV4.String,
                    p => p.OfKind(ParameterKind.String).Required()
                        .Description("Proxy connection string. Format: 'protocol://host:port:login:password' or 'host:port'.")
                        .Example("http://1.2.3.4:8080:user:pass"))
                .Param(ActionWebBrowserSettingsParametersTypeV4.SetProxyEmulateGeolocation,
                    p => p.OfKind(ParameterKind.Bool)
                        .Values(new[] { "true", "false" })
                        .Description("Emulate geolocation based on the proxy IP."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.SetProxyEmulateTimezone,
                    p => p.OfKind(ParameterKind.Bool)
                        .Values(new[] { "true", "false" })
                        .Description("Emulate timezone based on the proxy IP."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.WebRtcEmulateOutputIP,
                    p => p.OfKind(ParameterKind.Bool)
                        .Values(new[] { "true", "false" })
                        .Description("Emulate WebRTC IP based on the proxy."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.EnableDnsOverHttps,
                    p => p.OfKind(ParameterKind.Bool)
                        .Values(new[] { "true", "false" })
                        .Description("Enable DNS-over-HTTPS."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.DnsOverHttpsTemplates,
                    p => p.OfKind(ParameterKind.String)
                        .Description("DNS-over-HTTPS templates."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.OutputIpHandlingType,
                    p => p.OfKind(ParameterKind.Enum)
                        .Values(new[] { "Auto", "Manual" })
                        .Description("Output IP handling mode (ResolvingType enum). 'Auto' = resolve via the proxy; 'Manual' = use OutputIpHandlingManualValue."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.OutputIpHandlingIgnoreErrors,
                    p => p.OfKind(ParameterKind.Bool)
                        .Values(new[] { "true", "false" })
                        .Description("Ignore errors when checking the output IP."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.OutputIpHandlingManualValue,
                    p => p.OfKind(ParameterKind.String)
                        .RequiredWhen(ActionWebBrowserSettingsParametersTypeV4.OutputIpHandlingType, "Manual")
                        .Description("Manual output IP value (used when OutputIpHandlingType=Manual)."));
        }

        /// <summary>
        /// HTTP authentication command. The Format pattern [^:]+:.+ splits at the first colon: for
        /// 'user:pa:ss' the login is 'user' and '.+' takes 'pa:ss'. A password may therefore
        /// contain colons, but a login may not. The credentials value itself is optional; only the
        /// button answer is required.
        /// </summary>
        private static void AuthPolicyVariant(VariantBuilder v)
        {
            v.Param(ActionWebBrowserSettingsParametersTypeV4.String,
                p => p.OfKind(ParameterKind.String)
                    .Format(@"[^:]+:.+")
                    .Description("Login:Password value to provide to the auth dialog.")
                    .Example("user:pass"))
                .Param(ActionWebBrowserSettingsParametersTypeV4.JSDialogAnswer,
                    p => p.OfKind(ParameterKind.Enum).Required()
                        .Values<JavaScriptDialogAnswerTypeV4>()
                        .Description("Dialog button to click after entering credentials."));
        }

        /// <summary>
        /// JS prompt command, with an optional text to type and a required button. The text has no
        /// format rule, so the schema accepts an empty value.
        /// </summary>
        private static void JsPromptPolicyVariant(VariantBuilder v)
        {
            v.Param(ActionWebBrowserSettingsParametersTypeV4.String,
                    p => p.OfKind(ParameterKind.String)
                        .Description("Value to enter into the prompt."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.JSDialogAnswer,
                    p => p.OfKind(ParameterKind.Enum).Required()
                        .Values<JavaScriptDialogAnswerTypeV4>()
                        .Description("Dialog button to click."));
        }

        /// <summary>
        /// Geolocation command. The button answer is always required. The descriptions give the
        /// seven numbered ListWithGeoPositionStep keys, in order, the roles latitude, longitude,
        /// accuracy, altitude, altitude accuracy, heading and speed. Steps 1 to 3 are Required and
        /// steps 4 to 7 are optional. The declared samples 55.7558, 37.6173 and 20 fill steps 1, 2
        /// and 3.
        /// </summary>
        private static void GeopositionVariant(VariantBuilder v)
        {
            v
                .Param(ActionWebBrowserSettingsParametersTypeV4.JSDialogAnswer,
                    p => p.OfKind(ParameterKind.Enum).Required()
                        .Values<JavaScriptDialogAnswerTypeV4>()
                        .Description("Allow (Ok) or block (Cancel) geolocation permission. When 'Cancel', the lat/long/accuracy values are ignored."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.ListWithGeoPositionStep1,
                    p => p.OfKind(ParameterKind.Double).Required()
                        .Description("Latitude in decimal degrees. Required for a meaningful position (empty silently defaults to 0, producing coordinates at the equator).")
                        .Example("55.7558"))
                .Param(ActionWebBrowserSettingsParametersTypeV4.ListWithGeoPositionStep2,
                    p => p.OfKind(ParameterKind.Double).Required()
                        .Description("Longitude in decimal degrees. Required for a meaningful position (empty silently defaults to 0).")
                        .Example("37.6173"))
                .Param(ActionWebBrowserSettingsParametersTypeV4.ListWithGeoPositionStep3,
                    p => p.OfKind(ParameterKind.Double).Required()
                        .Description("Accuracy in meters. Required: a Geolocation API position without an accuracy value is treated as zero-meter accuracy by the browser, which most pages reject. Pass at least a typical GPS value (e.g. 20).")
                        .Example("20"))
                .Param(ActionWebBrowserSettingsParametersTypeV4.ListWithGeoPositionStep4,
                    p => p.OfKind(ParameterKind.Double)
                        .Description("Altitude in meters (optional)."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.ListWithGeoPositionStep5,
                    p => p.OfKind(ParameterKind.Double)
                        .Description("Altitude accuracy in meters (optional)."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.ListWithGeoPositionStep6,
                    p => p.OfKind(ParameterKind.Double)
                        .Description("Heading in degrees clockwise from true north (optional)."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.ListWithGeoPositionStep7,
                    p => p.OfKind(ParameterKind.Double)
                        .Description("Speed in m/s (optional)."));
        }

        /// <summary>
        /// Timezone command. ListTimeZone1 picks the mode. ListTimeZone2 (hours) and ListTimeZone3
        /// (minutes) become required only when that mode is 'Emulate'. An offset of five and a half
        /// hours, for instance, would be entered as 5 and 30; with 'Default', both stay optional.
        /// </summary>
        private static void TimezoneVariant(VariantBuilder v)
        {
            v.Param(ActionWebBrowserSettingsParametersTypeV4.ListTimeZone1,
                    p => p.OfKind(ParameterKind.Enum).Required()
                        .Values(new[] { "Default", "Emulate" })
                        .Description("How to determine the timezone (TimezoneMode enum). 'Default' = follow OS; 'Emulate' = use TimezoneHours/TimezoneMinutes."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.ListTimeZone2,
                    p => p.OfKind(ParameterKind.Int)
                        .RequiredWhen(ActionWebBrowserSettingsParametersTypeV4.ListTimeZone1, "Emulate")
                        .Description("Timezone offset hours (used when TimezoneMode=Emulate)."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.ListTimeZone3,
                    p => p.OfKind(ParameterKind.Int)
                        .RequiredWhen(ActionWebBrowserSettingsParametersTypeV4.ListTimeZone1, "Emulate")
                        .Description("Timezone offset minutes (used when TimezoneMode=Emulate)."));
        }

        /// <summary>
        /// Keyboard emulation delays: two optional integer millisecond values, the first between
        /// fields and the second between symbols. No range is declared for either.
        /// </summary>
        private static void EmulationDelaysVariant(VariantBuilder v)
        {
            v.Param(ActionWebBrowserSettingsParametersTypeV4.GetEmulationDelay1,
                p => p.OfKind(ParameterKind.Int)
                    .Description("Delay between fields in milliseconds."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.GetEmulationDelay2,
                    p => p.OfKind(ParameterKind.Int)
                        .Description("Delay between symbols in milliseconds."));
        }

        /// <summary>
        /// Busy-state detection: four required boolean parameters, each listing lowercase 'true'
        /// and 'false'. The fourth uses the ListPageDetectionByIframeState key, and its description
        /// speaks of frame requests.
        /// </summary>
        private static void InstanceStateVariant(VariantBuilder v)
        {
            v.Param(ActionWebBrowserSettingsParametersTypeV4.IgnoreAdditionalRequestsSocket,
                    p => p.OfKind(ParameterKind.Bool).Required()
                        .Values(new[] { "true", "false" })
                        .Description("Ignore additional background requests when deciding if the page is busy."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.IgnoreAdditionalRequestsAjax,
                    p => p.OfKind(ParameterKind.Bool).Required()
                        .Values(new[] { "true", "false" })
                        .Description("Ignore AJAX requests when deciding if the page is busy."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.IgnoreAdditionalRequestsFlash,
                    p => p.OfKind(ParameterKind.Bool).Required()
                        .Values(new[] { "true", "false" })
                        .Description("Ignore Flash requests when deciding if the page is busy."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.ListPageDetectionByIframeState,
                    p => p.OfKind(ParameterKind.Bool).Required()
                        .Values(new[] { "true", "false" })
                        .Description("Ignore frame requests when deciding if the page is busy."));
        }

        /// <summary>
        /// Content loading policy. ListPolicy is required only for 'WhiteList' and 'BlockList';
        /// with 'DirectLoad' it may be left empty. Per its description, the list accepts newlines
        /// or semicolons as separators, e.g. 'a.com;b.com'.
        /// </summary>
        private static void ContentPolicyVariant(VariantBuilder v)
        {
            v.Param(ActionWebBrowserSettingsParametersTypeV4.TrafficPolicy,
                    p => p.OfKind(ParameterKind.Enum).Required()
                        .Values(new[] { "DirectLoad", "WhiteList", "BlockList" })
                        .Description("Content loading policy (TrafficPolicy enum)."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.ListPolicy,
                    p => p.OfKind(ParameterKind.String)
                        .RequiredWhen(ActionWebBrowserSettingsParametersTypeV4.TrafficPolicy, "WhiteList", "BlockList")
                        .Description("Newline- or semicolon-separated list of domain patterns for the policy."));
        }

        private static void StartInstanceVariant(VariantBuilder v)
        {
            v
                .MinVersionWhen(ActionWebBrowserSettingsParametersTypeV4.BrowserInstanceType, "7.8.0.0", "ChromiumFromZB")
                .MinVersionWhenAll("7.7.1.0",
                    ("BrowserMode", new[] { "Chromium" }),
                    ("ConvertProfileFolder", new[] { "true", "True" }))
                .MinVersionWhen(ActionWebBrowserSettingsParametersTypeV4.ProfileFolderType, "7.3.1.0", "true", "True")
                .Param(ActionWebBrowserSettingsParametersTypeV4.BrowserInstanceType,
                    p => p.OfKind(ParameterKind.Enum).Required()
                        .Values(new[]
                        {
                            "WithoutBrowser",
                            "Firefox45",
                            "Firefox52",
                            "Firefox52x64",
                            "Chrome",
                            "Chromium",
                            "ChromiumFromZB",
                            "ConnectToDevtools",
                        })
                        .Description("Browser engine to start (BrowserType enum). Use Chromium for the bundled Chromium build, ChromiumFromZB to start via ZenvalorBrowser, ConnectToDevtools to attach to an existing CDP endpoint."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.IsUseProfile,
                    p => p.OfKind(ParameterKind.Bool)
                        .Values(new[] { "true", "false" })
                        .Description("Use a browser profile."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.CmdLineArgs,
                    p => p.OfKind(ParameterKind.String)
                        .Description("Browser command-line arguments."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.ProfileFolderType,
                    p => p.OfKind(ParameterKind.Bool)
                        .Values(new[] { "true", "false" })
                        .Description("Use a folder-based profile."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.CacheFolder,
                    p => p.OfKind(ParameterKind.FilePath)
                        .Description("Path to the cache/profile directory."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.CreateFolderProfile,
                    p => p.OfKind(ParameterKind.Bool)
                        .Values(new[] { "true", "false" })
                        .Description("Create the folder profile if it does not exist."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.CreateFolderProfileVars,
                    p => p.OfKind(ParameterKind.Bool)
                        .Values(new[] { "true", "false" })
                        .Description("Create project variables from the profile."))
                .Param(ActionWebBrowserSettingsParametersTypeV4.ConvertProfileFolder,
                    p => p.OfKind(ParameterKind.Bool)
                        .Values(new[] { "true", "false" })
                        .Description("Convert the profile folder if needed."))
                .Param(ActionZbIntegrationParametersTypeV4.ProfileIdString,
                    p => p.OfKind(ParameterKind.Json)
                        .RequiredWhen(ActionZbIntegrationParametersTypeV4.StartWithProfileType, nameof(ZbIntegrationStartWithProfileType.ProfileSettings))
                        .Description("ZenvalorBrowser profile id (IntegrationProfileId JSON). Required when StartWithProfileType=ProfileSettings. Shape: {\"ProfileId\":\"<guid>\",\"WorkspaceId\":\"<guid-or-empty>\"}.")
                        .Example("{\"ProfileId\":\"00000000-0000-0000-0000-000000000000\",\"WorkspaceId\":null}"))
                .Param(ActionZbIntegrationParametersTypeV4.ProfileContainerIdString,
                    p => p.OfKind(ParameterKind.Json)
                        .RequiredWhen(ActionZbIntegrationParametersTypeV4.StartWithProfileType, nameof(ZbIntegrationStartWithProfileType.ProfileContainerSettings))
                        .Description("ZenvalorBrowser profile container id (IntegrationProfileContainerId JSON). Required when StartWithProfileType=ProfileContainerSettings. Shape: {\"ProfileContainerId\":\"<guid>\",\"WorkspaceId\":\"<guid-or-empty>\"}.")
                        .Example("{\"ProfileContainerId\":\"00000000-0000-0000-0000-000000000000\",\"WorkspaceId\":null}"))
                .Param(ActionZbIntegrationParametersTypeV4.StartWithProfileType,
                    p => p.OfKind(ParameterKind.Enum)
                        .Values(new[]
                        {
                            nameof(ZbIntegrationStartWithProfileType.ProfileSettings),
                            nameof(ZbIntegrationStartWithProfileType.UseZenvalorBrowserProfileId),
                            nameof(ZbIntegrationStartWithProfileType.ProfileContainerSettings),
                            nameof(ZbIntegrationStartWithProfileType.UseZenvalorBrowserProfileContainerId),
                        })
                        .Description("How to source the profile when starting (ZbIntegrationStartWithProfileType enum)."))
                .Param(ActionZbIntegrationParametersTypeV4.StartWithProxyType,
                    p => p.OfKind(ParameterKind.Enum)
                        .Values(new[]
                        {
                            nameof(ZbIntegrationStartWithProxyType.UseProfileProxy),
                            nameof(ZbIntegrationStartWithProxyType.OverrideProxyString),
                        })
                        .Description("How to source the proxy when starting (ZbIntegrationStartWithProxyType enum)."))
                .Param(ActionZbIntegrationParametersTypeV4.OverrideProxyString,
                    p => p.OfKind(ParameterKind.String)
                        .RequiredWhen(ActionZbIntegrationParametersTypeV4.StartWithProxyType, nameof(ZbIntegrationStartWithProxyType.OverrideProxyString))
                        .Description("Proxy connection string used at start (used when StartWithProxyType=OverrideProxyString)."));
        }

        #region Tab control

        /// <summary>
        /// Tab management action with three variants: activate, open and close. Activate and close
        /// share the same selector-plus-Tab pair, while open takes only an optional URL.
        /// </summary>
        private static void BuildTabControl(ActionTypeBuilder a)
        {
            a
                .Variant(
                    WebBrowserTabManagementActionTypeV4.ActivateTab,
                    "Activate (focus) a specific browser tab.",
                    BuildActivateTab)
                .Variant(
                    WebBrowserTabManagementActionTypeV4.Open,
                    "Open a new browser tab, optionally pointing to a URL.",
                    BuildOpenTab)
                .Variant(
                    WebBrowserTabManagementActionTypeV4.Close,
                    "Close the selected tab, or all tabs.",
                    BuildCloseTab);
        }

        /// <summary>
        /// Selector values come from TabSelectorTypeV4 itself. Tab is required only for ByName and
        /// ByNumber, e.g. ByName with Tab='login', or ByNumber with Tab='0' for the first tab. For
        /// the other selector values it stays optional.
        /// </summary>
        private static void BuildActivateTab(VariantBuilder v)
        {
            v.Param(ActionWebBrowserTabManagementParametersTypeV4.TabSelectorType,
                    p => p.OfKind(ParameterKind.Enum).Required()
                        .Values<TabSelectorTypeV4>()
                        .Description("How to select the tab to activate."))
                .Param(ActionWebBrowserTabManagementParametersTypeV4.Tab,
                    p => p.OfKind(ParameterKind.String)
                        .RequiredWhen(ActionWebBrowserTabManagementParametersTypeV4.TabSelectorType, TabSelectorTypeV4.ByName, TabSelectorTypeV4.ByNumber)
                        .Description("Tab name or 0-based index."));
        }

        /// <summary>
        /// The URL is optional and is the only parameter, so a new tab's name or position is not
        /// part of this variant's schema.
        /// </summary>
        private static void BuildOpenTab(VariantBuilder v)
        {
            v.Param(ActionWebBrowserTabManagementParametersTypeV4.Url,
                p => p.OfKind(ParameterKind.Url)
                    .Description("Optional URL to open in the new tab.")
                    .Example("https://example.com"));
        }

        /// <summary>
        /// Declared exactly like BuildActivateTab apart from the descriptions. The selector comes
        /// from TabSelectorTypeV4, and Tab is required only for ByName or ByNumber.
        /// </summary>
        private static void BuildCloseTab(VariantBuilder v)
        {
            v.Param(ActionWebBrowserTabManagementParametersTypeV4.TabSelectorType,
                    p => p.OfKind(ParameterKind.Enum).Required()
                        .Values<TabSelectorTypeV4>()
                        .Description("How to select the tab to close: Active / First / ByName / ByNumber / ActiveExtension (no 'close all' shortcut)."))
                .Param(ActionWebBrowserTabManagementParametersTypeV4.Tab,
                    p => p.OfKind(ParameterKind.String)
                        .RequiredWhen(ActionWebBrowserTabManagementParametersTypeV4.TabSelectorType, TabSelectorTypeV4.ByName, TabSelectorTypeV4.ByNumber)
                        .Description("Tab name or 0-based index."));
        }

        #endregion

        #region Tab settings

        /// <summary>
        /// Single variant, keyed by the action's own SetTabTimeout value. Tab selection follows the
        /// same pattern as the tab management variants. Timeout is a required integer of seconds,
        /// e.g. 30.
        /// </summary>
        private static void BuildTabSettings(ActionTypeBuilder a)
        {
            a.Variant(
                WebBrowserTabSettingsActionTypeV4.SetTabTimeout,
                "Set the navigation timeout (in seconds) for a tab.",
                v => v
                    .Param(ActionWebBrowserTabSettingsParametersTypeV4.TabSelectorType,
                        p => p.OfKind(ParameterKind.Enum).Required()
                            .Values<TabSelectorTypeV4>()
                            .Description("How to select the tab whose timeout is being set."))
                    .Param(ActionWebBrowserTabSettingsParametersTypeV4.Tab,
                        p => p.OfKind(ParameterKind.String)
                            .RequiredWhen(ActionWebBrowserTabSettingsParametersTypeV4.TabSelectorType, TabSelectorTypeV4.ByName, TabSelectorTypeV4.ByNumber)
                            .Description("Tab name or 0-based index."))
                    .Param(ActionWebBrowserTabSettingsParametersTypeV4.Timeout,
                        p => p.OfKind(ParameterKind.Int).Required()
                            .Description("Timeout in seconds.")
                            .Example("30")));
        }

        #endregion

        #region Data extraction

        /// <summary>
        /// Four extraction variants: DOM, source, text and URL. Each calls the shared helpers in
        /// the same order: tab selection, extraction, optional tag filtering, then results. The
        /// subject string given to AddDataResults only appears in the result descriptions. Text and
        /// URL skip AddTagFiltering, so TagsControl and AllowedTags exist only for DOM and source.
        /// </summary>
        private static void BuildData(ActionTypeBuilder a)
        {
            a.Variant(
                WebBrowserDataActionTypeV4.NeedDOM,
                "Get the DOM HTML of the page (rendered, after JavaScript). The Regex parameter IS the pattern that the result is filtered through — the page content is always matched against `new Regex(Regex)`. To get the whole DOM unfiltered, pass Regex='.*' with Take='First'.",
                v =>
                {
                    // Tab selection first, then the regex and Take parameters, then tag filtering,
                    // then the result slots. The source variant repeats this exact sequence.
                    AddTabSelection(v);
                    AddDataExtraction(v);
                    AddTagFiltering(v);
                    // The subject 'DOM' ends up in the result descriptions, giving e.g. 'Variable
                    // name to store a single extracted DOM value.'
                    AddDataResults(v, "DOM");
                });

            // Same parameters as the DOM variant; only the summary and the subject 'source HTML'
            // differ.
            a.Variant(
                WebBrowserDataActionTypeV4.NeedSource,
                "Get the raw HTML source of the page (as served by the server, before JavaScript). The Regex parameter IS the pattern applied to the source — see CMD_DOM_HTML notes for details.",
                v =>
                {
                    AddTabSelection(v);
                    AddDataExtraction(v);
                    AddTagFiltering(v);
                    // Produces result descriptions such as 'Project list to store the extracted
                    // source HTML matches.'
                    AddDataResults(v, "source HTML");
                });

            // Declared without AddTagFiltering, so this variant has no TagsControl or AllowedTags
            // parameter.
            a.Variant(
                WebBrowserDataActionTypeV4.NeedText,
                "Get the visible text content of the page. The Regex parameter IS the pattern applied to the text — see CMD_DOM_HTML notes for details.",
                v =>
                {
                    AddTabSelection(v);
                    AddDataExtraction(v);
                    AddDataResults(v, "page text");
                });

            // URL variant, also without tag filtering. Per its summary, a whole URL is one value,
            // so Take='First' with OutputVariable fits it. A pattern with several matches, paired
            // with Take='All', fills OutputList instead.
            a.Variant(
                WebBrowserDataActionTypeV4.NeedUrl,
                "Get the current URL of the selected tab. The Regex parameter IS the pattern applied to the URL. The URL itself is a single value — set Take='First' and fill OutputVariable; OutputList is only used when Take='All'/'Range' (e.g. when extracting multiple matches via capture groups).",
                v =>
                {
                    AddTabSelection(v);
                    AddDataExtraction(v);
                    AddDataResults(v, "URL");
                });
        }

        /// <summary>
        /// Adds the selector and Tab parameters under the ActionWebBrowserDataParametersTypeV4
        /// keys, so all data variants share one definition. The other tab actions repeat the same
        /// pattern under their own key enums.
        /// </summary>
        private static void AddTabSelection(VariantBuilder v)
        {
            v.Param(ActionWebBrowserDataParametersTypeV4.TabSelectorType,
                p => p.OfKind(ParameterKind.Enum).Required()
                    .Values<TabSelectorTypeV4>()
                    .Description("How to select the tab from which to read."));
            // Tab is required only for ByName or ByNumber; for example, ByNumber with Tab='1'
            // reads from the second tab.
            v.Param(ActionWebBrowserDataParametersTypeV4.Tab,
                p => p.OfKind(ParameterKind.String)
                    .RequiredWhen(ActionWebBrowserDataParametersTypeV4.TabSelectorType, TabSelectorTypeV4.ByName, TabSelectorTypeV4.ByNumber)
                    .Description("Tab name (when TabSelectorType=ByName) or 0-based index (when ByNumber)."));
        }

        /// <summary>
        /// Declares the regex and match-selection parameters. Regex and Take are always required.
        /// Match, Number and Range each become required for exactly one Take value, and Fields is
        /// never required.
        /// </summary>
        private static void AddDataExtraction(VariantBuilder v)
        {
            // The pattern has no default, and its example is '.*'. Per the description, an empty
            // pattern throws at run time, which is why the parameter is marked Required.
            v.Param(ActionWebBrowserDataParametersTypeV4.Regex,
                p => p.OfKind(ParameterKind.Regex).Required()
                    .Description("Regex pattern applied to the source content. This parameter is NOT a True/False toggle — it is the pattern itself, applied as `new Regex(<this value>).Matches(text)`. To return the whole content unfiltered, pass '.*' (single-line mode applies). Empty value throws.")
                    .Example(".*"));
            // Only Take='Variables' makes Match required. Example: Match=1 selects the second
            // match, whose capture groups then go to OutputVariables.
            v.Param(ActionWebBrowserDataParametersTypeV4.Match,
                p => p.OfKind(ParameterKind.Int)
                    .RequiredWhen(ActionWebBrowserDataParametersTypeV4.Take, "Variables")
                    .Description("0-based match index used ONLY when Take='Variables' — the capture groups of that match are written out as a list. Ignored for other Take modes."));
            // Optional for every Take value. Per its description, with Take='Table', '0,3' skips
            // groups 0 and 3, and '1-2' skips groups 1 and 2.
            v.Param(ActionWebBrowserDataParametersTypeV4.Fields,
                p => p.OfKind(ParameterKind.String)
                    .Description("When Take='Table', a comma/range list of capture-group indices to skip (e.g. '0,3' or '1-2'). Ignored for other Take modes."));
            // The values come from DataTakeOptions, so the eight names listed there are the only
            // ones offered.
            v.Param(ActionWebBrowserDataParametersTypeV4.Take,
                p => p.OfKind(ParameterKind.Enum).Required()
                    .Values(DataTakeOptions)
                    .Description("Which match(es) to keep: All / First / Last / Random / Number (with Number) / Range (with Range). Use 'Variables' (with Match) to write capture groups into named OutputVariables; 'Table' to write groups as table rows into OutputTable."));
            // Example: Take='Number' with Number=2 keeps the third match, since numbering starts
            // at 0.
            v.Param(ActionWebBrowserDataParametersTypeV4.Number,
                p => p.OfKind(ParameterKind.Int)
                    .RequiredWhen(ActionWebBrowserDataParametersTypeV4.Take, "Number")
                    .Description("0-based match number when Take=Number."));
            // Required only for Take='Range'. The range is one string such as '1-5', not two
            // separate integers.
            v.Param(ActionWebBrowserDataParametersTypeV4.Range,
                p => p.OfKind(ParameterKind.String)
                    .RequiredWhen(ActionWebBrowserDataParametersTypeV4.Take, "Range")
                    .Description("Range when Take=Range, e.g. '1-5'.")
                    .Example("1-5"));
        }

        /// <summary>
        /// Declares four result slots on every data variant, whatever Take is. The descriptions tie
        /// each slot to Take values: single-value modes to OutputVariable, All and Range to
        /// OutputList, Variables to OutputVariables, and Table to OutputTable.
        /// </summary>
        private static void AddDataResults(VariantBuilder v, string subject)
        {
            // Only this line and the next use the subject; subject 'URL', for example, yields
            // 'Variable name to store a single extracted URL value.'
            v.Result("OutputVariable", $"Variable name to store a single extracted {subject} value. Use this when Take='First'/'Last'/'Random'/'Number' (single-value modes).");
            v.Result("OutputList", $"Project list to store the extracted {subject} matches. Use this when Take='All' or 'Range' (collection modes).");
            // This line and the next have fixed descriptions that do not mention the subject.
            v.Result("OutputVariables", "Named variables to receive regex groups, used only when Take='Variables'.");
            v.Result("OutputTable", "Project table to receive regex groups as rows, used only when Take='Table'.");
        }

        /// <summary>
        /// TagsControl is optional and lists lowercase 'true' and 'false'. AllowedTags becomes
        /// required only when TagsControl is exactly 'true', matching that casing. Example:
        /// 'a,form,input' keeps those three tags.
        /// </summary>
        private static void AddTagFiltering(VariantBuilder v)
        {
            v.Param(ActionWebBrowserDataParametersTypeV4.TagsControl,
                    p => p.OfKind(ParameterKind.Bool)
                        .Values(new[] { "true", "false" })
                        .Description("Set to 'true' to keep only the listed tags from the result."))
                .Param(ActionWebBrowserDataParametersTypeV4.AllowedTags,
                    p => p.OfKind(ParameterKind.String)
                        .RequiredWhen(ActionWebBrowserDataParametersTypeV4.TagsControl, "true")
                        .Description("Comma-separated tag list to keep, e.g. 'a,form,input'.")
                        .Example("a,form,input"));
        }

        #endregion

        #region Cookies

        /// <summary>
        /// Three cookie variants, each registered by its own statement on a rather than in a chain.
        /// Each of the three builders sets minimum version 7.3.1.0.
        /// </summary>
        private static void BuildCookies(ActionTypeBuilder a)
        {
            a.Variant(
                WebBrowserCookiesActionTypeV4.Import,
                "Import cookies into the browser from a file or a project variable.",
                BuildImportCookies);
            a.Variant(
                WebBrowserCookiesActionTypeV4.Export,
                "Export cookies from the browser to a file or a project variable.",
                BuildExportCookies);
            a.Variant(
                WebBrowserCookiesActionTypeV4.Clear,
                "Clear cookies from the browser, optionally restricted to specific domains.",
                BuildClearCookies);
        }

        /// <summary>
        /// Import variant. Source decides which location is required: PathFile for File,
        /// PathVariable for Variable, with the conditions written as enum values. FormatData and
        /// AddNoDelete are always required. DomainsRegex becomes required only when ChbxFiltering
        /// is 'true'. Example: Source=Variable requires PathVariable and leaves PathFile optional.
        /// </summary>
        private static void BuildImportCookies(VariantBuilder v)
        {
            v.MinVersion("7.3.1.0")
                .Param(WebBrowserCookiesSettingsActionTypeV4.Source,
                    p => p.OfKind(ParameterKind.Enum).Required()
                        .Values<WebBrowserCookiesSourceActionTypeV4>()
                        .Description("Where to read cookies from: File or Variable."))
                .Param(WebBrowserCookiesSettingsActionTypeV4.PathFile,
                    p => p.OfKind(ParameterKind.FilePath)
                        .RequiredWhen(WebBrowserCookiesSettingsActionTypeV4.Source, WebBrowserCookiesSourceActionTypeV4.File)
                        .Description("Path to the cookie file (when Source=File)."))
                .Param(WebBrowserCookiesSettingsActionTypeV4.PathVariable,
                    p => p.OfKind(ParameterKind.VariableName)
                        .RequiredWhen(WebBrowserCookiesSettingsActionTypeV4.Source, WebBrowserCookiesSourceActionTypeV4.Variable)
                        .Description("Name of the variable holding cookie data (when Source=Variable)."))
                .Param(WebBrowserCookiesSettingsActionTypeV4.FormatData,
                    p => p.OfKind(ParameterKind.Enum).Required()
                        .Values<WebBrowserCookiesFormatActionTypeV4>()
                        .Description("Cookie data format."))
                .Param(WebBrowserCookiesSettingsActionTypeV4.AddNoDelete,
                    p => p.OfKind(ParameterKind.Bool).Required()
                        .Values(new[] { "true", "false" })
                        .Description("If true, merges with existing cookies instead of replacing them."))
                .Param(WebBrowserCookiesSettingsActionTypeV4.ChbxFiltering,
                    p => p.OfKind(ParameterKind.Bool)
                        .Values(new[] { "true", "false" })
                        .Description("If true, only import cookies for domains matching DomainsRegex."))
                .Param(WebBrowserCookiesSettingsActionTypeV4.DomainsRegex,
                    p => p.OfKind(ParameterKind.Regex)
                        .RequiredWhen(WebBrowserCookiesSettingsActionTypeV4.ChbxFiltering, "true")
                        .Description("Regex matching the domains to import.")
                        .Example(@".*\.example\.com"));
        }

        /// <summary>
        /// Export mirrors import. It uses the same Source key, here naming the destination, and the
        /// same File/Variable conditions. It has no AddNoDelete parameter, and its DomainsRegex
        /// carries no example.
        /// </summary>
        private static void BuildExportCookies(VariantBuilder v)
        {
            v.MinVersion("7.3.1.0")
                .Param(WebBrowserCookiesSettingsActionTypeV4.Source,
                    p => p.OfKind(ParameterKind.Enum).Required()
                        .Values<WebBrowserCookiesSourceActionTypeV4>()
                        .Description("Destination for the export: File or Variable."))
                .Param(WebBrowserCookiesSettingsActionTypeV4.PathFile,
                    p => p.OfKind(ParameterKind.FilePath)
                        .RequiredWhen(WebBrowserCookiesSettingsActionTypeV4.Source, WebBrowserCookiesSourceActionTypeV4.File)
                        .Description("Output file path (when Source=File)."))
                .Param(WebBrowserCookiesSettingsActionTypeV4.PathVariable,
                    p => p.OfKind(ParameterKind.VariableName)
                        .RequiredWhen(WebBrowserCookiesSettingsActionTypeV4.Source, WebBrowserCookiesSourceActionTypeV4.Variable)
                        .Description("Variable to store the exported cookies (when Source=Variable)."))
                .Param(WebBrowserCookiesSettingsActionTypeV4.FormatData,
                    p => p.OfKind(ParameterKind.Enum).Required()
                        .Values<WebBrowserCookiesFormatActionTypeV4>()
                        .Description("Cookie data format."))
                .Param(WebBrowserCookiesSettingsActionTypeV4.ChbxFiltering,
                    p => p.OfKind(ParameterKind.Bool)
                        .Values(new[] { "true", "false" })
                        .Description("If true, only export cookies for domains matching DomainsRegex."))
                .Param(WebBrowserCookiesSettingsActionTypeV4.DomainsRegex,
                    p => p.OfKind(ParameterKind.Regex)
                        .RequiredWhen(WebBrowserCookiesSettingsActionTypeV4.ChbxFiltering, "true")
                        .Description("Regex matching the domains to export."));
        }

        /// <summary>
        /// Clear declares only the optional domain filter pair. With ChbxFiltering empty or
        /// 'false', nothing is required; with 'true', DomainsRegex must be given.
        /// </summary>
        private static void BuildClearCookies(VariantBuilder v)
        {
            v.MinVersion("7.3.1.0")
                .Param(WebBrowserCookiesSettingsActionTypeV4.ChbxFiltering,
                    p => p.OfKind(ParameterKind.Bool)
                        .Values(new[] { "true", "false" })
                        .Description("If true, only clear cookies for domains matching DomainsRegex."))
                .Param(WebBrowserCookiesSettingsActionTypeV4.DomainsRegex,
                    p => p.OfKind(ParameterKind.Regex)
                        .RequiredWhen(WebBrowserCookiesSettingsActionTypeV4.ChbxFiltering, "true")
                        .Description("Regex matching the domains to clear."));
        }

        #endregion

        #region Extensions

        /// <summary>
        /// Four extension variants. Activate and uninstall identify the extension the same way,
        /// install takes a file, and the list variant declares a result slot.
        /// </summary>
        private static void BuildExtensions(ActionTypeBuilder a)
        {
            a.Variant(
                WebBrowserExtensionsActionTypeV4.Activate,
                "Activate an installed browser extension by name or id.",
                BuildExtensionActivate);
            a.Variant(
                WebBrowserExtensionsActionTypeV4.Install,
                "Install a browser extension from a local file.",
                BuildExtensionInstall);
            a.Variant(
                WebBrowserExtensionsActionTypeV4.Uninstall,
                "Uninstall a browser extension by name or id.",
                BuildExtensionUninstall);
            a.Variant(
                WebBrowserExtensionsActionTypeV4.GetListExtensions,
                "Get the list of installed browser extensions.",
                BuildExtensionGet);
        }

        /// <summary>
        /// Needs 7.6.0.0. ParameterIndexType takes its values from ExtensionParsingType.
        /// ParameterIndexValue is always required and holds either the name or the id, depending on
        /// that choice.
        /// </summary>
        private static void BuildExtensionActivate(VariantBuilder v)
        {
            v.MinVersion("7.6.0.0")
                .Param(ActionWebBrowserExtensionsParametersTypeV4.ParameterIndexType,
                    p => p.OfKind(ParameterKind.Enum).Required()
                        .Values<ExtensionParsingType>()
                        .Description("How to identify the extension: by Name or by Id."))
                .Param(ActionWebBrowserExtensionsParametersTypeV4.ParameterIndexValue,
                    p => p.OfKind(ParameterKind.String).Required()
                        .Description("Extension name (when ParsingType=Name) or id (when ParsingType=Id)."));
        }

        private static void BuildExtensionInstall(VariantBuilder v)
        {
            v.MinVersion("7.6.1.0")
                .Param(ActionWebBrowserExtensionsParametersTypeV4.PathFile,
                    p => p.OfKind(ParameterKind.FilePath).Required()
                        .Description("Local path to the extension package (e.g., a .crx or .xpi file)."))
                .Param(ActionWebBrowserExtensionsParametersTypeV4.DelayAfter,
                    p => p.OfKind(ParameterKind.Int)
                        .Description("Optional pause in seconds after installation completes.")
                        .Example("3"));
        }

        /// <summary>
        /// Same parameters and minimum version as BuildExtensionActivate; only the descriptions
        /// differ.
        /// </summary>
        private static void BuildExtensionUninstall(VariantBuilder v)
        {
            v.MinVersion("7.6.0.0")
                .Param(ActionWebBrowserExtensionsParametersTypeV4.ParameterIndexType,
                    p => p.OfKind(ParameterKind.Enum).Required()
                        .Values<ExtensionParsingType>()
                        .Description("How to identify the extension: by Name or by Id."))
                .Param(ActionWebBrowserExtensionsParametersTypeV4.ParameterIndexValue,
                    p => p.OfKind(ParameterKind.String).Required()
                        .Description("Extension name or id."));
        }

        /// <summary>
        /// Needs 7.6.0.0. DataGet is required and picks the output format from
        /// ExtensionGetFormatType. The OutputList result receives the list.
        /// </summary>
        private static void BuildExtensionGet(VariantBuilder v)
        {
            v.MinVersion("7.6.0.0")
                .Param(ActionWebBrowserExtensionsParametersTypeV4.DataGet,
                    p => p.OfKind(ParameterKind.Enum).Required()
                        .Values<ExtensionGetFormatType>()
                        .Description("Output format: None / Name / Id / NameAndId."))
                .Result("OutputList", "Variable name to store the list of extensions.");
        }

        #endregion

        #region User waiting

        /// <summary>
        /// Single variant, keyed by the same WaitForUserAction value as its action. The timeout is
        /// a required integer of seconds, e.g. 120, and the comment shown to the user is optional.
        /// </summary>
        private static void BuildWaitForUserAction(ActionTypeBuilder a)
        {
            a.Variant(
                WebBrowserSettingsActionTypeV4.WaitForUserAction,
                "Pause execution until the user completes a manual step in the browser. Useful for captcha-like steps that require human input.",
                v => v
                    .Param(ActionWebBrowserSettingsParametersTypeV4.WaitForUserTimeout,
                        p => p.OfKind(ParameterKind.Int).Required()
                            .Description("Maximum seconds to wait for the user.")
                            .Example("120"))
                    .Param(ActionWebBrowserSettingsParametersTypeV4.WaitForUserComment,
                        p => p.OfKind(ParameterKind.String)
                            .Description("Comment shown to the user explaining what to do.")));
        }

        #endregion
    }
}
