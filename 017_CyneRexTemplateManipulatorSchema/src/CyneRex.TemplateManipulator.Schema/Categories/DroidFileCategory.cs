/*
 * Defines the DroidFile action category for CatalogTarget.ZDroid with two actions, Push and Pull,
 * and ends the fluent chain with Build() to produce the ActionCategory. Each action is given its
 * private builder method, which declares one variant. Both variants use the same three-parameter
 * order, [SourceFile, TargetFile, RunAsRoot], and the same pair of minimum-version rules. They
 * differ only in which path is of kind FilePath (the PC side) and which is of kind String (the
 * device side), so the two kinds swap between Push and Pull.
 */
using CyneRex.TemplateManipulator.Droid.Enums.File;
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4;
using CyneRex.TemplateManipulator.V4.Enums;

namespace CyneRex.TemplateManipulator.Schema.Categories;

public static class DroidFileCategory
{
    public static ActionCategory Build() => Category.Define(ActionAvailableTypeV4.DroidFile)
        .Targets(CatalogTarget.ZDroid)
        .Title("Droid file")
        .Summary("ZDroid-only: push / pull files between PC and the device.")
        .Action<FileActionTypeDroid>(FileActionTypeDroid.Push, "Push file — copy a file from PC to the Android device.", BuildPush)
        .Action<FileActionTypeDroid>(FileActionTypeDroid.Pull, "Pull file — copy a file from the Android device to PC.", BuildPull)
        .Build();

    private static void BuildPush(ActionTypeBuilder a) => a
        .Variant(FileActionTypeDroid.Push, "Copy a file from PC to the device. Real parameter array: [SourceFile, TargetFile, RunAsRoot]. Baseline 2.3.7.0; RunAsRoot=true → 2.4.4.0.", v => v
            .MinVersion(minVersion: "7.7.9.0")                                               // covers index 0 (SourceFile), index 1 (TargetFile)
            .MinVersionWhen(ActionFileParametersTypeDroid.RunAsRoot, "7.8.8.0", "true", "True")
            .Param(ActionFileParametersTypeDroid.SourceFile, p => p
                .OfKind(ParameterKind.FilePath)
                .Required()
                .Description("Local file path on the PC."))
            .Param(ActionFileParametersTypeDroid.TargetFile, p => p
                .OfKind(ParameterKind.String)
                .Required()
                .Description("Destination path on the Android device."))
            .Param(ActionFileParametersTypeDroid.RunAsRoot, p => p
                .OfKind(ParameterKind.Bool)
                .Values("true", "false")
                .Description("If true, push as root (requires a rooted device).")));

    private static void BuildPull(ActionTypeBuilder a) => a
        .Variant(FileActionTypeDroid.Pull, "Copy a file from the device to PC. Real parameter array: [SourceFile, TargetFile, RunAsRoot]. Baseline 2.3.7.0; RunAsRoot=true → 2.4.4.0.", v => v
            .MinVersion(minVersion: "7.7.9.0")                                               // covers index 0 (SourceFile), index 1 (TargetFile)
            .MinVersionWhen(ActionFileParametersTypeDroid.RunAsRoot, "7.8.8.0", "true", "True")
            .Param(ActionFileParametersTypeDroid.SourceFile, p => p
                .OfKind(ParameterKind.String)
                .Required()
                .Description("Source path on the Android device."))
            .Param(ActionFileParametersTypeDroid.TargetFile, p => p
                .OfKind(ParameterKind.FilePath)
                .Required()
                .Description("Local destination file path on the PC."))
            .Param(ActionFileParametersTypeDroid.RunAsRoot, p => p
                .OfKind(ParameterKind.Bool)
                .Values("true", "false")
                .Description("If true, pull as root (requires a rooted device).")));
}
