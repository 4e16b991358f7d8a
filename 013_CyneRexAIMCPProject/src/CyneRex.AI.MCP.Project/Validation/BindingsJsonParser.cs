/*
 * Turns a JSON bindings string into a BindingsInput and then into an IBindingPayload. Parse sorts
 * the top-level properties: strings, numbers and booleans become scalar text, null becomes an
 * empty string, and arrays become lists of flat string dictionaries built from their object items.
 * ToPayload takes such a BindingsInput and copies it into fresh dictionaries, wrapping each array
 * item as a scalar-only payload, so nesting stays one level deep.
 */
using System.Collections.Generic;
using System.Text.Json;
using CyneRex.AI.MCP.Project.Abstractions.DTOs;
using CyneRex.TemplateManipulator.Schema.Validation;

namespace CyneRex.AI.MCP.Project.Validation;

/// <summary>
/// Полиморфный разбор bindings из JSON-строки в <see cref="BindingsInput"/>
/// и конвертация в <see cref="IBindingPayload"/>.
/// </summary>
internal static class BindingsJsonParser
{
    public static BindingsInput Parse(string json, string discriminator)
    {
        // Both dictionaries exist from the start, so even an empty or non-object input returns
        // non-null collections.
        var result = new BindingsInput { Discriminator = discriminator, Scalars = new Dictionary<string, string>(), NestedArrays = new Dictionary<string, IList<IDictionary<string, string>>>() };
        // Only the exact text "{}" returns early; "{ }" is parsed and ends with the same empty
        // result.
        if (string.IsNullOrEmpty(json) || json == "{}")
        {
            return result;
        }

        // Malformed JSON makes JsonDocument.Parse throw, and nothing here catches it.
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;
        if (root.ValueKind != JsonValueKind.Object)
        {
            return result;
        }

        foreach (var prop in root.EnumerateObject())
        {
            // Top-level objects match no case and are silently dropped, and a repeated property
            // name overwrites the earlier value.
            switch (prop.Value.ValueKind)
            {
                case JsonValueKind.String:
                    result.Scalars[prop.Name] = prop.Value.GetString() ?? string.Empty;
                    break;
                case JsonValueKind.Number:
                case JsonValueKind.True:
                case JsonValueKind.False:
                    // Numbers keep their raw JSON text, so 1.50 stays "1.50" rather than becoming
                    // "1.5".
                    result.Scalars[prop.Name] = prop.Value.ToString();
                    break;
                case JsonValueKind.Null:
                    result.Scalars[prop.Name] = string.Empty;
                    break;
                case JsonValueKind.Array:
                    var list = new List<IDictionary<string, string>>();
                    foreach (var item in prop.Value.EnumerateArray())
                    {
                        // Non-object items are skipped, so [1, {"a":"x"}] yields a single entry.
                        if (item.ValueKind != JsonValueKind.Object) continue;
                        var dict = new Dictionary<string, string>();
                        foreach (var field in item.EnumerateObject())
                        {
                            // Inside an item, null, object and array fields are dropped, unlike a
                            // top-level null, which becomes an empty string.
                            if (field.Value.ValueKind == JsonValueKind.String) dict[field.Name] = field.Value.GetString() ?? string.Empty;
                            else if (field.Value.ValueKind == JsonValueKind.Number || field.Value.ValueKind == JsonValueKind.True || field.Value.ValueKind == JsonValueKind.False) dict[field.Name] = field.Value.ToString();
                        }

                        list.Add(dict);
                    }

                    // The key is kept even when no item survived, which gives an empty list.
                    result.NestedArrays[prop.Name] = list;
                    break;
            }
        }

        return result;
    }

    /// <summary>Конвертирует BindingsInput в IBindingPayload.</summary>
    public static IBindingPayload ToPayload(BindingsInput? input)
    {
        if (input is null)
        {
            // A null input maps to the shared empty payload.
            return DictionaryBindingPayload.Empty;
        }

        var scalars = new Dictionary<string, string>();
        if (input.Scalars is not null)
        {
            foreach (var kv in input.Scalars)
            {
                scalars[kv.Key] = kv.Value;
            }
        }

        var nested = new Dictionary<string, IReadOnlyList<IBindingPayload>>();
        if (input.NestedArrays is not null)
        {
            foreach (var kv in input.NestedArrays)
            {
                var entries = new List<IBindingPayload>(kv.Value?.Count ?? 0);
                if (kv.Value is not null)
                {
                    foreach (var dict in kv.Value)
                    {
                        var scalarDict = new Dictionary<string, string>();
                        // A null element still adds an empty payload, so entry positions match the
                        // input list.
                        if (dict is not null)
                        {
                            foreach (var kv2 in dict)
                            {
                                scalarDict[kv2.Key] = kv2.Value;
                            }
                        }

                        entries.Add(new DictionaryBindingPayload(scalarDict, null));
                    }
                }

                nested[kv.Key] = entries;
            }
        }

        return new DictionaryBindingPayload(scalars, nested);
    }
}
