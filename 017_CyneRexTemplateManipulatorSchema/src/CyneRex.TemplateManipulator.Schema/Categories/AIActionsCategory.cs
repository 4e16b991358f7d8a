/*
 * Defines the AI action category through a fluent builder chain. Category.Define keys the category
 * on the AI available-type and adds a title and summary. One action keyed AIActionTypeV4.Default
 * is registered, with BuildAIAgent passed as the callback that fills in its single variant. The
 * closing Build() turns the accumulated definition into an ActionCategory.
 */
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;
using CyneRex.TemplateManipulator.V4.Enums.Ai;

namespace CyneRex.TemplateManipulator.Schema.Categories
{
    /// <summary>
    /// The AI agent variant declares a minimum version and five parameters. MaxTokens and
    /// Temperature are required, and Temperature is bounded to 0..2. Model is the only parameter
    /// left optional. A required OutputVariable result holds the model's response.
    /// </summary>
    public static class AiCategory
    {
        /// <summary>
        /// The chain must end in Build(), because the earlier calls only configure the category
        /// builder and return no ActionCategory.
        /// </summary>
        public static ActionCategory Build() =>
            Category.Define(ActionAvailableTypeV4.AI)
                .Title("AI")
                .Summary("AI agent — call an AI model (OpenAI, etc.) with a prompt and return its response.")
                .Action<AIActionTypeV4>(AIActionTypeV4.Default, "AI Agent — call an AI model with a prompt and return the response.", BuildAIAgent)
                .Build();

        // Parameter array is [AIModule, Query, Model, MaxTokens, Temperature]; the Parameters
        // enum value is declared but not consumed by this variant.
        private static void BuildAIAgent(ActionTypeBuilder a) => a.Variant(AIActionTypeV4.Default,
            "Call an AI model with a prompt and return the response. Real parameter array is [AIModule, Query, Model, MaxTokens, Temperature]; the 'Parameters' enum value is not consumed by this variant.",
            v => v.MinVersion("7.8.15.0")
                  .Param(ActionAIParametersTypeV4.Parameters, p => p.OfKind(ParameterKind.String).Required()
                      .Description("Configured AI module id (e.g. an OpenAI provider entry)."))
                  .Param(ActionAIParametersTypeV4.Query, p => p.OfKind(ParameterKind.String).Required()
                      .Description("Prompt / query to send to the model."))
                  .Param(ActionAIParametersTypeV4.Model, p => p.OfKind(ParameterKind.String)
                      .Description("Model name override (e.g. 'gpt-4', 'gpt-4o-mini')."))
                  .Param(ActionAIParametersTypeV4.MaxTokens, p => p.OfKind(ParameterKind.Int).Required()
                      .Description("Maximum number of tokens in the response."))
                  .Param(ActionAIParametersTypeV4.Temperature, p => p.OfKind(ParameterKind.Double).Required().Range(0, 2)
                      .Description("Sampling temperature (0..2). Lower = more deterministic."))
                  .Result("OutputVariable", r => r.Required().Description(
                      "Variable to receive the model's response."))
        );
    }
}
