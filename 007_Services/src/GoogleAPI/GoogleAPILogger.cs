using NLog;

namespace GoogleAPI
{
    /// <summary>
    /// The log of the work with Google's services
    /// </summary>
    public static class GoogleAPILogger
    {
        public static readonly Logger Instance = LogManager.GetLogger("GoogleAPI");
    }
}
