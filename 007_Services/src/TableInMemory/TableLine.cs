using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CyneRex.InterfacesLibrary.Enums.Table;

namespace CyneRex.FileManager.Table
{
    /// <summary>
    /// One row of a table: its cells, and the separator that ends it in the file
    /// </summary>
    public class TableLine
    {
        public string Separator { get; set; }
        public SeparatorType SeparatorType { get; set; }
        public List<TableColumn> Data { get; set; } = new List<TableColumn>();

        /// <summary>
        /// Fills the row with the cells of the text: split by the separator string, by any of its characters, or
        /// (for a regular expression) taken as the separator's matches
        /// </summary>
        public TableLine MakeLine(string text, string colSeparator, SeparatorType colSeparatorType)
        {
            text = text ?? string.Empty;
            IEnumerable<string> cells;
            if (string.IsNullOrEmpty(colSeparator))
                cells = new[] { text };
            else if (colSeparatorType == SeparatorType.ByRegex)
                cells = Regex.Matches(text, colSeparator).Cast<Match>().Where(m => m.Success).Select(m => m.Value);
            else if (colSeparatorType == SeparatorType.ByChar)
                cells = text.Split(colSeparator.ToCharArray(), StringSplitOptions.None);
            else
                cells = text.Split(new[] { colSeparator }, StringSplitOptions.None);

            Data = cells.Select(cell => new TableColumn(cell, colSeparator, colSeparatorType)).ToList();
            return this;
        }

        /// <summary>The cells joined by their separator (the first character of a character separator)</summary>
        public override string ToString()
        {
            var text = new StringBuilder();
            for (var i = 0; i < Data.Count; i++)
            {
                if (i > 0)
                    text.Append(Data[i - 1].JoinSeparator);
                text.Append(Data[i].Data);
            }
            return text.ToString();
        }
    }

    /// <summary>
    /// One cell of a table row
    /// </summary>
    public class TableColumn
    {
        public TableColumn(string value, string separator, SeparatorType separatorType)
        {
            Data = value;
            Separator = separator;
            SeparatorType = separatorType;
        }

        public string Data { get; set; }
        public string Separator { get; set; }
        public SeparatorType SeparatorType { get; set; }

        internal string JoinSeparator =>
            SeparatorType == SeparatorType.ByChar && !string.IsNullOrEmpty(Separator) ? Separator.Substring(0, 1) : Separator;
    }
}
