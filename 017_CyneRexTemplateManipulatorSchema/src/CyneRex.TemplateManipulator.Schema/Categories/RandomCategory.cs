/*
 * Declares the schema for the Random category: Build registers three action types under
 * ActionAvailableTypeV4.Random. Each action is paired with a private callback that fills an
 * ActionTypeBuilder with one variant, its parameters and its output variable. The chain ends with
 * Build(). The callbacks share no state and only declare metadata such as kind, requiredness,
 * allowed values and examples; they generate nothing themselves.
 */
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.Random;

namespace CyneRex.TemplateManipulator.Schema.Categories;

/// <summary>
/// Static and stateless, so every call to Build runs the same chain of declarations.
/// </summary>
public static class RandomCategory
{
    /// <summary>
    /// Each Action call binds a RandomActionTypeV4 value to a display label and to the method that
    /// describes it. The same enum value is repeated in the Variant call inside that method, so
    /// keep the two matching when editing.
    /// </summary>
    public static ActionCategory Build() => Category.Define(ActionAvailableTypeV4.Random)
        .Title("Random")
        .Summary("Generate random logins, numbers and strings.")
        .Action<RandomActionTypeV4>(RandomActionTypeV4.Login,
            "Login — generate a random login/username from a format template.", BuildLogin)
        .Action<RandomActionTypeV4>(RandomActionTypeV4.Number,
            "Number — generate a random integer in a range.", BuildNumber)
        .Action<RandomActionTypeV4>(RandomActionTypeV4.String,
            "String — generate a random string with configurable length and alphabet.", BuildString)
        .Build();

    /// <summary>
    /// A single required string parameter holds the format template, and the generated login goes
    /// to the variable named by OutputVariable.
    /// </summary>
    private static void BuildLogin(ActionTypeBuilder a) => a
        .Variant(RandomActionTypeV4.Login, "Generate a random login/username from a format template.", v => v
            .Param(ActionRandomParametersTypeV4.Login, p => p
                .OfKind(ParameterKind.String).Required()
                .Description("Format template for the generated login.")
                .Example("name{rnd5-10}"))
            .Result("OutputVariable", "Variable to receive the generated login."));

    /// <summary>
    /// Both bounds are required Int parameters with no MinValue, so the schema accepts negative
    /// bounds. The variant text declares both ends inclusive, so the examples 0 and 100 describe
    /// 101 possible values.
    /// </summary>
    private static void BuildNumber(ActionTypeBuilder a) => a
        .Variant(RandomActionTypeV4.Number, "Generate a random integer between MinNumber and MaxNumber (inclusive).", v => v
            .Param(ActionRandomParametersTypeV4.MinNumber, p => p
                .OfKind(ParameterKind.Int).Required()
                .Description("Minimum value (inclusive).").Example("0"))
            .Param(ActionRandomParametersTypeV4.MaxNumber, p => p
                .OfKind(ParameterKind.Int).Required()
                .Description("Maximum value (inclusive).").Example("100"))
            .Result("OutputVariable", "Variable to receive the random number."));

    /// <summary>
    /// Length_1 and Length_2 are the minimum and maximum length, and each is only declared
    /// non-negative. The four Use* flags are required booleans limited to the strings true and
    /// false. YourAlphabet becomes required only when UseYourAlphabet is true. EnforceEachSet lacks
    /// Required, which makes it the one optional flag.
    /// </summary>
    private static void BuildString(ActionTypeBuilder a) => a
        .Variant(RandomActionTypeV4.String, "Generate a random string with configurable length and alphabet.", v => v
            .Param(ActionRandomParametersTypeV4.Length_1, p => p
                .OfKind(ParameterKind.Int).Required().MinValue(0)
                .Description("Minimum length."))
            .Param(ActionRandomParametersTypeV4.Length_2, p => p
                .OfKind(ParameterKind.Int).Required().MinValue(0)
                .Description("Maximum length."))
            .Param(ActionRandomParametersTypeV4.UseUpper, p => p
                .OfKind(ParameterKind.Bool).Required().Values("true", "false")
                .Description("Include uppercase letters."))
            .Param(ActionRandomParametersTypeV4.UseLower, p => p
                .OfKind(ParameterKind.Bool).Required().Values("true", "false")
                .Description("Include lowercase letters."))
            .Param(ActionRandomParametersTypeV4.UseDigits, p => p
                .OfKind(ParameterKind.Bool).Required().Values("true", "false")
                .Description("Include digits."))
            .Param(ActionRandomParametersTypeV4.UseYourAlphabet, p => p
                .OfKind(ParameterKind.Bool).Required().Values("true", "false")
                .Description("If true, use the custom alphabet from YourAlphabet."))
            .Param(ActionRandomParametersTypeV4.YourAlphabet, p => p
                .OfKind(ParameterKind.String)
                .RequiredWhen(ActionRandomParametersTypeV4.UseYourAlphabet, "true")
                .Description("Characters to draw from when UseYourAlphabet=true."))
            .Param(ActionRandomParametersTypeV4.EnforceEachSet, p => p
                .OfKind(ParameterKind.Bool).Values("true", "false")
                .Description("If true, the result is guaranteed to contain at least one character from each enabled set."))
            .Result("OutputVariable", "Variable to receive the random string."));
}
