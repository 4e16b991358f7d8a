using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;

namespace CyneRex.AI.Chat.Api.Orchestration
{
    /// <summary>
    /// Builds the MCP endpoint list sent to the Agent host on every request.
    /// The always-on endpoints are always included; the optional runner endpoint
    /// is included only when something is listening on its port right now.
    /// </summary>
    internal static class McpEndpointResolver
    {
        /// <summary>
        /// Each Resolve call can block the calling thread for up to this long when the runner port
        /// does not answer.
        /// </summary>
        private static readonly TimeSpan ProbeTimeout = TimeSpan.FromMilliseconds(300);

        public static string[] Resolve(IReadOnlyList<string> alwaysOn, string optionalRunnerEndpoint)
        {
            // alwaysOn is copied in its order; the runner endpoint, when present, is always
            // appended last.
            var endpoints = new List<string>(alwaysOn);
            if (!string.IsNullOrEmpty(optionalRunnerEndpoint) && IsListening(optionalRunnerEndpoint))
            {
                endpoints.Add(optionalRunnerEndpoint);
            }

            return endpoints.ToArray();
        }

        /// <summary>
        /// Any failure, such as an unparsable URI, a refused connection or a timeout, counts as not
        /// listening.
        /// </summary>
        private static bool IsListening(string endpoint)
        {
            try
            {
                var uri = new Uri(endpoint);
                using (var client = new TcpClient())
                {
                    var connect = client.BeginConnect(uri.Host, uri.Port, null, null);
                    if (!connect.AsyncWaitHandle.WaitOne(ProbeTimeout))
                    {
                        return false;
                    }

                    // EndConnect throws if the connection was refused, and the catch turns that
                    // into false.
                    client.EndConnect(connect);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
