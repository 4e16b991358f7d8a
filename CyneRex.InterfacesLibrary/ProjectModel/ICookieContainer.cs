namespace CyneRex.InterfacesLibrary.ProjectModel
{
    /// <summary>
    /// A cookie container (Global.Browser.CookieContainerBase)
    /// </summary>
    public interface ICookieContainer
    {
        /// <summary>
        /// Exports the cookies as a Netscape (Mozilla) cookies.txt file
        /// </summary>
        byte[] Export();
    }
}
