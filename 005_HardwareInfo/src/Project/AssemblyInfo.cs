using System;
using System.Collections;
using System.Runtime.CompilerServices;


namespace ConfigFiles
{
    internal sealed partial class ReportWriter
    {
        internal partial class IniWriter : IDisposable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void WriteField(string key, string value)
            {
                EnsureWritable();
                WriteLine(key + StringResources.Literals.JG2chbRqi(320) + closeMarker + StringResources.Literals.JG2chbRqi(320) + QuoteValue(value));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void WriteEscapedField(string key, string value, string annotation)
            {
                EnsureWritable();
                WriteLine(key + StringResources.Literals.JG2chbRqi(320) + closeMarker + StringResources.Literals.JG2chbRqi(320) + QuoteValue(value) + FormatAnnotation(annotation));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void EndRecord()
            {
                ThrowIfClosed();

                if (state == ReportWriter.WriterState.Start)
                    state = ReportWriter.WriterState.Started;

                WriteLine("");
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void WriteValue(string text)
            {
                ThrowIfClosed();

                if (state == ReportWriter.WriterState.Start)
                    state = ReportWriter.WriterState.Started;

                WriteLine((text == null) ? "" : (commentChar + StringResources.Literals.JG2chbRqi(320) + text));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Dispose()
            {
                Dispose(true);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected virtual void Dispose(bool disposing)
            {
                if (!disposed)
                {
                    output.Close();
                    baseStream.Close();
                    disposed = true;

                    if (disposing)
                        GC.SuppressFinalize(this);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            string QuoteValue(string text)
            {
                return (autoFlush) ? RemoveMarkers("\"" + text + "\"") : RemoveMarkers(text);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            void EnsureWritable()
            {
                ThrowIfClosed();

                switch (state)
                {
                    case ReportWriter.WriterState.Start:
                    case ReportWriter.WriterState.Started:
                        throw new System.InvalidOperationException(StringResources.Literals.JG2chbRqi(3304));

                    case ReportWriter.WriterState.Closed:
                        throw new System.InvalidOperationException(StringResources.Literals.JG2chbRqi(3366));

                    case ReportWriter.WriterState.Section:
                        return;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            void ThrowIfClosed()
            {
                if (state == ReportWriter.WriterState.Closed)
                    throw new System.InvalidOperationException(StringResources.Literals.JG2chbRqi(3366));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            string FormatAnnotation(string annotation)
            {
                return (annotation != null) ? string.Concat(new object[]
                            {
                                StringResources.Literals.JG2chbRqi(320),
                                commentChar,
                                StringResources.Literals.JG2chbRqi(320),
                                annotation
                            }) : "";
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            void WriteToOutput(string text)
            {
                output.Write(buffer.ToString() + text);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            void WriteLine(string text)
            {
                WriteToOutput(text + lineTerminator);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            string RemoveMarkers(string text)
            {
                return text.Replace(StringResources.Literals.JG2chbRqi(3410), "");
            }
        }

        internal sealed partial class EntryTable : IDictionary, ICollection, IEnumerable
        {
            Hashtable hashEntries;
            ArrayList entries;

            public int Count
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this.entries.Count;
                }
            }

            public bool IsFixedSize
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return false;
                }
            }

            public bool IsReadOnly
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return false;
                }
            }

            public bool IsSynchronized
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return false;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public object GetValueAt(int index)
            {
                return ((DictionaryEntry)entries[index]).Value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void SetValueAt(int index, object value)
            {
                if (index < 0)
                {
                    throw new ArgumentOutOfRangeException(StringResources.Literals.JG2chbRqi(3416));
                }
                if (index >= Count)
                {
                    throw new ArgumentOutOfRangeException(StringResources.Literals.JG2chbRqi(3416));
                }

                object key = ((DictionaryEntry)entries[index]).Key;
                hashEntries[key] = value;
                entries[index] = new DictionaryEntry(key, value);
            }

            public object this[object key]
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return hashEntries[key];
                }
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    if (!hashEntries.Contains(key))
                    {
                        Add(key, value);
                        return;
                    }
                    hashEntries[key] = value;
                    entries[FindKeyIndex(key)] = new DictionaryEntry(key, value);
                }
            }

            public ICollection Keys
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    ArrayList result = new ArrayList();
                    for (int i = 0; i < entries.Count; i++)
                    {
                        result.Add(((DictionaryEntry)entries[i]).Key);
                    }
                    return result;
                }
            }

            public ICollection Values
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    ArrayList result = new ArrayList();
                    for (int i = 0; i < entries.Count; i++)
                    {
                        result.Add(((DictionaryEntry)entries[i]).Value);
                    }
                    return result;
                }
            }

            public object SyncRoot
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Add(object key, object value)
            {
                hashEntries.Add(key, value);
                entries.Add(new DictionaryEntry(key, value));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Clear()
            {
                hashEntries.Clear();
                entries.Clear();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool Contains(object key)
            {
                return hashEntries.Contains(key);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void CopyTo(Array array, int index)
            {
                hashEntries.CopyTo(array, index);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void CopyTo3(DictionaryEntry[] array, int index)
            {
                hashEntries.CopyTo(array, index);
            }

            [MethodImpl(MethodImplOptions.NoInlining)] 
            public void Insert2(int index, object key, object value)
            {
                if (index < 0 || index > Count)
                {
                    throw new ArgumentOutOfRangeException(StringResources.Literals.JG2chbRqi(3416));
                }
                hashEntries.Add(key, value);
                entries.Insert(index, new DictionaryEntry(key, value));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Remove(object key)
            {
                hashEntries.Remove(key);
                entries.RemoveAt(FindKeyIndex(key));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void RemoveAt2(int index)
            {
                if (index >= Count)
                {
                    throw new ArgumentOutOfRangeException(StringResources.Literals.JG2chbRqi(3416));
                }
                DictionaryEntry entry = (DictionaryEntry)entries[index];
                hashEntries.Remove(entry.Key);
                entries.RemoveAt(index);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public IEnumerator GetEnumerator2()
            {
                return new OrderedDictionaryEnumerator(entries);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            IDictionaryEnumerator IDictionary.GetEnumerator()
            {
                return new OrderedDictionaryEnumerator(entries);
            }
        }
    }
}
