// Enum library of the action catalog: the enum types and members that the category files name.
// [EnumMember] gives the tag the product uses where it differs from the member name.

using System.Runtime.Serialization;

namespace CyneRex.TemplateManipulator.V4.Enums.Ai
{
    public enum AIActionTypeV4
    {
        [EnumMember(Value = "AIAgent")] Default,
    }

    public enum ActionAIParametersTypeV4
    {
        Parameters,
        Query,
        Model,
        MaxTokens,
        Temperature,
    }
}
