/// <summary>
/// Holds a user id and username set at construction; both getters return them unchanged.
/// </summary>
internal sealed class UserInfo(string id, string username)
{
    private readonly string _id = id;
    private readonly string _username = username;
    public string GetUserId()
    {
        return _id;
    }

    public string GetUserName()
    {
        return _username;
    }
}
