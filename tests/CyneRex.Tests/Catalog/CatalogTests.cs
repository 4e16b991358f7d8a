using CyneRex.TemplateManipulator.V4;
using Xunit;
using SchemaCatalog = CyneRex.TemplateManipulator.Schema.Catalog;

namespace CyneRex.Tests.Catalog;

public class CatalogTests
{
    [Fact]
    public void Instance_HoldsEveryCategory()
    {
        var tags = SchemaCatalog.Instance.Categories.Select(c => c.Tag).ToArray();

        Assert.Equal(new[]
        {
            "WebBrowser", "HTMLElement", "Logic", "TextProcessing", "List", "VariableOperations", "File", "Directory",
            "HTTP", "Table", "Random", "Emulation", "Profile", "Sms", "Db", "JsonXml", "ImageProcessing", "Spintax",
            "Mail", "ProxyChecker", "FTPFile", "FTPDirectory", "Project", "OwnCode", "ZbIntegration", "ContentAnalysis",
            "AI", "AvdManager", "CalabashManipulation", "DroidEmulation", "DroidFile", "DroidLSPosed", "DroidUtils",
        }, tags);
        Assert.All(SchemaCatalog.Instance.Categories, c => Assert.NotEmpty(c.Actions));
    }

    [Theory]
    [InlineData("action|WebBrowser|CMD_NAVIGATE", "CMD_NAVIGATE", "WebBrowser", "Url")]
    [InlineData("action|WebBrowser|WB_SETTINGS_NONE", "CMD_STARTINSTANCE", "WebBrowser", "BrowserMode")]
    [InlineData("action|Logic|If", "If", "Logic", "Expression")]
    [InlineData("action|CalabashManipulation|SetValue", "SetValue", "CalabashManipulation", "Value")]
    [InlineData("action|Logic|If", "Switch", null, null)]
    [InlineData("action|Nope|If", "If", null, null)]
    public void Lookup_FindsActionByCreationAndOptionTag(string creationTag, string optionTag, string category, string parameter)
    {
        var lookup = SchemaCatalog.Instance.Lookup(creationTag, optionTag);

        Assert.Equal(category, lookup?.Category.Tag);
        if (parameter != null) Assert.NotNull(lookup.Variant.FindParameter(parameter));
    }

    [Theory]
    [InlineData(CatalogTarget.Desktop, "action|WebBrowser|CMD_NAVIGATE", "CMD_NAVIGATE", true)]
    [InlineData(CatalogTarget.Desktop, "action|Logic|If", "If", true)]
    [InlineData(CatalogTarget.Desktop, "action|AvdManager|Select", "Select", false)]
    [InlineData(CatalogTarget.ZDroid, "action|WebBrowser|CMD_NAVIGATE", "CMD_NAVIGATE", false)]
    [InlineData(CatalogTarget.ZDroid, "action|AvdManager|GenerateDevice", "GenerateDevice", true)]
    [InlineData(CatalogTarget.ZDroid, "action|ContentAnalysis|ArticleExtraction", "ArticleExtraction", false)]
    [InlineData(CatalogTarget.ZDroidEmulator, "action|AvdManager|CreateNew", "CreateNew", true)]
    [InlineData(CatalogTarget.ZDroidEmulator, "action|DroidUtils|ResetGoogleAdvertId", "ResetGoogleAdvertId", true)]
    [InlineData(CatalogTarget.ZDroidEmulator, "action|AvdManager|GenerateDevice", "GenerateDevice", false)]
    [InlineData(CatalogTarget.ZDroidEmulator, "action|DroidLSPosed|OpenLSPosed", "OpenLSPosed", false)]
    [InlineData(CatalogTarget.ZDroidRealPhone, "action|DroidLSPosed|OpenLSPosed", "OpenLSPosed", true)]
    [InlineData(CatalogTarget.ZDroidRealPhone, "action|AvdManager|CreateNew", "CreateNew", false)]
    [InlineData(CatalogTarget.ZDroidRealPhone, "action|DroidEmulation|Touch", "Touch", true)]
    public void For_FiltersByTarget(CatalogTarget target, string creationTag, string optionTag, bool present)
    {
        Assert.Equal(present, SchemaCatalog.Instance.For(target).Lookup(creationTag, optionTag) != null);
    }
}
