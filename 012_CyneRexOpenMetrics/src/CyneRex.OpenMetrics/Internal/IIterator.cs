/// <summary>
/// Untyped cursor: Advance returns a bool, GetCurrent returns an object, and Reset is provided.
/// </summary>
internal interface IIterator
{
    bool Advance();

    object GetCurrent();

    void Reset();
}
