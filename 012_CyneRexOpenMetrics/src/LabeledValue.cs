/*
 * Pairs a label with a string value; an empty label becomes null, so JSON serialization leaves the
 * Label property out.
 */
using Newtonsoft.Json;

internal sealed class LabeledValue
{
    private readonly string label;
    private readonly string value;

    public LabeledValue(string label, string value)
    {
        this.label = label != string.Empty ? label : null;
        this.value = value;
    }

    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string Label => label;

    public string GetValue() => value;
}
