using System.Collections.Generic;
using CyneRex.FileManager.List;

namespace CyneRex.FileManager.Table
{
    public partial class TableFile
    {
        /// <summary>The shared block of raw rows that a compact (not synchronised) table reads from, or null</summary>
        private ListFile.CompactLines _compact;

        /// <summary>The block's row numbers that remain after rows were deleted from a compact table, or null</summary>
        private List<int> _rowMap;
    }
}
