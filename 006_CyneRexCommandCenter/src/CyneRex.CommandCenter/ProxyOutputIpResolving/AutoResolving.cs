using CyneRex.CommandCenter.Exceptions;

namespace CyneRex.CommandCenter.ProxyOutputIpResolving
{
	public class AutoResolving : ResolvingBase
	{
		public bool IgnoreErrors
		{
			get; private set;
		}

		/// <param name="ignoreErrors">Не генерировать исключения. Не рекомендуется к использованию, но может показаться полезным в некоторых случаях.</param>
		public AutoResolving(bool ignoreErrors) : base(ResolvingType.Auto)
		{
			IgnoreErrors = ignoreErrors;
		}
	}
}
