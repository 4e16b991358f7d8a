/*
 * Builds the catalog entry for the ZenvalorBrowser integration category: a static description of
 * five desktop actions (list, create and delete profiles, start and stop an instance) with their
 * parameters, kinds, conditional requirements, minimum versions and result slots. Build() chains
 * Category.Define through one Action call per action type and passes each a private builder method
 * that declares a single variant. The builders share three constant description clauses, so every
 * id-carrying JSON parameter documents the same shape and the same WorkspaceId rule. Nothing is
 * executed here; the resulting ActionCategory only describes how a project should fill these
 * actions.
 */
using System;
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.ZbIntegration;

namespace CyneRex.TemplateManipulator.Schema.Categories
{
    /// <summary>
    /// Catalog for the ZenvalorBrowser integration category — list / create / delete / start / stop ZenvalorBrowser profiles and instances directly from a project.
    /// </summary>
    public static class ZbIntegrationCategory
    {
        // Shared JSON-shape clauses. A bare id string crashes the project editor.
        // WorkspaceId must also be JSON null: an empty string is treated as a non-default workspace
        // id and fails with «workspace not found».
        private const string ProfileIdJsonShape =
            "JSON object with shape {\"ProfileId\":\"<guid>\",\"WorkspaceId\":null}. " +
            "A bare id string crashes the project editor. **WorkspaceId MUST be JSON null** (not the empty " +
            "string \"\") unless you actually have a workspace guid — an empty string is treated as a " +
            "non-default workspace id and produces «workspace not found». Just omit the field or set it to null.";

        /// <summary>
        /// Container counterpart of ProfileIdJsonShape, used by CreateProfiles for StartContainerId
        /// and by StartInstance for StartWithProfileContainerId. It keeps the "WorkspaceId must be
        /// null" rule but leaves out the «workspace not found» explanation, so editing one clause
        /// does not update the other.
        /// </summary>
        private const string ProfileContainerIdJsonShape =
            "JSON object with shape {\"ProfileContainerId\":\"<guid>\",\"WorkspaceId\":null}. " +
            "A bare id string crashes the project editor. **WorkspaceId MUST be JSON null** (not the empty " +
            "string \"\") unless you actually have a workspace guid.";

        /// <summary>
        /// Used only as the tail of the CreateProfilesConfigurations description, after a lead
        /// sentence that repeats the DefaultProfiles restriction. The CreateProfiles example
        /// follows its flag rule: Cpu and Memory are set, so AutoHardware is "manual"; Language and
        /// TimeZone are set, so AutoGeoLocation is "manual"; sections left untouched carry no flag.
        /// Any accepted value or locale added or removed here changes what consumers of the catalog
        /// are told to send, with nothing in code checking it.
        /// </summary>
        private const string ProfileCreationSettingsJsonShape =
            "JSON object with all profile-creation settings (only for CreateProfilesType=DefaultProfiles). " +
            "Omit/leave empty for fully automatic profiles. " +
            "Every field is a string sent to the API as-is; an empty/omitted field " +
            "means «the profile generator decides». **Never store the literal 'manually'** — " +
            "it is a UI-only radio token and the executor rejects it for Screen/Cpu/Memory. " +
            "Sections: AutoHardware (Screen, Cpu, Memory), AutoGeoLocation (Language, " +
            "GeoLocation, TimeZone), AutoAntiDetect (WebGl, WebGpu, WebRtc, Canvas, DomRect), " +
            "AutoMedia (MediaDevices), AutoOther (CommandLineArguments). " +
            "Those 5 flags are display state only (the executor ignores them), but set the " +
            "flag of every section you configure to \"manual\" — otherwise ProjectMaker shows " +
            "the section collapsed as «auto» while its values are still applied, which reads as a bug to the user. " +
            "Fields: Tags (comma-separated), PresetId, Screen ('auto' | resolution code e.g. 'FHD' | " +
            "'ignore' = keep the real one), Cpu ('auto' | e.g. '8/16' | 'ignore'), Memory (" +
            "'auto' | GB e.g. '16' | 'ignore'), Language ('auto' | 'ignore' | one of exactly these locales: " +
            "'en-US', 'ru', 'de', 'fr', 'es', 'en-GB', 'pt-BR', 'zh-CN', 'zh-TW' — ZenvalorBrowser has no others " +
            "and rejects the whole call), GeoLocation ('auto' | 'lat,lon,0,accuracy'), TimeZone ('system' | IANA id e.g. " +
            "'Europe/London'), WebGl ('auto' | 'ignore'), WebGpu ('on'/'off'), WebRtc ('Real'/'Emulate'/'Hide'), " +
            "DomRect ('Ignore'/'Noise'), Canvas ('Ignore'/'Noise'), MediaDevices ('auto' | 'ignore' | " +
            "'audioIn,audioOut,videoIn' where audioOut>=1 and videoIn>=1), CommandLineArguments (one argument per line). " +
            "Accepted by the executor but with no ProjectMaker UI — a project that sets them cannot be edited visually: " +
            "Audio ('on'/'off'), Fonts ('on'/'off'), Battery ('on'/'off'), Plugins ('on'/'off'), " +
            "SpeechVoices ('on'/'off'). Field values may contain macros.";

        /// <summary>
        /// Each Action call pairs an action-type enum value with a one-line summary and the builder
        /// that fills in its variant; the closing Build() produces the ActionCategory. Only the
        /// desktop target is declared. The summary sends readers elsewhere for starting a browser
        /// with a ZenvalorBrowser profile, because StartInstance here starts the ZenvalorBrowser
        /// instance itself.
        /// </summary>
        public static ActionCategory Build() => Category
            .Define(ActionAvailableTypeV4.Integration)
            .Targets(CatalogTarget.Desktop)
            .Title("ZenvalorBrowser integration")
            .Summary("Manage ZenvalorBrowser profiles and instances from a project: list, create, delete, start, stop. " +
                     "(Browser start with a ZenvalorBrowser profile is in WebBrowser/CMD_STARTINSTANCE.)")

            .Action(ZbIntegrationActionTypeV4.GetProfiles,
                    "Get profiles — list available ZenvalorBrowser profiles.",
                    BuildGetProfiles)

            .Action(ZbIntegrationActionTypeV4.CreateProfiles,
                    "Create profiles — generate one or more ZenvalorBrowser profiles.",
                    BuildCreateProfiles)

            .Action(ZbIntegrationActionTypeV4.DelProfiles,
                    "Delete profiles — remove a ZenvalorBrowser profile.",
                    BuildDelProfiles)

            .Action(ZbIntegrationActionTypeV4.StartInstance,
                    "Start instance — start the ZenvalorBrowser instance for a profile.",
                    BuildStartInstance)

            .Action(ZbIntegrationActionTypeV4.StopInstance,
                    "Stop instance — stop the active ZenvalorBrowser instance.",
                    BuildStopInstance)

            .Build();

        private static void BuildGetProfiles(ActionTypeBuilder a) => a
            .Variant(ZbIntegrationActionTypeV4.GetProfiles,
                     "List available ZenvalorBrowser profiles. The result is the full JSON in a variable " +
                     "or only the profile ids in a list.",
                     v => v
                         .MinVersion("7.8.0.0")
                         .MinVersionWhen(ActionZbIntegrationParametersTypeV4.GetProfilesResultType,
                                         "7.9.1.0", "IdsList")
                         .Param(ActionZbIntegrationParametersTypeV4.GetProfilesResultType, p => p
                             .OfKind(ParameterKind.Enum)
                             .Values<ZbIntegrationProfilesResultType>()
                             .Description("Output format: JsonVariable (full JSON metadata to a variable) or " +
                                          "IdsList (only profile ids to a list). IdsList → 7.9.1.0+."))
                         .Result("OutputVariable",
                                 description: "Variable to receive the JSON metadata (when GetProfilesResultType=JsonVariable).")
                         .Result("OutputList",
                                 description: "List to receive the profile ids (when GetProfilesResultType=IdsList)."));

        private static void BuildCreateProfiles(ActionTypeBuilder a) => a
            .Variant(ZbIntegrationActionTypeV4.CreateProfiles,
                     "Create one or more ZenvalorBrowser profiles.",
                     v => v
                         .MinVersion("7.8.4.0")
                         .MinVersionWhenNotEmpty(
                             ActionZbIntegrationParametersTypeV4.CreateProfilesConfigurations, "7.9.1.0")
                         .Param(ActionZbIntegrationParametersTypeV4.ProfileId, p => p
                             .OfKind(ParameterKind.Json)
                             .Description(
                                 "Optional template profile id (when CreateProfilesType=ProfilesFromTemplate). " +
                                 ProfileIdJsonShape)
                             .Example("{\"ProfileId\":\"00000000-0000-0000-0000-000000000000\",\"WorkspaceId\":null}"))
                         .Param(ActionZbIntegrationParametersTypeV4.ProfilesCount, p => p
                             .OfKind(ParameterKind.Int)
                             .Required()
                             .Description("Number of profiles to create."))
                         .Param(ActionZbIntegrationParametersTypeV4.CreateProfilesType, p => p
                             .OfKind(ParameterKind.Enum)
                             .Required()
                             .Values<ZbIntegrationCreateProfilesType>()
                             .Description("Source of the profile content."))
                         .Param(ActionZbIntegrationParametersTypeV4.StartContainerType, p => p
                             .OfKind(ParameterKind.Enum)
                             .Values<ZbIntegrationCreateProfilesContainerType>()
                             .Description(
                                 "Where to place the new profiles. Applies to both CreateProfilesType values. " +
                                 "DefaultContainer: for DefaultProfiles the workspace default folder, for ProfilesFromTemplate the donor profile's own folder. " +
                                 "SetContainer: the folder given by ZbProfileContainerId. " +
                                 "UseCurrentContainer: the project's current profile container. " +
                                 "Choosing a destination folder for ProfilesFromTemplate requires ZenvalorBrowser with public-API support; older ZenvalorBrowser ignores it and uses the donor folder."))
                         .Param(ActionZbIntegrationParametersTypeV4.StartContainerId, p => p
                             .OfKind(ParameterKind.Json)
                             .RequiredWhen(
                                 ActionZbIntegrationParametersTypeV4.StartContainerType,
                                 ZbIntegrationCreateProfilesContainerType.SetContainer)
                             .Description(
                                 "Target container id (when IntegrationProfileContainerType=SetContainer). " +
                                 ProfileContainerIdJsonShape)
                             .Example("{\"ProfileContainerId\":\"00000000-0000-0000-0000-000000000000\",\"WorkspaceId\":null}"))
                         .Param(ActionZbIntegrationParametersTypeV4.ProfilesResultType, p => p
                             .OfKind(ParameterKind.Enum)
                             .Values<ZbIntegrationProfilesResultType>()
                             .Description("Output format: JsonVariable or IdsList."))
                         .Param(ActionZbIntegrationParametersTypeV4.UseProxyType, p => p
                             .OfKind(ParameterKind.Enum)
                             .Values<ZbIntegrationUseProxyType>()
                             .Description("Proxy strategy for the new profiles."))
                         .Param(ActionZbIntegrationParametersTypeV4.ProxyContainerId, p => p
                             .OfKind(ParameterKind.String)
                             .RequiredWhen(
                                 ActionZbIntegrationParametersTypeV4.UseProxyType,
                                 ZbIntegrationUseProxyType.UseProxyFromList)
                             .Description("Proxy container id (when UseProxyType=UseProxyFromList)."))
                         .Param(ActionZbIntegrationParametersTypeV4.MaxProfilesToOneProxy, p => p
                             .OfKind(ParameterKind.Int)
                             .RequiredWhen(
                                 ActionZbIntegrationParametersTypeV4.UseProxyType,
                                 ZbIntegrationUseProxyType.UseProxyFromList)
                             .MinValue(1)
                             .Description(
                                 "Maximum profiles assigned to one proxy. Required and must be >= 1 when " +
                                 "UseProxyType=UseProxyFromList; ignored for WithoutProxy."))
                         .Param(ActionZbIntegrationParametersTypeV4.CreateProfilesConfigurations, p => p
                             .OfKind(ParameterKind.Json)
                             .Description(
                                 "Profile-creation settings (only when CreateProfilesType=DefaultProfiles). " +
                                 ProfileCreationSettingsJsonShape)
                             .Example(
                                 "{\"AutoHardware\":\"manual\",\"Cpu\":\"8/16\",\"Memory\":\"16\"," +
                                 "\"AutoGeoLocation\":\"manual\",\"Language\":\"en-US\",\"TimeZone\":\"Europe/London\"}"))
                         .Result("OutputList",
                                 description: "Variable to receive the list of created profile ids (when ProfilesResultType=IdsList).")
                         .Result("OutputVariable",
                                 description: "Variable to receive the JSON metadata (when ProfilesResultType=JsonVariable)."));

        private static void BuildDelProfiles(ActionTypeBuilder a) => a
            .Variant(ZbIntegrationActionTypeV4.DelProfiles,
                     "Delete a ZenvalorBrowser profile.",
                     v => v
                         .MinVersion("7.8.4.0")
                         .MinVersionWhen(
                             ActionZbIntegrationParametersTypeV4.DeleteIntegrationProfileLikedProxy,
                             "7.8.6.0", "true", "True")
                         .Param(ActionZbIntegrationParametersTypeV4.ProfileId, p => p
                             .OfKind(ParameterKind.Json)
                             .Required()
                             .Description("Profile id to delete. " + ProfileIdJsonShape)
                             .Example("{\"ProfileId\":\"00000000-0000-0000-0000-000000000000\",\"WorkspaceId\":null}"))
                         .Param(ActionZbIntegrationParametersTypeV4.DeleteIntegrationProfileLikedProxy, p => p
                             .OfKind(ParameterKind.Bool)
                             .Values("true", "false")
                             .Description("If true, also delete the proxy linked to that profile.")));

        /// <summary>
        /// No MinVersion is declared for this variant, unlike the other four. StartWithProfileType
        /// is the only Required parameter, and it decides which id becomes mandatory:
        /// ProfileSettings requires StartWithProfileId, and ProfileContainerSettings requires
        /// StartWithProfileContainerId. The two UseZenvalorBrowser… values require neither, since
        /// the id comes from runtime state. The ProxyContainerId parameter from CreateProfiles is
        /// reused under a different meaning: here it carries an override proxy connection string,
        /// and it is required only when StartWithProxyType=OverrideProxyString.
        /// </summary>
        private static void BuildStartInstance(ActionTypeBuilder a) => a
            .Variant(ZbIntegrationActionTypeV4.StartInstance,
                     "Start the ZenvalorBrowser instance for a profile.",
                     v => v
                         .Param(ActionZbIntegrationParametersTypeV4.StartWithProfileType, p => p
                             .OfKind(ParameterKind.Enum)
                             .Required()
                             .Values<ZbIntegrationStartWithProfileType>()
                             .Description(
                                 "How to source the profile: ProfileSettings / ProfileContainerSettings use the " +
                                 "static id supplied here; UseZenvalorBrowserProfileId / UseZenvalorBrowserProfileContainerId " +
                                 "take the id from ZenvalorBrowser's runtime state (no id needed in this cube)."))
                         .Param(ActionZbIntegrationParametersTypeV4.StartWithProfileId, p => p
                             .OfKind(ParameterKind.Json)
                             .RequiredWhen(
                                 ActionZbIntegrationParametersTypeV4.StartWithProfileType,
                                 ZbIntegrationStartWithProfileType.ProfileSettings)
                             .Description(
                                 "Profile id to start (required when StartWithProfileType=ProfileSettings). " +
                                 ProfileIdJsonShape)
                             .Example("{\"ProfileId\":\"00000000-0000-0000-0000-000000000000\",\"WorkspaceId\":null}"))
                         .Param(ActionZbIntegrationParametersTypeV4.StartWithProfileContainerId, p => p
                             .OfKind(ParameterKind.Json)
                             .RequiredWhen(
                                 ActionZbIntegrationParametersTypeV4.StartWithProfileType,
                                 ZbIntegrationStartWithProfileType.ProfileContainerSettings)
                             .Description(
                                 "Container id to pull a profile from (required when StartWithProfileType=ProfileContainerSettings). " +
                                 ProfileContainerIdJsonShape)
                             .Example("{\"ProfileContainerId\":\"00000000-0000-0000-0000-000000000000\",\"WorkspaceId\":null}"))
                         .Param(ActionZbIntegrationParametersTypeV4.StartWithProxyType, p => p
                             .OfKind(ParameterKind.Enum)
                             .Values<ZbIntegrationStartWithProxyType>()
                             .Description("Proxy strategy at start."))
                         .Param(ActionZbIntegrationParametersTypeV4.ProxyContainerId, p => p
                             .OfKind(ParameterKind.String)
                             .RequiredWhen(
                                 ActionZbIntegrationParametersTypeV4.StartWithProxyType,
                                 ZbIntegrationStartWithProxyType.OverrideProxyString)
                             .Description("Override proxy connection string (when StartWithProxyType=OverrideProxyString).")));

        private static void BuildStopInstance(ActionTypeBuilder a) => a
            .Variant(ZbIntegrationActionTypeV4.StopInstance,
                     "Stop the currently running ZenvalorBrowser instance.",
                     v => v
                         .MinVersion("7.8.11.0"));
    }
}
