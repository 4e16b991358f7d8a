namespace CyneRex.InterfacesLibrary.ProjectModel
{
    /// <summary>
    /// The running project, handed to user code beside the instance
    /// </summary>
    public interface IZenvalorPosterProjectModel
    {
    }
}
