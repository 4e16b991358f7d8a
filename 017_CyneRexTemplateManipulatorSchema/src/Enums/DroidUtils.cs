// Enum library of the action catalog: the enum types and members that the category files name.
// [EnumMember] gives the tag the product uses where it differs from the member name.

using System.Runtime.Serialization;

namespace CyneRex.TemplateManipulator.Droid.Enums.Utils
{
    public enum ActionUtilsParametersTypeDroid
    {
        AppName,
        Longitude,
        Latitude,
        Altitude,
        Bearing,
        Speed,
        WiFiName,
        WiFiBSSID,
        BuildPropFile,
        Zoom,
        ZoomCoordinateX,
        ZoomCoordinateY,
        ZoomRatio,
        CleanCache,
        PhoneNumber,
        Message,
        Clipboard,
        Database,
        SQLiteQuery,
        Json,
        Script,
        PackageFilter,
        FilePath,
        AccountType,
        AccountName,
        AccountPassword,
        AccountMetadata,
        Url,
        AppiumAllowInvisibleViewport,
        AppiumAllowInvisibleElements,
        AppiumIgnoreUnimportantViews,
        UsePermissions,
        UseAccount,
        UseZenvalorBackupModule,
        RunAsRoot,
        ShellDisableCheckConnect,
        Timeout,
        Command,
        ActivityName,
        UseCache,
        SdCard,
        Calabash,
    }

    public enum UtilsActionTypeDroid
    {
        [EnumMember(Value = "Uninstall")] UninstallApp,
        Run,
        SetGEO,
        SetWiFiName,
        ResetGoogleAdvertId,
        SetBuildProp,
        StopApp,
        LayoutXML,
        Zoom,
        CleanApp,
        GetNotifications,
        SendSMSMessage,
        GetCookie,
        GetAddressPort,
        ClearNotifications,
        GetClipboard,
        SetClipboard,
        GetTopPackage,
        ExecuteSQLite3Query,
        ExecuteFridaScript,
        GetListPackages,
        IsAppInstalled,
        GetApk,
        GetAccounts,
        RemoveAccount,
        AddAccount,
        OpenUrl,
        AppiumSettings,
        Backup,
        [EnumMember(Value = "RestoreAppData")] Restore,
        Command,
        StartApp,
        Install,
    }

    public enum UtilsPackageFilterType
    {
        All,
        System,
        User,
    }
}
