namespace DiagnosticTools.DataTypes
{
    /// <summary>A fixed drive; sizes in bytes.</summary>
    public sealed class LocalDiskData
    {
        public string Name { get; set; }

        public string FileSystem { get; set; }

        public long FreeSize { get; set; }

        public long Size { get; set; }
    }
}
