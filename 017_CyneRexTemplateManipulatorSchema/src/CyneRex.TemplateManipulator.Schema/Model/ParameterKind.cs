namespace CyneRex.TemplateManipulator.Schema.Model
{
    /// <summary>The kind of value a <see cref="ParameterDefinition"/> or binding field holds.</summary>
    public enum ParameterKind
    {
        String,
        Int,
        Double,
        Bool,
        Enum,
        FilePath,
        Url,
        Regex,
        Json,
        ListName,
        TableName,
        VariableName,
        GoogleSpreadsheetName
    }

    /// <summary>How a <see cref="MinVersionCondition"/> compares the parameter's value with its trigger values.</summary>
    public enum MinVersionConditionMode
    {
        Equals,
        NotEqual,
        NotEmpty
    }
}
