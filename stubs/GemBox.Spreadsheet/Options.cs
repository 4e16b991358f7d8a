// Stand-in for GemBox.Spreadsheet's load and save options (GemBox is not served here).
namespace GemBox.Spreadsheet
{
    public class SaveOptions
    {
        internal enum Kind
        {
            Xlsx,
            Xls,
            Ods,
            Csv
        }

        internal SaveOptions(Kind format)
        {
            Format = format;
        }

        internal Kind Format { get; }

        public static SaveOptions XlsxDefault => new SaveOptions(Kind.Xlsx);
        public static SaveOptions XlsDefault => new SaveOptions(Kind.Xls);
        public static SaveOptions OdsDefault => new SaveOptions(Kind.Ods);
    }

    public enum CsvType
    {
        CommaDelimited,
        SemicolonDelimited,
        TabDelimited
    }

    public class CsvSaveOptions : SaveOptions
    {
        public CsvSaveOptions(CsvType type) : base(Kind.Csv)
        {
            Separator = type == CsvType.SemicolonDelimited ? ';' : type == CsvType.TabDelimited ? '\t' : ',';
        }

        internal char Separator { get; }
    }

    public class LoadOptions
    {
    }

    public class CsvLoadOptions : LoadOptions
    {
        public CsvLoadOptions(char separator)
        {
            Separator = separator;
        }

        public char Separator { get; }
    }
}
