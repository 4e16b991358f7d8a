namespace CyneRex.InterfacesLibrary.Instance
{
    /// <summary>
    /// A browser extension installed in an instance (CyneRex.CommandCenter.IExtension)
    /// </summary>
    public interface IExtensionData
    {
    }
}
