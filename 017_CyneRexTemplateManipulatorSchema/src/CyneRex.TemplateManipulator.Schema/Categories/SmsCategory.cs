/*
 * Declares the schema for the SMS category: Build registers three action types under
 * ActionAvailableTypeV4.Sms. Each type is described by a private callback that adds one variant,
 * with its parameters and result variables, to an ActionTypeBuilder. The actions form a sequence:
 * GetNumber yields a phone number and an activation id, and SetStatus and GetStatus take that id
 * back as ActivationId together with the Service id. Service is required in all three actions,
 * while the remaining parameters are optional and provider-specific.
 */
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.Sms;

namespace CyneRex.TemplateManipulator.Schema.Categories;

/// <summary>
/// Static and stateless; the category is rebuilt from these declarations on each Build call.
/// </summary>
public static class SmsCategory
{
    /// <summary>
    /// Each Action binds an SmsActionTypeV4 value to a label and to the callback that describes it.
    /// The label and the Variant text inside the callback are separate strings, so a wording change
    /// needs both edited.
    /// </summary>
    public static ActionCategory Build() => Category.Define(ActionAvailableTypeV4.Sms)
        .Title("SMS")
        .Summary("SMS verification services: rent a number, change activation status, fetch the received code.")
        .Action<SmsActionTypeV4>(SmsActionTypeV4.GetNumber,
            "Get number — request a phone number from an SMS service.", BuildGetNumber)
        .Action<SmsActionTypeV4>(SmsActionTypeV4.SetStatus,
            "Set status — change the status of an active SMS rental.", BuildSetStatus)
        .Action<SmsActionTypeV4>(SmsActionTypeV4.GetStatus,
            "Get status — fetch the SMS code / status for an activation.", BuildGetStatus)
        .Build();

    /// <summary>
    /// GetNumber is the only SMS variant with two results. OutputVariable receives the phone
    /// number, and OutputVariable2 receives the activation id that SetStatus and GetStatus require.
    /// Forward is an optional boolean restricted to true or false, and its counterpart
    /// ForwardingNumber is declared only on SetStatus.
    /// </summary>
    private static void BuildGetNumber(ActionTypeBuilder a) => a
        .Variant(SmsActionTypeV4.GetNumber, "Request a phone number from the configured SMS service.", v => v
            .Param(ActionSmsParametersTypeV4.Service, p => p
                .OfKind(ParameterKind.String).Required()
                .Description("SMS service provider id (as configured in the SMS-services dialog)."))
            .Param(ActionSmsParametersTypeV4.ServiceSite, p => p
                .OfKind(ParameterKind.String)
                .Description("Target service / website id (provider-specific)."))
            .Param(ActionSmsParametersTypeV4.ServiceOperator, p => p
                .OfKind(ParameterKind.String)
                .Description("Mobile operator (provider-specific, optional)."))
            .Param(ActionSmsParametersTypeV4.Forward, p => p
                .OfKind(ParameterKind.Bool).Values("true", "false")
                .Description("Enable forwarding (provider-specific)."))
            .Param(ActionSmsParametersTypeV4.AdditionalParameters, p => p
                .OfKind(ParameterKind.String)
                .Description("Provider-specific extra parameters."))
            .Result("OutputVariable", "Variable to receive the phone number.")
            .Result("OutputVariable2", "Variable to receive the activation id."));

    /// <summary>
    /// ActivationStatus is an Enum parameter whose allowed values are exactly the five listed
    /// strings. ForwardingNumber stays optional: it is described as relevant when Forward was
    /// enabled, but no RequiredWhen links them, because Forward belongs to a different action.
    /// </summary>
    private static void BuildSetStatus(ActionTypeBuilder a) => a
        .Variant(SmsActionTypeV4.SetStatus, "Change the status of an active SMS rental (e.g. 'I got the SMS', 'cancel').", v => v
            .Param(ActionSmsParametersTypeV4.Service, p => p
                .OfKind(ParameterKind.String).Required()
                .Description("SMS service provider id."))
            .Param(ActionSmsParametersTypeV4.ActivationId, p => p
                .OfKind(ParameterKind.String).Required()
                .Description("Activation id returned by GetNumber."))
            .Param(ActionSmsParametersTypeV4.ActivationStatus, p => p
                .OfKind(ParameterKind.Enum).Required()
                .Values("Cancel", "Ready", "RetryGet", "Close", "Used")
                .Description("New rental status."))
            .Param(ActionSmsParametersTypeV4.ForwardingNumber, p => p
                .OfKind(ParameterKind.String)
                .Description("Forwarding number (when Forward was enabled)."))
            .Param(ActionSmsParametersTypeV4.AdditionalParameters, p => p
                .OfKind(ParameterKind.String)
                .Description("Provider-specific extra parameters."))
            .Result("OutputVariable", "Variable to receive the provider's status response."));

    /// <summary>
    /// Takes the same required Service and ActivationId as SetStatus but no status value or
    /// forwarding number. Whatever code or status the provider returns is written to
    /// OutputVariable.
    /// </summary>
    private static void BuildGetStatus(ActionTypeBuilder a) => a
        .Variant(SmsActionTypeV4.GetStatus, "Fetch the received SMS code / status for an activation.", v => v
            .Param(ActionSmsParametersTypeV4.Service, p => p
                .OfKind(ParameterKind.String).Required()
                .Description("SMS service provider id."))
            .Param(ActionSmsParametersTypeV4.ActivationId, p => p
                .OfKind(ParameterKind.String).Required()
                .Description("Activation id returned by GetNumber."))
            .Param(ActionSmsParametersTypeV4.AdditionalParameters, p => p
                .OfKind(ParameterKind.String)
                .Description("Provider-specific extra parameters."))
            .Result("OutputVariable", "Variable to receive the SMS code / status."));
}
