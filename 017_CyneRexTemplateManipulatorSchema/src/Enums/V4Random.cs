// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.V4.Enums.Random
{
    public enum ActionRandomParametersTypeV4
    {
        Login,
        MinNumber,
        MaxNumber,
        Length_1,
        Length_2,
        UseUpper,
        UseLower,
        UseDigits,
        UseYourAlphabet,
        YourAlphabet,
        EnforceEachSet,
    }

    public enum RandomActionTypeV4
    {
        Login,
        Number,
        String,
    }
}
