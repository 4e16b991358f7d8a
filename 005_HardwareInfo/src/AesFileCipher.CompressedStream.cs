using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace HardwareInfo
{
	internal sealed partial class AesFileCipher
	{
		[Serializable]
		internal sealed partial class CsvParseException : SystemException
		{
			/// <summary>
			/// Stays null when built without a reader; Line and Column then report 0 and Message
			/// falls back to the base text.
			/// </summary>
			private CsvReader offendingLine;
			private string messageText;

			public int Column
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					if (offendingLine != null)
					{
						return ColumnOf(offendingLine);
					}
					return 0;
				}
			}

			public int Line
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					if (offendingLine != null)
					{
						return LineOf(offendingLine);
					}
					return 0;
				}
			}

			public override string Message
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					if (offendingLine == null)
					{
						return base.Message;
					}
					// Invariant culture keeps the line and column digits the same on every locale.
					return string.Format(CultureInfo.InvariantCulture,
						ResourceStrings.ConstantStrings.GetString(2736),
						base.Message,
						this.Line,
						this.Column);
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public CsvParseException()
				: base()
			{
				this.messageText = "";
				// The default text is looked up from the resource table by id.
				this.messageText = ResourceStrings.ConstantStrings.GetString(2802);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public CsvParseException(string message)
				: base(message)
			{
				this.messageText = message;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			protected CsvParseException(SerializationInfo info, StreamingContext context)
				: base(info, context)
			{
				this.messageText = "";
			}
		}

		internal sealed partial class CompressedStream
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public CompressedStream(CsvReader reader)
			{
				// Both collections are created before parsing so ApplyLine can add to them; the
				// reader is closed once parsing ends.
				this.parserState = new SectionCollection();
				this.entries = new ArrayList();
				this.ApplyLine(reader);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public CompressedStream()
			{
				this.parserState = new SectionCollection();
				this.entries = new ArrayList();
			}

			public SectionCollection Sections
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return this.parserState;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void ApplyLine(CsvReader reader)
			{
				// Duplicate keys are accepted here; duplicate sections are handled below.
				reader.SetThrowOnDuplicate(false);
				bool inSection = false;
				ReportSection section = null;
				// Loops until Read reports no more lines.
				while (IsBlank(reader))
				{
					switch (reader.GetKind())
					{
						case EntryKind.Section:
							inSection = true;
							// A repeated section name replaces the earlier section, so its entries
							// are dropped and the later block wins.
							if (FindSection(this.parserState, SectionNameOf(reader)) != null)
							{
								this.parserState.Remove(reader.Name);
							}
							section = new ReportSection((string)SectionNameOf(reader), reader.ReadComment());
							this.parserState.Add(section);
							break;
						case EntryKind.KeyValue:
							AddEntry(section, reader.Name, GetValue(reader), GetComment(reader));
							break;
						case EntryKind.Comment:
							if (inSection)
							{
								section.AddComment(reader.ReadComment());
							}
							else
							{
								// Comments seen before the first section go to a header list,
								// which Write2 always writes before any section.
								AddPending(this.entries, reader.ReadComment());
							}
							break;
					}
				}
				// The reader is closed here, so the caller's reader cannot be read again after
				// construction.
				SkipLine(reader);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Save(string path)
			{
				using (StreamWriter writer = new StreamWriter(path))
				{
					this.Write2(writer);
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void Write2(TextWriter textWriter)
			{
				DelimitedTextWriter writer = new DelimitedTextWriter(textWriter);
				// Output order is header comments first, then each section followed by its entries
				// in stored order. Parsing and saving keep that layout, except that a replaced
				// section moves to the end.
				foreach (string line in this.entries)
				{
					AppendLine(writer, line);
				}
				for (int sectionIndex = 0; sectionIndex < CountSections(this.parserState); sectionIndex++)
				{
					ReportSection section = this.parserState.GetAt(sectionIndex);
					writer.WriteSectionEntry((string)NameOf(section), (string)ValueOf(section));
					for (int entryIndex = 0; entryIndex < CountEntries(section); entryIndex++)
					{
						Entry entry = (Entry)GetEntry(section, entryIndex);
						switch (KindOf(entry))
						{
							case EntryKind.KeyValue:
								WriteEntry(writer, EntryName(entry), EntryValue(entry), EntryComment(entry));
								break;
							case EntryKind.Comment:
								AppendLine(writer, entry.GetComment());
								break;
						}
					}
				}
				// Close2 on the wrapper runs after all sections so buffered output is written
				// before Save's using block ends.
				Flush3(writer);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private CsvReader ReadLine2(TextReader textReader, ParseOptions options)
			{
				CsvReader reader = new CsvReader(textReader);
				// ColonSeparator and Lenient both turn escapes off. ColonSeparator splits on ':'
				// and Lenient relaxes parsing. None, or any other value, keeps the reader's
				// defaults.
				switch (options)
				{
					case ParseOptions.None:
						break;
					case ParseOptions.ColonSeparator:
						reader.SetEscapesEnabled(false);
						SplitLine(reader, new char[1] { ':' });
						break;
					case ParseOptions.Lenient:
						reader.SetEscapesEnabled(false);
						SetFlag(reader, true);
						break;
				}
				return reader;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object EnumerateLines(object list)
			{
				// These helpers take object and cast it. Passing any other type throws
				// InvalidCastException, and null throws NullReferenceException where a member is
				// called.
				return ((ArrayList)list).GetEnumerator();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object CurrentOf(object enumerator)
			{
				return ((IEnumerator)enumerator).Current;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AppendLine(object writer, object value)
			{
				((DelimitedTextWriter)writer).WriteSeparatedValue((string)value);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void DisposeObject(object disposable)
			{
				((IDisposable)disposable).Dispose();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object NameOf(object section)
			{
				return ((ReportSection)section).Name;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ValueOf(object section)
			{
				return ((ReportSection)section).GetAlias();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetEntry(object section, int index)
			{
				return ((ReportSection)section).GetEntryAt(index);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static EntryKind KindOf(object entry)
			{
				return ((Entry)entry).GetKind();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object EntryName(object entry)
			{
				return ((Entry)entry).Name;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object EntryValue(object entry)
			{
				return ((Entry)entry).GetValue();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object EntryComment(object entry)
			{
				return ((Entry)entry).GetComment();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void WriteEntry(object writer, object name, object value, object comment)
			{
				((DelimitedTextWriter)writer).WriteKeyValueWithTag((string)name, (string)value, (string)comment);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int CountEntries(object section)
			{
				return ((ReportSection)section).GetEntryCount();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int CountSections(object sections)
			{
				return ((SectionCollection)sections).Count;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void Flush3(object writer)
			{
				((DelimitedTextWriter)writer).Close2();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void CloseWriter(object writer)
			{
				((TextWriter)writer).Close();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int AddPending(object list, object value)
			{
				return ((ArrayList)list).Add(value);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object SectionNameOf(object reader)
			{
				return ((CsvReader)reader).Name;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object FindSection(object sections, object name)
			{
				return ((SectionCollection)sections).Find((string)name);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetValue(object reader)
			{
				return ((CsvReader)reader).ReadValue();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetComment(object reader)
			{
				return ((CsvReader)reader).ReadComment();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void AddEntry(object section, object name, object value, object comment)
			{
				((ReportSection)section).AddEntry((string)name, (string)value, (string)comment);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsBlank(object reader)
			{
				// Returns the result of Read: true while a line was read, false at end of input.
				return ((CsvReader)reader).Read();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SkipLine(object reader)
			{
				((CsvReader)reader).Close();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SplitLine(object reader, object separators)
			{
				((CsvReader)reader).SetSeparators((char[])separators);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void SetFlag(object reader, bool value)
			{
				((CsvReader)reader).SetLenient(value);
			}
		}
	}
}
