// Stand-in for the browser-instance process: parses the command center's messages and executes them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml;
using CyneRex.CommunicationInterfaces;

namespace CyneRex.Stubs.BrowserInstance
{
    /// <summary>
    /// One browser instance: its tabs, documents and elements (by their zp_id), and the BaseService windows.
    /// A message is "address\r\ncommand\r\ntrue\r\nisXml\r\n" followed by name/value lines or an XMLC document;
    /// the reply is "errorFlag\r\ncommand\r\npayload".
    /// </summary>
    public sealed partial class BrowserInstance : IMessagePerformer
    {
        private const string LineEnd = "\r\n";

        private readonly object _sync = new object();

        private readonly Dictionary<string, Func<Request, string>> _commands = new Dictionary<string, Func<Request, string>>();

        private volatile bool _exited;

        public BrowserInstance(int port)
        {
            Port = port;
            RegisterPageCommands();
            RegisterBaseServiceCommands();
            NewTab();
        }

        public int Port { get; }

        internal void Exit() => _exited = true;

        public string SendMessage(string message, int port, CancellationToken cancellationToken)
        {
            if (_exited)
                throw new InvalidOperationException("The browser instance on port " + Port + " has exited");
            cancellationToken.ThrowIfCancellationRequested();
            var request = Request.Parse(message);
            if (!_commands.TryGetValue(request.Command, out var command))
                return Reply(true, request.Command, "Unknown command " + request.Command);
            try
            {
                lock (_sync)
                {
                    return Reply(false, request.Command, command(request));
                }
            }
            catch (Exception ex)
            {
                return Reply(true, request.Command, ex.Message);
            }
        }

        private static string Reply(bool error, string command, string payload) =>
            error.ToString() + LineEnd + command + LineEnd + payload;

        private static string Bool(bool value) => value.ToString();

        private static string Ids(IEnumerable<int> ids, string separator = ":") =>
            string.Join(separator, ids.Select(id => id.ToString(CultureInfo.InvariantCulture)));

        /// <summary>
        /// A parsed message: its command and parameters.
        /// </summary>
        internal sealed class Request
        {
            private readonly Dictionary<string, string> _parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public string Command { get; private set; }

            public List<string> Vector { get; } = new List<string>();

            public string this[string name] => _parameters.TryGetValue(name, out var value) ? value : string.Empty;

            public int Int(string name, int defaultValue = 0) =>
                int.TryParse(this[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

            public bool Flag(string name) => bool.TryParse(this[name], out var value) && value;

            public static Request Parse(string message)
            {
                var lines = message.Split(new[] { LineEnd }, StringSplitOptions.None);
                var request = new Request { Command = lines.Length > 1 ? lines[1] : string.Empty };
                if (lines.Length < 5)
                    return request;
                if (lines[3] == "true")
                {
                    var xml = new XmlDocument();
                    xml.LoadXml(string.Join(LineEnd, lines.Skip(4)));
                    foreach (XmlNode node in xml.DocumentElement.ChildNodes)
                    {
                        if (node.Name == "Array")
                            request.Vector.AddRange(node.ChildNodes.Cast<XmlNode>().Select(item => item.InnerText));
                        else
                            request._parameters[node.Name] = node.InnerText;
                    }
                    return request;
                }
                // name/value lines; a value that spans lines goes on until the next line that looks like a name
                var i = 4;
                while (i + 1 < lines.Length)
                {
                    var name = lines[i];
                    var value = lines[i + 1];
                    i += 2;
                    while (i < lines.Length && !IsName(lines[i]))
                        value += LineEnd + lines[i++];
                    request._parameters[name] = value;
                }
                return request;
            }

            private static bool IsName(string line) =>
                line.Length > 0 && (char.IsLetter(line[0]) || line[0] == '_') && line.All(c => char.IsLetterOrDigit(c) || c == '_');
        }
    }
}
