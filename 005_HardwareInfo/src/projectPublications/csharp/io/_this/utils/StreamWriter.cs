using System.IO;

namespace ConfigFiles
{
    internal sealed partial class ReportWriter
    {
        internal sealed partial class ConfigReader
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void WriteTo(TextWriter writer)
            {
                IniWriter iniWriter = new IniWriter(writer);
                foreach (string comment in comments)
                {
                    iniWriter.WriteValue(comment);
                }
                for (int sectionIndex = 0; sectionIndex < GetCount(cQaSTIDK4W); sectionIndex++)
                {
                    IniSection section = (IniSection)GetSectionAt(cQaSTIDK4W, sectionIndex);
                    WritePair(iniWriter, GetSectionName(section), GetSectionItems(section));
                    for (int itemIndex = 0; itemIndex < section.Fip3lZe4g2(); itemIndex++)
                    {
                        CsvField item = (CsvField)GetPairAt(section, itemIndex);
                        switch (GetTokenKind(item))
                        {
                            case TokenKind.Key:
                                iniWriter.WriteEscapedField((string)GetTokenName(item), (string)GetTokenValue(item), item.GetTag());
                                break;
                            case TokenKind.Empty:
                                WriteLine(iniWriter, GetTokenComment(item));
                                break;
                        }
                    }
                }
                EndSection(iniWriter);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Save(string filePath)
            {
                StreamWriter writer = new StreamWriter(filePath);
                WriteTo(writer);
                CloseWriter(writer);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ProcessNode(CsvReader reader)
            {
                bool inSection = false;
                IniSection section = null;
                SetReaderFlag(reader, false);
                while (reader.ReadField())
                {
                    switch (reader.GetTokenKind())
                    {
                        case TokenKind.Section:
                            inSection = true;
                            if (cQaSTIDK4W.wt93J26867((string)GetReaderName(reader)) != null)
                            {
                                AddSectionByName(cQaSTIDK4W, GetReaderName(reader));
                            }
                            section = new IniSection((string)GetReaderName(reader), (string)GetReaderText(reader));
                            AddSection(cQaSTIDK4W, section);
                            break;
                        case TokenKind.Key:
                            AddEntry(section, reader.Name, GetReaderValues(reader), GetReaderText(reader));
                            break;
                        case TokenKind.Empty:
                            if (inSection)
                            {
                                AddUnnamedItem(section, GetReaderText(reader));
                            }
                            else
                            {
                                AddComment(comments, GetReaderText(reader));
                            }
                            break;
                    }
                }
                SkipWhitespace(reader);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private CsvReader ReadNode(TextReader textReader, ParseState state)
            {
                CsvReader reader = new CsvReader(textReader);
                switch (state)
                {
                    case ParseState.ColonSeparated:
                        SetReaderFlagValue(reader, false);
                        WriteChars(reader, new char[] { ':' });
                        break;
                    case ParseState.Quoted:
                        reader.SetHasHeader(false);
                        reader.SetQuoted(true);
                        break;
                }
                return reader;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            static ConfigReader()
            {
                EmbeddedResources.ResourceLoader.EnsureRegistered();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void Initialize() { Initialization.StartupTrigger.Warmup(); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool AlwaysTrue() { return true; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool AlwaysFalse() { return false; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool AdvanceEnumerator(object enumerator) { return ((System.Collections.IEnumerator)enumerator).MoveNext(); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void DisposeObject(object disposable) { ((System.IDisposable)disposable).Dispose(); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSectionAt(object sections, int index) { return ((ConfigSource)sections).gx33I0bUfd(index); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSectionName(object section) { return ((IniSection)section).Name; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetSectionItems(object section) { return ((IniSection)section).gVy3m8KZtG(); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WritePair(object writer, object name, object comment) { ((IniWriter)writer).WriteKeyValue((string)name, (string)comment); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetPairAt(object section, int index) { return ((IniSection)section).lUNZ14Ldp3(index); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static TokenKind GetTokenKind(object field) { return ((CsvField)field).GetKind(); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetTokenName(object field) { return ((CsvField)field).Name; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetTokenValue(object field) { return ((CsvField)field).GetValue(); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetTokenComment(object field) { return ((CsvField)field).GetTag(); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WriteLine(object writer, object text) { ((IniWriter)writer).WriteValue((string)text); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetCount(object sections) { return ((ConfigSource)sections).Count; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void EndSection(object writer) { ((IniWriter)writer).Close2(); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseWriter(object writer) { ((TextWriter)writer).Close(); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetReaderFlag(object reader, bool value) { ((CsvReader)reader).SetEndOfRecord(value); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetReaderText(object reader) { return ((CsvReader)reader).GetValueBuffer(); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int AddComment(object list, object comment) { return ((System.Collections.ArrayList)list).Add(comment); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddUnnamedItem(object section, object comment) { ((IniSection)section).AddAutoNamed((string)comment); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetReaderName(object reader) { return ((CsvReader)reader).Name; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddSectionByName(object sections, object name) { ((ConfigSource)sections).Remove2((string)name); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddSection(object sections, object section) { ((ConfigSource)sections).Add2((IniSection)section); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetReaderValues(object reader) { return ((CsvReader)reader).GetLineBuffer(); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void AddEntry(object section, object name, object value, object comment) { ((IniSection)section).SetValueWithComment((string)name, (string)value, (string)comment); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SkipWhitespace(object reader) { ((CsvReader)reader).CloseReader(); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SetReaderFlagValue(object reader, bool value) { ((CsvReader)reader).SetHasHeader(value); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WriteChars(object reader, object separators) { ((CsvReader)reader).SetPairSeparators((char[])separators); }
        }
    }
}
