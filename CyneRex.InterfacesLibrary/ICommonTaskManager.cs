using System;

namespace CyneRex.InterfacesLibrary
{
    /// <summary>
    /// The host's task manager, as the file manager sees it
    /// </summary>
    public interface ICommonTaskManager
    {
        /// <summary>
        /// Whether any of the given tasks is running now
        /// </summary>
        bool IsTasksActive(Guid[] taskIds);
    }
}
