/*
 * Data shapes for an action catalog and for tool replies. A catalog holds categories, each
 * category holds action types, and each type lists variants with their parameters and results. A
 * category can also define bindings, each with fields and nested arrays, plus a discriminator.
 * McpToolResponse is the reply envelope: a success flag, optional error text and an optional JSON
 * body serialized with web defaults. The error and body are left out of the written JSON when they
 * are null.
 */
namespace CyneRex.AI.MCP.Project.DTOs;

public class ActionCatalogDto
{
    public List<ActionCategoryDto> Categories { get; set; } = new();
}

public class ActionCategoryDto
{
    public string Tag { get; set; } = string.Empty;
    public string Title { get; set; } = string.Empty;
    public string? Summary { get; set; }
    public List<ActionTypeDto> Actions { get; set; } = new();
    /// <summary>
    /// Bindings and BindingDiscriminator are nullable, unlike Actions, so readers must null-check
    /// them before iterating.
    /// </summary>
    public List<BindingDto>? Bindings { get; set; }
    public string? BindingDiscriminator { get; set; }
}

public class ActionTypeDto
{
    public string CreationTag { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public List<ActionVariantDto> Variants { get; set; } = new();
}

public class ActionVariantDto
{
    public string OptionTag { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public int SchemaVersion { get; set; }
    public List<ParameterDto> Parameters { get; set; } = new();
    public List<ResultDto> Results { get; set; } = new();
    /// <summary>
    /// Nullable, while Parameters and Results default to empty lists, so an absent list and an
    /// empty one can be told apart.
    /// </summary>
    public List<string>? AcceptedBindings { get; set; }
}

public class BindingDto
{
    public string Name { get; set; } = string.Empty;
    public string DiscriminatorValue { get; set; } = string.Empty;
    public string? Description { get; set; }
    public List<BindingFieldDto> Fields { get; set; } = new();
    public List<BindingNestedArrayDto> NestedArrays { get; set; } = new();
}

public class BindingFieldDto
{
    public string Name { get; set; } = string.Empty;
    public string Kind { get; set; } = string.Empty;
    public string? Description { get; set; }
    public bool Required { get; set; }
    public List<string>? PossibleValues { get; set; }
    public string? Example { get; set; }
}

public class BindingNestedArrayDto
{
    public string Name { get; set; } = string.Empty;
    public List<BindingFieldDto> ElementFields { get; set; } = new();
    public string? Description { get; set; }
    public bool MinOneRequired { get; set; }
}

public class McpToolResponse
{
    [System.Text.Json.Serialization.JsonPropertyName("success")]
    public bool Success { get; set; }

    [System.Text.Json.Serialization.JsonPropertyName("error")]
    [System.Text.Json.Serialization.JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull)]
    public string? Error { get; set; }

    [System.Text.Json.Serialization.JsonPropertyName("body")]
    [System.Text.Json.Serialization.JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull)]
    public System.Text.Json.JsonElement? Body { get; set; }

    /// <summary>
    /// Web defaults give camelCase property names and case-insensitive reading; one static instance
    /// is shared by every body serialization.
    /// </summary>
    private static readonly System.Text.Json.JsonSerializerOptions BodyOptions =
        new(System.Text.Json.JsonSerializerDefaults.Web);

    /// <summary>
    /// A null data leaves Body null, so no "body" key is written at all. Otherwise data is
    /// serialized into a JsonElement right away, so later changes to the source object do not reach
    /// the response.
    /// </summary>
    public static McpToolResponse Ok(object? data = null) => new()
    {
        Success = true,
        Body = data is null ? null : System.Text.Json.JsonSerializer.SerializeToElement(data, BodyOptions)
    };

    /// <summary>
    /// Writes only success=false and error, since Body stays null and is ignored when writing.
    /// </summary>
    public static McpToolResponse Fail(string error) => new() { Success = false, Error = error };

    /// <summary>
    /// Carries details alongside the error message; a null data behaves like the single-argument
    /// overload.
    /// </summary>
    public static McpToolResponse Fail(string error, object? data) => new()
    {
        Success = false,
        Error = error,
        Body = data is null ? null : System.Text.Json.JsonSerializer.SerializeToElement(data, BodyOptions)
    };
}

public class ParameterDto
{
    public string Name { get; set; } = string.Empty;
    public string Kind { get; set; } = string.Empty;
    public string? Description { get; set; }
    public bool Required { get; set; }
    /// <summary>
    /// Conditional requirement: this parameter becomes required when the parameter named
    /// ParameterName holds one of ValuesThatRequire, for example mode being "custom".
    /// </summary>
    public RequiredWhenDto? RequiredWhen { get; set; }
    public List<string>? PossibleValues { get; set; }
    public string? Example { get; set; }
    public string? Format { get; set; }
    public string? DefaultValue { get; set; }
    /// <summary>
    /// A null bound means that side of the range is not limited.
    /// </summary>
    public double? MinValue { get; set; }
    public double? MaxValue { get; set; }
}

public class RequiredWhenDto
{
    public string ParameterName { get; set; } = string.Empty;
    public List<string> ValuesThatRequire { get; set; } = new();
}

public class ResultDto
{
    public string Name { get; set; } = string.Empty;
    public string? Description { get; set; }
}
