/*
 * Writes each message to NLog at Info level, tagged with the given id as "Thread id".
 */
namespace HttpExecutor
{
    public sealed class HttpLogger
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public void Write(int objectId, string message)
        {
            logger.Info("Thread id: {0}; Message: {1}", objectId, message);
        }
    }
}
