/*
 * Keeps one process-wide registry of list files, table files and Google spreadsheets, and three
 * background threads that keep that registry in step with disk and with the Drive and Sheets
 * services. Callers load files through the Make and Read methods, which reuse a registered
 * synchronized entry for the same path or else parse the file and register a new one; the
 * in-memory variants skip the registry and can share one weakly cached block of lines per file.
 * CheckFiles reloads registered synchronized files whose disk write time moved past their
 * LastDump, following the Politics setting. DumpFiles saves changed files, unloads inactive ones
 * and occasionally compacts the large object heap. DumpGoogleSheets refreshes Drive versions and
 * pushes pending sheet edits within a per-second request quota.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Text.RegularExpressions;
using System.Xml;
using Global;
using Global.ZenvalorExtensions;
using Global.FileSystem;
using Google.Apis.Drive.v3;
using Google.Apis.Sheets.v4.Data;
using CyneRex.FileManager.Table;
using GemBox.Spreadsheet;
using GoogleAPI;
using CyneRex.InterfacesLibrary;
using CyneRex.InterfacesLibrary.ZenvalorPoster;
using CyneRex.FileManager.List;
using CyneRex.InterfacesLibrary.Enums.Table;
using CyneRex.InterfacesLibrary.ProjectModel;
using ExcelUtils = CyneRex.FileManager.Table.Utils.ExcelUtils;
using Task = System.Threading.Tasks.Task;
#endregion
#pragma warning disable 1591, 1587

namespace CyneRex.FileManager
{
    /// <summary>
    /// Singleton provides the main work of program to make table files, google spreadsheets and list files
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public partial class Manager
        : IDisposable
    {
        /// <summary>
        /// Common to FileManager time to Unix epoch
        /// </summary>
        public static readonly DateTime UnixEpoch =
            new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Guards _listSettings and _tableSettings. LoadSettings writes both maps under this lock,
        /// and AddItemToListFiles and AddItemToTableFiles read them under it. Those two release it
        /// before taking a registry syncer, so it is never nested inside a syncer there.
        /// </summary>
        private readonly object _settingsSyncObj = new object();
        /// <summary>
        /// Held for a whole pass by both the CheckFiles loop and DumpFiles. A reload check and a
        /// save-or-unload pass therefore never run at the same time, and neither reloads a file
        /// while the other is writing it.
        /// </summary>
        private readonly object _checkFilesSync = new object();

        /// <summary>
        /// Number of minutes a synchronized list or table may go without activity before DumpFiles
        /// unloads it. It is compared against seconds as _timeoutClearDataSets * 60, so the default
        /// of 2 means 120 seconds.
        /// </summary>
        private readonly int _timeoutClearDataSets;

        /// <summary>
        /// LOH compaction при release больших data-set'ов
        /// (LargeObjectHeapCompactionMode.CompactOnce).
        ///
        /// ВНИМАНИЕ: GC.Collect() с CompactOnce — ресурсоёмкая операция (Full Gen-2 +
        /// LOH compaction). Default включён. При использовании настройте
        /// LohCompactionMinIntervalSec достаточно высоко чтобы GC не запускался чаще,
        /// чем реально освобождается память.
        /// </summary>
        private readonly bool _compactLohAfterRelease;

        /// <summary>
        /// Минимальный интервал между LOH-compaction операциями (сек). Защита от
        /// «горячего цикла GC.Collect» при активной работе с большими списками.
        /// </summary>
        private readonly int _lohCompactionMinIntervalSec;

        /// <summary>
        /// Минимальный объем освобожденных строк до триггера compaction.
        /// </summary>
        private readonly int _lohCompactionThresholdLines;

        /// <summary>
        /// Time of the last forced compaction. Starting at MinValue lets the first pass that
        /// crosses the line threshold compact at once, because the interval check in DumpFiles is
        /// then always met.
        /// </summary>
        private DateTime _lastLohCompaction = DateTime.MinValue;
        /// <summary>
        /// Running total of list lines and table rows released by DumpFiles since the last
        /// compaction. It grows only while _compactLohAfterRelease is on, and it is reset to 0
        /// right after a compaction.
        /// </summary>
        private long _freedSinceCompaction = 0;

        /// <summary>
        /// Protects both shared-block dictionaries below. It is held only for lookups, inserts and
        /// sweeps, never while a block is being read from disk, so a slow build of one file does
        /// not stall requests for other files.
        /// </summary>
        private readonly object _sharedBlocksSync = new object();
        /// <summary>
        /// Maps a path-plus-separator key to a weak reference to the built block, together with the
        /// file's UTC write time at build time. Because the reference is weak, a block survives
        /// only while some ListFile or TableFile that attached it is still reachable. A dead or
        /// stale entry is rebuilt on the next request.
        /// </summary>
        private readonly Dictionary<string, SharedBlockRef> _sharedListBlocks = new Dictionary<string, SharedBlockRef>();
        /// <summary>
        /// One lock object per cache key. Concurrent requests for the same file then build the
        /// block only once, while different files can build in parallel. An entry is removed only
        /// by SweepDeadSharedBlocks, together with its dead block entry.
        /// </summary>
        private readonly Dictionary<string, object> _sharedBlockBuildLocks = new Dictionary<string, object>();

        /// <summary>
        /// Per-path change action loaded by LoadSettings. AddItemToListFiles copies it into the new
        /// ListFileInfo when it registers a list; paths without an entry start as None. The lookup
        /// uses exact string equality on the stored path.
        /// </summary>
        private readonly Dictionary<string, FileChangeActionType> _listSettings;
        /// <summary>
        /// Per-path change action for tables, filled by LoadSettings and read by
        /// AddItemToTableFiles in the same way as _listSettings is used for lists.
        /// </summary>
        private readonly Dictionary<string, FileChangeActionType> _tableSettings;

        /// <summary>
        /// Raised from DumpGoogleSheets when a Drive version lookup or a push for one spreadsheet
        /// throws. The args carry the exception and its message; for push failures they also carry
        /// the spreadsheet's associated tasks. It is raised on the Google dump thread, and during
        /// the version phase the spreadsheets syncer is still held.
        /// </summary>
        public event EventHandler<GoogleAPIExceptionArgs> GoogleSpreadsheetsDumpException;

        /// <summary>
        /// Registry of loaded lists, guarded by FileSyncObjects.ListSyncer. The same ListFile
        /// object can appear in several entries: reusing a synchronized entry registers it again.
        /// Path lookups therefore take the first match, and the counts below include repeats.
        /// </summary>
        private List<ListFileInfo> ListFiles { get; set; }
        /// <summary>
        /// Registry of loaded tables, guarded by FileSyncObjects.TableSyncer. As with ListFiles,
        /// one table object can be registered more than once under the same path.
        /// </summary>
        private List<TableFileInfo> TableFiles { get; set; }

        /// <summary>
        /// Текущие версии файлов гуглтаблиц
        /// </summary>
        private Dictionary<string, long?> GoogleSpreadsheetsVersions { get; set; }

        /// <summary>
        /// Счётчик отправленных запросов к гуглтаблицам. Ключи - секунды от UnixEpoch, значения - число запросов.
        /// </summary>
        private Dictionary<ulong, byte> _requests;

        /// <summary>
        /// Asked whether a file's owner tasks are still running. DumpGoogleSheets skips its whole
        /// inactivity tracking while this is null; DumpFiles calls it on every synchronized entry
        /// of each pass.
        /// </summary>
        public ICommonTaskManager TaskManager { get; set; }

        #region Results

        /// <summary>
        /// Количество уникальных файлов загрузки
        /// </summary>
        public int CountFileOfNoRepetition
        {
            get
            {
                // The Where filters run lazily as the foreach reaches each item, so identifiers
                // added inside the loop are seen by later checks. For example, two list entries
                // for a.txt, a table for a.txt and one spreadsheet give a count of 2.
                List<string> tmp = new List<string>();
                foreach (ListFileInfo listFile in ListFiles.Where(listFile => !tmp.Contains(listFile.File.Path)))
                {
                    tmp.Add(listFile.File.Path);
                }
                foreach (TableFileInfo tableFile in TableFiles.Where(tableFile => !tmp.Contains(tableFile.File.Path)))
                {
                    tmp.Add(tableFile.File.Path);
                }
                foreach (GoogleSpreadsheet googleSheet in GoogleSpreadsheets.Where(googleSheet => !tmp.Contains(googleSheet.SpreadsheetId)))
                {
                    tmp.Add(googleSheet.SpreadsheetId);
                }
                return tmp.Count;
            }
        }

        /// <summary>
        /// Количество файлов загрузки c повторением
        /// </summary>
        public int CountFileOfRepetition
        {
            get
            {
                // Counts registry entries with repeats and leaves out Google spreadsheets;
                // CountGoogleSpreadsheets reports those separately.
                return TableFiles.Count + ListFiles.Count;
            }
        }


        public int CountGoogleSpreadsheets
        {
            get
            {
                return GoogleSpreadsheets.Count;
            }
        }

        #endregion

        /// <summary>
        /// Runs once through the Lazy in Instance. It sets up every collection, reads the clear
        /// timeout and the LOH settings, then starts the three worker threads. Those threads read
        /// state through this instance, so the collections must exist before they start.
        /// </summary>
        private Manager()
        {
            _requests = new Dictionary<ulong, byte>();
            _listSettings = new Dictionary<string, FileChangeActionType>();
            _tableSettings = new Dictionary<string, FileChangeActionType>();
            ListFiles = new List<ListFileInfo>();
            TableFiles = new List<TableFileInfo>();
            GoogleSpreadsheets = new List<GoogleSpreadsheet>();
            GoogleSpreadsheetsVersions = new Dictionary<string, long?>();
            IsDisposed = false;
            // Default of 2 minutes before inactive synchronized files are unloaded by DumpFiles.
            _timeoutClearDataSets = Global.GlobalSettings.Settings.ReadSetting<int>("ZenvalorPoster", "Instance", "InstanceClearDataSets", 2);

            // Conftig для LOH-compaction. Default: включено, интервал 30 сек, порог 200_000 строк.
            // При активной работе с большими списками (1-10M строк) — частый GC.Collect()
            // с CompactOnce мешает. Tune по своим цифрам.
            _compactLohAfterRelease = Global.GlobalSettings.Settings.ReadSetting<bool>(
                "ZenvalorPoster", "FileManager", "CompactLohAfterRelease", true);
            // Minimum number of seconds between two forced compactions, 30 by default. DumpFiles
            // checks it only after the freed-line threshold has been reached.
            _lohCompactionMinIntervalSec = Global.GlobalSettings.Settings.ReadSetting<int>(
                "ZenvalorPoster", "FileManager", "LohCompactionMinIntervalSec", 30);
            // Number of freed lines and rows needed before a compaction is even considered, 200000
            // by default.
            _lohCompactionThresholdLines = Global.GlobalSettings.Settings.ReadSetting<int>(
                "ZenvalorPoster", "FileManager", "LohCompactionThresholdLines", 200_000);

            // These are foreground threads, because new Thread leaves IsBackground false. They
            // keep the process alive until Dispose sets IsDisposed and each loop finishes its
            // current sleep.
            new Thread(CheckFiles) { Name = "FileManager.CheckFiles" }.Start();
            new Thread(DumpFilesThread) { Name = "FileManager.DumpFiles" }.Start();
            new Thread(DumpGoogleSheetsThread) { Name = "FileManager.DumpGoogleSheets" }.Start();
        }

        /// <summary>
        /// Lazy&lt;T&gt; built with only a factory uses thread-safe execution and publication.
        /// Concurrent first callers therefore get one Manager and one set of worker threads.
        /// </summary>
        public static Manager Instance
        {
            get { return _instance.Value; }
        }

        private static readonly Lazy<Manager> _instance
            = new Lazy<Manager>(() => new Manager());

        private static readonly NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Checks if task file (table or list) already exists in memory
        /// </summary>
        /// <param name="path">Path to found file</param>
        /// <remarks>
        /// Can be used to determine if your task is currently processing 
        /// by someone else. Here is your code should to go to wait for the completion 
        /// of the task or to do it on his own. Process is long and if you 
        /// have a project where everything can easily be repeated - leave this code 
        /// there to duplicate action. But if you need to perform a complex initialization 
        /// process and at the same time there is data exchange between the tasks, you 
        /// have to wait for the initialization performed by another project. Typically, 
        /// this technology is applied when the list in the loop. 
        /// For example If you have a 100+ threads of the site registration. 
        /// The list is out there for 100 emails. 600 000 demo letters. It takes a lot of time 
        /// to open and read. Expectation of its readiness is dramatically increases productivity and reduces CPU consumption.
        /// </remarks>
        /// <returns></returns>
        public bool HasAttachedListOrTable(string path)
        {
            // Compares the path exactly as given, without GetFullPath, so it only finds entries
            // when the caller passes the same normalized form the registry stores. The list syncer
            // is released before the table syncer is taken, so the two are not nested here.
            bool res;
            using (FileSyncObjects.ListSyncer.HighLock())
            {
                res = ListFiles.Any(lf => lf.File.Path == path);
            }
            if (res)
                return true;
            using (FileSyncObjects.TableSyncer.HighLock())
            {
                res = TableFiles.Any(tf => tf.File.Path == path);
            }
            return res;
        }

        /// <summary>
        /// Gets the list file from memory
        /// </summary>
        /// <param name="path">Path file</param>
        /// <returns></returns>
        public ListFile GetListFile(string path)
        {
            using (FileSyncObjects.ListSyncer.HighLock())
            {
                // The path is normalized before lookup, so relative paths match registered full
                // paths. The method returns the first registered entry's ListFile, or null when
                // there is none.
                path = Path.GetFullPath(path);
                return ListFiles.FirstOrDefault(listFile => listFile.File.Path.Equals(path))?.File;
            }
        }

        /// <summary>
        /// Removes the temporary list file.
        /// </summary>
        /// <param name="path">Path file</param>
        public void RemoveTempListFile(string path)
        {
            // Deletes the file on disk when no entry exists or the entry has at most one
            // associated task; the entry is unregistered and cleared first. With two or more tasks
            // nothing is removed or deleted. A failed delete is logged at trace and swallowed. An
            // empty path returns at once.
            using (FileSyncObjects.ListSyncer.HighLock())
            {
                if (string.IsNullOrEmpty(path))
                    return;

                path = Path.GetFullPath(path);

                var listFileInfo = ListFiles.FirstOrDefault(listFile => listFile.File.Path.Equals(path));

                if (listFileInfo == null || listFileInfo.File.AssociatedTasks.Count <= 1)
                {
                    if (listFileInfo != null)
                        RemoveItemFromListFiles(listFileInfo);
                    try
                    {
                        File.Delete(path);
                    }
                    catch (Exception error)
                    {
                        Manager._log.Trace(error, "Error in FileManager.RemoveTempListFile");
                    }
                }
            }
        }

        /// <summary>
        /// Loads the list in memory
        /// </summary>
        /// <param name="path">Path to loaded file</param>
        /// <param name="synchronize">Specify whether to use synchronization</param>
        /// <returns>Returns true if no exceptions occur during the execution of method</returns>
        public bool ReadLineListFile(string path, bool synchronize)
        {
            // The path is compared as given, without normalization. The loop body returns on its
            // first iteration, so only the first registered entry with an equal path is
            // considered.
            ListFile listFile = new ListFile() { Synchronize = synchronize };


            using (FileSyncObjects.ListSyncer.HighLock())
            {
                foreach (ListFileInfo list in ListFiles.Where(file => file.File.Path.Equals(path)))
                {
                    // The caller wants a synchronized list and one is already registered for this
                    // path: nothing is read or added, and the existing entry stays the shared
                    // copy.
                    if (synchronize)
                        return true;

                    // The existing entry is synchronized while the caller asked for a private
                    // read: the same object is registered once more instead of reading the file
                    // again. This adds one more repeat to CountFileOfRepetition.
                    if (list.File.Synchronize)
                    {
                        // Not Copy
                        listFile = list.File;
                        AddItemToListFiles(listFile);
                        return true;
                    }

                    // The existing entry is not synchronized, so the caller's fresh instance reads
                    // the file unsynchronized. On success it is registered as a separate entry.
                    bool memoryStatus = listFile.ReadLineFile(path, false);
                    if (memoryStatus)
                        AddItemToListFiles(listFile);
                    return memoryStatus;
                }

                // No entry exists for the path: the file is read with the requested synchronize
                // flag and registered only if the read succeeded.
                bool status = listFile.ReadLineFile(path, synchronize);
                if (status)
                    AddItemToListFiles(listFile);
                return status;
            }
        }

        /// <summary>
        /// Creates a list from line break file
        /// </summary>
        /// <param name="path">Path to loaded file</param>
        /// <param name="separator">Specifies the rule for separating list items</param>
        /// <param name="isString">Specify whether to use permissions separator as a regular expression</param>
        /// <param name="synchronize">Specify whether to use synchronization</param>
        /// <param name="leaveBlankFile">LeaveBlankFile flag of <see cref="ListFile"/></param>
        /// <remarks>If there is no file on the specified path it creates a new one</remarks>
        /// <returns>Returns true if no exceptions occur during the execution of method</returns>
        public bool MakeListFile(string path, string separator, bool isString, bool synchronize, bool leaveBlankFile)
        {
            // An empty path becomes a new empty temp file, and the result is always a full path.
            // The registry comparison below therefore works on normalized paths.
            path = UpdateBlankPath(path, ".tmp");

            ListFile listFile = new ListFile() { Synchronize = synchronize, LeaveBlankFile = leaveBlankFile };

            using (FileSyncObjects.ListSyncer.HighLock())
            {
                foreach (ListFileInfo list in ListFiles.Where(file => file.File != null && file.File.Path != null && file.File.Path.Equals(path)))
                {
                    // An existing non-empty entry whose first item has a different separator is
                    // re-split in place. Its ToString text is split on the new separator with
                    // empty pieces dropped, and the method returns without registering anything.
                    // Only the first item's separator is inspected.
                    if (list.File.File.Count > 0 && list.File.File[0].Separator != separator)
                    {
                        var temp = list.File.ToString();
                        list.File.File.Clear();

                        foreach (var item in temp.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            list.File.File.Add(new FileString(item, separator));
                        }

                        return true;
                    }

                    // The caller wants synchronization and a matching entry already exists, so
                    // that entry is left as the shared copy.
                    if (synchronize)
                        return true;

                    // An existing synchronized entry is registered again as the same object
                    // instead of being copied.
                    if (list.File.Synchronize)
                    {
                        // Not Copy
                        listFile = list.File;
                        AddItemToListFiles(listFile);
                        return true;
                    }
                }

                // The table syncer is taken while the list syncer is held, giving the order list
                // then table. A synchronized table for the same path is turned into a list and
                // registered without reading the file again.
                using (FileSyncObjects.TableSyncer.HighLock())
                {
                    foreach (var tableFile in TableFiles
                        .Where(file => file.File != null && file.File.Path != null && file.File.Path.Equals(path))
                        .Where(tableFile => tableFile.File.Synchronize))
                    {
                        listFile = tableFile.File.ToListFile();
                        AddItemToListFiles(listFile);
                        return true;
                    }
                }

                // No reusable entry was found: the file is parsed, or created when missing as the
                // summary says, and registered only on success.
                bool status = listFile.MakeListOfFile(path, separator, isString, synchronize);
                if (status)
                    AddItemToListFiles(listFile);
                return status;
            }
        }

        /// <summary>
        /// Loads the list in memory without stroring it in manager in any way.
        /// </summary>
        /// <param name="path">Path to loaded file</param>
        /// <param name="separator">Specifies the rule for separating list items</param>
        /// <param name="isString">Specify whether to use permissions separator as a regular expression</param>
        /// <remarks>If there is no file on the specified path an exception is thrown</remarks>
        public ListFile MakeInMemoryListFile(String path, String separator, Boolean isString)
        {
            // Nothing here touches the registry. An empty path still gets a temp file so that
            // every loader below receives an existing full path.
            path = UpdateBlankPath(path, ".tmp");

            // Compact-режим: если включено в настройках и формат строковый —
            // используем общий блок строк (CompactLines).
            var useCompact = isString
                && Global.GlobalSettings.Settings.ReadSetting<bool>("ZenvalorPoster", "FileManager", "UseCompactFiles", true);

            // The shared-block path runs only when isString is true and the UseCompactFiles
            // setting is on (default true). Regex separators always take the per-instance path
            // below.
            if (useCompact)
            {
                try
                {
                    // Блок строк общий, а ListFile у каждого вызова свой.
                    var block = GetSharedListBlock(path, separator, isString);
                    // A null block means the build produced nothing, so control falls through to
                    // the ordinary per-instance load.
                    if (block != null)
                    {
                        var memory = new ListFile { Synchronize = false };
                        memory.AttachSharedBlock(block, path, separator, isString);
                        return memory;
                    }
                }
                catch (Exception error)
                {
                    // При ошибке в compact-пути — обычная загрузка ниже.
                    Manager._log.Debug(error, "Error in Manager.MakeInMemoryListFile shared block; fallback to per-instance");
                }
            }

            // Per-instance load. Exceptions from MakeListOfFile are not caught here and reach the
            // caller.
            ListFile lf = new ListFile { Synchronize = false };
            lf.MakeListOfFile(path, separator, isString, false);
            return lf;
        }

        /// <summary>
        /// Возвращает shared CompactLines из памяти или строит новый.
        /// Блок кешируется между вызовами через WeakReference, а ListFile у каждого вызова свой.
        ///
        /// Инвалидация: сравнение LastWriteTimeUtc файла (без полного чтения файла).
        /// Если файл был изменён — блок пересобирается с новыми данными.
        /// </summary>
        internal ListFile.CompactLines GetSharedListBlock(String path, String separator, Boolean isString)
        {
            // The separator is part of the key, so the same file split two ways gets two blocks.
            // The control character between the two parts keeps a path ending in separator-like
            // text from colliding with another path plus separator pair.
            string key = path + "\u0001" + (separator ?? string.Empty);
            DateTime fileWrite;
            // Only the write time is read to check the cache. Reading it costs a metadata call,
            // not a read of the file's contents.
            try
            {
                fileWrite = File.GetLastWriteTimeUtc(path);
            }
            catch
            {
                // When the write time cannot be read, for example for a malformed path, MinValue
                // stands in. A cached block built under the same failure still matches, and the
                // build below decides what happens.
                fileWrite = DateTime.MinValue;
            }

            // 1) Fast-path lookup. BuildSharedBlock выполняется ВНЕ _sharedBlocksSync,
            // чтобы чтение большого файла не блокировало обращения к другим блокам.
            object buildLock;
            // Fast path: a cached entry is reused only when the file's write time equals the one
            // recorded at build time and the block has not yet been collected.
            lock (_sharedBlocksSync)
            {
                if (_sharedListBlocks.TryGetValue(key, out var existing)
                    && existing.FileWriteUtc == fileWrite
                    && existing.Ref.TryGetTarget(out var alive))
                {
                    return alive;
                }
                // A stale or dead entry is dropped before rebuilding, so a changed file never
                // hands out the old block even if the rebuild fails.
                _sharedListBlocks.Remove(key);
                // Гарантированно получаем object-локер на построение этого ключа.
                if (!_sharedBlockBuildLocks.TryGetValue(key, out buildLock))
                {
                    _sharedBlockBuildLocks[key] = buildLock = new object();
                }
            }
            // Example: threads A and B ask for the same key and find no entry. Both fetch the same
            // build lock; A builds and registers the block. B then acquires the lock, finds A's
            // entry in the double-check and returns it without reading the file.
            lock (buildLock)
            {
                // Double-check после захвата локера: другой поток мог построить тот же блок, пока
                // мы ждали lock — повторный Build не нужен.
                lock (_sharedBlocksSync)
                {
                    if (_sharedListBlocks.TryGetValue(key, out var existing2)
                        && existing2.FileWriteUtc == fileWrite
                        && existing2.Ref.TryGetTarget(out var alive2))
                    {
                        return alive2;
                    }
                }
                // The build runs while holding only this key's lock, so other keys stay available.
                // Exceptions escape to the caller, which falls back to a per-instance load.
                var built = ListFile.BuildSharedBlock(path, separator, isString);
                // Регистрируем только успешно построенный блок.
                if (built != null)
                {
                    // The write time stored is the one read before the build. If the file changes
                    // during the build, the next call sees a newer time and rebuilds.
                    lock (_sharedBlocksSync)
                    {
                        _sharedListBlocks[key] = new SharedBlockRef
                        {
                            Ref = new WeakReference<ListFile.CompactLines>(built),
                            FileWriteUtc = fileWrite
                        };
                    }
                }
                // A null result is handed back as is; both callers treat it as a signal to load
                // per instance.
                return built;
            }
        }

        /// <summary>
        /// Sweep: удаляет мёртвые weakref'ы из словаря. Вызывается из DumpFiles раз в 60 циклов.
        /// Без sweep мёртвые ключи копятся неограниченно.
        /// </summary>
        private void SweepDeadSharedBlocks()
        {
            // Called by DumpFiles about once every 60 passes. Keys whose block has been collected
            // are gathered first and removed after the loop, because a Dictionary cannot be
            // modified while it is being enumerated.
            lock (_sharedBlocksSync)
            {
                List<string> deadKeys = null;
                foreach (var kv in _sharedListBlocks)
                {
                    if (!kv.Value.Ref.TryGetTarget(out _))
                    {
                        (deadKeys ?? (deadKeys = new List<string>())).Add(kv.Key);
                    }
                }
                if (deadKeys != null)
                {
                    foreach (var k in deadKeys)
                    {
                        _sharedListBlocks.Remove(k);
                        // The key's build lock is dropped together with its dead entry, so the
                        // next request for that key creates a fresh lock object.
                        _sharedBlockBuildLocks.Remove(k);
                    }
                    _log.Trace("Manager.SweepDeadSharedBlocks: removed {0} dead entries, remaining={1}",
                        deadKeys.Count, _sharedListBlocks.Count);
                }
            }
        }

        /// <summary>
        /// Cache entry: a weak reference to the built block plus the file's UTC write time when it
        /// was built. Together these decide whether GetSharedListBlock can reuse the block.
        /// </summary>
        private sealed class SharedBlockRef
        {
            public WeakReference<ListFile.CompactLines> Ref;
            public DateTime FileWriteUtc;
        }

        /// <summary>
        /// Loads the list only in the memory of the current project
        /// </summary>
        /// <param name="path">Path to loaded file</param>
        /// <param name="separator">Specifies the rule for separating list items</param>
        /// <param name="isString">Specify whether to use permissions separator as a regular expression</param>
        public ListFile PreviewListFile(string path, string separator, bool isString)
        {
            // Always a private, unregistered, per-instance load. Unlike MakeInMemoryListFile it
            // neither substitutes an empty path nor uses the shared block cache.
            ListFile listFile = new ListFile() { Synchronize = false };
            listFile.MakeListOfFile(path, separator, isString, false);
            return listFile;
        }


        /// <summary>
        /// Save table in file path
        /// </summary>
        public static void SaveInFile(IZenvalorTable table, string path)
        {
            // Every failure, including I/O and formatting errors, is logged at Debug and
            // swallowed, so a caller cannot tell whether the save succeeded.
            try
            {
                string extension = Path.GetExtension(path);
                // Path.GetExtension returns null only for a null path. A path without an extension
                // yields an empty string and goes on to the text branch.
                if (extension == null)
                    return;

                extension = extension.ToLower(System.Globalization.CultureInfo.InvariantCulture);

                // Spreadsheet extensions are matched case-insensitively and written as a workbook.
                // Any other extension gets the table's ToString text written under the path's
                // mutex locker.
                if (extension == ".xlsx" || extension == ".xls" || extension == ".ods" || extension == ".csv" || extension == ".xlsm")
                {
                    SaveChangesSpecializedFormat(table, path);
                    return;
                }


                string s = table.ToString();

                using (new FileHelper.MutexLocker(path))
                {
                    FileHelper.WriteAllText(path, s, false);
                }
            }
            catch (Exception error)
            {
                _log.Debug(error, "Error in Manager.SaveInFile");
            }
        }

        /// <summary>
        /// Writes each item into column 0 of a single worksheet, row i. The extension picks the
        /// format, and an extension SaveToFile does not know writes nothing. Unlike the table
        /// overload, exceptions are not caught here.
        /// </summary>
        public static void SaveInFile(IList<string> list, string path)
        {
            var ef = new ExcelFile();

            ExcelWorksheet ws = ef.Worksheets.Add("Writing");
            for (int i = 0; i < list.Count; i++)
            {
                ws.Cells[i, 0].Value = list[i];
            }
            SaveToFile(path, ef);
        }

        #region Help methods for Untyped Table File 

        /// <summary>
        /// Save the non-standart file to table file
        /// </summary>
        private static void SaveChangesSpecializedFormat(IZenvalorTable table, string path)
        {
            // Copies every cell into one worksheet, row by row. Each column index j goes through
            // TableFile.ParseNumberInExcelFormatColums before GetCell, and the table's
            // TryParseType flag tells ExcelUtils.SetValue whether to store typed values.
            var ef = new ExcelFile();

            ExcelWorksheet ws = ef.Worksheets.Add("Writing");
            int rowCount = table.RowCount;
            int colCount = table.ColCount;

            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < colCount; j++)
                {
                    ExcelUtils.SetValue(ws.Cells[i, j], 
                        table.GetCell(TableFile.ParseNumberInExcelFormatColums(j),i),
                        table.TryParseType);
                }
            }

            SaveToFile(path, ef);
        }

        /// <summary>
        /// The workbook is fully serialized into memory first and then written in one call while
        /// the path's mutex locker is held. A serialization error therefore never leaves a
        /// half-written file. .xlsm is saved with the xlsx options, and .csv is
        /// semicolon-delimited.
        /// </summary>
        private static void SaveToFile(string path, ExcelFile ef)
        {
            string extension = Path.GetExtension(path);
            if (extension == null)
                return;

            using (new FileHelper.MutexLocker(path))
            {
                using (var ms = new MemoryStream())
                {
                    switch (extension.ToLower(System.Globalization.CultureInfo.InvariantCulture))
                    {
                        case ".xlsx":
                            ef.Save(ms, SaveOptions.XlsxDefault);
                            break;
                        case ".xls":
                            ef.Save(ms, SaveOptions.XlsDefault);
                            break;
                        case ".ods":
                            ef.Save(ms, SaveOptions.OdsDefault);
                            break;
                        case ".xlsm":
                            ef.Save(ms, SaveOptions.XlsxDefault);
                            break;
                        case ".csv":
                            ef.Save(ms, new CsvSaveOptions(CsvType.SemicolonDelimited));
                            break;
                        // An unsupported extension returns before anything is written, so the
                        // existing file is left untouched.
                        default:
                            return;
                    }
                    FileHelper.WriteAllStream(path, ms, null, false);
                }
            }
        }

        #endregion

        #region Table File

        /// <summary>
        /// Loads the table only in the memory of the current project
        /// </summary>
        /// <param name="path">Path to loaded file</param>
        /// <param name="separatorLine">Specifies the rule for separating line table items</param>
        /// <param name="separatorLineType">Specifies the type of separator between Col Item for <see cref="TableFile"/></param>
        /// <param name="separotColumn">Specifies the rule for separating column table items</param>
        /// <param name="separotColumnType">Specifies the type of separator between Row Item for <see cref="TableFile"/></param>
        /// <param name="isHeaderLine">Specify whether to use one of the lines of the table as the header lines</param> 
        /// <param name="useSpecial"></param>
        /// <param name="csvSplitter"></param>
        /// <param name="correctDisplayInExcel"></param>
        /// <param name="tryParseType"></param>
        /// <returns></returns>
        public AbstractTableFile PreviewTableFile(string path, string separatorLine, SeparatorType separatorLineType, string separotColumn, SeparatorType separotColumnType, bool isHeaderLine, bool useSpecial, string csvSplitter = ";", bool correctDisplayInExcel = false, bool tryParseType = false)
        {
            // Builds an unregistered, unsynchronized table. With useSpecial an ExcelTableFile
            // reads the workbook and the line and column separators are ignored; otherwise a
            // TableFile splits the text with them.
            AbstractTableFile tableFile = null;

            // Path.GetExtension yields null only for a null path, so only that case returns null
            // here.
            if (Path.GetExtension(path) == null)
                return null;


            if (useSpecial)
            {
                tableFile = new ExcelTableFile() { Synchronize = false };
                tableFile.MakeTable(path, isHeaderLine, false, null, SeparatorType.ByString, null, SeparatorType.ByString, csvSplitter, correctDisplayInExcel, tryParseType);
            }
            else
            {
                tableFile = new TableFile() { Synchronize = false };
                tableFile.MakeTable(path, isHeaderLine, false, separatorLine, separatorLineType, separotColumn, separotColumnType, csvSplitter, correctDisplayInExcel, tryParseType);
            }
            return tableFile;
        }

        /// <summary>
        /// Creates a table from line break file
        /// </summary>
        /// <param name="path">Path to loaded file</param>
        /// <param name="separatorline">Specifies the rule for separating line table items</param>
        /// <param name="separatorLineType">Specifies the type of separator between Col Item for <see cref="TableFile"/></param>
        /// <param name="separatorColumn">Specifies the rule for separating column table items</param>
        /// <param name="separatorColumnType">Specifies the type of separator between Row Item for <see cref="TableFile"/></param>
        /// <param name="synchronize">Specify whether to use synchronization</param>
        /// <param name="leaveBlankFile">LeaveBlankFile flag of <see cref="TableFile"/></param>
        /// <param name="tryParseType"></param>
        /// <remarks>If there is no file on the specified path it creates a new one</remarks>
        /// <returns>Returns true if no exceptions occur during the execution of method</returns>
        public bool MakeTableOfFile(string path,
                                    string separatorline, SeparatorType separatorLineType,
                                    string separatorColumn, SeparatorType separatorColumnType,
                                    bool synchronize, bool leaveBlankFile, bool tryParseType)
        {
            // An empty path becomes a new temp file, so the path comparison below always works on
            // a full path.
            path = UpdateBlankPath(path, ".tmp");

            // The marker "{-String.Enter-}" stands for CRLF; GetDefaultItems maps CRLF back to the
            // same marker. Any other value is used as given.
            string rowSeparator = separatorline == "{-String.Enter-}" ? "\r\n" : separatorline;

            using (FileSyncObjects.TableSyncer.HighLock())
            {
                // Only one matching entry is handled in practice, because each branch inside
                // returns once its conditions hold.
                foreach (TableFileInfo table in TableFiles.Where(file => file.File.Path.Equals(path)))
                {
                    // A non-empty registered table with different separators or separator types is
                    // re-parsed in place from its current text. IsChanged is cleared afterwards so
                    // that DumpFiles does not write the re-split text back to disk. The method
                    // then returns without registering anything.
                    if (table.File.RowCount > 0)
                    {
                        if (table.File.ColSeparator != separatorColumn ||
                            table.File.RowSeparator != rowSeparator ||
                            table.File.RowSeparatorType != separatorLineType ||
                            table.File.ColSeparatorType != separatorColumnType)
                        {
                            var dataTable = table.File.ToString();
                            // Remove all items from inner  for make from data another presentation
                            table.File.Clear();

                            string[] arr = new string[] { };

                            // ByString splits on the whole separator and drops empty pieces.
                            // ByRegex keeps each match as a row, so the pattern describes rows
                            // rather than gaps. ByChar splits on any single character of the
                            // separator; for example ";|" splits "a;b|c" into three rows.
                            switch (separatorLineType)
                            {
                                case SeparatorType.ByString:

                                    arr = dataTable.Split(new[] { rowSeparator }, StringSplitOptions.RemoveEmptyEntries);

                                    break;
                                case SeparatorType.ByRegex:

                                    arr = (from Match m in new Regex(rowSeparator).Matches(dataTable)
                                         where m.Success
                                         select m.Value)
                                        .ToArray();

                                    break;
                                case SeparatorType.ByChar:

                                    arr = dataTable.Split(rowSeparator.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                                    break;
                            }

                            foreach (var item in arr)
                            {
                                table.File.AddString(new TableLine()
                                {
                                    Separator = rowSeparator,
                                    SeparatorType = separatorLineType
                                }
                                .MakeLine(item, separatorColumn, separatorColumnType));

                            }

                            table.File.LeaveBlankFile = leaveBlankFile;
                            table.File.IsChanged = false;

                            return true;
                        }
                    }

                    // LeaveBlankFile is updated on the matching entry even when no re-split was
                    // needed.
                    table.File.LeaveBlankFile = leaveBlankFile;

                    // The caller wants synchronization and an entry already exists, so that entry
                    // stays the shared copy and nothing new is added.
                    if (synchronize)
                        return true;

                    if (table.File.Synchronize)
                    {
                        // Not Copy
                        AddItemToTableFiles(table.File);
                        return true;
                    }
                }


                // A new table always starts with no header line, ";" as the CSV splitter and the
                // Excel display correction off. It is registered only if MakeTable reports
                // success.
                var tableFile = new TableFile() { Synchronize = synchronize, LeaveBlankFile = leaveBlankFile };

                bool status = tableFile.MakeTable(path, false, synchronize, rowSeparator, separatorLineType, separatorColumn, separatorColumnType, ";", false, tryParseType);
                if (status)
                    AddItemToTableFiles(tableFile);

                return status;
            }
        }

        /// <summary>
        /// Loads the table in memory without stroring it in manager in any way.
        /// </summary>
        /// <param name="path">Path to loaded file</param>
        /// <param name="separatorline">Specifies the rule for separating line table items</param>
        /// <param name="separatorLineType">Specifies the type of separator between Col Item for <see cref="TableFile"/></param>
        /// <param name="separatorColumn">Specifies the rule for separating column table items</param>
        /// <param name="separatorColumnType">Specifies the type of separator between Row Item for <see cref="TableFile"/></param>
        /// <remarks>If there is no file on the specified path an exception is thrown</remarks>
        public TableFile MakeInMemoryTableFromFile(string path,
                                    string separatorline, SeparatorType separatorLineType,
                                    string separatorColumn, SeparatorType separatorColumnType)
        {
            // Not registered. An empty path gets a temp file just as in MakeTableOfFile.
            path = UpdateBlankPath(path, ".tmp");

            string rowSeparator = separatorline == "{-String.Enter-}" ? "\r\n" : separatorline;

            // Compact-режим используется только для SeparatorType.ByString;
            // для ByRegex/ByChar остаётся обычный путь.
            if (separatorLineType == SeparatorType.ByString
                && Global.GlobalSettings.Settings.ReadSetting<bool>("ZenvalorPoster", "FileManager", "UseCompactFiles", true))
            {
                try
                {
                    // The block is keyed by the row separator with isString set to true. A list
                    // and a table loaded from the same path with the same separator therefore
                    // share one cached block.
                    var block = GetSharedListBlock(path, rowSeparator, true);
                    if (block != null)
                    {
                        var memory = new TableFile { Synchronize = false };
                        memory.AttachSharedBlock(block, path, rowSeparator, separatorLineType, separatorColumn, separatorColumnType);
                        return memory;
                    }
                }
                catch (Exception error)
                {
                    // On any failure in the shared path the table is loaded per instance below.
                    Manager._log.Debug(error, "Error in Manager.MakeInMemoryTableFromFile shared block; fallback to per-instance");
                }
            }

            TableFile tableFile = new TableFile() { Synchronize = false };
            // Per-instance load with no header, ";" as the CSV splitter and type parsing off. Its
            // exceptions reach the caller.
            tableFile.MakeTable(path, false, false, rowSeparator, separatorLineType, separatorColumn, separatorColumnType, ";", false, false);
            return tableFile;
        }

        /// <summary>
        /// Обновляет путь в случае, если он не был задан
        /// </summary>
        /// <param name="path"></param>
        /// <param name="extension"></param>
        /// <returns></returns>
        public string UpdateBlankPath(string path, string extension = ".tmp")
        {
            // Only a null or empty path is replaced. Any other path is returned as GetFullPath of
            // itself, whether or not the file exists.
            _log.Trace("### UpdateBlankPath Start ### : {0}", path);

            if (string.IsNullOrEmpty(path))
            {
                string tempFolder;
                // The temp subfolder depends on Variables.IsProjectMaker, so the two kinds of
                // process use separate folders under TrashFolder.
                if (Global.Variables.IsProjectMaker)
                {
                    tempFolder = Global.GlobalSettings.TrashFolder +"\\PM\\";
                }
                else
                {
                    tempFolder = Global.GlobalSettings.TrashFolder+  "\\ZP\\";
                }
                if (!Directory.Exists(tempFolder))
                    Directory.CreateDirectory(tempFolder);
                // A new Guid names the file, and the file is created empty and closed at once.
                // Loaders that need an existing file then find one.
                path = tempFolder + Guid.NewGuid() + extension;
                if (!File.Exists(path))
                    using (File.Create(path))
                    {
                    }
            }
            _log.Trace("### UpdateBlankPath Finish ### : {0}", Path.GetFullPath(path));

            return Path.GetFullPath(path);
        }

        /// <summary>
        /// Creates a table, support xlsx,xls,ods,csv
        /// </summary>
        /// <param name="path">Path to loaded file</param>
        /// <param name="isFirstRowContainsHeaders">Specify whether to use one of the lines of the table as the header lines</param>
        /// <param name="synchronize">Specify whether to use synchronization</param>
        /// <param name="leaveBlankFile">LeaveBlankFile flag of <see cref="TableFile"/></param>
        /// <param name="csvSplitter">Separator of Csv files. ';' default</param>
        /// <param name="isCorrectDisplayInExcel">Specifies whether a line break will be set instead of '\n' when it is exported from the program to csv file, in order to display it correctly.</param>
        /// <param name="tryParseType">Enable parsing to int </param>
        /// <returns></returns>
        public bool MakeTableOfFileSpecializedFormat(string path, bool isFirstRowContainsHeaders, 
                                                     bool synchronize, bool leaveBlankFile, 
                                                     string csvSplitter = ";", bool isCorrectDisplayInExcel = false, 
                                                     bool tryParseType = false)
        {
            // An empty path becomes a new .xlsx temp file. Reuse of registered entries follows the
            // same rules as MakeTableOfFile.
            _log.Trace("### MakeTableOfFileSpecializedFormat ### : {0} {1}", path, synchronize);
            path = UpdateBlankPath(path, ".xlsx");
            using (FileSyncObjects.TableSyncer.HighLock())
            {
                foreach (TableFileInfo table in TableFiles.Where(file => file.File.Path.Equals(path)))
                {
                    _log.Trace("### MakeTableOfFileSpecializedFormat Have Same Path ### {0}", table.File.Synchronize);

                    // Every matching entry that is reached gets the caller's load options, even
                    // when the method later goes on to create a new instance.
                    table.File.HeaderLine = isFirstRowContainsHeaders;
                    table.File.TryParseType = tryParseType;
                    table.File.LeaveBlankFile = leaveBlankFile;
                    table.File.IsCorrectDisplayInExcel = isCorrectDisplayInExcel;
                    table.File.CsvSeparator = csvSplitter;


                    // The caller wants synchronization and an entry already exists, so that entry
                    // is kept and no new instance is built.
                    if (synchronize)
                        return true;

                    // An existing synchronized entry is registered again as the same object
                    // instead of being reloaded.
                    if (table.File.Synchronize)
                    {
                        AddItemToTableFiles(table.File);
                        return true;
                    }
                }


                // MakeTable's result is ignored. The new table is always registered and the method
                // always returns true, even when the load failed.
                var tableFile = new ExcelTableFile() { Synchronize = synchronize, LeaveBlankFile = leaveBlankFile };
                tableFile.MakeTable(path, isFirstRowContainsHeaders, synchronize, null, SeparatorType.ByString, null, SeparatorType.ByString, csvSplitter, isCorrectDisplayInExcel, tryParseType);
                // Tab and CRLF are set after loading; they are the separators later used when the
                // table is converted to plain text.
                tableFile.ColSeparator = "\t"; 
                tableFile.RowSeparator = "\r\n";
                AddItemToTableFiles(tableFile);

                return true;
            }
        }

        /// <summary>
        /// Loads the Specialized Format Table in memory without stroring it in manager in any way. Support xlsx,xls,ods,csv
        /// </summary>
        /// <param name="path">Path to loaded file</param>
        /// <param name="isFirstRowContainsHeaders">Specify whether to use one of the lines of the table as the header lines</param>
        /// <param name="csvSplitter">Separator of Csv files. ';' default</param>
        /// <param name="isCorrectDisplayInExcel">Specifies whether a line break will be set instead of '\n' when it is exported from the program to csv file, in order to display it correctly.</param>
        /// <param name="tryParseType">Enable parsing to int </param>
        /// <remarks>If there is no file on the specified path an exception is thrown</remarks>
        public AbstractTableFile MakeInMemorySpecializedFormatTable(string path, bool isFirstRowContainsHeaders,
                                                    string csvSplitter = ";",bool isCorrectDisplayInExcel = false, 
                                                    bool tryParseType = false)
        {
            _log.Trace("MakeInMemorySpecializedFormatTable loading {0}", path);
            // An empty path becomes a new .xlsx temp file. The resulting table is never
            // registered, and MakeTable's exceptions reach the caller.
            path = UpdateBlankPath(path, ".xlsx");
            _log.Trace("MakeInMemorySpecializedFormatTable loading updated {0}", path);
            var tableFile = new ExcelTableFile() { Synchronize = false };
            tableFile.MakeTable(path, isFirstRowContainsHeaders, false, null, SeparatorType.ByString, null, SeparatorType.ByString, csvSplitter, isCorrectDisplayInExcel, tryParseType);
            // Same text separators as MakeTableOfFileSpecializedFormat sets, so both ways of
            // loading convert to text alike.
            tableFile.ColSeparator = "\t";
            tableFile.RowSeparator = "\r\n";
            return tableFile;
        }


        /// <summary>
        /// Gets the table from memory
        /// </summary>
        /// <param name="path">Path file</param>
        /// <returns></returns>
        public AbstractTableFile GetTableFile(string path)
        {
            using (FileSyncObjects.TableSyncer.HighLock())
            {
                // The path is normalized before lookup. The method returns the first registered
                // table for it, or null when there is none.
                path = Path.GetFullPath(path);
                return TableFiles.FirstOrDefault(tablefile => tablefile.File.Path.Equals(path))?.File;
            }
        }

        /// <summary>
        /// Removes the temporary table file.
        /// </summary>
        /// <param name="path">Path file</param>
        public void RemoveTempTableFile(string path)
        {
            // Same rules as RemoveTempListFile: the file is deleted only when no entry exists or
            // the entry has at most one associated task, and the entry is released first.
            using (FileSyncObjects.TableSyncer.HighLock())
            {
                if (string.IsNullOrEmpty(path))
                    return;

                path = Path.GetFullPath(path);

                var tableFile = TableFiles.FirstOrDefault(tablefile => tablefile.File.Path.Equals(path));

                if (tableFile == null || tableFile.File.AssociatedTasks.Count <= 1)
                {
                    if (tableFile != null)
                        RemoveItemFromTableFiles(tableFile);
                    try
                    {
                        File.Delete(path);
                    }
                    catch (Exception error)
                    {
                        Manager._log.Trace(error, "Error in FileManager.RemoveTempTableFile");
                    }
                }
            }
        }

        #endregion

        #region GoogleSpreadsheet

        /// <summary>
        /// Dump Spreadsheets in Server
        /// </summary>
        private void DumpGoogleSheetsThread()
        {
            // The sleep comes first, so the first push happens about 60 seconds after start, and
            // IsDisposed is seen only after a sleep. Each failed pass is logged and the loop
            // carries on.
            while (!IsDisposed)
            {
                System.Threading.Thread.Sleep(60 * 1000);
                try
                {
                    GoogleAPILogger.Instance.Trace("---------------");
                    DumpGoogleSheets();
                    GoogleAPILogger.Instance.Trace("---------------");
                }
                catch (Exception e)
                {
                    GoogleAPILogger.Instance.Debug(e, "Error in Manager.DumpGoogleSheetsThread");
                }
            }
            GoogleAPILogger.Instance.Trace("DumpGoogleSheetsThread exited");
        }

        /// <summary>
        /// Sends pending changes of tracked google spreadsheets if google sheets service decorator is initialized.
        /// </summary>
        /// <returns>Returns false if the requests quota is almost exhausted, otherwise true.</returns>
		public bool DumpGoogleSheets()
        {
            // Runs in three phases. The stored Drive version of every tracked spreadsheet is
            // refreshed, then each sheet's pending changes are pushed within the request quota,
            // then sheets that stayed inactive are dropped.
            GoogleAPILogger.Instance.Trace("FileManger.Manger -> DumpGoogleSheets"); 

            // Until the Google service decorator is initialized there is nothing to push, and true
            // is returned because the quota was not the reason.
            if (!GoogleAPI.GoogleSpreadsheetsServiceDecorator.Instance.IsInitialized)
                return true;

            // The sliding window length in seconds and the number of requests allowed within it,
            // both read on every call and both 100 by default.
            ulong google_spreadsheetsRequestsQuotaTimeoutSec = (ulong)Global.GlobalSettings.Settings.ReadSetting<int>("ZenvalorPoster", "FileManager", "GoogleSpreadsheetsRequestsQuotaTimeoutSec", 100);
            int google_spreadsheetsRequestsQuota = Global.GlobalSettings.Settings.ReadSetting<int>("ZenvalorPoster", "FileManager", "GoogleSpreadsheetsRequestsQuota", 100);

            using (FileSyncObjects.GoogleSpreadsheetsSyncer.HighLock())
            {
                // The version map is rebuilt into a new dictionary rather than edited while it is
                // being enumerated. Each spreadsheet id is queried through Drive Files.Get, asking
                // only for its version field.
                var tmp =  new Dictionary<string, long?>();

                GoogleAPILogger.Instance.Trace("Updating file versions");
                GoogleAPILogger.Instance.Trace(string.Format("Versions contains {0} elements", GoogleSpreadsheetsVersions.Count));

                foreach (var info in GoogleSpreadsheetsVersions)
                {
                    try
                    {
                        GoogleAPILogger.Instance.Trace($"Files.Get(info.Key) {info.Key}");

                        var request = GoogleAPI.GoogleSpreadsheetsServiceDecorator.Instance.DriveService.Files.Get(info.Key);
                        request.Fields = "version";
                        var response = request.Execute();

                        // With a null stored version the lifted comparison is false, so a
                        // spreadsheet whose version was unknown is never marked for reload here. A
                        // higher Drive version flags every tracked sheet of that spreadsheet for
                        // reload.
                        if (info.Value < response.Version)
                        {
                            GoogleAPILogger.Instance.Trace($"info.Value < response.Version ({info.Value},{response.Version})");

                            foreach (GoogleSpreadsheet sheet in GoogleSpreadsheets.Where(sheet => sheet.SpreadsheetId == info.Key))
                                sheet.IsLoadRequestRequired = true;
                        }

                        GoogleAPILogger.Instance.Trace($"set file version to {response.Version}");

                        // The Drive version is stored even when no reload was flagged, so the next
                        // pass compares against the latest value.
                        tmp.Add(info.Key, response.Version);
                    }
                    catch (Exception error) when (error.Message.Contains("File not found"))
                    {
                        GoogleAPILogger.Instance.Trace("File not found exception");
                        // A missing file is recorded with a null version instead of being dropped,
                        // so its id stays in the map that the push phase reads by index.
                        tmp.Add(info.Key, null);
                    }
                    catch (global::Google.GoogleApiException error)
                    {
                        // Any other failure keeps the previous version and reports the error
                        // through GoogleSpreadsheetsDumpException; the loop continues with the
                        // next id.
                        tmp[info.Key] = info.Value;
                        GoogleSpreadsheetsDumpException?.Invoke(this, new GoogleAPIExceptionArgs(error, error.Message, null, false));
                        GoogleAPILogger.Instance.Debug(error, $"Error in Manager.DumpGoogleSheets Service: {error.ServiceName} Error:{error.Error} Message: {error.Message}");
                    }
                    catch (Exception error)
                    {
                        tmp[info.Key] = info.Value;
                        GoogleSpreadsheetsDumpException?.Invoke(this, new GoogleAPIExceptionArgs(error, error.Message, null, false));
                        GoogleAPILogger.Instance.Debug(error, "Error in Manager.DumpGoogleSheets");
                    }
                }

                // The rebuilt map replaces the old one while the spreadsheets syncer is still
                // held.
                GoogleSpreadsheetsVersions = tmp;
                GoogleAPILogger.Instance.Trace("End of versions update");
            }

            List<GoogleSpreadsheet> SpreadsheetsForDump = null;

            // The sheets are copied under the lock and the copy is iterated. Sheets added or
            // removed during the long push loop do not break enumeration, and each sheet retakes
            // the lock for its own step.
            using (FileSyncObjects.GoogleSpreadsheetsSyncer.HighLock())
                SpreadsheetsForDump = GoogleSpreadsheets.ToList();

            List<GoogleSpreadsheet> spreadsheetForRemove = new List<GoogleSpreadsheet>();
            List<string> ChangedFiles = new List<string>();

            GoogleAPILogger.Instance.Trace($"SpreadsheetsForDump.Count: {SpreadsheetsForDump.Count}"); 

            foreach (var table in SpreadsheetsForDump)
            {
                try
                {
                    using (FileSyncObjects.GoogleSpreadsheetsSyncer.HighLock())
                    {
                        GoogleAPILogger.Instance.Trace("-----");
                        GoogleAPILogger.Instance.Trace($"SpreadsheetId: {table.SpreadsheetId}");

                        // Requests are counted in buckets of one second, keyed by whole seconds
                        // since UnixEpoch.
                        var now_key = ConvertToUint64(DateTime.Now);
                        int requestsSent = 0;

                        // Sums only the buckets younger than the window. Example with a 100 s
                        // window: buckets at now-150 (30 requests), now-50 (40) and now-1 (20)
                        // give requestsSent = 60.
                        foreach (var kv in _requests)
                        {
                            if (kv.Key + google_spreadsheetsRequestsQuotaTimeoutSec > now_key)
                                requestsSent += kv.Value;
                        }

                        // Above 96 percent of the quota the method returns false at once, skipping
                        // the remaining sheets and the inactive-sheet removal at the end. With a
                        // quota of 100, 97 sent stops here while 96 carries on.
                        GoogleAPILogger.Instance.Trace($"requestSent: {requestsSent}");

                        // 96% от лимита - чтобы не наступить всем на грабли по окончанию
                        if (requestsSent > google_spreadsheetsRequestsQuota * 0.96)
                            return false;

                        // The remaining budget. Each request builder below receives what is left
                        // after the ones before it, so together they cannot exceed it.
                        int quota = google_spreadsheetsRequestsQuota - requestsSent;
                        GoogleAPILogger.Instance.Trace($"quota: {quota}"); 
                        int reqs = 0;
                        table.ResetRanges();
                        // The order is property update, then clear, then cell updates, then
                        // appends. The property update counts as one request when it was sent; the
                        // other three return how many they sent.
                        reqs += (table.UpdateSpreadsheetPropertiesRequest(quota - reqs) ? 1 : 0);
                        reqs += table.BatchClearRequest(quota - reqs);
                        reqs += table.BatchUpdateRequest(quota - reqs);
                        reqs += table.AppendCellsRequest(quota - reqs);

                        // The stored version is raised at most once per spreadsheet per pass,
                        // tracked by ChangedFiles, even when several of its sheets sent requests.
                        // The next version refresh then compares the Drive version against this
                        // raised value.
                        if (!ChangedFiles.Contains(table.SpreadsheetId) && reqs > 0)
                        {
                            var value = GoogleSpreadsheetsVersions[table.SpreadsheetId];
                            if (value == null)
                                GoogleSpreadsheetsVersions[table.SpreadsheetId] = 3;
                            else
                                GoogleSpreadsheetsVersions[table.SpreadsheetId] = GoogleSpreadsheetsVersions[table.SpreadsheetId] + 1;
                            ChangedFiles.Add(table.SpreadsheetId);
                            GoogleAPILogger.Instance.Trace($"increased version for id: {table.SpreadsheetId}");
                        }
                        else if (reqs > 0)
                        {
                            GoogleAPILogger.Instance.Trace($"{table.SpreadsheetId} version is already increased"); 
                        }
                        else
                        {
                            GoogleAPILogger.Instance.Trace($"{table.SpreadsheetId} sent 0 requests"); 
                        }

                        GoogleAPILogger.Instance.Trace($"Current verison is {{ GoogleSpreadsheetsVersions[table.SpreadsheetId] }}"); 

                        // The read request is counted after the version bump, so a read alone
                        // never raises the version. It costs 2 when pinned rows and columns are
                        // memorized, otherwise 1.
                        reqs += (table.GetValuesRequest(true) ? (table.IsMemorizePinnedRowsAndCols ? 2 : 1) : 0);

                        // Everything this sheet sent is added to the current second's bucket,
                        // which the quota sum of the following sheets and passes reads.
                        if (_requests.ContainsKey(now_key))
                            _requests[now_key] += (byte)reqs;
                        else
                            _requests.Add(now_key, (byte)reqs);

                        // Inactivity tracking only runs when a TaskManager is set; without one,
                        // sheets are never dropped here.
                        if (TaskManager != null)
                        {
                            DateTime now = DateTime.Now;

                            Guid[] ownerTasks;
                            // The owner list is copied under its own lock so the task manager
                            // query works on a stable array.
                            lock (table.AssociatedTasks)
                                ownerTasks = table.AssociatedTasks.ToArray();

                            // Any active owner task, or running as project maker or in social
                            // mode, counts as activity and refreshes LastActivityTime.
                            if (TaskManager.IsTasksActive(ownerTasks) || Variables.IsProjectMaker || Variables.IsSocial)
                            {
                                table.LastActivityTime = now;
                                GoogleAPILogger.Instance.Trace("LastActivity updated");
                            }
                            else
                            {
                                GoogleAPILogger.Instance.Trace("LastActivity skiped");
                            }

                            // ClearInactiveTimeout is in minutes; for example 5 means a sheet with
                            // no activity for more than 300 seconds is queued for removal.
                            if ((now - table.LastActivityTime).TotalSeconds > GoogleAPI.GoogleSpreadsheetsServiceDecorator.Instance.ClearInactiveTimeout * 60)
                            {
                                spreadsheetForRemove.Add(table);
                                GoogleAPILogger.Instance.Trace($"Spreadsheet {table.SpreadsheetId} sheet: {table.SheetId} added to inactive");
                            }
                        }

                    }
                }
                catch (global::Google.GoogleApiException error)
                {
                    // Failures are caught per sheet, so one bad sheet does not stop the others.
                    // The event receives that sheet's associated tasks.
                    GoogleSpreadsheetsDumpException?.Invoke(this, new GoogleAPIExceptionArgs(error, error.Message, table?.AssociatedTasks, false));
                    GoogleAPILogger.Instance.Debug(error, $"Error in Manager.DumpGoogleSheets Service: {error.ServiceName} Error:{error.Error} Message: {error.Message}");
                }
                catch (Exception error)
                {
                    GoogleSpreadsheetsDumpException?.Invoke(this, new GoogleAPIExceptionArgs(error, error.Message, table?.AssociatedTasks, false));
                    GoogleAPILogger.Instance.Debug(error, "Error in Manager.DumpGoogleSheets");
                }

                // A 20 ms pause between sheets spreads the requests out.
                System.Threading.Thread.Sleep(20);
            }

            // Removal happens after the loop, on the live list. The removed sheets' entries in
            // GoogleSpreadsheetsVersions are kept and are still refreshed on later passes.
            using (FileSyncObjects.GoogleSpreadsheetsSyncer.HighLock())
                foreach (var item in spreadsheetForRemove)
                {
                    GoogleSpreadsheets.Remove(item);
                    GoogleAPILogger.Instance.Trace($"{item.SpreadsheetId} removed from Manager");
                }

            GoogleAPILogger.Instance.Trace("End of DumpGoogleSpreadsheets method"); 
            return true;

        }

        /// <summary>
        /// Make table from Google Spreadsheets
        /// </summary>
        /// <param name="url">Gogle Spreadsheets url</param>
        /// <param name="colSeparator">Specifies the rule for separating column table items</param>
        /// <param name="colSeparatorType">Specifies the type of separator between column items</param>
        /// <param name="rowSeparator">Specifies the rule for separating line table items</param>
        /// <param name="rowSeparatorType">Specifies the type of separator between line items</param>
        /// <param name="isFirstLineContainsHeaders">Specify whether to use one of the lines of the table as the header lines</param>
        /// <param name="isMemorizePinned">Specify whether to memorize pinned rows and columns</param>
        /// <returns></returns>
        public GoogleSpreadsheet MakeGoogleSpreadsheet(string url, string colSeparator, SeparatorType colSeparatorType, string rowSeparator, SeparatorType rowSeparatorType, bool isFirstLineContainsHeaders, bool isMemorizePinned)
        {
            // The whole lookup and creation runs under the spreadsheets syncer, so two callers
            // with the same URL cannot both add a sheet.
            using (FileSyncObjects.GoogleSpreadsheetsSyncer.HighLock())
            {
                GoogleAPILogger.Instance.Trace("Top of MakeGoogleSpreadsheet");
                string spreadSheetId = GoogleAPI.Utils.GetSpreadsheetID(url);
                int? sheetId = GoogleAPI.Utils.GetSheetID(url);

                GoogleAPILogger.Instance.Trace($"ssId: {spreadSheetId}, sId:{sheetId}");

                // A URL without a sheet id resolves to the sheet at index 0. Single throws if the
                // spreadsheet reports no such sheet or more than one.
                if (sheetId == null)
                {
                    //If sheetId is null the first sheet must be found
                    sheetId = GoogleAPI.GoogleSpreadsheetsServiceDecorator.Instance.SheetsService.Spreadsheets.Get(spreadSheetId).Execute().Sheets
                        .Single(sh => sh.Properties.Index == 0)
                        .Properties.SheetId;

                    GoogleAPILogger.Instance.Trace($"sheet id from request: {sheetId}"); 
                }

                // An existing sheet with the same spreadsheet and sheet id is returned as is, and
                // the separator and header arguments of this call are ignored.
                foreach (GoogleSpreadsheet table in GoogleSpreadsheets)
                {
                    if (table.SpreadsheetId == spreadSheetId && table.SheetId == sheetId)
                    {
                        GoogleAPILogger.Instance.Trace("table exists. return"); 
                        return table;
                    }
                }

                GoogleAPILogger.Instance.Trace("gss not found. Makes new one"); 

                // The new sheet is added before its version lookup. If that lookup throws anything
                // other than a "File not found" error, the exception reaches the caller while the
                // sheet stays registered.
                var gsadapter = new GoogleSpreadsheet(url, colSeparator, colSeparatorType, rowSeparator, rowSeparatorType, isFirstLineContainsHeaders, isMemorizePinned);
                GoogleSpreadsheets.Add(gsadapter);
                GoogleAPILogger.Instance.Trace("gss ctor complete"); 

                // The version is fetched only the first time a spreadsheet id is seen. Later
                // sheets of the same spreadsheet rely on the refresh in DumpGoogleSheets.
                if (!GoogleSpreadsheetsVersions.ContainsKey(gsadapter.SpreadsheetId))
                {
                    try
                    {
                        var request = GoogleAPI.GoogleSpreadsheetsServiceDecorator.Instance.DriveService.Files.Get(gsadapter.SpreadsheetId);
                        request.Fields = "version";
                        var response = request.Execute();
                        GoogleSpreadsheetsVersions.Add(gsadapter.SpreadsheetId, response.Version);
                        GoogleAPILogger.Instance.Trace($"added version {response.Version}"); 
                    }
                    catch (Exception error) when (error.Message.Contains("File not found"))
                    {
                        GoogleSpreadsheetsVersions.Add(gsadapter.SpreadsheetId, null);
                        GoogleAPILogger.Instance.Trace("added null version"); 
                    }
                }

                GoogleAPILogger.Instance.Trace("End of MakeGoogleSpreadsheet");
                return gsadapter;
            }
        }

        /// <summary>
        /// Removes the first sheet whose ids match the URL and returns at once. Modifying the list
        /// during the foreach is allowed only because enumeration never continues afterwards. No
        /// match leaves the list unchanged.
        /// </summary>
        public void DeleteGoogleSpreadsheet(string url)
        {
            using (FileSyncObjects.GoogleSpreadsheetsSyncer.HighLock())
            {
                foreach (GoogleSpreadsheet file in GoogleSpreadsheets)
                {
                    if (GoogleAPI.Utils.IsEquals(file.SpreadsheetId, file.SheetId, url))
                    {
                        GoogleSpreadsheets.Remove(file);
                        return;
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Gets the default items from spreadsheet table.
        /// </summary>
        /// <param name="spreadsheet">The spreadsheet.</param>
        /// <returns></returns>
        public string GetDefaultItems(GoogleSpreadsheet spreadsheet)
        {
            // Builds the text column by column: each column's cells are joined with the row
            // separator, and the columns are joined with ColSeparator. Example: two columns, two
            // rows, ";" and CRLF give "a1{-String.Enter-}a2;b1{-String.Enter-}b2".
            var colsCount = spreadsheet.ColCount;
            if (colsCount == 0)
            {
                return string.Empty;
            }
            var rowsCount = spreadsheet.RowCount;
            // CRLF is written back as the marker that MakeTableOfFile and
            // MakeInMemoryTableFromFile turn into CRLF again.
            var rowJoiner = spreadsheet.RowSeparator == "\r\n" ? @"{-String.Enter-}" : spreadsheet.RowSeparator;
            List<string> itms = new List<string>();
            for (int i = 0; i < colsCount; i++)
            {
                List<string> itm = new List<string>();
                for (int j = 0; j < rowsCount; j++)
                {
                    itm.Add(spreadsheet.GetCell(i, j));
                }
                // The check fails only when there are no rows. All columns are then skipped and an
                // empty string comes back even though colsCount is above zero.
                if (itm.Count > 0)
                {
                    itms.Add(String.Join(rowJoiner, itm));
                }
            }
            return String.Join(spreadsheet.ColSeparator, itms);
        }

        /// <summary>
        /// Clears the Google spreadsheets list.
        /// </summary>
		public void ClearGoogleSpreadsheets()
        {
            // Only the in-memory list is emptied; the stored Drive versions stay in
            // GoogleSpreadsheetsVersions.
            using (FileSyncObjects.GoogleSpreadsheetsSyncer.HighLock())
            {
                GoogleSpreadsheets.Clear();
            }
        }


        /// <summary>
        /// Gets the google spreadsheet by URL.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <returns></returns>
        public GoogleSpreadsheet GetGoogleSpreadsheet(string url)
        {
            // Returns the first sheet whose spreadsheet and sheet id match the URL according to
            // GoogleAPI.Utils.IsEquals, or null.
            using (FileSyncObjects.GoogleSpreadsheetsSyncer.HighLock())
            {
                foreach (GoogleSpreadsheet file in GoogleSpreadsheets)
                {
                    if (GoogleAPI.Utils.IsEquals(file.SpreadsheetId, file.SheetId, url))
                    {
                        return file;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Creates a spreadsheet with one titled sheet through GoogleSpreadsheetsService rather
        /// than the decorator used elsewhere here. It returns the spreadsheet URL followed by
        /// "#gid=" and the new sheet's id. Nothing is registered in GoogleSpreadsheets.
        /// </summary>
        public string CreateNewGoogleSpreadsheet(string spreadSheetName, string sheetName)
        {
            var spreadsheet = new Spreadsheet
            {
                Properties = new SpreadsheetProperties { Title = spreadSheetName },
                Sheets = new List<Sheet>
                                     {
                                         new Sheet
                                             {
                                                  Properties = new SheetProperties
                                                                   {
                                                                       Title = sheetName
                                                                   }
                                             }
                                     }
            };

            var tableResponse = GoogleAPI.GoogleSpreadsheetsService.Instance.SheetsService.Spreadsheets.Create(spreadsheet).Execute();
            return String.Format("{0}#gid={1}", tableResponse.SpreadsheetUrl, tableResponse.Sheets[0].Properties.SheetId.Value);
        }

        #endregion

        /// <summary>
        /// Whole seconds since UnixEpoch, truncated; used as the key of the request buckets.
        /// </summary>
        private static ulong ConvertToUint64(DateTime time)
        {
            return (ulong)(time - UnixEpoch).TotalSeconds;
        }

        /// <summary>
        /// Used for the check table or list for changes in the file
        /// </summary>
        private void DumpFilesThread()
        {
            // The 10 second sleep sits in finally, so passes are spaced out even after an
            // exception.
            while (!IsDisposed)
            {
                try
                {
                    DumpFiles();
                }
                catch (Exception error)
                {
                    _log.Debug(error, "Error in Manager.DumpFilesThread");
                }
                finally { Thread.Sleep(10000); }
            }
            _log.Trace("DumpFilesThread exited");
        }

        /// <summary>
        /// Saves changed synchronized lists and tables and unloads the inactive ones
        /// </summary>
        public void DumpFiles()
        {
            // Takes _checkFilesSync for the whole pass, so CheckFiles cannot reload a file while
            // it is being saved or unloaded here.
            lock (_checkFilesSync)
            {
                List<ListFileInfo> listFiles = null;
                using (FileSyncObjects.ListSyncer.HighLock())
                {
                    // Only synchronized entries are checked, saved or unloaded; private entries
                    // stay until they are cleared explicitly.
                    listFiles = ListFiles
                        .Where(listFile => listFile.File.Synchronize)
                        .ToList();
                }

                if (listFiles != null && listFiles.Any())
                {

                    var refreshedOrDeletedListsToRemove = new List<ListFileInfo>();

                    foreach (var listFile in listFiles)
                    {
                        // Each entry is handled under its own short lock and is skipped if another
                        // thread removed it since the snapshot was taken.
                        using (FileSyncObjects.ListSyncer.HighLock())
                        {
                            //для защиты от concurrent modification, если элемент списка не найден
                            //а такое может произойти, прерываим итерацию, если не в синхронизации 
                            if (!ListFiles.Contains(listFile))
                                continue;

                            try
                            {
                                // Change detection runs before saving, so an external edit is
                                // reloaded first. LastDump is set to the later of the file's write
                                // time and now, so the reload is not taken for a new change.
                                if (CheckList(listFile))
                                    listFile.LastDump = MaxDateTime(new FileInfo(listFile.File.Path).LastWriteTime, DateTime.Now);
                            }
                            catch (Exception e)
                            {
                                try
                                {
                                    _log.Debug(e, "Error in Manager.DumpFiles.CheckList: Path={0}, Count={1}, Separator={2}, Synchronize={3}, IsChanged={4}, IsDeleted={5}, IsRefreshed={6}", listFile.File.Path, listFile.File.Count, listFile.File.Separator, listFile.File.Synchronize, listFile.File.IsChanged, listFile.File.IsDeleted, listFile.File.IsRefreshed);
                                }
                                catch (Exception e2)
                                {
                                    _log.Debug(e2, "Error in Manager.DumpFiles.CheckList: Problem with list file object");
                                }
                            }

                            try
                            {
                                // Local changes are written back, and LastDump is moved past the
                                // write so that CheckList does not treat this save as an external
                                // edit.
                                if (listFile.File.IsChanged)
                                {
                                    listFile.File.SaveChanges();
                                    listFile.LastDump = MaxDateTime(new FileInfo(listFile.File.Path).LastWriteTime, DateTime.Now);
                                }

                            }
                            catch (Exception e)
                            {
                                try
                                {
                                    _log.Debug(e, "Error in Manager.DumpFiles.SaveChanges: Path={0}, Count={1}, Separator={2}, Synchronize={3}, IsChanged={4}, IsDeleted={5}, IsRefreshed={6}", listFile.File.Path, listFile.File.Count, listFile.File.Separator, listFile.File.Synchronize, listFile.File.IsChanged, listFile.File.IsDeleted, listFile.File.IsRefreshed);
                                }
                                catch (Exception e2)
                                {
                                    _log.Debug(e2, "Error in Manager.DumpFiles.SaveChanges: Problem with list file object");
                                }
                            }

                            #region LastActivityTime

                            try
                            {
                                var file = listFile.File;
                                var now = DateTime.Now;
                                Guid[] ownerTasks;
                                lock (file.AssociatedTasks)
                                    ownerTasks = file.AssociatedTasks.ToArray();

                                // Owner activity decides unloading. Any active owner task, or
                                // running as project maker or in social mode, refreshes
                                // LastActivityTime.
                                bool tasks_active = TaskManager.IsTasksActive(ownerTasks);
                                bool is_maker = Variables.IsProjectMaker || Variables.IsSocial;

                                if (tasks_active || is_maker)
                                    file.LastActivityTime = now;

                                var lastActivitySeconds = (now - file.LastActivityTime).TotalSeconds;

                                int nonRepeatingOwners = ownerTasks.Distinct().Count();

                                // A one-shot list is dropped on this same pass without waiting for
                                // the timeout. Example: owners [t1] with t1 inactive means
                                // unloaded now; owners [t1, t2] both inactive means kept until
                                // more than _timeoutClearDataSets * 60 seconds pass with no
                                // activity.
                                bool isOneShot = !tasks_active && !is_maker && nonRepeatingOwners <= 1;

                                if (isOneShot || lastActivitySeconds > _timeoutClearDataSets * 60)
                                {
                                    refreshedOrDeletedListsToRemove.Add(listFile);
                                    _log.Trace("List file attached to {0} unload (oneShot={1}, owners={2})",
                                        listFile.File.Path, isOneShot, nonRepeatingOwners);
                                }
                            }
                            catch (Exception e)
                            {
                                try
                                {
                                    _log.Debug(e, "Error in Manager.DumpFiles.ListLastActivityTime: Path={0}, Count={1}, Separator={2}, Synchronize={3}, IsChanged={4}, IsDeleted={5}, IsRefreshed={6}", listFile.File.Path, listFile.File.Count, listFile.File.Separator, listFile.File.Synchronize, listFile.File.IsChanged, listFile.File.IsDeleted, listFile.File.IsRefreshed);
                                }
                                catch (Exception e2)
                                {
                                    _log.Debug(e2, "Error in Manager.DumpFiles.ListLastActivityTime: Problem with list file object");
                                }
                            }

                            #endregion

                        }

                        // A 20 ms pause between entries keeps the list syncer free for other
                        // threads most of the time.
                        Thread.Sleep(20);
                    }

                    // Queued unloads are applied after the loop under one lock. The freed line
                    // count feeds the compaction threshold, and every entry's IsRefreshed is reset
                    // so the next change can be reloaded again.
                    using (FileSyncObjects.ListSyncer.HighLock())
                    {
                        foreach (var removedListFileInfo in refreshedOrDeletedListsToRemove)
                        {
                            if (_compactLohAfterRelease)
                                _freedSinceCompaction += removedListFileInfo.File.File?.Count ?? 0;
                            // Lines are counted before Clear empties the list, so the freed total
                            // reflects what was released.
                            removedListFileInfo.File.Clear();
                            ListFiles.Remove(removedListFileInfo);
                        }

                        foreach (var listFile in listFiles)
                        {
                            listFile.File.IsRefreshed = false;
                        }
                    }
                }

                List<TableFileInfo> tableFiles = null;
                using (FileSyncObjects.TableSyncer.HighLock())
                {
                    // Tables follow the same snapshot, check, save and unload steps as lists,
                    // under the table syncer.
                    tableFiles = TableFiles
                        .Where(tablefile => tablefile.File.Synchronize)
                    .ToList();
                }

                if (tableFiles != null && tableFiles.Any())
                {
                    var refreshedOrDeletedTablesToRemove = new List<TableFileInfo>();
                    foreach (var tableFile in tableFiles)
                    {
                        using (FileSyncObjects.TableSyncer.HighLock())
                        {
                            //для защиты от concurrent modification, если элемент списка не найден
                            //а такое может произойти, прерываем итерацию, если не в синхронизации 
                            if (!TableFiles.Contains(tableFile))
                                continue;

                            try
                            {
                                // The reload check runs before saving; LastDump moves past the
                                // file's write time after a reload.
                                if (CheckTable(tableFile))
                                    tableFile.LastDump = MaxDateTime(new FileInfo(tableFile.File.Path).LastWriteTime, DateTime.Now);
                            }
                            catch (Exception e)
                            {
                                try
                                {
                                    _log.Debug(e, "Error in Manager.DumpFiles.CheckTable: Path={0}, RowCount={1}, ColCount={2}, RowSeparator={3}, ColSeparator={4}, Synchronize={5}, IsChanged={6}, IsDeleted={7}, IsRefreshed={8}", tableFile.File.Path, tableFile.File.RowCount, tableFile.File.ColCount, tableFile.File.RowSeparator, tableFile.File.ColSeparator, tableFile.File.Synchronize, tableFile.File.IsChanged, tableFile.File.IsDeleted, tableFile.File.IsRefreshed);
                                }
                                catch (Exception e2)
                                {
                                    _log.Debug(e2, "Error in Manager.DumpFiles.CheckTable: Problem with table file object");
                                }
                            }

                            try
                            {
                                if (tableFile.File.IsChanged)
                                {
                                    // The table is saved and LastDump moved past the write so the
                                    // checker does not reload it.
                                    tableFile.File.SaveChanges();
                                    tableFile.LastDump = MaxDateTime(new FileInfo(tableFile.File.Path).LastWriteTime, DateTime.Now);
                                }

                            }
                            catch (Exception e)
                            {
                                try
                                {
                                    _log.Debug(e, "Error in Manager.DumpFiles.SaveChanges: Path={0}, RowCount={1}, ColCount={2}, RowSeparator={3}, ColSeparator={4}, Synchronize={5}, IsChanged={6}, IsDeleted={7}, IsRefreshed={8}", tableFile.File.Path, tableFile.File.RowCount, tableFile.File.ColCount, tableFile.File.RowSeparator, tableFile.File.ColSeparator, tableFile.File.Synchronize, tableFile.File.IsChanged, tableFile.File.IsDeleted, tableFile.File.IsRefreshed);
                                }
                                catch (Exception e2)
                                {
                                    _log.Debug(e2, "Error in Manager.DumpFiles.SaveChanges: Problem with table file object");
                                }
                            }

                            #region LastActivityTime

                            try
                            {
                                AbstractTableFile file = tableFile.File;
                                DateTime now = DateTime.Now;
                                Guid[] ownerTasks;
                                lock (file.AssociatedTasks)
                                    ownerTasks = file.AssociatedTasks.ToArray();

                                bool tasks_active = TaskManager.IsTasksActive(ownerTasks);
                                bool is_maker = Variables.IsProjectMaker || Variables.IsSocial;

                                if (tasks_active || is_maker)
                                    file.LastActivityTime = now;

                                double lastActivitySeconds = (now - file.LastActivityTime).TotalSeconds;
                                int nonRepeatingOwners = ownerTasks.Distinct().Count();
                                // The one-shot and timeout rules are the same as for lists.
                                bool isOneShot = !tasks_active && !is_maker && nonRepeatingOwners <= 1;

                                if (isOneShot || lastActivitySeconds > _timeoutClearDataSets * 60)
                                {
                                    refreshedOrDeletedTablesToRemove.Add(tableFile);
                                    _log.Trace("Table file attached to {0} unload (oneShot={1}, owners={2})",
                                        tableFile.File.Path, isOneShot, nonRepeatingOwners);
                                }
                            }
                            catch (Exception e)
                            {
                                try
                                {
                                    _log.Debug(e, "Error in Manager.DumpFiles.TableLastActivityTime: Path={0}, RowCount={1}, ColCount={2}, RowSeparator={3}, ColSeparator={4}, Synchronize={5}, IsChanged={6}, IsDeleted={7}, IsRefreshed={8}", tableFile.File.Path, tableFile.File.RowCount, tableFile.File.ColCount, tableFile.File.RowSeparator, tableFile.File.ColSeparator, tableFile.File.Synchronize, tableFile.File.IsChanged, tableFile.File.IsDeleted, tableFile.File.IsRefreshed);
                                }
                                catch (Exception e2)
                                {
                                    _log.Debug(e2, "Error in Manager.DumpFiles.TableLastActivityTime: Problem with table file object");
                                }
                            }

                            #endregion
                        }

                        Thread.Sleep(20);
                    }

                    using (FileSyncObjects.TableSyncer.HighLock())
                    {
                        foreach (var removedItem in refreshedOrDeletedTablesToRemove)
                        {
                            // RowCount is added before Release, and the entry is removed before
                            // its data is released.
                            if (_compactLohAfterRelease)
                                _freedSinceCompaction += removedItem.File.RowCount;
                            TableFiles.Remove(removedItem);
                            removedItem.File.Release();
                        }

                        // IsRefreshed is reset on every snapshot table so CheckTable can reload it
                        // after its next change.
                        foreach (var tableFile in tableFiles)
                        {
                            tableFile.File.IsRefreshed = false;
                        }
                    }
                }

                // LOH compaction по порогу: не на каждой итерации, а когда освобождено
                // не меньше LohCompactionThresholdLines строк и прошёл минимальный интервал.
                if (_compactLohAfterRelease && _freedSinceCompaction >= _lohCompactionThresholdLines)
                {
                    if ((DateTime.Now - _lastLohCompaction).TotalSeconds >= _lohCompactionMinIntervalSec)
                    {
                        try
                        {
                            // CompactOnce applies to the next blocking full collection, after
                            // which the runtime sets the mode back to Default. The second Collect
                            // reclaims objects that became free only after their finalizers ran.
                            System.Runtime.GCSettings.LargeObjectHeapCompactionMode
                                = System.Runtime.GCLargeObjectHeapCompactionMode.CompactOnce;
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                            GC.Collect();
                            _log.Trace("Manager.DumpFiles LOH compaction: freed={0}, gcHeapMb={1}",
                                _freedSinceCompaction, GC.GetTotalMemory(false) / (1024 * 1024));
                            // The clock and the counter are reset only after a compaction
                            // succeeds; a failure leaves the counter growing, so the next pass
                            // tries again.
                            _lastLohCompaction = DateTime.Now;
                            _freedSinceCompaction = 0;
                        }
                        catch (Exception error)
                        {
                            _log.Debug(error, "Error in Manager.DumpFiles LOH compaction");
                        }
                    }
                }

                // Sweep dead shared-block weakrefs раз в ~60 циклов DumpFiles (~10 минут).
                if (++_sharedBlockSweepCounter >= 60)
                {
                    // 60 passes of at least 10 seconds each is about ten minutes between sweeps.
                    _sharedBlockSweepCounter = 0;
                    try { SweepDeadSharedBlocks(); }
                    catch (Exception error) { _log.Debug(error, "Error in Manager.DumpFiles SweepDeadSharedBlocks"); }
                }
            }
        }

        /// <summary>
        /// Counts DumpFiles passes toward the next shared-block sweep. It is only touched inside
        /// DumpFiles while _checkFilesSync is held.
        /// </summary>
        private int _sharedBlockSweepCounter = 0;

        /// <summary>
        /// Сброс списков
        /// </summary>
        public void ClearTrackedLists()
        {
            // The registry is copied with ToList because RemoveItemFromListFiles modifies
            // ListFiles. An object registered several times is cleared once per entry.
            using (FileSyncObjects.ListSyncer.HighLock())
            {
                foreach (var listFile in ListFiles.ToList())
                    RemoveItemFromListFiles(listFile);
                ListFiles.Clear();
            }
        }

        /// <summary>
        /// Only with obj++
        /// </summary>
        public void ClearNonTrackedLists(IEnumerable<IList<string>> trackedLists)
        {
            // Keeps only entries whose ListFile is the very same object as one of the given lists,
            // by reference equality. The others are removed and cleared. The removals are
            // collected first, because ListFiles cannot change while it is being enumerated.
            using (FileSyncObjects.ListSyncer.HighLock())
            {
                var _nonTrackedLists = new List<ListFileInfo>();

                foreach (var listFileInfo in ListFiles)
                {
                    var currentList = listFileInfo.File;
                    var hasAnyMatch = trackedLists.Any(trackedList => ReferenceEquals(trackedList, currentList));
                    if (!hasAnyMatch)
                        _nonTrackedLists.Add(listFileInfo);
                }

                foreach (var list in _nonTrackedLists)
                {
                    ListFiles.Remove(list);
                    list.File.Clear();
                }
            }
        }

        /// <summary>
        /// Only with obj++
        /// </summary>
        public void ClearNonTrackedTables(IEnumerable<IZenvalorTable> trackedTables)
        {
            // Same as ClearNonTrackedLists for tables, except that the removed tables are released
            // instead of cleared.
            using (FileSyncObjects.TableSyncer.HighLock())
            {
                var _nonTrackedTables = new List<TableFileInfo>();

                foreach (var tableFileInfo in TableFiles)
                {
                    var currentTable = tableFileInfo.File;
                    var hasAnyMatch = trackedTables.Any(trackedTable => ReferenceEquals(trackedTable, currentTable));
                    if (!hasAnyMatch)
                        _nonTrackedTables.Add(tableFileInfo);
                }

                foreach (var table in _nonTrackedTables)
                {
                    TableFiles.Remove(table);
                    table.File.Release();
                }
            }
        }

        /// <summary>
        /// Remove all of table files monitored by script
        /// </summary>
        /// <remarks>For internal use only! Do not call it!</remarks>
        public void ClearTrackedTables()
        {
            // The registry is copied because RemoveItemFromTableFiles modifies TableFiles while
            // the loop runs.
            using (FileSyncObjects.TableSyncer.HighLock())
            {
                foreach (var tableFileInfo in TableFiles.ToList())
                    RemoveItemFromTableFiles(tableFileInfo);
                TableFiles.Clear();
            }
        }

        /// <summary>
        /// Clears lists first and then tables; each takes its own syncer in turn, so the two are
        /// never held together here.
        /// </summary>
        public void ClearTrackedFiles()
        {
            ClearTrackedLists();
            ClearTrackedTables();
        }


        /// <summary>
        /// The path is compared exactly, without normalization. The first matching table whose row
        /// exists and is wide enough answers; any other case returns an empty string. Note the
        /// argument order: column first, then row.
        /// </summary>
        public string GetCell(string path, int indexString, int numberColumn)
        {
            using (FileSyncObjects.TableSyncer.HighLock())
            foreach (TableFileInfo tableFile in TableFiles.Where(t => t.File.Path.Equals(path)))
            {
                if (tableFile.File.RowCount > indexString && tableFile.File.GetRow(indexString).Count() > numberColumn)
                {
                    return tableFile.File.GetCell(numberColumn, indexString);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Writes to every matching entry whose row and column are in range. Out-of-range indexes
        /// are skipped silently and no error is raised.
        /// </summary>
        public void SetCell(string path, int index, int numberColumn, string item)
        {
            using (FileSyncObjects.TableSyncer.HighLock())
            foreach (TableFileInfo tableFile in TableFiles.Where(listFile => listFile.File.Path.Equals(path)))
            {
                if (tableFile.File.RowCount > index && tableFile.File.GetRow(index).Count() > numberColumn)
                {
                    tableFile.File.SetCell(numberColumn, index, item);
                }
            }
        }

        #region Add or Remove Item from list of Manager

        /// <summary>
        /// The action type comes from the loaded settings by exact path. LastDump starts at the
        /// file's current write time, so CheckFiles does not reload a file that was just read.
        /// Callers already hold the list syncer, and the settings lock is released before it is
        /// taken again.
        /// </summary>
        private void AddItemToListFiles(ListFile listFile)
        {
            FileChangeActionType type = FileChangeActionType.None;

            lock (_settingsSyncObj)
            {
                if (_listSettings.ContainsKey(listFile.Path))
                {
                    type = _listSettings[listFile.Path];
                }
            }

            using (FileSyncObjects.ListSyncer.HighLock())
            {
                var fileInfo = new FileInfo(listFile.Path);
                ListFiles.Add(new ListFileInfo()
                {
                    File = listFile,
                    ActionType = type,
                    LastDump = fileInfo.LastWriteTime
                });
            }
        }

        /// <summary>
        /// Takes no lock itself; every caller already holds ListSyncer. Only one entry is removed
        /// per call, and the ListFile is cleared even if other entries still share it.
        /// </summary>
        private void RemoveItemFromListFiles(ListFileInfo listFileInfo)
        {
            if (ListFiles.Contains(listFileInfo))
            {
                ListFiles.Remove(listFileInfo);
                listFileInfo.File.Clear();
            }
        }

        /// <summary>
        /// Same as AddItemToListFiles for tables: the action type comes from _tableSettings and
        /// LastDump starts at the file's write time.
        /// </summary>
        private void AddItemToTableFiles(AbstractTableFile tableFile)
        {
            FileChangeActionType type = FileChangeActionType.None;

            lock (_settingsSyncObj)
            {
                if (_tableSettings.ContainsKey(tableFile.Path))
                {
                    type = _tableSettings[tableFile.Path];
                }
            }

            using (FileSyncObjects.TableSyncer.HighLock())
            {
                var fileInfo = new FileInfo(tableFile.Path);
                _log.Trace("### AddItemToTableFiles ### {0} {1} {2}", tableFile.Path, type, fileInfo.LastWriteTime);
                TableFiles.Add(new TableFileInfo()
                {
                    File = tableFile,
                    ActionType = type,
                    LastDump = fileInfo.LastWriteTime
                });
            }
        }

        /// <summary>
        /// Caller must hold TableSyncer. The table is released once it has been taken out of the
        /// registry.
        /// </summary>
        private void RemoveItemFromTableFiles(TableFileInfo tableFileInfo)
        {
            if (TableFiles.Contains(tableFileInfo))
            {
                TableFiles.Remove(tableFileInfo);
                tableFileInfo.File.Release();
            }
        }

        #endregion

        #region Reload File

        /// <summary>
        /// Reloads the table file
        /// </summary>
        /// <param name="tableFile">Table file object</param>
        private void ReloadTableFile(AbstractTableFile tableFile)
        {
            // Locks on the table object, which CheckTable already holds; the lock is re-entrant.
            // Spreadsheet extensions reload with no separators, other files with their stored
            // ones. Type parsing is always off on reload, and IsChanged is cleared so the reload
            // is not saved back.
            lock (tableFile)
            {
                _log.Trace("###RELOAD TABLE### {0}", tableFile.Path);
                string extension = Path.GetExtension(tableFile.Path);
                if (extension != null)
                {
                    tableFile.Clear();
                    switch (extension.ToLower(System.Globalization.CultureInfo.InvariantCulture) )
                    {
                        case ".xlsx":
                        case ".xls":
                        case ".ods":
                        case ".csv":
                        case ".xlsm":
                            tableFile.MakeTable(tableFile.Path, tableFile.ContainsHeaderLine, tableFile.Synchronize, null, SeparatorType.ByString, null, SeparatorType.ByString, tableFile.CsvSeparator, tableFile.IsCorrectDisplayInExcel, false);
                            tableFile.IsChanged = false;
                            break;
                        default:
                            tableFile.MakeTable(tableFile.Path, tableFile.ContainsHeaderLine, tableFile.Synchronize, tableFile.RowSeparator, tableFile.RowSeparatorType, tableFile.ColSeparator, tableFile.ColSeparatorType, tableFile.CsvSeparator, tableFile.IsCorrectDisplayInExcel, false);
                            tableFile.IsChanged = false;
                            break;
                    }
                }
                // IsRefreshed stops CheckTable from reloading again until DumpFiles resets the
                // flag.
                tableFile.IsRefreshed = true;
            }
        }

        /// <summary>
        /// Reloads the list file
        /// </summary>
        /// <param name="listFile">List file object</param>
        private void ReloadListFile(ListFile listFile)
        {
            // The list is cleared and read again with its stored separator, separator mode and
            // synchronize flag. IsRefreshed keeps CheckList from reloading it again in the same
            // cycle.
            lock (listFile)
            {
                _log.Trace("###RELOAD LIST### {0}", listFile.Path);
                listFile.File.Clear();
                listFile.MakeListOfFile(listFile.Path, listFile.Separator, listFile.IsSeparatorString, listFile.Synchronize);
                listFile.IsRefreshed = true;
            }
        }

        #endregion

        #region SaveSettings and LoadSettings

        /// <summary>
        /// Saves settings in path
        /// </summary>
        /// <param name="path">Path</param>
        public void SaveSettings(string path)
        {
            // Writes FileManagerSettings with one Item per registry entry, each holding a Path and
            // the action type's enum name as Value. A path registered twice is written twice;
            // LoadSettings keeps the first. Errors are logged and swallowed.
            try
            {
                var doc = new XmlDocument();
                var root = doc.CreateElement("FileManagerSettings");
                doc.AppendChild(root);

                #region List File Info 

                var lists = doc.CreateElement("ListFiles");
                root.AppendChild(lists);

                using (FileSyncObjects.ListSyncer.HighLock())
                {
                    foreach (var item in ListFiles)
                    {
                        var node = doc.CreateElement("Item");

                        var pathNode = doc.CreateElement("Path");
                        pathNode.InnerText = item.File.Path;
                        node.AppendChild(pathNode);

                        var value = doc.CreateElement("Value");
                        value.InnerText = item.ActionType.ToString();
                        node.AppendChild(value);

                        lists.AppendChild(node);
                    }

                }

                #endregion

                #region Table File Info 

                var tables = doc.CreateElement("TableFiles");
                root.AppendChild(tables);

                using (FileSyncObjects.TableSyncer.HighLock())
                {
                    foreach (var item in TableFiles)
                    {
                        var node = doc.CreateElement("Item");

                        var pathNode = doc.CreateElement("Path");
                        pathNode.InnerText = item.File.Path;
                        node.AppendChild(pathNode);

                        var value = doc.CreateElement("Value");
                        value.InnerText = item.ActionType.ToString();
                        node.AppendChild(value);

                        tables.AppendChild(node);
                    }
                }
                #endregion

                doc.Save(path);
            }
            catch (Exception error)
            {
                _log.Debug(error, "Error in Manager.SaveSettings");
            }
        }

        /// <summary>
        /// Loads settings in manager
        /// </summary>
        /// <param name="path">Path</param>
        public void LoadSettings(string path)
        {
            // Both maps are cleared first, so a missing file leaves no stored actions. XmlResolver
            // set to null stops external resources from being resolved. Path and Value nodes are
            // read as parallel lists and paired by index. The settings apply only to files
            // registered afterwards; existing entries keep their action.
            try
            {
                lock (_settingsSyncObj)
                {
                    _listSettings.Clear();
                    _tableSettings.Clear();

                    if (!File.Exists(path))
                        return;

                    var doc = new XmlDocument { XmlResolver = null };
                    doc.Load(path);

                    var pathsList = doc.SelectNodes("FileManagerSettings/ListFiles/Item/Path");
                    var valuesList = doc.SelectNodes("FileManagerSettings/ListFiles/Item/Value");

                    var pathsTable = doc.SelectNodes("FileManagerSettings/TableFiles/Item/Path");
                    var valuesTable = doc.SelectNodes("FileManagerSettings/TableFiles/Item/Value");

                    FileChangeActionType type;

                    using (FileSyncObjects.ListSyncer.HighLock())
                    {
                        // If the numbers of Path and Value nodes differ, the whole list section is
                        // skipped, because index pairing would be wrong.
                        if (pathsList != null && valuesList != null && valuesList.Count == pathsList.Count)
                        {
                            for (int i = 0; i < pathsList.Count; i++)
                            {
                                try
                                {
                                    if (!_listSettings.ContainsKey(pathsList[i].InnerText))
                                    {
                                        // An unparseable Value becomes None; for example "Read"
                                        // gives Read, while an unknown word gives None.
                                        type = !Enum.TryParse(valuesList[i].InnerText, out type) ? FileChangeActionType.None : type;
                                        _listSettings.Add(pathsList[i].InnerText, type);
                                    }
                                }
                                catch (Exception error)
                                {
                                    _log.Debug(error, "Error in Manager.LoadSettings List");
                                }
                            }
                        }
                    }

                    using (FileSyncObjects.TableSyncer.HighLock())
                    {
                        // A mismatched table section returns early, after the list section has
                        // already been loaded.
                        if (pathsTable == null || valuesTable == null || valuesTable.Count != pathsTable.Count)
                        {
                            return;
                        }

                        for (int i = 0; i < pathsTable.Count; i++)
                        {
                            try
                            {
                                if (!_tableSettings.ContainsKey(pathsTable[i].InnerText))
                                {

                                    type = !Enum.TryParse(valuesTable[i].InnerText, out type) ? FileChangeActionType.None : type;
                                    _tableSettings.Add(pathsTable[i].InnerText, type);
                                }
                            }
                            catch (Exception error)
                            {
                                _log.Debug(error, "Error in Manager.LoadSettings Table");
                            }
                        }
                    }
                }

            }
            catch (Exception error)
            {
                _log.Debug(error, "Error in Manager.LoadSettings");
            }
        }
        #endregion

        /// <summary>
        /// Returns the later of the two times. It is used so LastDump never falls behind the file's
        /// write time.
        /// </summary>
        private static DateTime MaxDateTime(DateTime a, DateTime b)
        {
            return a > b ? a : b;
        }

        /// <summary>
        /// Used for validation
        /// </summary>
        /// <param name="obj"></param>
        private void CheckFiles(object obj)
        {
            // Runs about once a second plus 10 ms per entry, handling lists before tables.
            // _checkFilesSync keeps it apart from DumpFiles.
            while (!IsDisposed)
            {
                try
                {
                    lock (_checkFilesSync)
                    {
                        #region List

                        List<ListFileInfo> listFiles = null;

                        using (FileSyncObjects.ListSyncer.HighLock())
                        {
                            listFiles = ListFiles
                                .Where(listFile => listFile.File.Synchronize)
                            .ToList();
                        }

                        if (listFiles != null && listFiles.Any())
                        {
                            foreach (ListFileInfo listFile in listFiles)
                            {
                                using (FileSyncObjects.ListSyncer.HighLock())
                                {
                                    //для защиты от concurrent modification, если элемент списка не найден
                                    //а такое может произойти, прерываем итерацию, если не в синхронизации 
                                    if (!ListFiles.Contains(listFile))
                                        continue;

                                    // A successful reload moves LastDump to the later of the
                                    // file's write time and now, so the same change is not
                                    // detected twice.
                                    if (CheckList(listFile))
                                        listFile.LastDump = MaxDateTime(new FileInfo(listFile.File.Path).LastWriteTime, DateTime.Now);
                                }
                                Thread.Sleep(10);
                            }
                        }
                        #endregion

                        //выполнится только после выполнения списков
                        #region Table

                        List<TableFileInfo> tableFiles = null;

                        using (FileSyncObjects.TableSyncer.HighLock())
                        {
                            tableFiles = TableFiles
                                .Where(tablefile => tablefile.File.Synchronize)
                            .ToList();
                        }

                        if (tableFiles != null && tableFiles.Any())
                        {
                            foreach (var tableFile in tableFiles)
                            {
                                using (FileSyncObjects.TableSyncer.HighLock())
                                {
                                    //для защиты от concurrent modification, если элемент списка не найден
                                    //а такое может произойти, прерываем итерацию, если не в синхронизации 
                                    if (!TableFiles.Contains(tableFile))
                                        continue;

                                    // Tables are checked the same way, and LastDump is advanced
                                    // after each reload.
                                    if (CheckTable(tableFile))
                                        tableFile.LastDump = MaxDateTime(new FileInfo(tableFile.File.Path).LastWriteTime, DateTime.Now);
                                }
                                Thread.Sleep(10);
                            }
                        }
                        #endregion
                    }
                }
                catch (Exception error)
                {
                    _log.Debug(error, "Erro in Manager.CheckFiles");
                }
                finally { Thread.Sleep(1000); }
            }

        }

        /// <summary>
        /// Returns true only when the table was reloaded. An empty path, a missing file already
        /// marked deleted, or a newer file that was already refreshed this cycle gives false.
        /// Otherwise a missing, deleted or newer file goes to the Politics setting.
        /// </summary>
        private bool CheckTable(TableFileInfo fileInfo)
        {
            lock (fileInfo.File)
            {
                try
                {
                    // A path that is empty or only whitespace cannot be checked, so the method
                    // returns false without touching the table.
                    if (string.IsNullOrEmpty(fileInfo.File.Path) || string.IsNullOrWhiteSpace(fileInfo.File.Path))
                        return false;

                    var fi = new FileInfo(fileInfo.File.Path);

                    _log.Trace("### TABLE ### {2} : {0} > {1} Refreshed = {4} Result = {3} Deleted = {4}", fi.LastWriteTime, fileInfo.LastDump, fileInfo.File.Path, fi.LastWriteTime > fileInfo.LastDump, fileInfo.File.IsRefreshed);

                    if (fi.LastWriteTime > fileInfo.LastDump && !fileInfo.File.IsRefreshed)
                    {
                        _log.Trace("### TABLE ADDON ### Exist = {0} Deleted = {1} FirstRes = {2} SecondRes = {3}", fi.Exists, fileInfo.File.IsDeleted, !fi.Exists && fileInfo.File.IsDeleted, (fi.LastWriteTime > fileInfo.LastDump && fileInfo.File.IsRefreshed));
                    }

                    if (!fi.Exists && fileInfo.File.IsDeleted)
                    {
                        return false;
                    }

                    if (fi.LastWriteTime > fileInfo.LastDump && fileInfo.File.IsRefreshed)
                    {
                        return false;
                    }

                    if (!fi.Exists || fileInfo.File.IsDeleted || fi.LastWriteTime > fileInfo.LastDump)
                    {
                        // The setting is read on every detected change. It defaults to AlwaysRead,
                        // and an empty value also means AlwaysRead.
                        string politics = Global.GlobalSettings.Settings?.ReadSetting<string>("ZenvalorPoster", "FileManager", "Politics", "AlwaysRead");

                        if (string.IsNullOrEmpty(politics))
                            politics = "AlwaysRead";

                        _log.Trace("### SETTINGS ### {0}", politics);

                        switch (politics) //"AlwaysRead"
                        {
                            case "AlwaysRead":
                                ReloadTableFile(fileInfo.File);
                                return true;
                            // "None" defers to the entry's own action type. AlwaysRead reloads at
                            // once; None or Read asks FileChanged subscribers, stores their answer
                            // for later changes and reloads when they choose Read or AlwaysRead.
                            // Any other setting value does nothing.
                            case "None":
                                FileChangeEventArgs args = new FileChangeEventArgs()
                                {
                                    Path = fileInfo.File.Path,
                                    Type = fileInfo.ActionType
                                };
                                _log.Trace("### ACTIONTYPE ### {0}", fileInfo.ActionType);
                                switch (fileInfo.ActionType)
                                {
                                    case FileChangeActionType.AlwaysRead:
                                        ReloadTableFile(fileInfo.File);
                                        return true;
                                    case FileChangeActionType.None:
                                    case FileChangeActionType.Read:
                                        // Subscribers run on the checker thread while it holds the
                                        // table's lock, the table syncer and _checkFilesSync.
                                        FileChanged?.Invoke(this, args);
                                        fileInfo.ActionType = args.Type;
                                        switch (args.Type)
                                        {
                                            case FileChangeActionType.AlwaysRead:
                                            case FileChangeActionType.Read:
                                                ReloadTableFile(fileInfo.File);
                                                return true;
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                }
                catch (Exception error)
                {
                    _log.Debug(error, "Error in Manager.CheckTable");
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the same decision rules as CheckTable to a list, reloading through
        /// ReloadListFile, and returns true only after a reload.
        /// </summary>
        private bool CheckList(ListFileInfo fileInfo)
        {
            lock (fileInfo.File)
            {
                try
                {
                    if (string.IsNullOrEmpty(fileInfo.File.Path) || string.IsNullOrWhiteSpace(fileInfo.File.Path))
                        return false;

                    var fi = new FileInfo(fileInfo.File.Path);

                    _log.Trace("### LIST ### {2} : {0} > {1} Refreshed = {4} Result = {3}", fi.LastWriteTime, fileInfo.LastDump, fileInfo.File.Path, fi.LastWriteTime > fileInfo.LastDump, fileInfo.File.IsRefreshed);

                    if (fi.LastWriteTime > fileInfo.LastDump && !fileInfo.File.IsRefreshed)
                    {
                        _log.Trace("### LIST ADDON ### Exist = {0} Deleted = {1} FirstRes = {2} SecondRes = {3}", fi.Exists, fileInfo.File.IsDeleted, !fi.Exists && fileInfo.File.IsDeleted, (fi.LastWriteTime > fileInfo.LastDump && fileInfo.File.IsRefreshed));
                    }

                    if (!fi.Exists && fileInfo.File.IsDeleted)
                    {
                        return false;
                    }

                    if (fi.LastWriteTime > fileInfo.LastDump && fileInfo.File.IsRefreshed)
                    {
                        return false;
                    }

                    if (!fi.Exists || fileInfo.File.IsDeleted || fi.LastWriteTime > fileInfo.LastDump)
                    {
                        // AlwaysRead
                        string politics = Global.GlobalSettings.Settings?.ReadSetting<string>("ZenvalorPoster", "FileManager", "Politics", "AlwaysRead");

                        if (string.IsNullOrEmpty(politics))
                            politics = "AlwaysRead";

                        _log.Trace("### SETTINGS ### {0}", politics);

                        switch (politics)
                        {
                            case "AlwaysRead":
                                ReloadListFile(fileInfo.File);
                                return true;
                            case "None":
                                FileChangeEventArgs args = new FileChangeEventArgs()
                                {
                                    Path = fileInfo.File.Path,
                                    Type = fileInfo.ActionType
                                };
                                _log.Trace("### ACTIONTYPE ### {0}", fileInfo.ActionType);
                                switch (fileInfo.ActionType)
                                {
                                    case FileChangeActionType.AlwaysRead:
                                        ReloadListFile(fileInfo.File);
                                        return true;
                                    case FileChangeActionType.None:
                                    case FileChangeActionType.Read:
                                        // Subscribers run on the checker thread while it holds the
                                        // list's lock, the list syncer and _checkFilesSync.
                                        FileChanged?.Invoke(this, args);
                                        fileInfo.ActionType = args.Type;
                                        switch (args.Type)
                                        {
                                            case FileChangeActionType.AlwaysRead:
                                            case FileChangeActionType.Read:
                                                ReloadListFile(fileInfo.File);
                                                return true;
                                        }
                                        break;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
                catch (Exception error)
                {
                    _log.Debug(error, "Error in Manager.CheckList");
                }
            }
            return false;
        }


        /// <summary>
        /// Only sets IsDisposed. The worker threads exit after their current sleep, and the
        /// registries and cached blocks are not cleared.
        /// </summary>
        public void Dispose()
        {
            IsDisposed = true;
        }

        public bool IsDisposed { get; set; }
        /// <summary>
        /// Raised by CheckList and CheckTable under the None policy. A subscriber can set
        /// args.Type, which becomes the entry's action for later changes and decides whether this
        /// change is reloaded.
        /// </summary>
        public event EventHandler<FileChangeEventArgs> FileChanged;

        /// <summary>
        /// Registry entry for a list. LastDump is the time after which a disk write counts as an
        /// external change; it starts at MaxValue until AddItemToListFiles sets it to the file's
        /// write time.
        /// </summary>
        private class ListFileInfo
        {
            public DateTime LastDump { get; set; }
            public ListFile File { get; set; }
            public FileChangeActionType ActionType { get; set; }

            public ListFileInfo()
            {
                LastDump = DateTime.MaxValue;
            }
        }

        private partial class TableFileInfo
        {
            /// <summary>
            /// Table counterpart of ListFileInfo, with LastDump starting at MaxValue until
            /// AddItemToTableFiles sets it.
            /// </summary>
            public DateTime LastDump { get; set; }
            public FileChangeActionType ActionType { get; set; }

            public TableFileInfo()
            {
                LastDump = DateTime.MaxValue;
            }
        }
    }
}
