using CyneRex.TemplateManipulator.Schema.Validation;
using Xunit;

namespace CyneRex.Tests.Catalog;

public class ExpressionRulesTests
{
    [Theory]
    [InlineData("{-Variable.Counter-} >= 10", true, false, null)]
    [InlineData("'{-Page.Dom-}' != ''", true, true, null)]
    [InlineData("1+2 == 3", false, false, null)]
    [InlineData("Infinity>1", false, false, null)]
    [InlineData("{-Variable.Status-} == 'ok';", false, false, "{-Variable.Status-}")]
    [InlineData("{-Variable.Status-} > 'abc'", true, false, "{-Variable.Status-}")]
    [InlineData("{-Counter.Get-} < '3'", true, false, null)]
    public void ExpressionRules_ClassifyComparisons(string expression, bool asData, bool againstEmpty, string unquoted)
    {
        Assert.Equal(asData, ExpressionRules.IsComparedAsData(expression));
        Assert.Equal(againstEmpty, ExpressionRules.IsComparedAgainstEmptyLiteral(expression));
        Assert.Equal(unquoted, ExpressionRules.FindUnquotedMacroComparedToLiteral(expression));
    }

    [Theory]
    [InlineData("{-Page.Text-} {-Variable.x-} {-Json.items[0].id-} {-TimeNow.Date-|-yyyy-}", "")]
    [InlineData("{-Page.ContainsText-} and {-Variable.X.Length-}", "Page.ContainsText,Variable.X.Length")]
    [InlineData("{-String.SubString-|-{-Nope.Inner-}-|-0-}", "Nope.Inner")]
    [InlineData("{- not a macro -} {-//-}", "")]
    public void MacroCatalog_FindsUnknownMacros(string value, string expected)
    {
        Assert.Equal(expected, string.Join(",", MacroCatalog.FindUnknownMacros(value)));
    }

    [Theory]
    [InlineData("'{-page.text-}' == 'a'", true)]
    [InlineData("'{-RegExp.RegExp-|-{-Page.Text-}-|-a-|-0-}' == 'a'", false)]
    public void MacroCatalog_FindsMacroOnlyAtTopLevel(string value, bool expected)
    {
        Assert.Equal(expected, MacroCatalog.ContainsAtTopLevel(value, "{-Page.Text-}"));
    }
}
