using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Global.FileSystem;
using NLog;

namespace CyneRex.FileManager.List
{
    /// <summary>
    /// A list of strings read from a file, split by a separator (a string, or a regular expression whose matches are
    /// the items). A synchronised list is written back to its file by the manager when changed.
    /// A list attached to a shared block (<see cref="CompactLines"/>) reads the block until it is first changed.
    /// </summary>
    public class ListFile : IList<string>
    {
        private static readonly Logger _log = LogManager.GetCurrentClassLogger();

        private CompactLines _compact;

        public ListFile()
        {
            Path = "";
            File = new List<FileString>();
            AssociatedTasks = new List<Guid>();
            LastActivityTime = DateTime.Now;
            IsSeparatorString = true;
        }

        public string Path { get; set; }
        public List<FileString> File { get; set; }
        public string Separator { get; set; }
        /// <summary>Whether the separator is a plain string; otherwise a regular expression whose matches are the items</summary>
        public bool IsSeparatorString { get; set; }
        public bool Synchronize { get; set; }
        /// <summary>Whether an empty list leaves an empty file instead of deleting it</summary>
        public bool LeaveBlankFile { get; set; }
        public bool IsChanged { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>Set when the list was read anew from its changed file</summary>
        public bool IsRefreshed { get; set; }
        /// <summary>The tasks that use the list</summary>
        public List<Guid> AssociatedTasks { get; set; }
        public DateTime LastActivityTime { get; set; }

        /// <summary>
        /// Reads the file's lines as the items (any line break ends a line; empty lines are left out)
        /// </summary>
        public bool ReadLineFile(string path, bool synchronize)
        {
            return MakeListOfFile(path, "\r\n", true, synchronize);
        }

        /// <summary>
        /// Reads the file's items split by the separator ("{-String.Enter-}" or "\r\n": any line break); empty items are
        /// left out. A missing file gives an empty list, marked deleted.
        /// </summary>
        public bool MakeListOfFile(string path, string separator, bool isString, bool synchronize)
        {
            lock (this)
            {
                Path = System.IO.Path.GetFullPath(path);
                Separator = separator;
                IsSeparatorString = isString;
                Synchronize = synchronize;
                _compact = null;
                File.Clear();
                using (new FileHelper.MutexLocker(Path))
                {
                    IsDeleted = !System.IO.File.Exists(Path);
                    if (IsDeleted)
                        return true;
                    foreach (var item in Split(ReadText(Path), Normalize(separator), isString))
                        File.Add(new FileString(item, separator));
                }
                IsChanged = false;
                return true;
            }
        }

        /// <summary>
        /// Makes this list a view of the shared block: not synchronised, read from the block until first changed
        /// </summary>
        public void AttachSharedBlock(CompactLines block, string path, string separator, bool isString)
        {
            lock (this)
            {
                Path = path;
                Separator = separator;
                IsSeparatorString = isString;
                Synchronize = false;
                IsDeleted = false;
                File.Clear();
                _compact = block;
            }
        }

        /// <summary>
        /// Reads the file into a read-only block of items that several lists can share
        /// </summary>
        public static CompactLines BuildSharedBlock(string path, string separator, bool isString)
        {
            separator = Normalize(separator);
            string text;
            using (new FileHelper.MutexLocker(path))
                text = ReadText(path);
            return CompactLines.FromLines(Split(text, separator, isString), separator);
        }

        /// <summary>
        /// Writes a changed synchronised list to its file; an empty one deletes the file unless LeaveBlankFile
        /// </summary>
        public void SaveChanges()
        {
            if (!Synchronize)
                return;
            lock (this)
            using (new FileHelper.MutexLocker(Path))
            {
                IsRefreshed = false;
                if (Count == 0 && !LeaveBlankFile)
                {
                    if (System.IO.File.Exists(Path))
                        System.IO.File.Delete(Path);
                    IsDeleted = true;
                }
                else
                {
                    FileHelper.WriteAllText(Path, ToString());
                    IsDeleted = false;
                }
                IsChanged = false;
            }
        }

        /// <summary>
        /// The items, each followed by its separator but the last; a list split by a regular expression joins its
        /// items by line breaks
        /// </summary>
        public override string ToString()
        {
            lock (this)
            {
                if (_compact != null)
                    return string.Join(IsSeparatorString ? _compact.Separator : "\r\n", this);
                var text = new StringBuilder();
                for (var i = 0; i < File.Count; i++)
                {
                    if (i > 0)
                        text.Append(IsSeparatorString ? Normalize(File[i - 1].Separator) : "\r\n");
                    text.Append(File[i].Item);
                }
                return text.ToString();
            }
        }

        private static string Normalize(string separator)
        {
            return separator == "{-String.Enter-}" ? "\r\n" : separator;
        }

        private static string ReadText(string path)
        {
            using (var reader = new StreamReader(path, Encoding.UTF8, true))
                return reader.ReadToEnd();
        }

        private static string[] Split(string text, string separator, bool isString)
        {
            if (string.IsNullOrEmpty(separator))
                return text.Length == 0 ? new string[0] : new[] { text };
            return isString
                ? text.Split(separator == "\r\n" ? new[] { "\r\n", "\n", "\r" } : new[] { separator }, StringSplitOptions.RemoveEmptyEntries)
                : Regex.Matches(text, separator).Cast<Match>().Where(m => m.Success && m.Length > 0).Select(m => m.Value).ToArray();
        }

        /// <summary>Leaves the shared block for an own copy of its items, before the first change</summary>
        private void Materialize()
        {
            if (_compact == null)
                return;
            var block = _compact;
            _compact = null;
            File.Clear();
            for (var i = 0; i < block.Count; i++)
                File.Add(new FileString(block.GetLine(i), Separator));
        }

        private void Changed()
        {
            IsChanged = true;
            LastActivityTime = DateTime.Now;
        }

        #region IList<string>

        public int Count
        {
            get
            {
                lock (this)
                    return _compact?.Count ?? File.Count;
            }
        }

        public bool IsReadOnly => false;

        public string this[int index]
        {
            get
            {
                lock (this)
                    return _compact != null ? _compact.GetLine(index) : File[index].Item;
            }
            set
            {
                lock (this)
                {
                    Materialize();
                    File[index].Item = value;
                    Changed();
                }
            }
        }

        public void Add(string item)
        {
            Insert(Count, item);
        }

        public void Insert(int index, string item)
        {
            lock (this)
            {
                Materialize();
                File.Insert(index, new FileString(item, Separator));
                Changed();
            }
        }

        public void RemoveAt(int index)
        {
            lock (this)
            {
                Materialize();
                File.RemoveAt(index);
                Changed();
            }
        }

        public bool Remove(string item)
        {
            lock (this)
            {
                var index = IndexOf(item);
                if (index < 0)
                    return false;
                RemoveAt(index);
                return true;
            }
        }

        /// <summary>Removes every item (and leaves a shared block)</summary>
        public void Clear()
        {
            lock (this)
            {
                _compact = null;
                File.Clear();
                Changed();
            }
        }

        public int IndexOf(string item)
        {
            lock (this)
            {
                for (var i = 0; i < Count; i++)
                    if (this[i] == item)
                        return i;
                return -1;
            }
        }

        public bool Contains(string item) => IndexOf(item) >= 0;

        public void CopyTo(string[] array, int arrayIndex)
        {
            lock (this)
                for (var i = 0; i < Count; i++)
                    array[arrayIndex + i] = this[i];
        }

        public IEnumerator<string> GetEnumerator()
        {
            string[] items;
            lock (this)
            {
                items = new string[Count];
                CopyTo(items, 0);
            }
            return ((IEnumerable<string>)items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        #endregion

        /// <summary>
        /// A read-only block of items held as one string and their start offsets, shared by the lists and compact
        /// tables made in memory from one file
        /// </summary>
        public sealed class CompactLines
        {
            private readonly string _text;
            private readonly int[] _starts;

            private CompactLines(string text, int[] starts, string separator)
            {
                _text = text;
                _starts = starts;
                Separator = separator;
            }

            public string Separator { get; }

            public int Count => _starts.Length - 1;

            public string GetLine(int i)
            {
                if (i < 0 || i >= Count)
                    throw new ArgumentOutOfRangeException(nameof(i));
                return _text.Substring(_starts[i], _starts[i + 1] - _starts[i]);
            }

            public static CompactLines FromLines(string[] lines, string separator)
            {
                var starts = new int[lines.Length + 1];
                for (var i = 0; i < lines.Length; i++)
                    starts[i + 1] = starts[i] + lines[i].Length;
                return new CompactLines(string.Concat(lines), starts, separator);
            }
        }
    }
}
