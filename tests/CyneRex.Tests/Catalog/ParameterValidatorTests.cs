using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.Schema.Validation;
using Xunit;
using SchemaCatalog = CyneRex.TemplateManipulator.Schema.Catalog;

namespace CyneRex.Tests.Catalog;

public class ParameterValidatorTests
{
    // Values are "name=value" pairs; a name starting with '>' is a result.
    [Theory]
    [InlineData("action|Logic|If", "If", null, "Expression={-Variable.Counter-} < {-Variable.Total-}")]
    [InlineData("action|Logic|If", "If", "UNKNOWN_PARAMETER", "Expression=1 == 1", "Condition=x")]
    [InlineData("action|Logic|If", "If", "REQUIRED")]
    [InlineData("action|Logic|Pause", "Pause", "REQUIRED_WHEN", "PauseType=Random", "Period=5")]
    [InlineData("action|Logic|Pause", "Pause", "VALUE_NOT_ALLOWED", "PauseType=Sometimes")]
    [InlineData("action|AI|AIAgent", "AIAgent", "VALUE_OUT_OF_RANGE", "Parameters=m", "Query=q", "MaxTokens=10", "Temperature=2.5", ">OutputVariable=v")]
    [InlineData("action|ZbIntegration|CreateProfiles", "CreateProfiles", "INVALID_JSON", "ProfilesCount=1", "CreateProfilesType=DefaultProfiles", "ProfileId=abc")]
    [InlineData("action|Logic|If", "If", "MACRO_NOT_ALLOWED_HERE", "Expression='{-Page.Text-}' == 'cat'")]
    [InlineData("action|Logic|If", "If", "MACRO_NOT_QUOTED", "Expression={-Variable.Status-} == 'ok';")]
    [InlineData("action|Logic|If", "If", "UNKNOWN_MACRO", "Expression={-Variable.X.Length-} > 1")]
    [InlineData("action|WebBrowser|WB_SETTINGS_NONE", "CmdSetCertificate", "INVALID_FORMAT", "String=client.pfx")]
    [InlineData("action|AI|AIAgent", "AIAgent", "REQUIRED", "Parameters=m", "Query=q", "MaxTokens=10", "Temperature=1", ">OutputVariable=")]
    [InlineData("action|Db|Query", "Query", "REQUIRED_WHEN", "Query=select 1", "ResultPath=List", ">OutputVariable=v")]
    [InlineData("action|Mail|Receive", "Receive", null, "Email=a@b.c", "Password=p", "ProtocolType=IMAP", "ManualSetting=true", "SearchTimeout=5;30;120", "ParserRegExp=confirm", "ContentType=TEXT")]
    public void Validate_ReportsEachErrorCode(string creationTag, string optionTag, string expectedCode, params string[] values)
    {
        var lookup = SchemaCatalog.Instance.Lookup(creationTag, optionTag);
        var pairs = values.Select(v => v.Split('=', 2)).ToArray();
        var parameters = pairs.Where(p => p[0][0] != '>').ToDictionary(p => p[0], p => p[1]);
        var results = pairs.Where(p => p[0][0] == '>').ToDictionary(p => p[0].Substring(1), p => p[1]);

        var result = ParameterValidator.Validate(lookup.Category, lookup.Variant, parameters, results.Count > 0 ? results : null);

        if (expectedCode == null) Assert.True(result.IsValid, string.Join("; ", result.Errors.Select(e => e.Code + ": " + e.Message)));
        else Assert.Contains(result.Errors, e => e.Code == expectedCode);
    }

    [Theory]
    [InlineData("XPathFinder", false, null, "XPath=//EditText")]
    [InlineData("CalabashDroidFinder", false, null, "AttrName=resource-id", "AttrValue=id/search", "SearchKind=text")]
    [InlineData("{-Variable.finder-}", false, null)]
    [InlineData("DomFinder", false, "UNKNOWN_BINDING")]
    [InlineData("CalabashDroidFinder", true, "BINDING_NOT_ALLOWED", "AttrName=text", "AttrValue=OK")]
    [InlineData("XPathFinder", false, "BINDING_FIELD_REQUIRED")]
    [InlineData("CalabashDroidFinder", false, "BINDING_NESTED_ARRAY_EMPTY")]
    [InlineData("CalabashDroidFinder", false, "BINDING_VALUE_NOT_ALLOWED", "AttrName=text", "AttrValue=OK", "SearchKind=contains")]
    public void ValidateBindings_ReportsEachErrorCode(string finderType, bool onlyXPath, string expectedCode, params string[] fields)
    {
        var lookup = SchemaCatalog.Instance.Lookup("action|CalabashManipulation|SetValue", "SetValue");
        var variant = onlyXPath
            ? new ActionVariant("SetValue", "", lookup.Variant.Parameters, lookup.Variant.Results, 4, acceptedBindings: new[] { "XPathFinder" })
            : lookup.Variant;
        var scalars = fields.Select(f => f.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
        var payload = finderType == "CalabashDroidFinder"
            ? new DictionaryBindingPayload(null, new Dictionary<string, IReadOnlyList<IBindingPayload>>
            {
                ["SearchCondition"] = scalars.Count == 0 ? new IBindingPayload[0] : new[] { new DictionaryBindingPayload(scalars, null) },
            })
            : new DictionaryBindingPayload(scalars, null);

        var result = ParameterValidator.ValidateBindings(lookup.Category, variant, finderType, payload);

        if (expectedCode == null) Assert.True(result.IsValid, string.Join("; ", result.Errors.Select(e => e.Code + ": " + e.Message)));
        else Assert.Equal(expectedCode, Assert.Single(result.Errors).Code);
    }
}
