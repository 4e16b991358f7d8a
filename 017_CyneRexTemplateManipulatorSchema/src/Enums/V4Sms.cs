// Enum library of the action catalog: the enum types and members that the category files name.

namespace CyneRex.TemplateManipulator.V4.Enums.Sms
{
    public enum ActionSmsParametersTypeV4
    {
        Service,
        ServiceSite,
        ServiceOperator,
        Forward,
        AdditionalParameters,
        ActivationId,
        ActivationStatus,
        ForwardingNumber,
    }

    public enum SmsActionTypeV4
    {
        GetNumber,
        SetStatus,
        GetStatus,
    }
}
