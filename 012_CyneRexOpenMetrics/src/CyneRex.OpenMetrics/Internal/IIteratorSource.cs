/// <summary>
/// Produces an untyped IIterator through a single factory method.
/// </summary>
internal interface IIteratorSource
{
    IIterator GetIterator();
}
