/*
 * Builds the catalog entry for the ProxyChecker category, which has one action, Get. Its single
 * variant declares a required Enum Type whose allowed values come from ProxyTypeV4, an optional
 * free-text Mode, a Bool Pop flag and a result slot.
 */
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.ProxyChecker;
using ParamKind = CyneRex.TemplateManipulator.Schema.Model.ParameterKind;

namespace CyneRex.TemplateManipulator.Schema.Categories;

/// <summary>
/// Holds no state; Build reruns the chain on each call, and BuildGetProxy is reached only through
/// it.
/// </summary>
public static class ProxyCheckerCategory
{
    /// <summary>
    /// Unlike the parameters, the output is declared with Result under the name OutputVariable and
    /// receives the proxy connection string.
    /// </summary>
    public static ActionCategory Build() => Category.Define(ActionAvailableTypeV4.ProxyChecker)
        .Title("Proxy checker")
        .Summary("Pull a proxy from the configured ProxyChecker pool, optionally consuming it from the queue.")

        .Action<ProxyCheckerActionTypeV4>(ProxyCheckerActionTypeV4.Get,
            "Get proxy — get a proxy from the ProxyChecker pool.", BuildGetProxy)

        .Build();

    // --- Get (ProxyCheckerActionTypeV4) ------------------------------------------
    private static void BuildGetProxy(ActionTypeBuilder a) => a
        .Variant(ProxyCheckerActionTypeV4.Get,
            "Get a proxy from the ProxyChecker pool.",
            v => v
                .Param(ActionProxyCheckerParametersTypeV4.Type, p => p
                    .OfKind(ParamKind.Enum).Required().Values<ProxyTypeV4>()
                    .Description("Use the currently selected proxy (Current) or pull a new one (New)."))
                .Param(ActionProxyCheckerParametersTypeV4.Mode, p => p
                    .OfKind(ParamKind.String)
                    .Description("Selection rule (per ProxyChecker configuration)."))
                .Param(ActionProxyCheckerParametersTypeV4.Pop, p => p
                    .OfKind(ParamKind.Bool).Values("true", "false")
                    .Description("If true, remove the proxy from the pool after returning it."))
                .Result("OutputVariable", description: "Variable to receive the proxy connection string."));
}
