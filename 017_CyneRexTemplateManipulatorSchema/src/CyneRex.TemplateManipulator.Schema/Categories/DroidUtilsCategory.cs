/*
 * Defines the catalog entry for the Android device utility action category. A single static Build
 * call sets up the category for the ZDroid target, adds its title and summary, and registers one
 * action per UtilsActionTypeDroid value. Each action is paired with a private builder method. That
 * method receives the ActionTypeBuilder for its action and adds one variant keyed by the same enum
 * value. The variant declares parameters (kind, required flag, allowed values, description) plus
 * optional result slots and minimum-version rules. The builders share no state, so each can be
 * edited on its own.
 */
namespace CyneRex.TemplateManipulator.Schema.Categories
{
    using System;
    using CyneRex.TemplateManipulator.Droid.Enums.Utils;
    using CyneRex.TemplateManipulator.Schema.Builder;
    using CyneRex.TemplateManipulator.Schema.Model;
    using CyneRex.TemplateManipulator.V4;
    using CyneRex.TemplateManipulator.V4.Enums;

    /// <summary>
    /// Holds no fields. Build is the only public member, and each private Build* method is reached
    /// only as the delegate passed to the matching Action call inside Build.
    /// </summary>
    public static class DroidUtilsCategory
    {
        /// <summary>
        /// Builds the whole category in one fluent chain ending in Build(). Each Action call takes
        /// an enum value, a short summary and the method that fills in that action's variant. To
        /// add an action, add an Action line here and a private builder below that uses the same
        /// enum value for its Variant. The category summary points URL opening to OpenUrl instead
        /// of browser navigation, and the OpenUrl and StartApp entries reinforce the same rule.
        /// </summary>
        public static ActionCategory Build() =>
            Category.Define(ActionAvailableTypeV4.Utils)
                .Targets(CatalogTarget.ZDroid)
                .Title(R.Res("Droid utils"))
                .Summary(R.Res("ZDroid-only: device utility actions (install / uninstall / shell / clipboard / cookies / accounts / SQLite / Frida / URL navigation / etc.). IMPORTANT: use OpenUrl to navigate to URLs — do NOT use WebBrowser|CMD_NAVIGATE in ZDroid projects."))

                .Action(UtilsActionTypeDroid.UninstallApp, R.Res("Uninstall app."), BuildUninstall)
                .Action(UtilsActionTypeDroid.Run, R.Res("Run."), BuildRun)
                .Action(UtilsActionTypeDroid.SetGEO, R.Res("Set geolocation."), BuildSetGeo)
                .Action(UtilsActionTypeDroid.SetWiFiName, R.Res("Set Wi-Fi name."), BuildSetWiFiName)

                .Action(UtilsActionTypeDroid.ResetGoogleAdvertId, R.Res("Reset Google Advert ID."), BuildResetGoogleAdvertId)
                .Action(UtilsActionTypeDroid.SetBuildProp, R.Res("Set build.prop value."), BuildSetBuildProp)
                .Action(UtilsActionTypeDroid.StopApp, R.Res("Stop app."), BuildStopApp)
                .Action(UtilsActionTypeDroid.LayoutXML, R.Res("Get layout XML."), BuildLayoutXML)

                .Action(UtilsActionTypeDroid.Zoom, R.Res("Zoom."), BuildZoom)
                .Action(UtilsActionTypeDroid.CleanApp, R.Res("Clean app data."), BuildCleanApp)
                .Action(UtilsActionTypeDroid.GetNotifications, R.Res("Get notifications."), BuildGetNotifications)

                .Action(UtilsActionTypeDroid.SendSMSMessage, R.Res("Deliver an incoming SMS to the device (simulation; nothing is sent out). Requires root."), BuildSendSmsMessage)
                .Action(UtilsActionTypeDroid.GetCookie, R.Res("Get cookie."), BuildGetCookie)
                .Action(UtilsActionTypeDroid.GetAddressPort, R.Res("Get address & port."), BuildGetAddressPort)

                .Action(UtilsActionTypeDroid.ClearNotifications, R.Res("Clear notifications."), BuildClearNotifications)
                .Action(UtilsActionTypeDroid.GetClipboard, R.Res("Get clipboard."), BuildGetClipboard)
                .Action(UtilsActionTypeDroid.SetClipboard, R.Res("Set clipboard."), BuildSetClipboard)
                .Action(UtilsActionTypeDroid.GetTopPackage, R.Res("Get top package."), BuildGetTopPackage)

                .Action(UtilsActionTypeDroid.ExecuteSQLite3Query, R.Res("Execute SQLite3 query."), BuildExecuteSQLite3Query)
                .Action(UtilsActionTypeDroid.ExecuteFridaScript, R.Res("Execute Frida script."), BuildExecuteFridaScript)
                .Action(UtilsActionTypeDroid.GetListPackages, R.Res("Get list of packages."), BuildGetListPackages)
                .Action(UtilsActionTypeDroid.IsAppInstalled, R.Res("Is app installed?"), BuildIsAppInstalled)

                .Action(UtilsActionTypeDroid.GetApk, R.Res("Get APK."), BuildGetApk)
                .Action(UtilsActionTypeDroid.GetAccounts, R.Res("Get accounts."), BuildGetAccounts)
                .Action(UtilsActionTypeDroid.RemoveAccount, R.Res("Remove account."), BuildRemoveAccount)
                .Action(UtilsActionTypeDroid.AddAccount, R.Res("Add account."), BuildAddAccount)

                .Action(UtilsActionTypeDroid.OpenUrl,
                    R.Res("Open URL in browser or app — launches the browser AND navigates to the URL in one step. " +
                        "Do NOT add StartApp before OpenUrl; OpenUrl already starts the browser. " +
                        "Use this — NOT WebBrowser|CMD_NAVIGATE and NOT StartApp+navigate — when the goal is to open a URL."),
                    BuildOpenUrl)
                .Action(UtilsActionTypeDroid.AppiumSettings, R.Res("Appium settings."), BuildAppiumSettings)

                .Action(UtilsActionTypeDroid.Backup, R.Res("Backup app data. UsePermissions/UseAccount → 2.4.4.0; baseline 2.2.4.0."), BuildBackup)
                .Action(UtilsActionTypeDroid.Restore, R.Res("Restore app data. Same conditional set + UseZenvalorBackupModule → 2.4.9.0."), BuildRestore)

                .Action(UtilsActionTypeDroid.Command, R.Res("Run shell command. Never as a substitute for a native action, and never to wipe or factory-reset a device."), BuildCommand)
                .Action(UtilsActionTypeDroid.StartApp, R.Res("Start app. For ordinary apps only — not a stand-in for a gated category such as DroidLSPosed (launching 'org.lsposed.manager' is not the LSPosed feature). RunAsRoot=true → 2.4.1.0; ActivityName non-empty → 2.3.11.0."), BuildStartApp)
                .Action(UtilsActionTypeDroid.Install, R.Res("Install APK. UseCache or RunAsRoot → 2.4.5.0; baseline."), BuildInstall)

                .Build();

        /// <summary>
        /// Declares one variant with a single required string parameter. The variant's description
        /// lists the real parameter array, and each builder here declares its Param calls in that
        /// listed order. Keep the two aligned when adding or reordering parameters.
        /// </summary>
        private static void BuildUninstall(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.UninstallApp, R.Res("Uninstall app. Real parameter array: [AppName]."), v =>
            {
                // AppName is a plain String rather than a path or enum kind, so any package
                // identifier text is accepted at this level.
                v.Param(ActionUtilsParametersTypeDroid.AppName, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Package name (e.g. com.example.app) of the app to uninstall.")));
            });

        /// <summary>
        /// Marks the action Hidden and adds an empty variant whose configure delegate does nothing.
        /// The action stays registered for its enum value but declares no parameters or results.
        /// </summary>
        private static void BuildRun(ActionTypeBuilder a) =>
            a.Hidden("Obsolete no-op action — do not use.")
             .Variant(UtilsActionTypeDroid.Run, R.Res("Run (legacy / no-op; handled elsewhere)."), _ => { });

        /// <summary>
        /// Declares five Double parameters in the order Longitude, Latitude, Altitude, Bearing,
        /// Speed. Only the first two are Required, so a minimal call supplies just the coordinates
        /// and leaves the other three optional.
        /// </summary>
        private static void BuildSetGeo(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.SetGEO, R.Res("Set device geolocation. Real parameter array: [Longitude, Latitude, Altitude, Bearing, Speed]."), v =>
            {
                // Longitude comes first, before Latitude, matching the array order stated in the
                // variant description. Swapping the Param calls would swap the declared positions.
                v.Param(ActionUtilsParametersTypeDroid.Longitude, p => p
                    .OfKind(ParameterKind.Double).Required().Description(R.Res("Longitude in decimal degrees.")))
                 .Param(ActionUtilsParametersTypeDroid.Latitude, p => p
                    .OfKind(ParameterKind.Double).Required().Description(R.Res("Latitude in decimal degrees.")))
                 .Param(ActionUtilsParametersTypeDroid.Altitude, p => p
                    .OfKind(ParameterKind.Double).Description(R.Res("Altitude in meters.")))
                 .Param(ActionUtilsParametersTypeDroid.Bearing, p => p
                    .OfKind(ParameterKind.Double).Description(R.Res("Bearing (heading) in degrees, 0..360.")))
                 .Param(ActionUtilsParametersTypeDroid.Speed, p => p
                    .OfKind(ParameterKind.Double).Description(R.Res("Movement speed in m/s.")));
            });

        /// <summary>
        /// Declares the SSID as required and the BSSID as optional, both as strings, in the order
        /// of the listed parameter array.
        /// </summary>
        private static void BuildSetWiFiName(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.SetWiFiName, R.Res("Set Wi-Fi SSID/BSSID reported by the device. Real parameter array: [WiFiName, WiFiBssid]. Not supported on LDPlayer."), v =>
            {
                // WiFiBSSID is deliberately not Required, so an action can change only the network
                // name.
                v.Param(ActionUtilsParametersTypeDroid.WiFiName, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Wi-Fi SSID to set.")))
                 .Param(ActionUtilsParametersTypeDroid.WiFiBSSID, p => p
                    .OfKind(ParameterKind.String).Description(R.Res("Wi-Fi BSSID (MAC) to set; optional.")));
            });

        /// <summary>
        /// Declares no parameters. The only configuration is a target override on the variant.
        /// </summary>
        private static void BuildResetGoogleAdvertId(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.ResetGoogleAdvertId, R.Res("Reset Google Advertising ID. Real parameter array: []."), v =>
            {
                // Sets the variant's target to ZDroidEmulator, which is distinct from the ZDroid
                // target set for the whole category in Build.
                v.Targets(CatalogTarget.ZDroidEmulator);
            });

        /// <summary>
        /// Hidden like Run, but unlike Run it still declares its one parameter. Existing actions of
        /// this type can therefore still be described even though the action is marked obsolete.
        /// </summary>
        private static void BuildSetBuildProp(ActionTypeBuilder a) =>
            a.Hidden("Obsolete — do not use.")
             .Variant(UtilsActionTypeDroid.SetBuildProp, R.Res("Set values from a custom build.prop file. Real parameter array: [BuildPropFilePath]."), v =>
            {
                // Uses the FilePath kind rather than String, so the parameter is typed as a path
                // to the file holding key=value pairs.
                v.Param(ActionUtilsParametersTypeDroid.BuildPropFile, p => p
                    .OfKind(ParameterKind.FilePath).Required().Description(R.Res("Path to the build.prop file with key=value pairs to apply.")));
            });

        /// <summary>
        /// Same single required AppName shape as UninstallApp, differing only in the enum value and
        /// descriptions.
        /// </summary>
        private static void BuildStopApp(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.StopApp, R.Res("Force-stop app. Real parameter array: [AppName]."), v =>
            {
                // Required, because a force-stop needs a target package.
                v.Param(ActionUtilsParametersTypeDroid.AppName, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Package name of the app to force-stop.")));
            });

        /// <summary>
        /// Declares no input parameters and one result slot. The output is named through Result,
        /// not through Param.
        /// </summary>
        private static void BuildLayoutXML(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.LayoutXML, R.Res("Get current screen layout as XML. Real parameter array: []."), v =>
            {
                // The result key "OutputVariable" is the one most result-producing builders in
                // this class use. BuildGetListPackages is the exception and uses "OutputList".
                v.Result("OutputVariable", R.Res("Variable to receive the layout XML."));
            });

        /// <summary>
        /// Declares a pinch gesture with a direction flag, a centre point in pixels and an optional
        /// ratio, gated by a fixed minimum version.
        /// </summary>
        private static void BuildZoom(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.Zoom, R.Res("Pinch-zoom gesture. Real parameter array: [Zoom, ZoomCoordinateX, ZoomCoordinateY, ZoomRatio]."), v =>
            {
                v.MinVersion("7.4.0.0")
                 .Param(ActionUtilsParametersTypeDroid.Zoom, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false").Required()
                    .Description(R.Res("Zoom direction: true = zoom in, false = zoom out.")))
                 .Param(ActionUtilsParametersTypeDroid.ZoomCoordinateX, p => p
                    .OfKind(ParameterKind.Int).Required().Description(R.Res("Center X coordinate of the gesture (px).")))
                 .Param(ActionUtilsParametersTypeDroid.ZoomCoordinateY, p => p
                    .OfKind(ParameterKind.Int).Required().Description(R.Res("Center Y coordinate of the gesture (px).")))
                 .Param(ActionUtilsParametersTypeDroid.ZoomRatio, p => p
                    .OfKind(ParameterKind.Double).Description(R.Res("Zoom ratio (multiplier).")));
            });

        /// <summary>
        /// Declares AppName plus an optional CleanCache flag whose omitted or empty value is
        /// described as a full data wipe. The parameter description therefore asks for the flag to
        /// be set explicitly.
        /// </summary>
        private static void BuildCleanApp(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.CleanApp, R.Res("Clear app data and/or cache. Real parameter array: [AppName, CleanCacheOnly]."), v =>
            {
                // CleanCache is not marked Required, so the schema alone does not force a value.
                // For a cache-only request the intended setting is "true"; leaving it empty falls
                // back to the destructive full wipe described in its text.
                v.MinVersion("7.4.1.0")
                 .Param(ActionUtilsParametersTypeDroid.AppName, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Package name of the target app.")))
                 .Param(ActionUtilsParametersTypeDroid.CleanCache, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description(R.Res("Controls what is cleared: true = only the app cache is cleared; false = the full app data is wiped (also removes the cache). Default when omitted or empty is false (full data wipe). Always set it explicitly to match the request — false for 'clear app data', true for 'clear cache only'. Because the default is the destructive false, omitting it on a cache-only request would wipe ALL data instead of just the cache.")));
            });

        /// <summary>
        /// AppName is optional here, unlike the action builders above it. An empty value means all
        /// apps, and the JSON result example shows the object fields one notification carries.
        /// </summary>
        private static void BuildGetNotifications(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.GetNotifications, R.Res("Read currently displayed notifications as JSON. Real parameter array: [AppName]."), v =>
            {
                // The result description's example array gives the expected shape of the output
                // string, with fields time, humanTime, appInfo, title and text per element.
                v.MinVersion("7.7.2.0")
                 .Param(ActionUtilsParametersTypeDroid.AppName, p => p
                    .OfKind(ParameterKind.String).Description(R.Res("Package name to filter notifications by; empty for all apps.")))
                 .Result("OutputVariable", R.Res("Variable to receive notifications as a JSON array string. Example: [{\"time\":1780483809822,\"humanTime\":\"03.06.2026 13:50:09\",\"appInfo\":\"android\",\"title\":\"Title\",\"text\":\"Body\"}, ...]"));
            });

        private static void BuildSendSmsMessage(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.SendSMSMessage,
                    R.Res("Deliver an SMS TO the device — this SIMULATES AN INCOMING message, it does NOT send anything out. The message appears on the device as if a third party had texted it; no SMS leaves the device, no carrier is involved and nothing is delivered to the number supplied. " +
                          "Requires root on the device. Real parameter array: [PhoneNumber, Message]."),
                    v => v.MinVersion("7.7.2.0")
                          .Param(ActionUtilsParametersTypeDroid.PhoneNumber, p => p
                              .OfKind(ParameterKind.String).Required()
                              .Description(R.Res("The SENDER the message should appear to come from — the 'from' shown on the device, NOT a destination. Accepts an alphanumeric sender id as well as a number (e.g. 'VK.RU' behaves like a real short-code sender).")))
                          .Param(ActionUtilsParametersTypeDroid.Message, p => p
                              .OfKind(ParameterKind.String).Required().Description(R.Res("Body of the incoming message."))));

        /// <summary>
        /// Declares one required package name and a single result whose description spells out
        /// every field of a cookie element. That includes both a plaintext value and an
        /// encrypted_value, passed through unchanged.
        /// </summary>
        private static void BuildGetCookie(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.GetCookie, R.Res("Read cookies of the in-app WebView. Real parameter array: [AppName]."), v =>
            {
                // The result text states which of value and encrypted_value carries data depends
                // on the stored browser data, with the other returned as an empty string.
                // Consumers must check both fields rather than assume one.
                v.MinVersion("7.7.6.0")
                 .Param(ActionUtilsParametersTypeDroid.AppName, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Package name of the app whose WebView cookies should be read.")))
                 .Result("OutputVariable", R.Res("Variable to receive cookies as a JSON array string. Each element: {\"domain\":string, \"name\":string, \"value\":string, \"path\":string, \"expirationDate\":number (Unix seconds), \"httpOnly\":bool, \"secure\":bool, \"sameSite\":string (None|Lax|Strict|Unspecified), \"creation_utc\":number (Unix seconds), \"last_access_utc\":number (Unix seconds), \"top_frame_site_key\":string, \"encrypted_value\":string, \"has_expires\":0|1, \"is_persistent\":0|1, \"priority\":number, \"source_scheme\":number, \"source_port\":number, \"is_same_party\":0|1}. Both the plaintext and the encrypted field are passed through exactly as the browser stored them: whichever one the browser populated is the one that carries data, and the other comes back as an empty string. Which of the two is filled depends on the browser build and Android version, so do NOT assume either is always the populated one, and do NOT claim the value is unreadable. No decryption is performed by this action and none is offered."));
            });

        private static void BuildGetAddressPort(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.GetAddressPort, R.Res("Get device address and ADB port. Real parameter array: []."), v =>
            {
                // No Param calls, so the parameter array for this action is empty, as its
                // description states.
                v.MinVersion("7.7.6.0")
                 .Result("OutputVariable", R.Res("Variable to receive the address:port string."));
            });

        /// <summary>
        /// Mirrors GetNotifications. AppName is optional, and an empty value applies the action to
        /// all apps, but no result slot is declared.
        /// </summary>
        private static void BuildClearNotifications(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.ClearNotifications, R.Res("Clear notifications. Real parameter array: [AppName]."), v =>
            {
                v.MinVersion("7.7.6.0")
                 .Param(ActionUtilsParametersTypeDroid.AppName, p => p
                    .OfKind(ParameterKind.String).Description(R.Res("Package name to clear notifications for; empty for all apps.")));
            });

        /// <summary>
        /// Result-only variant: no input parameters, one string output.
        /// </summary>
        private static void BuildGetClipboard(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.GetClipboard, R.Res("Read clipboard contents. Real parameter array: []."), v =>
            {
                v.MinVersion("7.7.6.0")
                 .Result("OutputVariable", R.Res("Variable to receive clipboard text."));
            });

        /// <summary>
        /// One required string parameter holding the text to place on the clipboard; no result
        /// slot.
        /// </summary>
        private static void BuildSetClipboard(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.SetClipboard, R.Res("Set clipboard contents. Real parameter array: [Clipboard]."), v =>
            {
                // Marked Required; the action declares no other input.
                v.MinVersion("7.7.6.0")
                 .Param(ActionUtilsParametersTypeDroid.Clipboard, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Text to put into the device clipboard.")));
            });

        /// <summary>
        /// Result-only variant returning the foreground package name as a string.
        /// </summary>
        private static void BuildGetTopPackage(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.GetTopPackage, R.Res("Get the package name of the app currently in the foreground. Real parameter array: []."), v =>
            {
                v.MinVersion("7.7.6.0")
                 .Result("OutputVariable", R.Res("Variable to receive the foreground package name."));
            });

        /// <summary>
        /// Declares a database path, a query and an optional Json flag, plus a result slot. The
        /// description's array names DataBase and Query, while the enum members used are Database
        /// and SQLiteQuery.
        /// </summary>
        private static void BuildExecuteSQLite3Query(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.ExecuteSQLite3Query, R.Res("Execute a SQLite3 query against an on-device database. Real parameter array: [DataBase, Query, Json]."), v =>
            {
                // Database uses the FilePath kind and the query uses String. Json is an optional
                // Bool: "true" asks for JSON output, and otherwise the result is plain text.
                v.MinVersion("7.7.6.0")
                 .Param(ActionUtilsParametersTypeDroid.Database, p => p
                    .OfKind(ParameterKind.FilePath).Required().Description(R.Res("On-device path to the SQLite database file.")))
                 .Param(ActionUtilsParametersTypeDroid.SQLiteQuery, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("SQL query to execute.")))
                 .Param(ActionUtilsParametersTypeDroid.Json, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description(R.Res("If true, return the result as JSON; otherwise as plain text.")))
                 .Result("OutputVariable", R.Res("Variable to receive the query result."));
            });

        /// <summary>
        /// Two required strings: the target package and the script body. No result slot is declared
        /// for the script's output.
        /// </summary>
        private static void BuildExecuteFridaScript(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.ExecuteFridaScript, R.Res("Inject and run a Frida script in the target app. Real parameter array: [AppName, Script]."), v =>
            {
                // Both parameters are Required, so a script cannot be declared without a target
                // package.
                v.MinVersion("7.7.6.0")
                 .Param(ActionUtilsParametersTypeDroid.AppName, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Package name of the target app for Frida instrumentation.")))
                 .Param(ActionUtilsParametersTypeDroid.Script, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Frida script body (JavaScript).")));
            });

        /// <summary>
        /// Its one optional parameter is an Enum, and its output goes to a list result keyed
        /// "OutputList". It is the only builder in this class that uses that key.
        /// </summary>
        private static void BuildGetListPackages(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.GetListPackages, R.Res("List installed packages. Real parameter array: [PackageFilter]. Output goes to a ZP List (result key: OutputList), NOT a string variable."), v =>
            {
                // Values<UtilsPackageFilterType>() takes the allowed values from the enum type
                // instead of a literal list, so adding an enum member extends the accepted
                // filters.
                v.MinVersion("7.7.6.0")
                 .Param(ActionUtilsParametersTypeDroid.PackageFilter, p => p
                    .OfKind(ParameterKind.Enum).Values<UtilsPackageFilterType>()
                    .Description(R.Res("Which packages to include: All / System / User.")))
                 .Result("OutputList", R.Res("ZenvalorPoster LIST variable to receive package names. Result key must be 'OutputList', NOT 'OutputVariable'."));
            });

        /// <summary>
        /// Declares a required package name and deliberately no Result call. The outcome is
        /// reported through the action's success and error branches, as its description explains.
        /// </summary>
        private static void BuildIsAppInstalled(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.IsAppInstalled, R.Res("Check whether the given package is installed. Real parameter array: [AppName]. The result is delivered via the action's OnSuccess/OnError branches — this action has NO output variable. Do NOT create a result variable for it."), v =>
            {
                // Adding a Result here would contradict the variant description, which tells
                // consumers not to create an output variable.
                v.MinVersion("7.7.6.0")
                 .Param(ActionUtilsParametersTypeDroid.AppName, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Package name to check.")));
            });

        /// <summary>
        /// Declares the package to export and a destination path on the host machine, both
        /// required.
        /// </summary>
        private static void BuildGetApk(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.GetApk, R.Res("Pull the APK of an installed app to host. Real parameter array: [AppName, FilePath]."), v =>
            {
                // FilePath here is described as a host path, while in Backup and Restore the same
                // enum member is described as an on-device path. Its meaning depends on the
                // action.
                v.MinVersion("7.7.9.0")
                 .Param(ActionUtilsParametersTypeDroid.AppName, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Package name whose APK should be exported.")))
                 .Param(ActionUtilsParametersTypeDroid.FilePath, p => p
                    .OfKind(ParameterKind.FilePath).Required().Description(R.Res("Windows path on the host PC where the APK will be saved (e.g. 'C:\\backup\\app.apk'). Must be a local Windows path, NOT a device path.")));
            });

        /// <summary>
        /// AppName is Required and its description also forbids an empty value. AccountType is an
        /// optional filter, and the JSON result example shows name, type, password and metadata per
        /// account.
        /// </summary>
        private static void BuildGetAccounts(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.GetAccounts, R.Res("List on-device accounts. Real parameter array: [AppName, AccountType]."), v =>
            {
                v.MinVersion("7.7.12.0")
                 .Param(ActionUtilsParametersTypeDroid.AppName, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Package name to scope the account lookup to (e.g. 'com.yandex.browser'). Must not be empty.")))
                 .Param(ActionUtilsParametersTypeDroid.AccountType, p => p
                    .OfKind(ParameterKind.String).Description(R.Res("Optional account type filter (e.g. 'com.google').")))
                 .Result("OutputVariable", R.Res("Variable to receive accounts as a JSON array string. Example: [{\"name\":\"user@gmail.com\",\"type\":\"com.google\",\"password\":null,\"metadata\":\"...\"}]"));
            });

        /// <summary>
        /// Both the account name and type are Required, so removal is keyed on the name and type
        /// pair.
        /// </summary>
        private static void BuildRemoveAccount(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.RemoveAccount, R.Res("Remove a device account. Real parameter array: [AccountName, AccountType]."), v =>
            {
                // Unlike GetAccounts, this action takes no AppName.
                v.MinVersion("7.7.12.0")
                 .Param(ActionUtilsParametersTypeDroid.AccountName, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Account name (typically email).")))
                 .Param(ActionUtilsParametersTypeDroid.AccountType, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Account type (e.g. com.google).")));
            });

        /// <summary>
        /// Declares name and type as required and password and metadata as optional, in the order
        /// of the listed parameter array.
        /// </summary>
        private static void BuildAddAccount(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.AddAccount, R.Res("Add a device account. Real parameter array: [AccountName, AccountType, AccountPassword, AccountMetadata]."), v =>
            {
                // AccountPassword and AccountMetadata are optional, so an account can be declared
                // from name and type alone.
                v.MinVersion("7.8.8.0")
                 .Param(ActionUtilsParametersTypeDroid.AccountName, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Account name (typically email).")))
                 .Param(ActionUtilsParametersTypeDroid.AccountType, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Account type (e.g. com.google).")))
                 .Param(ActionUtilsParametersTypeDroid.AccountPassword, p => p
                    .OfKind(ParameterKind.String).Description(R.Res("Account password (if applicable).")))
                 .Param(ActionUtilsParametersTypeDroid.AccountMetadata, p => p
                    .OfKind(ParameterKind.String).Description(R.Res("Optional extra metadata (auth token, JSON, etc.).")));
            });

        /// <summary>
        /// Declares a required URL and an optional browser package. An empty package means the
        /// system default browser. The description states this one action both starts the browser
        /// and navigates.
        /// </summary>
        private static void BuildOpenUrl(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.OpenUrl, R.Res("Open a URL in the system browser or in the specified app — starts the browser AND navigates in one step. Do NOT add StartApp before this action. ZDroid equivalent of WebBrowser|CMD_NAVIGATE — use this action for URL navigation in ZDroid projects. Real parameter array: [Url, AppName]."), v =>
            {
                v.MinVersion("7.7.18.1")
                 .Param(ActionUtilsParametersTypeDroid.Url, p => p
                    .OfKind(ParameterKind.Url).Required().Description(R.Res("URL to open.")))
                 .Param(ActionUtilsParametersTypeDroid.AppName, p => p
                    .OfKind(ParameterKind.String)
                    .Description(R.Res("Package name of the app (browser) to open the URL in. Empty = system default browser. Browser packages: 'com.yandex.browser' (Yandex), 'com.android.chrome' (Chrome), 'org.mozilla.firefox' (Firefox), 'com.opera.browser' (Opera).")));
            });

        /// <summary>
        /// Declares three optional Bool switches for Appium runtime settings, each limited to
        /// "true" or "false", with no result slot.
        /// </summary>
        private static void BuildAppiumSettings(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.AppiumSettings, R.Res("Tweak Appium runtime settings. Real parameter array: [AllowInvisibleViewport, AllowInvisibleElements, IgnoreUnimportantViews]."), v =>
            {
                // None of the three flags is Required, so an action may change any subset of the
                // settings.
                v.MinVersion("7.8.7.0")
                 .Param(ActionUtilsParametersTypeDroid.AppiumAllowInvisibleViewport, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description(R.Res("If true, Appium considers elements outside the viewport.")))
                 .Param(ActionUtilsParametersTypeDroid.AppiumAllowInvisibleElements, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description(R.Res("If true, invisible elements are exposed to the layout XML.")))
                 .Param(ActionUtilsParametersTypeDroid.AppiumIgnoreUnimportantViews, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description(R.Res("If true, views marked as unimportant for accessibility are skipped.")));
            });

        private static void BuildBackup(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.Backup, R.Res("Backup app data to a .tar.gz file. Real parameter array: [AppName, FilePath, UsePermissions, UseAccount, AccountType]. Baseline 2.2.4.0; UsePermissions/UseAccount=true → 2.4.4.0."), v =>
            {
                // Each MinVersionWhen call lists both "true" and "True" as matching values, so
                // either capitalisation triggers the higher version. RequiredWhen on AccountType
                // uses the same two literals, so AccountType becomes required exactly when
                // UseAccount is set.
                v.MinVersion("7.4.1.0")
                 .MinVersionWhen(ActionUtilsParametersTypeDroid.UsePermissions, "7.8.8.0", "true", "True")
                 .MinVersionWhen(ActionUtilsParametersTypeDroid.UseAccount,     "7.8.8.0", "true", "True")
                 .Param(ActionUtilsParametersTypeDroid.AppName, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Package name of the app to back up.")))
                 .Param(ActionUtilsParametersTypeDroid.FilePath, p => p
                    .OfKind(ParameterKind.FilePath).Required().Description(R.Res("On-device path for the backup archive. Must have a .tar.gz extension (e.g. '/sdcard/backup.tar.gz').")))
                 .Param(ActionUtilsParametersTypeDroid.UsePermissions, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description(R.Res("If true, also capture granted runtime permissions. true → ZDroid 2.4.4.0+.")))
                 .Param(ActionUtilsParametersTypeDroid.UseAccount, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description(R.Res("If true, also capture the linked account state. true → ZDroid 2.4.4.0+.")))
                 .Param(ActionUtilsParametersTypeDroid.AccountType, p => p
                    .OfKind(ParameterKind.String).RequiredWhen(ActionUtilsParametersTypeDroid.UseAccount, "true", "True")
                    .Description(R.Res("Account type to back up; required when UseAccount=true.")));
            });

        private static void BuildRestore(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.Restore, R.Res("Restore app data from a .tar.gz file. Real parameter array: [AppName, FilePath, UsePermissions, UseAccount, UseZenvalorBackupModule]. Baseline 2.2.4.0; UsePermissions/UseAccount=true → 2.4.4.0; UseZenvalorBackupModule=true → 2.4.9.0."), v =>
            {
                v.MinVersion("7.4.1.0")
                 .MinVersionWhen(ActionUtilsParametersTypeDroid.UsePermissions,        "7.8.8.0",  "true", "True")
                 .MinVersionWhen(ActionUtilsParametersTypeDroid.UseAccount,            "7.8.8.0",  "true", "True")
                 .MinVersionWhen(ActionUtilsParametersTypeDroid.UseZenvalorBackupModule,  "7.8.16.0", "true", "True")
                 .Param(ActionUtilsParametersTypeDroid.AppName, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Package name of the app to restore.")))
                 .Param(ActionUtilsParametersTypeDroid.FilePath, p => p
                    .OfKind(ParameterKind.FilePath).Required().Description(R.Res("On-device path of the backup archive to restore from. Must have a .tar.gz extension (e.g. '/sdcard/backup.tar.gz').")))
                 .Param(ActionUtilsParametersTypeDroid.UsePermissions, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description(R.Res("If true, also restore granted runtime permissions. true → ZDroid 2.4.4.0+.")))
                 .Param(ActionUtilsParametersTypeDroid.UseAccount, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description(R.Res("If true, also restore the linked account state. true → ZDroid 2.4.4.0+.")))
                 .Param(ActionUtilsParametersTypeDroid.UseZenvalorBackupModule, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description(R.Res("If true, use the Zenvalor backup module instead of the system one. true → ZDroid 2.4.9.0+.")));
            });

        /// <summary>
        /// Declares a shell command with an optional timeout, root flag and connection-check flag,
        /// and captures stdout in a result slot. Its description restricts which commands may be
        /// used and when a native action must be preferred.
        /// </summary>
        private static void BuildCommand(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.Command, R.Res("Run shell command. NOT a replacement for a native action: if a dedicated action exists for the task, use it — and if the dedicated action is missing from this catalog because it belongs to the other device subtype, the capability is unavailable here and must be reported as such, never re-implemented as a shell command. Device-destroying commands are forbidden through this action: 'am broadcast … MASTER_CLEAR', 'recovery --wipe_data', 'pm clear' of foreign app data and 'rm -rf' over device storage are NOT a factory reset — AvdManager|FactoryReset is the only supported reset, it exists on emulator devices only, and on a real phone these commands irreversibly destroy the user's device. Real parameter array: [Command, Timeout, RunAsRoot, ShellDisableCheckConnect]. Baseline 2.2.0.0; Timeout non-empty → 2.3.2.0; RunAsRoot=true OR ShellDisableCheckConnect=true → 2.4.1.0."), v =>
            {
                v.MinVersionWhen(ActionUtilsParametersTypeDroid.RunAsRoot,                "7.8.4.0", "true", "True")
                 .MinVersionWhen(ActionUtilsParametersTypeDroid.ShellDisableCheckConnect, "7.8.4.0", "true", "True")
                 .MinVersionWhenNotEmpty(ActionUtilsParametersTypeDroid.Timeout,                      "7.7.2.0")
                 .Param(ActionUtilsParametersTypeDroid.Command, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Shell command to execute via adb shell.")))
                 .Param(ActionUtilsParametersTypeDroid.Timeout, p => p
                    .OfKind(ParameterKind.Int).Description(R.Res("Maximum time to wait for the command to finish (ms). Non-empty → ZDroid 2.3.2.0+.")))
                 .Param(ActionUtilsParametersTypeDroid.RunAsRoot, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description(R.Res("If true, run the command as root (su). true → ZDroid 2.4.1.0+.")))
                 .Param(ActionUtilsParametersTypeDroid.ShellDisableCheckConnect, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description(R.Res("If true, skip the pre-execution adb-connect check. true → ZDroid 2.4.1.0+.")))
                 .Result("OutputVariable", R.Res("Variable to receive the command stdout."));
            });

        /// <summary>
        /// Declares the package to launch, an optional activity name and a root flag. The long
        /// description keeps this action to ordinary app launches and sends URL opening to OpenUrl.
        /// </summary>
        private static void BuildStartApp(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.StartApp, R.Res("Start an app (bring it to foreground without navigating to a URL). Use when you need to open an app with no URL involved. If you need to open a browser to a specific URL, use OpenUrl instead — it starts the browser AND navigates in one step. Only for ORDINARY apps: do NOT use this action to stand in for a ZenvalorDroid feature that has its own category. In particular, starting 'org.lsposed.manager' is NOT the LSPosed feature — LSPosed is the DroidLSPosed category (open / backup / restore modules, module settings, info), which exists only on RealPhone devices. If DroidLSPosed is absent from this catalog, the request cannot be fulfilled on this device type; report that instead of launching the package. Real parameter array: [AppName, ActivityName, RunAsRoot]. ActivityName non-empty → 2.3.11.0; RunAsRoot=true → 2.4.1.0."), v =>
            {
                v.MinVersionWhen(ActionUtilsParametersTypeDroid.RunAsRoot,    "7.8.4.0", "true", "True")
                 .MinVersionWhenNotEmpty(ActionUtilsParametersTypeDroid.ActivityName, "7.7.18.1")
                 .Param(ActionUtilsParametersTypeDroid.AppName, p => p
                    .OfKind(ParameterKind.String).Required().Description(R.Res("Package name of the app to start.")))
                 .Param(ActionUtilsParametersTypeDroid.ActivityName, p => p
                    .OfKind(ParameterKind.String).Description(R.Res("Optional fully-qualified activity name to launch. Non-empty → ZDroid 2.3.11.0+.")))
                 .Param(ActionUtilsParametersTypeDroid.RunAsRoot, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description(R.Res("If true, start the activity as root. true → ZDroid 2.4.1.0+.")));
            });

        /// <summary>
        /// Declares the host-side APK path, two hidden obsolete flags and two version-gated flags.
        /// The hidden ones keep their slots so the parameter order [FilePath, SdCard, Calabash,
        /// UseCache, RunAsRoot] stays intact.
        /// </summary>
        private static void BuildInstall(ActionTypeBuilder a) =>
            a.Variant(UtilsActionTypeDroid.Install, R.Res("Install APK. Real parameter array: [FilePath, SdCard, Calabash, UseCache, RunAsRoot]. UseCache=true OR RunAsRoot=true → 2.4.5.0; baseline 2.2.0.0."), v =>
            {
                v.MinVersionWhen(ActionUtilsParametersTypeDroid.UseCache,  "7.8.10.0", "true", "True")
                 .MinVersionWhen(ActionUtilsParametersTypeDroid.RunAsRoot, "7.8.10.0", "true", "True")
                 .Param(ActionUtilsParametersTypeDroid.FilePath, p => p
                    .OfKind(ParameterKind.FilePath).Required().Description(R.Res("Windows path on the host PC to the APK file to install (e.g. 'C:\\apps\\app.apk'). Must be a local Windows path, NOT a device path.")))
                 .Param(ActionUtilsParametersTypeDroid.SdCard, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false").Hidden()
                    .Description(R.Res("Obsolete — do not use.")))
                 .Param(ActionUtilsParametersTypeDroid.Calabash, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false").Hidden()
                    .Description(R.Res("Obsolete — do not use.")))
                 .Param(ActionUtilsParametersTypeDroid.UseCache, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description(R.Res("If true, reuse a cached push of the APK. true → ZDroid 2.4.5.0+.")))
                 .Param(ActionUtilsParametersTypeDroid.RunAsRoot, p => p
                    .OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description(R.Res("If true, perform the install as root. RealPhone only. true → ZDroid 2.4.5.0+.")));
            });
    }
}
