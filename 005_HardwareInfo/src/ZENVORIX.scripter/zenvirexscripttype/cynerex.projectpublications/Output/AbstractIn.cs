/*
 * Parses a line-based text format one record at a time from a TextReader and keeps a small
 * name/alias holder, ReportSection, beside the parser. ReadRecord peeks the first character of
 * each line and picks a reader. A leading separator character makes a comment line, '[' starts a
 * bracketed section name, and anything else is read as a key, a delimiter and a value. The readers
 * share one stream, so each must leave the reader just past the line's end. Key or section text
 * goes into rawBuffer, the value into cellBuffer and any trailing or comment text into
 * remainderBuffer. ReadChar is the only consuming path that also tracks line and column.
 */
namespace HardwareInfo
{
    internal sealed partial class AesFileCipher
    {
        internal sealed partial class ReportSection
        {
            private LockToken lockToken = new LockToken();
            /// <summary>
            /// Starts as an empty string, but both constructors overwrite it with the name they are
            /// given, which may be null.
            /// </summary>
            private string nameValue = "";
            private string aliasValue;
            private int sequenceNumber;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ReportSection(string name, string alias)
            {
                nameValue = name;
                aliasValue = alias;
            }
            /// <summary>
            /// Chains to the two-argument constructor with a null alias, so GetAlias returns null
            /// for sections built this way.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ReportSection(string name)
                : this(name, (string)null)
            {
            }
            public string Name
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    return nameValue;
                }
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public string GetAlias()
            {
                return aliasValue;
            }
        }
        internal partial class CsvReader : System.IDisposable
        {
            /// <summary>
            /// Reads one record and returns false only when the very first character peeked is end
            /// of input. Blank lines and section lines also return true, so callers must check
            /// currentState and the buffers rather than the return value alone.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private bool ReadRecord()
            {
                bool result = true;
                int next = PeekChar();
                // Clears the previous record before anything is read, so every path below starts
                // from empty buffers.
                ClearRecord();
                // Any character in fieldSeparators at the start of a line makes the whole line a
                // comment; the separator itself is consumed and dropped before the text is read.
                if (IsSeparator(next))
                {
                    currentState = EntryKind.Comment;
                    ReadChar();
                    ReadFieldValue();
                    return result;
                }

                switch (next)
                {
                    case -1:
                        outcome = ReadOutcome.EndOfFile;
                        result = false;
                        break;
                    // Leading spaces, tabs and carriage returns are skipped, and the same dispatch
                    // is then repeated on the first other character. Any newline is left for the
                    // '\n' case.
                    case '\t':
                    case '\r':
                    case ' ':
                        SkipWhitespace();
                        ReadRecord();
                        break;
                    // A blank line is consumed and the record is left empty.
                    case '\n':
                        ReadChar();
                        break;
                    case '[':
                        ReadBracketedField();
                        break;
                    // Anything else is taken as the start of a key/value line.
                    default:
                        ReadQuotedField();
                        break;
                }

                return result;
            }
            /// <summary>
            /// Collects the rest of the current line, minus leading blanks, into remainderBuffer
            /// and consumes the terminating newline. hasPendingField marks that such text was
            /// captured.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ReadFieldValue()
            {
                int next = -1;
                SkipWhitespace();
                hasPendingField = true;
                do
                {
                    next = ReadChar();
                    if (!IsLineEnd(next))
                    {
                        AppendChar(remainderBuffer, (char)next);
                    }
                }
                while (!IsLineEnd(next));

                // A '\r' from a CRLF line ending is not a line end here, so it is appended and
                // then removed by this trailing trim.
                TrimBuffer(remainderBuffer);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void TrimBuffer(System.Text.StringBuilder buffer)
            {
                string text = buffer.ToString();
                RemoveFromBuilder(buffer, 0, buffer.Length);
                // Passing a null array to TrimEnd trims all trailing whitespace; leading
                // whitespace is kept, so " net " becomes " net".
                buffer.Append(text.TrimEnd((char[])null));
            }
            /// <summary>
            /// Reads the key up to the first character in quoteCharacters, then the value, then
            /// whatever follows on the line.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ReadQuotedField()
            {
                int next = -1;
                currentState = EntryKind.Value;
                next = PeekChar();
                while (!IsQuote(next))
                {
                    if (IsLineEnd(next))
                    {
                        // A line that ends before any delimiter is an error. The message is built
                        // from the first configured delimiter character.
                        throw new CsvParseException(this, string.Format(ServiceLocator.Strings.GetString(2972), (object)quoteCharacters[0]));
                    }

                    rawBuffer.Append((char)ReadChar());
                    next = PeekChar();
                }

                // Consumes the delimiter so that the value reader starts right after it; for "key
                // = value" the key buffer ends as "key " before its trim.
                ReadChar();
                ReadUnquotedField();
                // Reads past the value through the newline, capturing any text after a separator
                // as a trailing comment.
                SkipRestOfRecord();
                TrimBuffer(rawBuffer);
            }
            /// <summary>
            /// Reads a value into cellBuffer and stops before a newline or end of input, or before
            /// a separator when trimFields is set. A double quote that is the first non-blank
            /// character opens a quoted value, and the next double quote ends it.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ReadUnquotedField()
            {
                int next = -1;
                bool inQuotes = false;
                int count = 0;
                SkipWhitespace();
                while (true)
                {
                    next = PeekChar();
                    // count counts non-blank characters peeked so far, so count is 1 exactly when
                    // the peeked character is the first one of the value.
                    if (!IsWhitespace(next))
                    {
                        count++;
                    }

                    if (next == '"')
                    {
                        ReadChar();
                        // A quote that is closing, or that appears after other text, is consumed
                        // and ends the value; for abc"d the value is abc.
                        if (inQuotes || count != 1)
                        {
                            break;
                        }

                        inQuotes = true;
                        continue;
                    }

                    // A quoted value must close on its own line.
                    if (inQuotes && IsLineEnd(next))
                    {
                        throw new CsvParseException(this, (string)GetResourceString(3044));
                    }

                    // When escapes are enabled, a backslash followed only by blanks and then a
                    // newline joins the next line onto this value. The backslash, the blanks and
                    // the newline are all dropped.
                    if (allowBackslashEscape && next == '\\')
                    {
                        System.Text.StringBuilder escaped = new System.Text.StringBuilder();
                        AppendChar(escaped, (char)ReadChar());
                        // Carriage returns are discarded here so that a CRLF ending still counts
                        // as a continuation.
                        while (PeekChar() != '\n' && IsWhitespace(PeekChar()))
                        {
                            if (PeekChar() == '\r')
                            {
                                ReadChar();
                            }
                            else
                            {
                                AppendChar(escaped, (char)ReadChar());
                            }
                        }

                        if (PeekChar() == '\n')
                        {
                            ReadChar();
                            continue;
                        }

                        // Without a newline, the backslash and the blanks after it are kept. next
                        // still holds the backslash, so the checks below do not stop the loop, and
                        // the following character is appended as well.
                        AppendString(cellBuffer, escaped.ToString());
                    }

                    // The separator is left unread so that SkipRestOfRecord can see it and capture
                    // the comment after it.
                    if (trimFields && IsSeparator(next))
                    {
                        break;
                    }

                    if (IsLineEnd(next))
                    {
                        break;
                    }

                    AppendChar(cellBuffer, (char)ReadChar());
                }

                // Quoted values keep trailing blanks that were inside the quotes; unquoted values
                // lose them.
                if (!inQuotes)
                {
                    TrimBuffer(cellBuffer);
                }
            }
            /// <summary>
            /// Reads a section name between '[' and ']' into rawBuffer and ignores everything after
            /// the ']' on that line.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void ReadBracketedField()
            {
                int next = -1;
                currentState = EntryKind.Section;
                next = ReadChar();
                next = PeekChar();
                while (next != ']')
                {
                    if (IsLineEnd(next))
                    {
                        // A section header must close on the same line.
                        throw new CsvParseException(this, ServiceLocator.Strings.GetString(3100));
                    }

                    AppendChar(rawBuffer, (char)ReadChar());
                    next = PeekChar();
                }

                // Consumes the ']' and any trailing text through the newline.
                SkipToLineEnd();
                TrimBuffer(rawBuffer);
            }
            /// <summary>
            /// Consumes characters through the line end. At the first separator, it either drops
            /// the rest of the line when isEndOfInput is set, or stores it as a comment through
            /// ReadFieldValue. Either way it stops at the newline.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void SkipRestOfRecord()
            {
                int next = ReadChar();
                while (!IsLineEnd(next))
                {
                    if (IsSeparator(next))
                    {
                        if (isEndOfInput)
                        {
                            SkipToLineEnd();
                        }
                        else
                        {
                            ReadFieldValue();
                        }

                        return;
                    }

                    next = ReadChar();
                }
            }
            /// <summary>
            /// Always consumes at least one character, then stops after the first newline or at end
            /// of input.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void SkipToLineEnd()
            {
                int next = -1;
                do
                {
                    next = ReadChar();
                }
                while (!IsLineEnd(next));
            }
            /// <summary>
            /// The only consuming read. A newline moves to the next line and resets the column to
            /// 1; every other character, including the end-of-input value -1, advances the column
            /// by one.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private int ReadChar()
            {
                int next = ReadFromReader(reader);
                if (next == '\n')
                {
                    lineNumber++;
                    columnNumber = 1;
                }
                else
                {
                    columnNumber++;
                }

                return next;
            }
            /// <summary>
            /// Returns the next character without consuming it, or -1 at end of input, and does not
            /// touch line or column counts.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private int PeekChar()
            {
                return reader.Peek();
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private bool IsSeparator(int value)
            {
                return ContainsChar(fieldSeparators, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private bool IsQuote(int value)
            {
                return ContainsChar(quoteCharacters, value);
            }
            /// <summary>
            /// Linear scan comparing the int read value with each char, so -1 never matches.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private bool ContainsChar(char[] characters, int value)
            {
                bool found = false;
                for (int index = 0; index < characters.Length; index++)
                {
                    if (value == characters[index])
                    {
                        found = true;
                        break;
                    }
                }

                return found;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private bool IsWhitespace(int value)
            {
                return value == ' ' || value == '\t' || value == '\r' || value == '\n';
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private void SkipWhitespace()
            {
                // Stops before a newline so that the line end is left for the caller's own
                // termination check.
                while (IsWhitespace(PeekChar()) && !IsLineEnd(PeekChar()))
                {
                    ReadChar();
                }
            }
            /// <summary>
            /// Only '\n' and end of input end a line; a lone '\r' is treated as ordinary
            /// whitespace.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private bool IsLineEnd(int value)
            {
                return value == 10 || value == -1;
            }
            /// <summary>
            /// This helper and those below cast their object arguments to the concrete type and
            /// forward to one framework or parser call, returning that call's result where it has
            /// one.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseReader(object textReader)
            {
                ((System.IO.TextReader)textReader).Close();
            }
            /// <summary>
            /// Forwards to the parser's own Dispose(bool) overload with the given flag.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void DisposeCore(object csvReader, bool disposing)
            {
                ((CsvReader)csvReader).Dispose(disposing);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CopyArray(object source, int sourceIndex, object destination, int destinationIndex, int length)
            {
                System.Array.Copy((System.Array)source, sourceIndex, (System.Array)destination, destinationIndex, length);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetResourceString(int id)
            {
                return ServiceLocator.Strings.GetString(id);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void SuppressFinalizing(object target)
            {
                System.GC.SuppressFinalize(target);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetBuilderLength(object builder)
            {
                return ((System.Text.StringBuilder)builder).Length;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object RemoveFromBuilder(object builder, int startIndex, int length)
            {
                return ((System.Text.StringBuilder)builder).Remove(startIndex, length);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object AppendChar(object builder, char value)
            {
                return ((System.Text.StringBuilder)builder).Append(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object AppendString(object builder, object value)
            {
                return ((System.Text.StringBuilder)builder).Append((string)value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ReadFromReader(object textReader)
            {
                return ((System.IO.TextReader)textReader).Read();
            }
        }
    }
}
