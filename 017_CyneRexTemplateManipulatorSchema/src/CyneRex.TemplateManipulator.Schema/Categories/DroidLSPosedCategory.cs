/*
 * Defines the DroidLSPosedUtils action category for CatalogTarget.RealPhone with five actions:
 * open, restore, backup, settings and info. Each action is given its private builder method, which
 * declares a single variant. Every variant sets the same minimum version string, and none adds a
 * MinVersionWhen rule, so the version never depends on a parameter value. Restore and Backup
 * mirror each other: a required file path, a ModuleName that becomes required only when their
 * "all" flag is false, and that boolean flag. Settings requires ModuleName outright, and Info
 * declares a result slot instead of parameters.
 */
using CyneRex.TemplateManipulator.Droid.Enums.LSPosedUtils;
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4;
using CyneRex.TemplateManipulator.V4.Enums;

namespace CyneRex.TemplateManipulator.Schema.Categories;

public static class DroidLSPosedCategory
{
    public static ActionCategory Build() => Category.Define(ActionAvailableTypeV4.DroidLSPosedUtils)
        .Targets(CatalogTarget.RealPhone)
        .Title("LSPosed")
        .Summary("ZDroid-only: LSPosed module management (open, backup, restore, settings, info). RealPhone devices only — this whole category is absent on emulator devices, where LSPosed work is simply not available and must be reported as unavailable rather than approximated.")
        .Action<LSPosedActionTypeDroid>(LSPosedActionTypeDroid.OpenLSPosedApp, "Open LSPosed app. This is the LSPosed feature — use it, not DroidUtils|StartApp on 'org.lsposed.manager'.", BuildOpen)
        .Action<LSPosedActionTypeDroid>(LSPosedActionTypeDroid.Restore, "Restore LSPosed module.", BuildRestore)
        .Action<LSPosedActionTypeDroid>(LSPosedActionTypeDroid.Backup, "Backup LSPosed module.", BuildBackup)
        .Action<LSPosedActionTypeDroid>(LSPosedActionTypeDroid.Settings, "Configure module settings.", BuildSettings)
        .Action<LSPosedActionTypeDroid>(LSPosedActionTypeDroid.Info, "Get LSPosed info.", BuildInfo)
        .Build();

    private static void BuildOpen(ActionTypeBuilder a) => a
        .Variant(LSPosedActionTypeDroid.OpenLSPosedApp, "Launch the LSPosed app on the device. Real parameter array: [ForceStop].", v => v
            .MinVersion(minVersion: "7.8.13.0")                                              // covers index 7 (ForceStop)
            .Param(ActionLSPosedParametersTypeDroid.ForceStop, p => p
                .OfKind(ParameterKind.Bool)
                .Values("true", "false")
                .Description("If true, force-stop LSPosed first before opening it again.")));

    private static void BuildRestore(ActionTypeBuilder a) => a
        .Variant(LSPosedActionTypeDroid.Restore, "Restore one or all LSPosed modules from a .gz backup file. Real parameter array: [SourceFile, ModuleName, RestoreAll].", v => v
            .MinVersion(minVersion: "7.8.13.0")
            .Param(ActionLSPosedParametersTypeDroid.SourceFile, p => p
                .OfKind(ParameterKind.FilePath)
                .Required()
                .Description("Path to the backup file. Must have a .gz extension (e.g. '/sdcard/lsposed_backup.gz')."))
            .Param(ActionLSPosedParametersTypeDroid.ModuleName, p => p
                .OfKind(ParameterKind.String)
                .RequiredWhen(ActionLSPosedParametersTypeDroid.RestoreAll, "false", "False")
                .Description("Package name of the single module to restore (when RestoreAll=false) — the same identifier form used everywhere in this category, NOT the title shown in the LSPosed UI. ZenvalorDroid's built-in module: \"com.cynerex.zennodroid\" (passing \"ZenvalorDroid\" will not match)."))
            .Param(ActionLSPosedParametersTypeDroid.RestoreAll, p => p
                .OfKind(ParameterKind.Bool)
                .Values("true", "false")
                .Description("If true, restore every module from the backup file.")));

    private static void BuildBackup(ActionTypeBuilder a) => a
        .Variant(LSPosedActionTypeDroid.Backup, "Backup one or all LSPosed modules to a .gz file. Real parameter array: [TargetFile, ModuleName, BackupAll].", v => v
            .MinVersion(minVersion: "7.8.13.0")
            .Param(ActionLSPosedParametersTypeDroid.TargetFile, p => p
                .OfKind(ParameterKind.FilePath)
                .Required()
                .Description("Destination backup file path. Must have a .gz extension (e.g. '/sdcard/lsposed_backup.gz')."))
            .Param(ActionLSPosedParametersTypeDroid.ModuleName, p => p
                .OfKind(ParameterKind.String)
                .RequiredWhen(ActionLSPosedParametersTypeDroid.BackupAll, "false", "False")
                .Description("Package name of the single module to back up (when BackupAll=false) — the same identifier form used everywhere in this category, NOT the title shown in the LSPosed UI. ZenvalorDroid's built-in module: \"com.cynerex.zennodroid\" (passing \"ZenvalorDroid\" will not match)."))
            .Param(ActionLSPosedParametersTypeDroid.BackupAll, p => p
                .OfKind(ParameterKind.Bool)
                .Values("true", "false")
                .Description("If true, back up every installed module.")));

    private static void BuildSettings(ActionTypeBuilder a) => a
        .Variant(LSPosedActionTypeDroid.Settings, "Enable / disable a module for an app, or query its state. Real parameter array: [ModuleName, ModuleState, AppName].", v => v
            .MinVersion(minVersion: "7.8.13.0")
            .Param(ActionLSPosedParametersTypeDroid.ModuleName, p => p
                .OfKind(ParameterKind.String)
                .Required()
                .Description("LSPosed module package name. ZenvalorDroid's built-in module: \"com.cynerex.zennodroid\"."))
            .Param(ActionLSPosedParametersTypeDroid.ModuleState, p => p
                .OfKind(ParameterKind.Bool)
                .Values("true", "false")
                .Description("If true, enable the module for AppName; if false, disable it."))
            .Param(ActionLSPosedParametersTypeDroid.AppName, p => p
                .OfKind(ParameterKind.String)
                .Description("Target app package name (the module is enabled/disabled for this app).")));

    private static void BuildInfo(ActionTypeBuilder a) => a
        .Variant(LSPosedActionTypeDroid.Info, "Get LSPosed runtime info. No parameters; result goes to OutputVariable.", v => v
            .MinVersion(minVersion: "7.8.13.0")
            .Result("OutputVariable", desc: "Variable to receive the LSPosed runtime info string."));
}
