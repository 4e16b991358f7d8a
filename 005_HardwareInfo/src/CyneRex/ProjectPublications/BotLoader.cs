using System;
using System.Threading.Tasks;
using CyneRex.ProjectPublications.SmartSoapClients;
using CyneRex.ProjectPublications.BotStoreServiceReference;

namespace CyneRex.ProjectPublications
{
    public class BotLoader
    {
        private string userGuid;
        private string activationKey;
        /// <summary>
        /// Every call made through the singleton shares this one client.
        /// </summary>
        private SmartBotStoreSoapClient soapClient;

        /// <summary>
        /// Initializes  the BotLoader instance.
        /// Thread-safe singleton.
        /// </summary>
        private static readonly Lazy<BotLoader> instance = new Lazy<BotLoader>(() => new BotLoader());
        private BotLoader()
        {
            soapClient = new SmartBotStoreSoapClient();
            // Credentials are read only here, once per process, so later registry changes are not
            // seen by this instance.
            Global.UserAuthInfo.GetAuthInfoFromRegistry("CyneRex Store", ref userGuid, ref activationKey);
        }
        /// <summary>
        /// The first access runs the constructor, which creates the SOAP client and reads the
        /// registry. With the default thread-safe Lazy mode, an exception thrown there is cached
        /// and rethrown on every later access.
        /// </summary>
        public static BotLoader Instance => instance.Value;

        /// <summary>
        /// Returns a list of available bots in the SmartBotStore of the user.
        /// </summary>
        /// <returns>Array of BotInfo</returns>
        public async Task<BotInfo[]> GetBotsAsync()
        {
            return await soapClient.GetBotListAsync(userGuid, activationKey);
        }

        /// <summary>
        /// Creates a bot in the SmartBotStore of the user.
        /// </summary>
        /// <param name="botName">Name of the bot</param>
        /// <param name="fileName">Name of the bot file with the exstension - e.g. "My_Bot.botsource"</param>
        /// <param name="comment">Comment for the bot</param>
        /// <returns>Guid of the bot</returns>
        public async Task<string> CreateBotAsync(string botName, string fileName, string comment)
        {
            return await soapClient.CreateBotAsync(userGuid, activationKey, botName, fileName, comment);
        }

        /// <summary>
        /// Uploads a bot file to the SmartBotStore of the user.
        /// </summary>
        /// <param name="botId">Integer ID of the bot</param>
        /// <param name="botContent">Path to the bot file.</param>
        /// <param name="comment">Comment for the bot</param>
        /// <returns>Status message</returns>
        public async Task<string> UploadBotContentAsync(int botId, string botContent, string comment)
        {
            return await soapClient.UploadBotContentAsync(userGuid, activationKey, botId, botContent, comment);
        }
    }
}
