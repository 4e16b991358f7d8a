using System;

namespace CyneRex.FileManager
{
    /// <summary>
    /// What the manager does when the file of a synchronised list or table changed on disk
    /// </summary>
    public enum FileChangeActionType
    {
        /// <summary>Ask (raise FileChanged) each time</summary>
        None,
        /// <summary>Read the file this time</summary>
        Read,
        /// <summary>Always read the file, without asking</summary>
        AlwaysRead
    }

    /// <summary>
    /// The file of a synchronised list or table changed on disk; the handler sets <see cref="Type"/> to what the
    /// manager does about it
    /// </summary>
    public class FileChangeEventArgs : EventArgs
    {
        public string Path { get; set; }
        public FileChangeActionType Type { get; set; }
    }
}
