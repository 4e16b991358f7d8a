// Enum library of the action catalog: the enum types and members that the category files name.
// [EnumMember] gives the tag the product uses where it differs from the member name.

using System.Runtime.Serialization;

namespace CyneRex.TemplateManipulator.V4.Enums.Project
{
    public enum ActionPluginParametersTypeV4
    {
        Path,
        Settings,
        ReturnValues,
    }

    public enum ActionProjectInProjectParametersTypeV4
    {
        ProjectPath,
        VariablesConformity,
        WithOutErrors,
        PassContext,
        UseExistingBrowser,
        UseAutoMapping,
    }

    public enum ProjectActionTypeV4
    {
        [EnumMember(Value = "ProjectInProject")] Project,
        Plugin,
    }
}
