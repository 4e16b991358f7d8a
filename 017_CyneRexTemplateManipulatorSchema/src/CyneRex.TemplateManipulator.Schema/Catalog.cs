/*
 * Holds the single shared action catalog, which is built from every category's Build result
 * through ActionCatalogBuilder and created only when Instance is first read.
 */
using System;
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Categories;
using CyneRex.TemplateManipulator.Schema.Model;

namespace CyneRex.TemplateManipulator.Schema;

public static class Catalog
{
    /// <summary>
    /// With thread safety on, concurrent first reads run BuildCatalog once and all get the same
    /// catalog; if the build throws, that exception is cached and rethrown on every later read.
    /// </summary>
    private static readonly Lazy<ActionCatalog> _instance = new(BuildCatalog, true);

    public static ActionCatalog Instance => _instance.Value;

    /// <summary>
    /// Each category is built and added in this sequence before the final Build call produces the
    /// catalog, so a new category needs its own Add here to be reachable.
    /// </summary>
    private static ActionCatalog BuildCatalog() => new ActionCatalogBuilder()
        .Add(WebBrowserCategory.Build())
        .Add(HtmlElementCategory.Build())
        .Add(LogicCategory.Build())
        .Add(TextProcessingCategory.Build())
        .Add(ListCategory.Build())
        .Add(VariableOperationsCategory.Build())
        .Add(FileCategory.Build())
        .Add(DirectoryCategory.Build())
        .Add(HttpCategory.Build())
        .Add(TableCategory.Build())
        .Add(RandomCategory.Build())
        .Add(EmulationCategory.Build())
        .Add(ProfileCategory.Build())
        .Add(SmsCategory.Build())
        .Add(DbCategory.Build())
        .Add(JsonXmlCategory.Build())
        .Add(ImageProcessingCategory.Build())
        .Add(SpintaxCategory.Build())
        .Add(MailCategory.Build())
        .Add(ProxyCheckerCategory.Build())
        .Add(FtpFileCategory.Build())
        .Add(FtpDirectoryCategory.Build())
        .Add(ProjectCategory.Build())
        .Add(OwnCodeCategory.Build())
        .Add(ZbIntegrationCategory.Build())
        .Add(ContentAnalysisCategory.Build())
        .Add(AiCategory.Build())
        .Add(AvdManagerCategory.Build())
        .Add(CalabashManipulationCategory.Build())
        .Add(DroidEmulationCategory.Build())
        .Add(DroidFileCategory.Build())
        .Add(DroidLSPosedCategory.Build())
        .Add(DroidUtilsCategory.Build())
        .Build();
}
