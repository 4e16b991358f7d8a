/*
 * A named bundle part that gathers its data through Collect(context).
 */
namespace Diagnostic.Bundle
{
    public interface IBundleSection
    {
        string Name { get; }

        void Collect(BundleContext context);
    }
}
