using System;
using System.Threading;

namespace CyneRex.FileManager
{
    /// <summary>
    /// The locks of the manager's collections of lists, tables and Google spreadsheets
    /// </summary>
    public static class FileSyncObjects
    {
        public static readonly Syncer ListSyncer = new Syncer();
        public static readonly Syncer TableSyncer = new Syncer();
        public static readonly Syncer GoogleSpreadsheetsSyncer = new Syncer();

        /// <summary>
        /// A lock that the thread holding it may take again
        /// </summary>
        public sealed class Syncer
        {
            /// <summary>Waits for the lock and holds it until the result is disposed</summary>
            public IDisposable HighLock()
            {
                Monitor.Enter(this);
                return new Scope(this);
            }

            private sealed class Scope : IDisposable
            {
                private Syncer _owner;

                public Scope(Syncer owner)
                {
                    _owner = owner;
                }

                public void Dispose()
                {
                    var owner = Interlocked.Exchange(ref _owner, null);
                    if (owner != null)
                        Monitor.Exit(owner);
                }
            }
        }
    }
}
