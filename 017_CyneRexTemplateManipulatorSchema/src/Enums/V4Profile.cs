// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.V4.Enums.Profile
{
    public enum ActionProfileParametersTypeV4
    {
        Path,
        SaveProxy,
        SavePlugins,
        SaveLocalStorage,
        SaveTimeZone,
        SaveGeolocation,
        SaveSuperCookies,
        SaveFonts,
        SaveWebRTCSettings,
        SaveIndexedDB,
        SaveVariables,
        RaiseExceptionIfProfileNotValid,
        ReloadVariables,
        RegenParams,
    }

    public enum ProfileActionTypeV4
    {
        Save,
        SaveProfile,
        Load,
        ChangeFields,
        Update,
    }
}
