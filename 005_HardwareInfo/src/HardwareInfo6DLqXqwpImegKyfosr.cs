/*
 * Wraps framework calls in object-typed static helpers, computes a table-driven CRC over bytes and
 * strings, and turns an argument array into a key/value table. BridgeCalls casts each argument to
 * its concrete type and forwards one call. ByteConverter keeps all of its state in static fields:
 * a lookup table, its polynomial and an initialized flag. The table must be built once, through
 * BuildTable or one of its seeding wrappers, before any checksum call succeeds. IniFile parses its
 * arguments once, in its constructor, into a Hashtable that GetValue then reads.
 */
using System;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;

namespace HardwareInfo
{
    internal sealed partial class AesFileCipher
    {
        internal sealed partial class BridgeCalls
        {
            /// <summary>
            /// Every BridgeCalls method casts its object arguments to the concrete type and
            /// forwards a single call, so a wrong argument type throws InvalidCastException inside
            /// the wrapper. NoInlining keeps each wrapper as its own call.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ReadLine3(object reader)
            {
                // Returns null once the reader is at the end of its input, so callers must check
                // for null before using the result as a string.
                return ((TextReader)reader).ReadLine();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object DecodeBase64(object text)
            {
                // Throws FormatException when the text is not valid Base64, and
                // ArgumentNullException for a null string.
                return Convert.FromBase64String((string)text);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int StringLength(object text)
            {
                return ((string)text).Length;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ExportXml(object algorithm, bool includePrivateParameters)
            {
                // When includePrivateParameters is true, the private key parts are included in the
                // XML; when false, only the public parameters are.
                return ((AsymmetricAlgorithm)algorithm).ToXmlString(includePrivateParameters);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void DisposeObject(object target)
            {
                ((IDisposable)target).Dispose();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object TrimText(object text)
            {
                return ((string)text).Trim();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool TextEquals(object left, object right)
            {
                // Compares string values, not references, and two nulls compare equal.
                return (string)left == (string)right;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static byte ParseByte(object text)
            {
                // Accepts decimal text in the range 0..255; other text throws FormatException or
                // OverflowException, and a null string returns 0.
                return Convert.ToByte((string)text);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object SplitText(object text, object separators)
            {
                // Each separator character splits on its own, so adjacent separators produce empty
                // entries.
                return ((string)text).Split((char[])separators);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void ImportXml(object algorithm, object xml)
            {
                ((AsymmetricAlgorithm)algorithm).FromXmlString((string)xml);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object EncodeBase64(object data)
            {
                return Convert.ToBase64String((byte[])data);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object LookupString(int id)
            {
                return ResourceStrings.ConstantStrings.usfv7sYH3(id);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatText(object first, object second, object third)
            {
                return string.Concat((string)first, (string)second, (string)third);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void WriteText(object writer, object text)
            {
                ((TextWriter)writer).Write((string)text);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object OpenFile(object path, FileMode mode, FileAccess access, FileShare share)
            {
                // Returns a FileStream that the caller owns and must close, for example through
                // CloseStream.
                return File.Open((string)path, mode, access, share);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int ReadBytes(object stream, object buffer, int offset, int count)
            {
                // Can return fewer than count bytes, and returns 0 at the end of the stream, so
                // callers must loop until they have what they need.
                return ((Stream)stream).Read((byte[])buffer, offset, count);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void CloseStream(object stream)
            {
                ((Stream)stream).Close();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool VerifySignature(object rsa, object data, object signature)
            {
                // The result comes entirely from CustomRsa.VerifyEncodedSignature, and both data
                // and signature must be byte arrays.
                return ((CustomRsa)rsa).VerifyEncodedSignature((byte[])data, (byte[])signature);
            }
        }

        internal sealed partial class CompressedStream
        {
            private SectionCollection parserState;

            private System.Collections.ArrayList entries;

            /// <summary>
            /// Chains to the overload that takes a ParseOptions, passing default(ParseOptions).
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public CompressedStream(System.IO.TextReader reader)
                : this(reader, default(ParseOptions))
            {
            }
        }

        internal sealed class ByteConverter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            static ByteConverter()
            {
                // Allocates the table but leaves every entry zero and the flag false, so
                // ComputeChecksum keeps throwing until BuildTable runs.
                crcTable = new uint[256];
                polynomial = 3988292384u;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private ByteConverter()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [CLSCompliant(false)]
            public static void BuildTable(uint newPolynomial)
            {
                // Only the first call has any effect and fixes the polynomial for the whole
                // process. Later calls with a different polynomial return silently and leave the
                // table as it is.
                if (initialized)
                {
                    return;
                }
                polynomial = newPolynomial;
                uint index;
                // For each byte value, shifts right eight times and xors in the polynomial
                // whenever a 1 bit falls out, which gives an LSB-first table. Example: for index
                // 128, seven plain shifts leave 1, and the eighth step gives 0 ^ polynomial, so
                // crcTable[128] equals the polynomial. Index 0 stays 0.
                for (index = 0u; index < 256u; index++)
                {
                    uint entry = index;
                    for (uint bit = 8u; bit > 0u; bit--)
                    {
                        if ((entry & 1u) == 1u)
                        {
                            entry = entry >> 1 ^ polynomial;
                        }
                        else
                        {
                            entry >>= 1;
                        }
                    }
                    crcTable[index] = entry;
                }
                // Set only after all 256 entries are filled.
                initialized = true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void SeedFromInt(int seed)
            {
                // Reinterprets the int's four bytes as a uint in machine byte order without
                // changing any bits; for example, seed -1 becomes 4294967295.
                byte[] bytes = IntToBytes(seed);
                uint value = BytesToUInt32(bytes, 0);
                InitializeTable(value);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void SetSeed(long seed)
            {
                // Keeps only the low 32 bits; for example, 4294967297 becomes 1.
                uint value = (uint)(seed & 4294967295L);
                BuildTable(value);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static void UseDefaultPolynomial()
            {
                // Passes through the same once-only guard, so it does nothing if a table was
                // already built with another polynomial.
                InitializeTable(3988292384u);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static byte[] ComputeChecksum(byte[] data)
            {
                // Checks only the flag, not which polynomial built the table.
                if (!initialized)
                {
                    throw new InvalidOperationException(LookupString(2476));
                }
                // The register starts at all ones and is xored with all ones at the end, so an
                // empty array yields 0, which is four zero bytes. A null array throws
                // NullReferenceException at data.Length.
                uint crc = uint.MaxValue;
                for (uint index = 0u; index < (uint)data.Length; index++)
                {
                    // The low byte of the register, xored with the input byte, selects the table
                    // entry, and the register shifts right eight bits. This processes bits
                    // LSB-first to match how the table was built.
                    crc = (crc >> 8 ^ crcTable[data[index] ^ (crc & 255u)]);
                }
                // BitConverter uses the machine's byte order, so the same CRC gives its four bytes
                // in reverse order on big-endian hardware.
                byte[] result = BitConverter.GetBytes(crc ^ uint.MaxValue);
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static byte[] ComputeEncodedChecksum(string text, System.Text.Encoding encoding)
            {
                // The checksum covers the encoded bytes, so the same text can give different
                // results under different encodings. Encoding.ASCII turns non-ASCII characters
                // into '?' before hashing.
                byte[] bytes = encoding.GetBytes(text);
                return ComputeChecksum(bytes);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static byte[] EncodeAscii(string text)
            {
                return ComputeEncodedChecksum(text, System.Text.Encoding.ASCII);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ToHexString(string text)
            {
                // Always four bytes, so the loop below runs four times.
                byte[] checksum = EncodeAscii(text);
                string result = "";
                for (int index = 0; index < checksum.Length; index++)
                {
                    // Each byte is formatted with the format string returned by LookupString(996),
                    // and the results are joined in array order.
                    result += checksum[index].ToString(LookupString(996));
                }
                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static bool IsInitialized()
            {
                return initialized;
            }

            [CLSCompliant(false)]
            public static uint Polynomial
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    // Holds the value set by the static constructor until BuildTable runs, and the
                    // table's polynomial after that.
                    return polynomial;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static byte[] IntToBytes(int e)
            {
                return BitConverter.GetBytes(e);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static uint BytesToUInt32(byte[] e, int o)
            {
                return BitConverter.ToUInt32(e, o);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void InitializeTable(uint e)
            {
                BuildTable(e);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string LookupString(int e)
            {
                return ResourceStrings.ConstantStrings.usfv7sYH3(e);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static byte[] UIntToBytes(uint e)
            {
                return BitConverter.GetBytes(e);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static System.Text.Encoding GetAsciiEncoding()
            {
                return System.Text.Encoding.ASCII;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static byte[] EncodeWithChecksum(string text, System.Text.Encoding encoding)
            {
                return ComputeEncodedChecksum(text, encoding);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static byte[] GetEncodedBytes(System.Text.Encoding e, string o)
            {
                return e.GetBytes(o);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static byte[] ComputeChecksumBytes(byte[] e)
            {
                return ComputeChecksum(e);
            }

            private static uint[] crcTable;

            private static uint polynomial;

            private static bool initialized;
        }

        [System.Reflection.DefaultMember("Item")]
        internal sealed class IniFile
        {
            private System.Collections.Hashtable sections;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public IniFile(string[] args)
            {
                sections = new System.Collections.Hashtable();
                string[] items = args;
                // splitter divides each item into at most three parts, and remover's matches are
                // replaced in every value stored from an item.
                var splitter = new System.Text.RegularExpressions.Regex(LookupString(2646), System.Text.RegularExpressions.RegexOptions.Compiled);
                var remover = new System.Text.RegularExpressions.Regex(LookupString(2678), System.Text.RegularExpressions.RegexOptions.Compiled);
                // Holds a key that is waiting for its value in a following item, or null when no
                // key is pending.
                string key = null;
                // Example: if item A splits into two parts with key k, and the next item B does
                // not match, k gets B's cleaned text. A third item that also does not match is
                // then skipped, because no key is pending.
                for (int index = 0; index < items.Length; index++)
                {
                    string item = items[index];
                    // The case is chosen by part count alone; a single part means the splitter did
                    // not match the item.
                    string[] parts = SplitByRegex(splitter, item, 3);
                    int count = parts.Length;
                    switch (count)
                    {
                        case 1:
                        {
                            // An item without a match and with no pending key is ignored.
                            if (key == null)
                            {
                                break;
                            }
                            // The first value wins, and a repeated key keeps its earlier entry.
                            // Without this check, Hashtable.Add would throw on the duplicate.
                            if (!ContainsKey(sections, key))
                            {
                                parts[0] = remover.Replace(parts[0], LookupString(2716));
                                AddEntry(sections, key, parts[0]);
                            }
                            // Cleared so that a further unmatched item is not taken as a second
                            // value for the same key.
                            key = null;
                            break;
                        }
                        case 2:
                        {
                            // A key followed directly by another key is stored with the value from
                            // LookupString(2724), unless that key is already present.
                            if (key != null && !ContainsKey(sections, key))
                            {
                                AddEntry(sections, key, LookupString(2724));
                            }
                            // parts[0], the text before the match, is dropped, and the key waits
                            // for the next item.
                            key = parts[1];
                            break;
                        }
                        case 3:
                        {
                            if (key != null && !ContainsKey(sections, key))
                            {
                                AddEntry(sections, key, LookupString(2724));
                            }
                            // The pending key, if there was one, has already been given the
                            // default value above, so it is replaced here by the inline key.
                            key = parts[1];
                            if (!ContainsKey(sections, key))
                            {
                                // Cleans the value the same way as the unmatched-item case, so
                                // inline values and values from separate items are stored alike.
                                parts[2] = ReplaceByRegex(remover, parts[2], LookupString(2716));
                                // Cannot throw on a duplicate here because of the check just
                                // above.
                                sections.Add(key, parts[2]);
                            }
                            key = null;
                            break;
                        }
                    }
                }
                // A key left pending after the last item gets the same default value as a key
                // followed by another key.
                if (key != null && !ContainsKey(sections, key))
                {
                    AddEntry(sections, key, LookupString(2724));
                }
                return;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public string GetValue(string key)
            {
                // The Hashtable indexer returns null for an unknown key instead of throwing, while
                // a null key throws ArgumentNullException.
                return (string)GetEntry(sections, key);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string LookupString(int id)
            {
                return ResourceStrings.ConstantStrings.usfv7sYH3(id);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string[] SplitByRegex(Regex regex, string input, int count)
            {
                return regex.Split(input, count);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool ContainsKey(Hashtable table, object key)
            {
                return table.Contains(key);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void AddEntry(Hashtable table, object key, object value)
            {
                table.Add(key, value);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string ReplaceByRegex(Regex regex, string input, string replacement)
            {
                return regex.Replace(input, replacement);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetEntry(Hashtable table, object key)
            {
                return table[key];
            }
        }
    }
}
