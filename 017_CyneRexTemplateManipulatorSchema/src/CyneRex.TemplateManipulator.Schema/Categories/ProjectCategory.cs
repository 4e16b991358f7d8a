/*
 * Builds the catalog entry for the Project category. A chain keyed by
 * ActionAvailableTypeV4.Project registers two actions: running another project inside the current
 * run and running a plugin. Each action is filled in by a private method that adds one variant and
 * its parameters. The sub-project variant declares one required file path and five optional
 * settings. The plugin variant declares a required path plus two free-text strings, and it is
 * marked hidden with a stated reason before its variant is added.
 */
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.Project;
using ParamKind = CyneRex.TemplateManipulator.Schema.Model.ParameterKind;

namespace CyneRex.TemplateManipulator.Schema.Categories;

/// <summary>
/// Keeps no state, and each call to Build reruns the whole chain. In the sub-project variant,
/// VariablesConformity takes one parent=child pair per line for manual mapping, while
/// UseAutoMapping is a separate Bool for matching names. PassContext, UseExistingBrowser and
/// WithOutErrors are Bool flags that list lowercase true and false as their allowed values.
/// </summary>
public static class ProjectCategory
{
    /// <summary>
    /// Registers Project before Plugin, both keyed by ProjectActionTypeV4. In BuildPlugin, Hidden
    /// is called before Variant in the same chain, so the plugin entry still declares Path,
    /// Settings and ReturnValues while carrying the hidden reason text. That text records that
    /// existing Plugin cubes are still parsed at runtime.
    /// </summary>
    public static ActionCategory Build() => Category.Define(ActionAvailableTypeV4.Project)
        .Title("Project")
        .Summary("Run a sub-project or a plugin from the current project.")

        .Action<ProjectActionTypeV4>(ProjectActionTypeV4.Project,
            "Project-in-project — execute another project (.xmlz / .zp) inside the current run.",
            BuildProjectInProject)
        .Action<ProjectActionTypeV4>(ProjectActionTypeV4.Plugin,
            "Plugin — execute a registered plugin.", BuildPlugin)

        .Build();

    // --- Project-in-project (ProjectActionTypeV4.Project = 0) -------------------
    private static void BuildProjectInProject(ActionTypeBuilder a) => a
        .Variant(ProjectActionTypeV4.Project,
            "Run a sub-project; you can pass variables in/out.",
            v => v
                .Param(ActionProjectInProjectParametersTypeV4.ProjectPath, p => p
                    .OfKind(ParamKind.FilePath).Required()
                    .Description("Path to the sub-project file."))
                .Param(ActionProjectInProjectParametersTypeV4.VariablesConformity, p => p
                    .OfKind(ParamKind.String)
                    .Description("Manual variable mapping between parent and child project (one 'parent=child' entry per line)."))
                .Param(ActionProjectInProjectParametersTypeV4.WithOutErrors, p => p
                    .OfKind(ParamKind.Bool).Values("true", "false")
                    .Description("If true, do not propagate variables back to the parent when the sub-project fails."))
                .Param(ActionProjectInProjectParametersTypeV4.PassContext, p => p
                    .OfKind(ParamKind.Bool).Values("true", "false")
                    .Description("If true, share the project execution context (proxy, profile, browser) with the sub-project."))
                .Param(ActionProjectInProjectParametersTypeV4.UseExistingBrowser, p => p
                    .OfKind(ParamKind.Bool).Values("true", "false")
                    .Description("If true, reuse the parent's browser instance."))
                .Param(ActionProjectInProjectParametersTypeV4.UseAutoMapping, p => p
                    .OfKind(ParamKind.Bool).Values("true", "false")
                    .Description("If true, automatically map variables with matching names.")));

    // --- Plugin (ProjectActionTypeV4.Plugin = 1) --------------------------------
    private static void BuildPlugin(ActionTypeBuilder a) => a
        .Hidden("Plugin cube is temporarily hidden from AI — plugin parameter/return contracts are plugin-specific and not modeled in the catalog, so AI-generated Plugin actions tend to be malformed. The runtime still parses existing Plugin cubes; re-enable once a per-plugin schema mechanism exists.")
        .Variant(ProjectActionTypeV4.Plugin,
            "Execute a plugin. Real parameter array is [Path, Settings, ReturnValues] from ActionPluginParametersTypeV4.",
            v => v
                .Param(ActionPluginParametersTypeV4.Path, p => p
                    .OfKind(ParamKind.FilePath).Required()
                    .Description("Path to the plugin assembly / package."))
                .Param(ActionPluginParametersTypeV4.Settings, p => p
                    .OfKind(ParamKind.String)
                    .Description("Plugin-specific settings (typically serialised JSON or key=value lines)."))
                .Param(ActionPluginParametersTypeV4.ReturnValues, p => p
                    .OfKind(ParamKind.String)
                    .Description("Mapping for the plugin's return values (one 'name=variable' entry per line).")));
}
