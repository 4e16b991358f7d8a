// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.V4.Enums.ZbIntegration
{
    public enum ActionZbIntegrationParametersTypeV4
    {
        ProfileIdString,
        StartWithProfileType,
        ProfileContainerIdString,
        StartWithProxyType,
        OverrideProxyString,
        GetProfilesResultType,
        CreateProfilesConfigurations,
        ProfileId,
        ProfilesCount,
        CreateProfilesType,
        StartContainerType,
        StartContainerId,
        ProfilesResultType,
        UseProxyType,
        ProxyContainerId,
        MaxProfilesToOneProxy,
        DeleteIntegrationProfileLikedProxy,
        StartWithProfileId,
        StartWithProfileContainerId,
    }

    public enum ZbIntegrationActionTypeV4
    {
        GetProfiles,
        CreateProfiles,
        DelProfiles,
        StartInstance,
        StopInstance,
    }

    public enum ZbIntegrationCreateProfilesContainerType
    {
        DefaultContainer,
        SetContainer,
        UseCurrentContainer,
    }

    public enum ZbIntegrationCreateProfilesType
    {
        DefaultProfiles,
        ProfilesFromTemplate,
    }

    public enum ZbIntegrationProfilesResultType
    {
        JsonVariable,
        IdsList,
    }

    public enum ZbIntegrationStartWithProfileType
    {
        ProfileSettings,
        ProfileContainerSettings,
        UseZenvalorBrowserProfileId,
        UseZenvalorBrowserProfileContainerId,
    }

    public enum ZbIntegrationStartWithProxyType
    {
        UseProfileProxy,
        OverrideProxyString,
    }

    public enum ZbIntegrationUseProxyType
    {
        UseProxyFromList,
    }
}
