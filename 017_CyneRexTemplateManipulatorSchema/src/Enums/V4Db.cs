// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.V4.Enums.Db
{
    public enum ActionDbParametersTypeV4
    {
        Provider,
        ConnectionString,
        QueryType,
        Query,
        ResultPath,
        ColumnSeparator,
        RowSeparator,
        SqlParameters,
        RowNumber,
    }

    public enum DbActionResultPathV4
    {
        Variable,
        Variables,
        List,
        Table,
        GoogleSpreadsheet,
    }

    public enum DbActionTypeV4
    {
        Query,
    }
}
