using System.Collections.Generic;
using CyneRex.FileManager.Table;

namespace CyneRex.FileManager
{
    public partial class Manager
    {
        /// <summary>The Google spreadsheets that the manager keeps and dumps</summary>
        private List<GoogleSpreadsheet> GoogleSpreadsheets { get; set; }

        private partial class TableFileInfo
        {
            public AbstractTableFile File { get; set; }
        }
    }
}
