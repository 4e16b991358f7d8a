/*
 * Fixes the proxy output IP to an address the caller supplies and checks at construction.
 */
using System.Net;
using CyneRex.CommandCenter.Properties;

namespace CyneRex.CommandCenter.ProxyOutputIpResolving
{
	public class ManualResolving : ResolvingBase
	{
		public string OutputIp
		{
			get; private set;
		}

		public ManualResolving(string outputIp) : base(ResolvingType.Manual)
		{
			// Null or unparseable text throws ArgumentException, and accepted text is stored as
			// given, not normalized.
			if (!IPAddress.TryParse(outputIp, out var _))
				throw new System.ArgumentException(string.Format(CyneRex_CommandCenterStringResources._0__указан_в_неверном_формате, nameof(outputIp), outputIp), nameof(outputIp));
			OutputIp = outputIp;
		}
	}
}
