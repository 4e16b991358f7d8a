/*
 * Three connection kinds, each pinned to an explicit integer value.
 */
namespace CyneRex.CommandCenter
{
	public enum ConnectionType
	{
		Http = 0,
		Pipe = 1,
		MemoryObject = 2
	}
}
