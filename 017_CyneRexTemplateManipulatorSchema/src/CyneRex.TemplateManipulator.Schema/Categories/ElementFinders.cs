using CyneRex.TemplateManipulator.Schema.Model;

namespace CyneRex.TemplateManipulator.Schema.Categories;

/// <summary>Element-finder bindings shared by the HTMLElement and CalabashManipulation categories.</summary>
internal static class ElementFinders
{
    public static BindingDefinition XPathFinder() => new BindingDefinition("XPathFinder", "XPathFinder", "Search by XPath.",
        new[] { new BindingFieldDefinition("XPath", ParameterKind.String, "XPath of the element.", true) });

    /// <summary>A finder with a SearchCondition array of {AttrName, AttrValue, SearchKind} plus its own scalar fields.</summary>
    public static BindingDefinition SearchConditionFinder(string name, string discriminatorValue, string description, params BindingFieldDefinition[] fields) =>
        new BindingDefinition(name, discriminatorValue, description, fields, new[]
        {
            new BindingNestedArrayDefinition("SearchCondition", "Attribute conditions.", true, new[]
            {
                new BindingFieldDefinition("AttrName", ParameterKind.String, "Attribute name.", true),
                new BindingFieldDefinition("AttrValue", ParameterKind.String, "Attribute value.", true),
                new BindingFieldDefinition("SearchKind", ParameterKind.Enum, "text: equal; notext: not equal; regexp: regular expression.", false,
                    new[] { "text", "notext", "regexp" }),
            }),
        });
}
