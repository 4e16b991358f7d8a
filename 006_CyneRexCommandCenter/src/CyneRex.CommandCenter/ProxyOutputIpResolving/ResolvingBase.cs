/*
 * Base for the output IP resolution modes; ResolvingType is set once, through the constructor.
 */
namespace CyneRex.CommandCenter.ProxyOutputIpResolving
{
	public enum ResolvingType
	{
		Auto = 0,
		Manual = 1
	}

	public abstract class ResolvingBase
	{
		public ResolvingType ResolvingType
		{
			get; private set;
		}

		protected ResolvingBase(ResolvingType resolvingType)
		{
			ResolvingType = resolvingType;
		}

		/// <summary>
		/// Default resolves automatically and suppresses errors.
		/// </summary>
		public static readonly ResolvingBase Default = new AutoResolving(ignoreErrors: true);
	}
}
