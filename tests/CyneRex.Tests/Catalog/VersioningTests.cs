using CyneRex.TemplateManipulator.Schema.Versioning;
using CyneRex.TemplateManipulator.V4;
using Xunit;
using SchemaCatalog = CyneRex.TemplateManipulator.Schema.Catalog;

namespace CyneRex.Tests.Catalog;

public class VersioningTests
{
    private static readonly CatalogVersionResolver Resolver = new(SchemaCatalog.Instance);

    [Theory]
    [InlineData(CatalogTarget.Desktop, "action|Nope|X", "X", "", "7.1.3.0")]
    [InlineData(CatalogTarget.ZDroid, "action|Nope|X", "X", "", "2.2.0.0")]
    [InlineData(CatalogTarget.Desktop, "action|AI|AIAgent", "AIAgent", "", "7.8.15.0")]
    [InlineData(CatalogTarget.Desktop, "action|WebBrowser|WB_SETTINGS_NONE", "CmdSetProxy", "", "7.1.3.0")]
    [InlineData(CatalogTarget.Desktop, "action|WebBrowser|WB_SETTINGS_NONE", "CmdSetProxy", "OutputIpHandlingType=Manual", "7.7.2.0")]
    [InlineData(CatalogTarget.Desktop, "action|WebBrowser|WB_SETTINGS_NONE", "CmdSetProxy", "OutputIpHandlingType=Auto;OutputIpHandlingIgnoreErrors=false", "7.7.2.0")]
    [InlineData(CatalogTarget.Desktop, "action|WebBrowser|WB_SETTINGS_NONE", "CmdSetProxy", "OutputIpHandlingType=Auto;OutputIpHandlingIgnoreErrors=true", "7.1.3.0")]
    [InlineData(CatalogTarget.Desktop, "action|DroidFile|Push", "Push", "", "7.1.3.0")]
    [InlineData(CatalogTarget.ZDroidEmulator, "action|DroidFile|Push", "Push", "", "2.3.7.0")]
    [InlineData(CatalogTarget.ZDroidRealPhone, "action|DroidFile|Push", "Push", "RunAsRoot=true", "2.4.4.0")]
    [InlineData(CatalogTarget.ZDroid, "action|DroidEmulation|Swipe", "Swipe", "Bending=0.2", "2.2.0.0")]
    [InlineData(CatalogTarget.ZDroid, "action|DroidEmulation|Swipe", "Swipe", "Bending=0.5", "2.4.3.0")]
    [InlineData(CatalogTarget.ZDroid, "action|DroidEmulation|ImageClick", "ImageClick", "WaitBeforeFrom=100", "2.4.6.0")]
    public void Resolve_GivesTheActionsMinimumVersion(CatalogTarget target, string creationTag, string optionTag, string parameters, string expected)
    {
        var values = parameters.Split(';', StringSplitOptions.RemoveEmptyEntries)
            .Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]);

        Assert.Equal(Version.Parse(expected), Resolver.Resolve(target, creationTag, optionTag, values));
    }

    [Fact]
    public void Translate_MapsKnownVersionsAndRefusesOthers()
    {
        Assert.Equal(new Version(2, 6, 0, 0), ZDroidVersionMap.Translate(new Version(7, 9, 1, 0)));
        Assert.Equal(new Version(2, 4, 2, 0), ZDroidVersionMap.Translate(new Version(7, 8, 4, 1)));
        Assert.Throws<ArgumentOutOfRangeException>(() => ZDroidVersionMap.Translate(new Version(7, 9, 2, 0)));
    }
}
