/// <summary>
/// Typed iterator whose GetCurrent hides the object-returning IIterator one; it also adds Release.
/// </summary>
internal interface IGenericIterator<T> : IIterator, IReleasable
{
    new T GetCurrent();
}
