/*
 * Builds the schema catalog entry for the Profile action category. A single chain keyed by
 * ActionAvailableTypeV4.Profile sets a title and a summary, then registers five actions. Each
 * action pairs a ProfileActionTypeV4 value and a one-line description with a private method that
 * fills in an ActionTypeBuilder. Each of those methods adds exactly one variant for its value.
 * Inside the variant it declares the parameters with their kind, required flag, allowed literal
 * values and description. The two folder-era variants carry a fixed minimum version, and the load
 * variant ties its minimum version to one parameter's value.
 */
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.Profile;
using ParamKind = CyneRex.TemplateManipulator.Schema.Model.ParameterKind;

namespace CyneRex.TemplateManipulator.Schema.Categories;

/// <summary>
/// Has no fields, so nothing is shared between calls, and the five private builder methods are
/// reached only through the Action registrations in Build. Save and SaveProfile share Path,
/// SaveProxy and SaveVariables, but the folder variant omits the nine other Save flags and requires
/// version 7.3.1.0. Its own description string records that Path sits on action.Parameters rather
/// than in the parameter array, whose real layout it gives as [SaveProxy, SaveVariables].
/// ChangeFields declares a single required String, RegenParams, and its description gives the row
/// layout Param;Field;ChangeType;CustomValue.
/// </summary>
public static class ProfileCategory
{
    public static ActionCategory Build() => Category.Define(ActionAvailableTypeV4.Profile)
        .Title("Profile")
        .Summary("Browser-profile lifecycle: save, load, update and reassign profile fields.")

        .Action<ProfileActionTypeV4>(ProfileActionTypeV4.Save,
            "Save profile — save the current browser profile to a file.", BuildSaveProfile)
        .Action<ProfileActionTypeV4>(ProfileActionTypeV4.SaveProfile,
            "Save profile (folder) — save a folder-based browser profile.", BuildSaveProfileDir)
        .Action<ProfileActionTypeV4>(ProfileActionTypeV4.Load,
            "Load profile — load a browser profile from file.", BuildLoadProfile)
        .Action<ProfileActionTypeV4>(ProfileActionTypeV4.ChangeFields,
            "Change fields — reassign profile fields (regenerate selected ones).", BuildChangeFields)
        .Action<ProfileActionTypeV4>(ProfileActionTypeV4.Update,
            "Update profile — refresh values for the current profile.", BuildUpdateProfile)

        .Build();

    // --- Save (ProfileActionTypeV4.Save = 1) ----------------------------------
    private static void BuildSaveProfile(ActionTypeBuilder a) => a
        .Variant(ProfileActionTypeV4.Save,
            "Save the current browser profile to a single .zpprofile file.",
            v => v
                .Param(ActionProfileParametersTypeV4.Path, p => p
                    .OfKind(ParamKind.FilePath).Required().Description("Destination file path."))
                .Param(ActionProfileParametersTypeV4.SaveProxy, p => p
                    .OfKind(ParamKind.Bool).Values("true", "false")
                    .Description("Persist the proxy configuration in the profile."))
                .Param(ActionProfileParametersTypeV4.SavePlugins, p => p
                    .OfKind(ParamKind.Bool).Values("true", "false")
                    .Description("Persist plugin/extension settings."))
                .Param(ActionProfileParametersTypeV4.SaveLocalStorage, p => p
                    .OfKind(ParamKind.Bool).Values("true", "false")
                    .Description("Persist localStorage data."))
                .Param(ActionProfileParametersTypeV4.SaveTimeZone, p => p
                    .OfKind(ParamKind.Bool).Values("true", "false")
                    .Description("Persist timezone setting."))
                .Param(ActionProfileParametersTypeV4.SaveGeolocation, p => p
                    .OfKind(ParamKind.Bool).Values("true", "false")
                    .Description("Persist geolocation."))
                .Param(ActionProfileParametersTypeV4.SaveSuperCookies, p => p
                    .OfKind(ParamKind.Bool).Values("true", "false")
                    .Description("Persist supercookie data."))
                .Param(ActionProfileParametersTypeV4.SaveFonts, p => p
                    .OfKind(ParamKind.Bool).Values("true", "false")
                    .Description("Persist the font set."))
                .Param(ActionProfileParametersTypeV4.SaveWebRTCSettings, p => p
                    .OfKind(ParamKind.Bool).Values("true", "false")
                    .Description("Persist WebRTC settings."))
                .Param(ActionProfileParametersTypeV4.SaveIndexedDB, p => p
                    .OfKind(ParamKind.Bool).Values("true", "false")
                    .Description("Persist IndexedDB data."))
                .Param(ActionProfileParametersTypeV4.SaveVariables, p => p
                    .OfKind(ParamKind.String)
                    .Description("Comma-separated list of project variables to embed in the profile.")));

    // --- Save (folder-based profile) (ProfileActionTypeV4.SaveProfile = 4) ----
    private static void BuildSaveProfileDir(ActionTypeBuilder a) => a
        .Variant(ProfileActionTypeV4.SaveProfile,
            "Save the current browser folder-profile to a directory. Real parameter array is [SaveProxy, SaveVariables]; Path lives on action.Parameters but is read outside the array.",
            v => v
                .MinVersion("7.3.1.0")
                .Param(ActionProfileParametersTypeV4.Path, p => p
                    .OfKind(ParamKind.FilePath).Required()
                    .Description("Destination directory path. Stored on action.Parameters (read directly, not via the parameter array)."))
                .Param(ActionProfileParametersTypeV4.SaveProxy, p => p
                    .OfKind(ParamKind.Bool).Values("true", "false")
                    .Description("Persist the proxy configuration."))
                .Param(ActionProfileParametersTypeV4.SaveVariables, p => p
                    .OfKind(ParamKind.String)
                    .Description("Comma-separated list of project variables to embed.")));

    // --- Load (ProfileActionTypeV4.Load = 0) ------------------------------------
    private static void BuildLoadProfile(ActionTypeBuilder a) => a
        .Variant(ProfileActionTypeV4.Load,
            "Load a browser profile from file.",
            v => v
                .MinVersionWhen(ActionProfileParametersTypeV4.RaiseExceptionIfProfileNotValid, "7.2.1.0", "true", "True")
                .Param(ActionProfileParametersTypeV4.Path, p => p
                    .OfKind(ParamKind.FilePath).Required()
                    .Description("Path to the profile file."))
                .Param(ActionProfileParametersTypeV4.ReloadVariables, p => p
                    .OfKind(ParamKind.Bool).Values("true", "false")
                    .Description("If true, project variables stored in the profile are created/updated."))
                .Param(ActionProfileParametersTypeV4.RaiseExceptionIfProfileNotValid, p => p
                    .OfKind(ParamKind.Bool).Values("true", "false")
                    .Description("If true, raise an error when the profile is invalid; otherwise continue silently.")));

    // --- ChangeFields (ProfileActionTypeV4.ChangeFields = 2) -------------------
    private static void BuildChangeFields(ActionTypeBuilder a) => a
        .Variant(ProfileActionTypeV4.ChangeFields,
            "Reassign profile fields — typically used to regenerate selected fields (e.g. user-agent).",
            v => v
                .Param(ActionProfileParametersTypeV4.RegenParams, p => p
                    .OfKind(ParamKind.String).Required()
                    .Description("Definition of which fields to regenerate / set, encoded per RegenParamsTypeV4 layout (Param;Field;ChangeType;CustomValue per row).")));

    // --- Update (ProfileActionTypeV4.Update = 3) -------------------------------
    private static void BuildUpdateProfile(ActionTypeBuilder a) => a
        .Variant(ProfileActionTypeV4.Update,
            "Refresh / update the profile metadata for the current browser session.",
            v => v.MinVersion("7.3.1.0"));
}
