namespace CyneRex.FileManager.List
{
    /// <summary>
    /// One item of a list file, and the separator that follows it in the file
    /// </summary>
    public class FileString
    {
        public FileString(string item, string separator)
        {
            Item = item;
            Separator = separator;
        }

        public string Item { get; set; }
        public string Separator { get; set; }

        public override string ToString() => Item;
    }
}
