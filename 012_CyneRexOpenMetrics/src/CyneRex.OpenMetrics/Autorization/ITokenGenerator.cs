/*
 * Declares an asynchronous source that hands back a token as a string through a single awaitable
 * call.
 */
using System.Threading.Tasks;

namespace CyneRex.OpenMetrics.Autorization
{
    public interface ITokenGenerator
    {
        Task<string> GetToken();
    }
}
