// A page of a query: its order, its index (from 0) and its size.
internal sealed class PageRequest<T>(Func<IQueryable<T>, IOrderedQueryable<T>>? orderBy, int pageIndex, int pageSize)
{
    public int PageSize { get; } = pageSize;

    public Func<IQueryable<T>, IOrderedQueryable<T>>? GetOrderBy()
    {
        return orderBy;
    }

    public int GetPageSkip()
    {
        return pageIndex * PageSize;
    }
}
