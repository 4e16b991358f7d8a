/// <summary>
/// Hands out typed iterators while also serving as an untyped IIteratorSource.
/// </summary>
internal interface IIterable<T> : IIteratorSource
{
    IGenericIterator<T> GetEnumerator();
}
