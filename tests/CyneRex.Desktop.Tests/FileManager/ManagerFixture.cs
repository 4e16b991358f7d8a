using System;
using System.IO;
using CyneRex.FileManager;
using CyneRex.InterfacesLibrary;
using Xunit;

namespace CyneRex.Desktop.Tests.FileManager
{
    /// <summary>
    /// The one Manager of the process, as a host sets it up (its tasks running), and a folder for the tests' files
    /// </summary>
    public sealed class ManagerFixture : IDisposable
    {
        private sealed class RunningTasks : ICommonTaskManager
        {
            public bool IsTasksActive(Guid[] taskIds) => true;
        }

        public ManagerFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "CyneRex.FileManager.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Manager.Instance.TaskManager = new RunningTasks();
        }

        public Manager Manager => Manager.Instance;

        public string Folder { get; }

        /// <summary>A new file path in the folder, with the given text written to it unless null</summary>
        public string File(string name, string text = null)
        {
            var path = Path.Combine(Folder, Guid.NewGuid().ToString("N") + "-" + name);
            if (text != null)
                System.IO.File.WriteAllText(path, text);
            return path;
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }

    [CollectionDefinition("FileManager")]
    public class FileManagerCollection : ICollectionFixture<ManagerFixture>
    {
    }
}
