/*
 * Describes the database action category as schema data through a fluent builder chain and runs no
 * SQL itself. Build defines the category and registers a single Query action, handing BuildQuery
 * to the builder as the callback that describes that action's parameters and results. ResultPath
 * is the central switch: RowNumber and the four Output results are tied to its values through
 * RequiredWhen.
 */
using System.Collections.Generic;
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.Db;

namespace CyneRex.TemplateManipulator.Schema.Categories
{
    public static class DbCategory
    {
        /// <summary>
        /// Returns the finished ActionCategory from the last Build() call, creating a new one on
        /// each call.
        /// </summary>
        public static ActionCategory Build()
        {
            // The Action<DbActionTypeV4> call pairs an enum member with its description and with
            // the method that fills in its variant.
            return Category
                .Define(ActionAvailableTypeV4.Db)
                .Title("Database")
                .Summary("Execute SQL queries against an external database (SqlClient / MySqlClient / OleDb / Odbc) and return results as variable, list, or table.")
                .Action<DbActionTypeV4>(
                    DbActionTypeV4.Query,
                    "Query — execute a SQL query against the configured database.",
                    BuildQuery)
                .Build();
        }

        private static void BuildQuery(ActionTypeBuilder a)
        {
            // Provider and QueryType list their allowed values as literal strings, while
            // ResultPath takes its allowed values from the DbActionResultPathV4 enum. Only the
            // first five parameters are unconditionally Required; the separators and SqlParameters
            // stay optional. The RowSeparator example is written as "\\r\\n", so its text is
            // backslash, r, backslash, n rather than actual line-break characters. RowNumber
            // becomes required only when ResultPath is Variables and is read as 0-based, so 0
            // selects the first row. Each Output result is required for the ResultPath values
            // named in its RequiredWhen, for example OutputTable for either Table or
            // GoogleSpreadsheet. These conditions are given as strings, while RowNumber's
            // condition uses the enum member.
            a.Variant(DbActionTypeV4.Query,
                "Execute a SQL query against the configured database.",
                v => v
                    .Param(ActionDbParametersTypeV4.Provider, p => p
                        .OfKind(ParameterKind.Enum).Required()
                        .Values("SqlClient", "MySqlClient", "OleDb", "Odbc")
                        .Description("ADO.NET data provider."))
                    .Param(ActionDbParametersTypeV4.ConnectionString, p => p
                        .OfKind(ParameterKind.String).Required()
                        .Description("Provider-specific connection string."))
                    .Param(ActionDbParametersTypeV4.QueryType, p => p
                        .OfKind(ParameterKind.Enum).Required()
                        .Values("Query", "NonQuery", "Scalar")
                        .Description("Query (returns rows), NonQuery (returns affected count), or Scalar (returns a single value)."))
                    .Param(ActionDbParametersTypeV4.Query, p => p
                        .OfKind(ParameterKind.String).Required()
                        .Description("SQL text to execute."))
                    .Param(ActionDbParametersTypeV4.ResultPath, p => p
                        .OfKind(ParameterKind.Enum).Required()
                        .Values<DbActionResultPathV4>()
                        .Description("Where to store the result set."))
                    .Param(ActionDbParametersTypeV4.ColumnSeparator, p => p
                        .OfKind(ParameterKind.String)
                        .Description("Field separator when ResultPath=List/Variable.")
                        .Example(";"))
                    .Param(ActionDbParametersTypeV4.RowSeparator, p => p
                        .OfKind(ParameterKind.String)
                        .Description("Row separator when ResultPath=Variable.")
                        .Example("\\r\\n"))
                    .Param(ActionDbParametersTypeV4.SqlParameters, p => p
                        .OfKind(ParameterKind.String)
                        .Description("Optional SQL parameters (name=value per line)."))
                    .Param(ActionDbParametersTypeV4.RowNumber, p => p
                        .OfKind(ParameterKind.Int)
                        .RequiredWhen(ActionDbParametersTypeV4.ResultPath, DbActionResultPathV4.Variables)
                        .Description("0-based row index when ResultPath=Variables."))
                    .Result("OutputList", r => r
                        .RequiredWhen(ActionDbParametersTypeV4.ResultPath, "List")
                        .Description("List to receive the result when ResultPath=List."))
                    .Result("OutputTable", r => r
                        .RequiredWhen(ActionDbParametersTypeV4.ResultPath, "Table", "GoogleSpreadsheet")
                        .Description("Table to receive the result when ResultPath=Table or GoogleSpreadsheet."))
                    .Result("OutputVariables", r => r
                        .RequiredWhen(ActionDbParametersTypeV4.ResultPath, "Variables")
                        .Description("Map columns of one row to named variables (when ResultPath=Variables)."))
                    .Result("OutputVariable", r => r
                        .RequiredWhen(ActionDbParametersTypeV4.ResultPath, "Variable")
                        .Description("Variable to receive a single value or NonQuery affected count (when ResultPath=Variable).")));
        }
    }
}
