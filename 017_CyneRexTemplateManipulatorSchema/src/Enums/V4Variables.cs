// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.V4.Enums.Variables
{
    public enum ActionVariableOperationsParametersTypeV4
    {
        Value,
        ClearVariablesMode,
        ClearVariablesList,
    }

    public enum VariableClearModesTypeV4
    {

    }

    public enum VariableOperationsActionTypeV4
    {
        SetValue,
        IncreaseCounter,
        DecreaseCounter,
        ClearValues,
    }
}
