using System.Collections.Generic;

namespace CyneRex.TemplateManipulator.Schema.Validation
{
    /// <summary>The bound data of an element finder: scalar fields and nested arrays of elements.</summary>
    public interface IBindingPayload
    {
        string? GetField(string name);

        IReadOnlyList<IBindingPayload> GetNestedArray(string name);
    }
}
