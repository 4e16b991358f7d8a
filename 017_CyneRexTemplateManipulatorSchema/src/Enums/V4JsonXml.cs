// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.V4.Enums.JsonXml
{
    public enum ActionJsonXmlParametersTypeV4
    {
        ActionObjectType,
        Target,
        GetValue,
        Path,
        ListPath,
        SubProperty,
        TablePath,
        ColumnMap,
    }

    public enum JsonXmlActionObjectTypeV4
    {
        JSON,
        XML,
    }

    public enum JsonXmlActionTypeV4
    {
        Parse,
        ToList,
        ToTable,
    }
}
