using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.Variables;

namespace CyneRex.TemplateManipulator.Schema.Categories
{
    public static class VariableOperationsCategory
    {
        public static ActionCategory Build() => Category.Define(ActionAvailableTypeV4.SettingVariable)
            .Title((ResourceRef)"Variable operations")
            .Summary((ResourceRef)"Set, increment / decrement and clear project variables (local and global).")
            .Action<VariableOperationsActionTypeV4>(VariableOperationsActionTypeV4.SetValue, (ResourceRef)"Set value — assign a value to a variable (string or C# expression).", BuildSetValue)
            .Action<VariableOperationsActionTypeV4>(VariableOperationsActionTypeV4.IncreaseCounter, (ResourceRef)"Increase counter — add a number to a numeric variable.", BuildIncrease)
            .Action<VariableOperationsActionTypeV4>(VariableOperationsActionTypeV4.DecreaseCounter, (ResourceRef)"Decrease counter — subtract a number from a numeric variable.", BuildDecrease)
            .Action<VariableOperationsActionTypeV4>(VariableOperationsActionTypeV4.ClearValues, (ResourceRef)"Clear values — clear project variables.", BuildClear)
            .Build();

        private static void BuildSetValue(ActionTypeBuilder a) => a.Variant(VariableOperationsActionTypeV4.SetValue, (ResourceRef)"Assign a value to the target variable. The value can include {-Variable.Name-} substitutions and C# expressions.", v => v
            .Param(ActionVariableOperationsParametersTypeV4.Value, p => p.OfKind(ParameterKind.String).Required().Description((ResourceRef)"Value to assign."))
            .Result("OutputGlobalVariable", (ResourceRef)"Target global variable.")
            .Result("OutputVariable", (ResourceRef)"Target local variable."));

        private static void BuildIncrease(ActionTypeBuilder a) => a.Variant(VariableOperationsActionTypeV4.IncreaseCounter, (ResourceRef)"Increase the numeric value of the target variable.", v => v
            .Param(ActionVariableOperationsParametersTypeV4.Value, p => p.OfKind(ParameterKind.String).Description((ResourceRef)"Amount to add. Defaults to 1.").Example("1"))
            .Result("OutputGlobalVariable", (ResourceRef)"Target global variable.")
            .Result("OutputVariable", (ResourceRef)"Target local variable."));

        private static void BuildDecrease(ActionTypeBuilder a) => a.Variant(VariableOperationsActionTypeV4.DecreaseCounter, (ResourceRef)"Decrease the numeric value of the target variable.", v => v
            .Param(ActionVariableOperationsParametersTypeV4.Value, p => p.OfKind(ParameterKind.String).Description((ResourceRef)"Amount to subtract. Defaults to 1.").Example("1"))
            .Result("OutputGlobalVariable", (ResourceRef)"Target global variable.")
            .Result("OutputVariable", (ResourceRef)"Target local variable."));

        private static void BuildClear(ActionTypeBuilder a) => a.Variant(VariableOperationsActionTypeV4.ClearValues, (ResourceRef)"Clear values of project variables.", v => v
            .MinVersion("7.6.1.0")
            .Param(ActionVariableOperationsParametersTypeV4.ClearVariablesMode, p => p.OfKind(ParameterKind.Enum).Required().Values<VariableClearModesTypeV4>().Description((ResourceRef)"Which variables to clear: all, only the checked ones, or only the unchecked ones."))
            .Param(ActionVariableOperationsParametersTypeV4.ClearVariablesList, p => p.OfKind(ParameterKind.String).Description((ResourceRef)"Comma-separated list of variable names to keep.")));
    }
}
