/*
 * Describes the variable-operations action category as schema data through a fluent builder. Build
 * defines the category under the SettingVariable action type and registers four actions: set
 * value, increase counter, decrease counter and clear values. Each action hands its builder to a
 * private method that adds one variant with its parameters and, for three of the four actions, the
 * output variables they report.
 */
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.Variables;

namespace CyneRex.TemplateManipulator.Schema.Categories
{
    public static class VariableOperationsCategory
    {
        /// <summary>
        /// Each Action call pairs a VariableOperationsActionTypeV4 value with a summary line and
        /// the method that fills in its variant; the closing Build call turns the chain into the
        /// returned ActionCategory.
        /// </summary>
        public static ActionCategory Build() => Category.Define(ActionAvailableTypeV4.SettingVariable)
            .Title("Variable operations")
            .Summary("Set, increment / decrement and clear project variables (local and global).")
            .Action<VariableOperationsActionTypeV4>(VariableOperationsActionTypeV4.SetValue, "Set value — assign a value to a variable (string or C# expression).", BuildSetValue)
            .Action<VariableOperationsActionTypeV4>(VariableOperationsActionTypeV4.IncreaseCounter, "Increase counter — add a number to a numeric variable.", BuildIncrease)
            .Action<VariableOperationsActionTypeV4>(VariableOperationsActionTypeV4.DecreaseCounter, "Decrease counter — subtract a number from a numeric variable.", BuildDecrease)
            .Action<VariableOperationsActionTypeV4>(VariableOperationsActionTypeV4.ClearValues, "Clear values — clear project variables.", BuildClear)
            .Build();

        /// <summary>
        /// Value is the only parameter marked Required here; both a global and a local output
        /// variable are declared as results, so either may be the target.
        /// </summary>
        private static void BuildSetValue(ActionTypeBuilder a) => a.Variant(VariableOperationsActionTypeV4.SetValue, "Assign a value to the target variable. The value can include {-Variable.Name-} substitutions and C# expressions.", v => v
            .Param(ActionVariableOperationsParametersTypeV4.Value, p => p.OfKind(ParameterKind.String).Required().Description("Value to assign."))
            .Result("OutputGlobalVariable", "Target global variable.")
            .Result("OutputVariable", "Target local variable."));

        /// <summary>
        /// Value is optional and of String kind, not a numeric kind; the default of 1 is stated
        /// only in the description text and is not set by the schema.
        /// </summary>
        private static void BuildIncrease(ActionTypeBuilder a) => a.Variant(VariableOperationsActionTypeV4.IncreaseCounter, "Increase the numeric value of the target variable.", v => v
            .Param(ActionVariableOperationsParametersTypeV4.Value, p => p.OfKind(ParameterKind.String).Description("Amount to add. Defaults to 1.").Example("1"))
            .Result("OutputGlobalVariable", "Target global variable.")
            .Result("OutputVariable", "Target local variable."));

        /// <summary>
        /// Same shape as the increase action, differing only in the action type and its wording.
        /// </summary>
        private static void BuildDecrease(ActionTypeBuilder a) => a.Variant(VariableOperationsActionTypeV4.DecreaseCounter, "Decrease the numeric value of the target variable.", v => v
            .Param(ActionVariableOperationsParametersTypeV4.Value, p => p.OfKind(ParameterKind.String).Description("Amount to subtract. Defaults to 1.").Example("1"))
            .Result("OutputGlobalVariable", "Target global variable.")
            .Result("OutputVariable", "Target local variable."));

        /// <summary>
        /// The only variant with a MinVersion and the only one with no Result entries; the mode's
        /// allowed values come from VariableClearModesTypeV4, while the name list stays optional.
        /// </summary>
        private static void BuildClear(ActionTypeBuilder a) => a.Variant(VariableOperationsActionTypeV4.ClearValues, "Clear values of project variables.", v => v
            .MinVersion("7.6.1.0")
            .Param(ActionVariableOperationsParametersTypeV4.ClearVariablesMode, p => p.OfKind(ParameterKind.Enum).Required().Values<VariableClearModesTypeV4>().Description("Which variables to clear: all, only the checked ones, or only the unchecked ones."))
            .Param(ActionVariableOperationsParametersTypeV4.ClearVariablesList, p => p.OfKind(ParameterKind.String).Description("Comma-separated list of variable names to keep.")));
    }
}
