/*
 * Implements IBindingPayload over two read-only dictionaries, one of scalar fields and one of
 * nested payload lists, and answers lookups without throwing when a name is missing.
 */
using System.Collections.Generic;

namespace CyneRex.TemplateManipulator.Schema.Validation;

public sealed class DictionaryBindingPayload : IBindingPayload
{
    public static readonly DictionaryBindingPayload Empty = new DictionaryBindingPayload(null, null);

    private readonly IReadOnlyDictionary<string, string> _scalars;
    private readonly IReadOnlyDictionary<string, IReadOnlyList<IBindingPayload>> _arrays;

    public DictionaryBindingPayload(
        IReadOnlyDictionary<string, string>? scalars,
        IReadOnlyDictionary<string, IReadOnlyList<IBindingPayload>>? arrays)
    {
        // Null inputs become empty dictionaries so the lookups below need no null checks; the
        // shared Empty instance relies on this.
        _scalars = scalars ?? new Dictionary<string, string>(0);
        _arrays = arrays ?? new Dictionary<string, IReadOnlyList<IBindingPayload>>(0);
    }

    public string? GetField(string name)
    {
        return _scalars.TryGetValue(name, out string value) ? value : null;
    }

    /// <summary>
    /// A missing name gives an empty array rather than null, so callers can iterate the result
    /// directly.
    /// </summary>
    public IReadOnlyList<IBindingPayload> GetNestedArray(string name)
    {
        return _arrays.TryGetValue(name, out IReadOnlyList<IBindingPayload> value)
            ? value
            : System.Array.Empty<IBindingPayload>();
    }
}
