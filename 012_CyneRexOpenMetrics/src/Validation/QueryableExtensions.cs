/// <summary>
/// Applies the request's ordering, then skips the earlier pages and takes PageSize items; returns
/// null when the request gives no ordering.
/// </summary>
internal static class QueryableExtensions
{
    public static IQueryable<T>? ApplyOrderedPaging<T>(this IQueryable<T> query, PageRequest<T> model)
    {
        var orderBy = model.GetOrderBy();
        if (orderBy == null)
        {
            return null;
        }

        return orderBy(query)
            .Skip(model.GetPageSkip())
            .Take(model.PageSize);
    }
}
