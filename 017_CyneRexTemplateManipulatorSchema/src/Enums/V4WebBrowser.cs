// Enum library of the action catalog: the enum types and members that the category files name.
// [EnumMember] gives the tag the product uses where it differs from the member name.

using System.Runtime.Serialization;

namespace CyneRex.TemplateManipulator.V4.Enums.WebBrowser
{
    public enum ActionWebBrowserDataParametersTypeV4
    {
        TabSelectorType,
        Tab,
        Regex,
        Match,
        Take,
        Fields,
        Number,
        Range,
        TagsControl,
        AllowedTags,
    }

    public enum ActionWebBrowserSettingsParametersTypeV4
    {
        String,
        CanvasModeType,
        AudioMode,
        ClientRectType,
        JSDialogAnswer,
        ClearCookiesDomainFilter,
        OutputIpHandlingType,
        EnableDnsOverHttps,
        SetProxyEmulateGeolocation,
        SetProxyEmulateTimezone,
        WebRtcEmulateOutputIP,
        DnsOverHttpsTemplates,
        OutputIpHandlingIgnoreErrors,
        OutputIpHandlingManualValue,
        ListWithGeoPositionStep1,
        ListWithGeoPositionStep2,
        ListWithGeoPositionStep3,
        ListWithGeoPositionStep4,
        ListWithGeoPositionStep5,
        ListWithGeoPositionStep6,
        ListWithGeoPositionStep7,
        ListTimeZone1,
        ListTimeZone2,
        ListTimeZone3,
        GetEmulationDelay1,
        GetEmulationDelay2,
        IgnoreAdditionalRequestsSocket,
        IgnoreAdditionalRequestsAjax,
        IgnoreAdditionalRequestsFlash,
        ListPageDetectionByIframeState,
        TrafficPolicy,
        ListPolicy,
        [EnumMember(Value = "BrowserMode")] BrowserInstanceType,
        ProfileFolderType,
        IsUseProfile,
        CmdLineArgs,
        CacheFolder,
        CreateFolderProfile,
        CreateFolderProfileVars,
        ConvertProfileFolder,
        WaitForUserTimeout,
        WaitForUserComment,
    }

    public enum ActionWebBrowserTabManagementParametersTypeV4
    {
        TabSelectorType,
        Tab,
        Url,
    }

    public enum ActionWebBrowserTabParametersTypeV4
    {
        TabSelectorType,
        Tab,
        Url,
        Referer,
    }

    public enum ActionWebBrowserTabSettingsParametersTypeV4
    {
        TabSelectorType,
        Tab,
        Timeout,
    }

    public enum JavaScriptDialogAnswerTypeV4
    {
        Ok,
        Cancel,
    }

    public enum TabSelectorTypeV4
    {
        Active,
        First,
        ByName,
        ByNumber,
        ByIndex,
        ActiveExtension,
        TabName,
        TabIndex,
    }

    public enum WebBrowserCookiesActionTypeV4
    {
        [EnumMember(Value = "WB_COOKIES_NONE")] Cookies,
        Import,
        Export,
        Clear,
    }

    public enum WebBrowserCookiesFormatActionTypeV4
    {

    }

    public enum WebBrowserCookiesSettingsActionTypeV4
    {
        Source,
        PathFile,
        PathVariable,
        FormatData,
        AddNoDelete,
        ChbxFiltering,
        DomainsRegex,
    }

    public enum WebBrowserCookiesSourceActionTypeV4
    {
        File,
        Variable,
    }

    public enum WebBrowserDataActionTypeV4
    {
        [EnumMember(Value = "CMD_DOM_HTML")] NeedDOM,
        NeedSource,
        NeedText,
        NeedUrl,
    }

    public enum WebBrowserSettingsActionTypeV4
    {
        [EnumMember(Value = "WB_SETTINGS_NONE")] Settings,
        [EnumMember(Value = "CMD_WAITFORUSERACTION")] WaitForUserAction,
        CmdClearCookie,
        CmdCacheClear,
        CmdSetProxy,
        CmdPopUpProcessingPolicy,
        CmdAuthorizationPolicy,
        CmdJsConfirmationPolicy,
        CmdJsPromptPolicy,
        CmdNotificationPolicy,
        CmdGetGeoposition,
        CmdDownloadPath,
        CmdSetFileUploadDialogFilePaths,
        CmdLoadImages,
        CmdLoadFrames,
        CmdLoadPlugins,
        CmdLoadJs,
        CmdOpaquePlugins,
        CmdLoadCss,
        CmdLoadMedia,
        CmdBlockAd,
        CmdSetContentLoadingPolicy,
        CmdSetEmulation,
        CmdSetEmulationDelays,
        CmdSetInstanceStateDetection,
        CmdSetForceTouch,
        CmdSetCanvasMode,
        CmdSetAudioContextMode,
        CmdSetClientRectangleMode,
        CmdSetTimezone,
        [EnumMember(Value = "CMD_STARTINSTANCE")] CmdStartBrowserInstance,
        CmdStopBrowserInstance,
        CmdRestartBrowserInstance,
        CmdSetCertificate,
    }

    public enum WebBrowserTabActionTypeV4
    {
        [EnumMember(Value = "CMD_NAVIGATE")] GoTo,
    }

    public enum WebBrowserTabManagementActionTypeV4
    {
        [EnumMember(Value = "WB_TAB_NONE")] TabControl,
        ActivateTab,
        Open,
        Close,
    }

    public enum WebBrowserTabSettingsActionTypeV4
    {
        [EnumMember(Value = "CMD_NAVIGATIONTIMEOUT")] SetTabTimeout,
    }
}
