/*
 * Declares the JSON/XML action category as schema data and runs no parsing itself. Build chains
 * Category.Define with three actions (Parse, ToList and ToTable), and each action has a private
 * callback that declares exactly one variant. Each variant lists its parameters and, for ToList
 * and ToTable, a required result slot. The ToList and ToTable descriptions say they read a
 * previously parsed document, so Parse is described as the step that comes first.
 */
using System;
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.JsonXml;

namespace CyneRex.TemplateManipulator.Schema.Categories
{
    /// <summary>
    /// JSON/XML category: parse documents and project values/tables.
    /// </summary>
    public static class JsonXmlCategory
    {
        /// <summary>
        /// Each Action call pairs an action enum value with a summary and a callback that fills the
        /// ActionTypeBuilder for that action. The final Build turns the chained definition into the
        /// returned ActionCategory.
        /// </summary>
        public static ActionCategory Build()
        {
            return Category.Define(ActionAvailableTypeV4.JsonXml)
                .Title("JSON / XML")
                .Summary("Parse JSON or XML and project values to variables, lists or tables.")
                .Action<JsonXmlActionTypeV4>(JsonXmlActionTypeV4.Parse,
                    "Parse — load JSON/XML into the in-memory parser and (optionally) extract a value by path.",
                    BuildParse)
                .Action<JsonXmlActionTypeV4>(JsonXmlActionTypeV4.ToList,
                    "To list — extract a property as a list.",
                    BuildToList)
                .Action<JsonXmlActionTypeV4>(JsonXmlActionTypeV4.ToTable,
                    "To table — extract properties as a table.",
                    BuildToTable)
                .Build();
        }

        private static void BuildParse(ActionTypeBuilder a)
        {
            // Parse has four parameters. ActionObjectType and Target are always required, GetValue
            // is optional, and Path depends on GetValue.
            a.Variant(JsonXmlActionTypeV4.Parse,
                "Parse JSON/XML text. Optionally extract a value by JsonPath / XPath.",
                v =>
                {
                    v.Param(ActionJsonXmlParametersTypeV4.ActionObjectType, p => p
                        .OfKind(ParameterKind.Enum).Required()
                        .Values<JsonXmlActionObjectTypeV4>()
                        .Description("Whether the input is JSON or XML."));
                    v.Param(ActionJsonXmlParametersTypeV4.Target, p => p
                        .OfKind(ParameterKind.String).Required()
                        .Description("JSON or XML text to parse."));
                    // The allowed values are the strings "true" and "false", written exactly as
                    // RequiredWhen compares them for Path below.
                    v.Param(ActionJsonXmlParametersTypeV4.GetValue, p => p
                        .OfKind(ParameterKind.Bool)
                        .Values("true", "false")
                        .Description("If true, extract a value by Path; otherwise just load the document."));
                    // Path is tied to GetValue through RequiredWhen with the value "true". With
                    // GetValue "true" and Path "$.user.id", the variant asks for that JSON value;
                    // with GetValue "false", only the document is loaded.
                    v.Param(ActionJsonXmlParametersTypeV4.Path, p => p
                        .OfKind(ParameterKind.String)
                        .RequiredWhen(ActionJsonXmlParametersTypeV4.GetValue, "true")
                        .Description("JsonPath expression for JSON, XPath expression for XML.")
                        .Example("$.user.id"));
                });
        }

        private static void BuildToList(ActionTypeBuilder a)
        {
            a.Variant(JsonXmlActionTypeV4.ToList,
                "Extract a list of values from a previously parsed JSON/XML document.",
                v =>
                {
                    // Each variant repeats the JSON/XML selector because no parameter is shared
                    // between variants.
                    v.Param(ActionJsonXmlParametersTypeV4.ActionObjectType, p => p
                        .OfKind(ParameterKind.Enum).Required()
                        .Values<JsonXmlActionObjectTypeV4>()
                        .Description("Whether the input is JSON or XML."));
                    v.Param(ActionJsonXmlParametersTypeV4.ListPath, p => p
                        .OfKind(ParameterKind.String).Required()
                        .Description("Path to the array/collection (JsonPath or XPath)."));
                    // Without a Required call, SubProperty is optional. If it is left out, the
                    // description says each whole item goes into the list.
                    v.Param(ActionJsonXmlParametersTypeV4.SubProperty, p => p
                        .OfKind(ParameterKind.String)
                        .Description("Optional sub-property to extract from each item (rather than the whole item)."));
                    // Results are named with string literals, while parameters are named with enum
                    // members.
                    v.Result("OutputList", r => r
                        .Required()
                        .Description("List to receive the values."));
                });
        }

        private static void BuildToTable(ActionTypeBuilder a)
        {
            a.Variant(JsonXmlActionTypeV4.ToTable,
                "Extract a table from a previously parsed JSON/XML document.",
                v =>
                {
                    v.Param(ActionJsonXmlParametersTypeV4.ActionObjectType, p => p
                        .OfKind(ParameterKind.Enum).Required()
                        .Values<JsonXmlActionObjectTypeV4>()
                        .Description("Whether the input is JSON or XML."));
                    v.Param(ActionJsonXmlParametersTypeV4.TablePath, p => p
                        .OfKind(ParameterKind.String).Required()
                        .Description("Path to the array of objects (JsonPath or XPath)."));
                    // One line per column: the two lines "Name=$.name" and "Age=$.age" would
                    // describe a table with two columns, each column filled from its own path.
                    v.Param(ActionJsonXmlParametersTypeV4.ColumnMap, p => p
                        .OfKind(ParameterKind.String).Required()
                        .Description("Per-column mapping; one 'columnName=path' entry per line."));
                    // Like OutputList, OutputTable is a required result, so the caller has to name
                    // a table to receive the output.
                    v.Result("OutputTable", r => r
                        .Required()
                        .Description("Table to receive the result."));
                });
        }
    }
}
