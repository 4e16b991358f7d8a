/*
 * Describes the Logic category of template actions as schema data, using the fluent builders from
 * the Builder namespace. LogicCategory.Build defines the category from the Code_Logic code and
 * gives it a title and summary. It then registers four action types, If, Switch, Pause and Alert,
 * each with a short label and a private method that fills in its detail. Each of those methods
 * adds one variant keyed by the same enum value as its action. That variant's parameters are then
 * declared with a kind, required rules, allowed values, descriptions and examples.
 */
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using ZenvalorLog = CyneRex.TemplateManipulator.V4.Enums.Logic;

namespace CyneRex.TemplateManipulator.Schema.Categories;

/// <summary>
/// A static holder with no fields. Build is the only public entry, and the four private methods are
/// used only as callbacks passed to Action.
/// </summary>
public static class LogicCategory
{
    /// <summary>
    /// Define must come first because it starts the chain, and the final Build must come last
    /// because it yields the ActionCategory. In between, Title and Summary describe the category,
    /// and each Action attaches one action type with its label and the callback that declares its
    /// detail. A new logic action needs one more Action line here plus a matching private method
    /// below.
    /// </summary>
    public static ActionCategory Build() => Category
        .Define(ActionAvailableTypeV4.Code_Logic)
        .Title("Logic").Summary("Conditional branching, switch dispatch, pause and alert/log actions.")

        .Action(ZenvalorLog.LogicActionTypeV4.If,
            "If — branch project flow on a ZenvalorPoster macro expression (NOT C# code).", BuildIf)

        .Action(ZenvalorLog.LogicActionTypeV4.Switch,
            "Switch — multi-way branch on a project variable value.", BuildSwitch)

        .Action(ZenvalorLog.LogicActionTypeV4.Pause,
            "Pause — sleep for a constant or random duration before continuing.", BuildPause)

        .Action(ZenvalorLog.LogicActionTypeV4.Alert,
            "Notification — show a popup and/or write a colored entry to the log. Severity (Info / Warning / Error) is the 'Lavel' parameter on the single Alert variant.", BuildAlert)

        .Build();

    /// <summary>
    /// Declares a single String parameter, Expression, which is required and marked as evaluated as
    /// an expression. DisallowMacros attaches a rejection message to the three whole-page macros it
    /// lists. By the parameter's own description, {-Variable.Counter-} &gt;= 10 with Counter
    /// holding 12 becomes 12 &gt;= 10, a plain comparison, and takes the true branch. By contrast,
    /// '{-Variable.Status-}' == 'ok' needs its quotes so that the text compares as a string.
    /// </summary>
    private static void BuildIf(ActionTypeBuilder a) => a
        .Variant(ZenvalorLog.LogicActionTypeV4.If,
            "Evaluate a ZenvalorPoster macro boolean expression. The 'true' branch is taken when the expression evaluates to true. NOT C# — use macros, see the Expression parameter for syntax.", v => v
            .Param(ZenvalorLog.ActionLogicParametersTypeV4.Expression, p => p
                .OfKind(ParameterKind.String).Required()
                .Description("ONE string holding a boolean expression — this cube has no separate operand/comparison/value fields. Macros are substituted first, then the result is evaluated: as a simple comparison when it is exactly `left <op> right` (op = == != > >= < <=), otherwise as JavaScript. Examples — Numeric: {-Variable.Counter-} >= 10. Boolean: {-Variable.IsReady-} != False. String compare (quote both sides): '{-Variable.Status-}' == 'ok'. MACROS: only real ones resolve — {-Variable.NAME-}, {-List.NAME-}, {-Table.NAME-}, {-Profile.FIELD-}, page content as {-Page.Text-} / {-Page.Source-} / {-Page.Dom-} / {-Page.Url-}. A macro is {-Namespace.Member-}; when a macro takes arguments they are separated by '-|-' ({-String.SubString-|-text-|-0-|-5-}). Parentheses are never macro syntax: {-Page.ContainsText('cat')-}, {-Variable.X.Length-} and similar invented calls do NOT exist and silently make the condition false. NEVER substitute bulk text here — {-Page.Text-}, {-Page.Source-}, {-Page.Dom-} or a variable holding a whole page. In a plain comparison the engine matches the WHOLE page against your string, which never succeeds; in any other shape the value becomes part of the JavaScript source, so its newlines and apostrophes make the condition a syntax error. Both end the same way: the log shows an EMPTY result and the false branch is taken. The one accepted use is an emptiness test, '{-Page.Dom-}' != '', to check that the page returned something. PAGE CONTAINS TEXT — do it in TWO cubes: add a Text processing -> RegExp cube that writes the match into a variable, then here compare {-Variable.found-} != '' . That stays a plain comparison, so the value is compared as data and can contain anything. A one-cube form exists — '{-RegExp.RegExp-|-{-Page.Text-}-|-cat-|-0-}' == 'cat' — but the '-|-' separators prevent the plain-comparison path, so it runs as JavaScript and the QUOTES AROUND THE MACRO ARE MANDATORY: without them the matched text is inserted as code and the condition dies with an empty result. QUOTING RULE: whenever an expression is not a plain 'left <op> right', every macro holding text must be wrapped in quotes. DO NOT use C# (no `project.Variables[…]`, `Convert.ToInt32`, `.Count`, etc.) — that goes into OwnCode|CSharp, not here. There is NO list-length macro. To loop until a list is exhausted, store its size in a variable via List|Count first, then compare {-Variable.Counter-} against that variable. If a variable value contains \" or ', preprocess it via TextProcessing -> PrepareJavaScript before substituting.")
                .EvaluatedAsExpression()
                .DisallowMacros("Whole page content can only be tested for emptiness here ('{-Page.Dom-}' != ''). In a plain 'left <op> right' the engine compares the entire page with your string and never finds them equal; in any other shape the value is pasted into the JavaScript source, where the newlines and apostrophes of the page make the condition a syntax error. Both log an empty result and take the false branch. Reduce it to a short value first: '{-RegExp.RegExp-|-{-Page.Text-}-|-yourText-|-0-}' == 'yourText', or extract into a variable with a Text processing -> RegExp cube and compare that.", "{-Page.Text-}", "{-Page.Source-}", "{-Page.Dom-}")
                .Example("{-Variable.Counter-} < {-Variable.TotalItems-}")));

    /// <summary>
    /// Declares two parameters: the variable name, which is required, and DefaultFail, an optional
    /// Bool limited to true or false. Only Case0 and Default are listed as results. The variant
    /// text says further Case ports follow the case values declared at design time, so three cases
    /// give Case0, Case1 and Case2 plus Default.
    /// </summary>
    private static void BuildSwitch(ActionTypeBuilder a) => a
        .Variant(ZenvalorLog.LogicActionTypeV4.Switch,
            "Branch on the value of a project variable. Real parameter array is [Variable, DefaultFail]. Result ports are dynamic: Case0..CaseN-1 (one per declared case value at design time) plus Default.", v => v
            .Param(ZenvalorLog.ActionLogicParametersTypeV4.Name, p => p
                .OfKind(ParameterKind.VariableName).Required()
                .Description("Variable name to switch on."))
            .Param(ZenvalorLog.ActionLogicParametersTypeV4.DefaultFail, p => p
                .OfKind(ParameterKind.Bool).Values("true", "false")
                .Description("If true, treat reaching the Default branch as a failure (raise an error instead of routing to Default)."))
            .Result("Case0", "First case value port. The full set is Case0..CaseN-1, one per declared case value at design time.")
            .Result("Default", "Result taken when no Case matches."));

    /// <summary>
    /// PauseType is the only parameter here that is always required, and RequiredWhen ties the
    /// other three to its value. With PauseType set to Constant, only Period is required, for
    /// example 10 seconds. With Random, MinDelay and MaxDelay are required, for example 5 and 20,
    /// and Period is not.
    /// </summary>
    private static void BuildPause(ActionTypeBuilder a) => a
        .Variant(ZenvalorLog.LogicActionTypeV4.Pause,
            "Pause execution before the next action.", v => v
            .Param(ZenvalorLog.ActionLogicParametersTypeV4.PauseType, p => p
                .OfKind(ParameterKind.Enum).Required().Values<ZenvalorLog.PauseTypeV4>()
                .Description("Constant pause or random pause between MinDelay and MaxDelay."))
            .Param(ZenvalorLog.ActionLogicParametersTypeV4.Period, p => p
                .OfKind(ParameterKind.Int).RequiredWhen(ZenvalorLog.ActionLogicParametersTypeV4.PauseType, ZenvalorLog.PauseTypeV4.Constant)
                .Description("Pause in seconds (when PauseType=Constant).").Example("10"))
            .Param(ZenvalorLog.ActionLogicParametersTypeV4.MinDelay, p => p
                .OfKind(ParameterKind.Int).RequiredWhen(ZenvalorLog.ActionLogicParametersTypeV4.PauseType, ZenvalorLog.PauseTypeV4.Random)
                .Description("Minimum pause in seconds (when PauseType=Random).").Example("5"))
            .Param(ZenvalorLog.ActionLogicParametersTypeV4.MaxDelay, p => p
                .OfKind(ParameterKind.Int).RequiredWhen(ZenvalorLog.ActionLogicParametersTypeV4.PauseType, ZenvalorLog.PauseTypeV4.Random)
                .Description("Maximum pause in seconds (when PauseType=Random).").Example("20")));

    /// <summary>
    /// Only AlertText and Lavel are always required; Lavel takes its allowed values from
    /// AlertLevelV4 and carries the Info, Warning or Error choice. AlertShow, AlertOnlyInLog and
    /// AlertAutoClose are optional Bool flags restricted to true or false. AlertCloseTimeout
    /// becomes required only when AlertAutoClose is true, matched against the string "true" rather
    /// than an enum value, and MinValue(0) sets its lower bound. So AutoClose true with a timeout
    /// of 5 is a complete setup. Color is optional, for example Yellow.
    /// </summary>
    private static void BuildAlert(ActionTypeBuilder a) => a
        .Variant(ZenvalorLog.LogicActionTypeV4.Alert,
            "Show a popup and/or write a colored entry to the project log.", v => v
            .Param(ZenvalorLog.ActionLogicParametersTypeV4.AlertText, p => p
                .OfKind(ParameterKind.String).Required().Description("Text shown in the alert / written to the log."))
            .Param(ZenvalorLog.ActionLogicParametersTypeV4.AlertShow, p => p
                .OfKind(ParameterKind.Bool).Values("true", "false")
                .Description("If true, also show the alert in the ZenvalorPoster runner UI."))
            .Param(ZenvalorLog.ActionLogicParametersTypeV4.AlertOnlyInLog, p => p
                .OfKind(ParameterKind.Bool).Values("true", "false")
                .Description("If true, only write to the log and skip the popup."))
            .Param(ZenvalorLog.ActionLogicParametersTypeV4.AlertAutoClose, p => p
                .OfKind(ParameterKind.Bool).Values("true", "false")
                .Description("If true, auto-close the popup after AlertCloseTimeout seconds."))
            .Param(ZenvalorLog.ActionLogicParametersTypeV4.AlertCloseTimeout, p => p
                .OfKind(ParameterKind.Int).RequiredWhen(ZenvalorLog.ActionLogicParametersTypeV4.AlertAutoClose, "true").MinValue(0)
                .Description("Auto-close timeout in seconds.").Example("5"))
            .Param(ZenvalorLog.ActionLogicParametersTypeV4.Lavel, p => p
                .OfKind(ParameterKind.Enum).Required().Values<ZenvalorLog.AlertLevelV4>()
                .Description("Severity level (Info / Warning / Error). This is where the Info/Warning/Error choice lives — it is NOT an optionTag. Note: parameter is named 'Lavel' (legacy misspelling) and must be kept as-is for backward compatibility."))
            .Param(ZenvalorLog.ActionLogicParametersTypeV4.Color, p => p
                .OfKind(ParameterKind.String)
                .Description("Optional background color name for the log entry.").Example("Yellow")));
}
