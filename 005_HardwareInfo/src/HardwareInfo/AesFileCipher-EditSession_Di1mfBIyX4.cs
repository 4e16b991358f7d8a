using System;
using System.IO;
using System.Collections;

namespace HardwareInfo
{
    internal sealed partial class AesFileCipher
    {
        internal sealed partial class EditSession
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public CompressedStream BuildRootNode()
            {
                CompressedStream root;
                ReportSection section;
                string hardwareHex;
                int index;
                MemoryStream buffer;
                StreamWriter writer;
                byte[] bundleBytes;
                string bundleHex;
                int byteIndex;
                string attributesText;
                IDictionaryEnumerator enumerator;
                string[] parts;

                root = new CompressedStream();
                section = new ReportSection(ServiceLocator.Strings.Get(12018));
                for (index = 0, hardwareHex = "";
                     index < ActiveSession.Payload.Length;
                     index++)
                {
                    hardwareHex += ActiveSession.Payload[index].ToString(ServiceLocator.Strings.Get(1632));
                }

                section.Add(ServiceLocator.Strings.Get(8842), hardwareHex, "");
                section.Add(ServiceLocator.Strings.Get(10016), IsActive.ToString(), "");
                section.Add(ServiceLocator.Strings.Get(10058),
                    (CreatedAt.Year.ToString(ServiceLocator.Strings.Get(1640)) +
                     CreatedAt.Month.ToString(ServiceLocator.Strings.Get(1648)) +
                     CreatedAt.Day.ToString(ServiceLocator.Strings.Get(1648))),
                    "");
                section.Add(ServiceLocator.Strings.Get(11070), IsSealed.ToString(), "");
                section.Add(ServiceLocator.Strings.Get(9860), IsEnabled.ToString(), "");
                section.Add(ServiceLocator.Strings.Get(9898), K81sysmeMf.ToString(), "");
                section.Add(ServiceLocator.Strings.Get(9936), IsAllowed.ToString(), "");
                section.Add(ServiceLocator.Strings.Get(9978), IsReadOnly2.ToString(), "");
                section.Add(ServiceLocator.Strings.Get(11120), IsSubscription.ToString(), "");
                section.Add(ServiceLocator.Strings.Get(11174), Kind.ToString(), "");
                section.Add(ServiceLocator.Strings.Get(11224), Revision.ToString(), "");
                section.Add(ServiceLocator.Strings.Get(10856), IsLocked.ToString(), "");
                // Payload is replaced here, after hardwareHex was built from
                // ActiveSession.Payload, so the two entries come from different byte sources. It
                // must be assigned before EncodeBytes reads it on the next line.
                Payload = new BridgeCalls().GetBytes();
                section.Add(ServiceLocator.Strings.Get(12054), EncodeBytes(Payload), "");
                section.Add(ServiceLocator.Strings.Get(10918), IsEnabled2.ToString(), "");
                section.Add(ServiceLocator.Strings.Get(10990), IsDefault.ToString(), "");
                section.Add(ServiceLocator.Strings.Get(10546), PageLimit.ToString(), "");
                section.Add(ServiceLocator.Strings.Get(10594), GracePeriod.ToString(), "");

                buffer = new MemoryStream();
                writer = new StreamWriter(buffer);
                Bundle.Write2(writer);
                // The bytes are copied out before the writer and buffer are closed; closing the
                // writer also closes buffer.
                bundleBytes = buffer.ToArray();
                bundleHex = "";
                for (byteIndex = 0; byteIndex < bundleBytes.Length; byteIndex++)
                {
                    bundleHex = bundleHex + bundleBytes[byteIndex].ToString(ServiceLocator.Strings.Get(1632));
                }

                writer.Close();
                buffer.Close();
                section.Add(ServiceLocator.Strings.Get(12102), bundleHex, "");
                section.Add(ServiceLocator.Strings.Get(11974), CustomerName, "");

                attributesText = "";
                enumerator = Attributes.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    parts = new string[5];
                    parts[0] = attributesText;
                    // Key and value get the same two replacements in the same order. The separator
                    // (string 2460) is replaced after the first substitution, so text it produces
                    // is not touched again.
                    parts[1] =
                        enumerator.Value.ToString().Replace(
                            ServiceLocator.Strings.Get(9006),
                            ServiceLocator.Strings.Get(9012)).Replace(
                            ServiceLocator.Strings.Get(2460),
                            ServiceLocator.Strings.Get(9028));
                    parts[2] = ServiceLocator.Strings.Get(2460);
                    parts[3] =
                        enumerator.Key.ToString().Replace(
                            ServiceLocator.Strings.Get(9006),
                            ServiceLocator.Strings.Get(9012)).Replace(
                            ServiceLocator.Strings.Get(2460),
                            ServiceLocator.Strings.Get(9028));
                    parts[4] = ServiceLocator.Strings.Get(2460);
                    // Each entry is appended as value, separator, key, separator, so the value
                    // comes before the key. If Attributes is empty, attributesText stays empty.
                    attributesText = string.Concat(parts);
                }

                // This replacement runs over the joined text, separators included, not per entry.
                attributesText = attributesText.Replace(
                    ServiceLocator.Strings.Get(9044),
                    ServiceLocator.Strings.Get(9050));
                section.Add(ServiceLocator.Strings.Get(9056), attributesText, "");
                root.Sections.Add(section);
                return root;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public byte[] SerializeToBytes()
            {
                CompressedStream report;
                MemoryStream stream;
                StreamWriter writer;
                AesFileCipher cipher;

                stream = new MemoryStream();
                writer = new StreamWriter(stream);
                // The two BuildReport flags are the only difference between SerializeToBytes,
                // SerializeTreeBytes and SerializeElementBytes: (false, false), (true, false) and
                // (false, true).
                report = BuildReport(false, false);
                report.Write2(writer);
                cipher = new AesFileCipher();
                return cipher.EncryptStream(stream, true);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public byte[] SerializeTreeBytes()
            {
                CompressedStream report;
                MemoryStream stream;
                StreamWriter writer;
                AesFileCipher cipher;

                stream = new MemoryStream();
                writer = new StreamWriter(stream);
                report = BuildReport(true, false);
                report.Write2(writer);
                cipher = new AesFileCipher();
                return cipher.EncryptStream(stream, true);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public byte[] SerializeElementBytes()
            {
                CompressedStream report;
                MemoryStream stream;
                StreamWriter writer;
                AesFileCipher cipher;

                stream = new MemoryStream();
                writer = new StreamWriter(stream);
                report = BuildReport(false, true);
                report.Write2(writer);
                cipher = new AesFileCipher();
                return cipher.EncryptStream(stream, true);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public byte[] SerializeDocumentBytes()
            {
                CompressedStream report;
                MemoryStream stream;
                StreamWriter writer;
                AesFileCipher cipher;

                stream = new MemoryStream();
                writer = new StreamWriter(stream);
                report = BuildRootNode();
                report.Write2(writer);
                cipher = new AesFileCipher();
                return cipher.EncryptStream(stream, true);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static byte[] SerializeNodeBytes(CompressedStream node)
            {
                MemoryStream stream;
                StreamWriter writer;
                AesFileCipher cipher;

                stream = new MemoryStream();
                writer = new StreamWriter(stream);
                node.Write2(writer);
                cipher = new AesFileCipher();
                return cipher.EncryptStream(stream, true);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SaveToFile(string path)
            {
                byte[] data;
                FileStream file;
                // The document is encrypted once with flag true, then WrapWithHeader encrypts it
                // again with flag false, so the file holds two layers. FileMode.Create truncates
                // any existing file at path.
                data = SerializeDocumentBytes();
                data = WrapWithHeader(data);
                file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
                file.Write(data, 0, data.Length);
                file.Close();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public byte[] WrapWithHeader(byte[] data)
            {
                CompressedStream node;
                ReportSection section;
                MemoryStream stream;
                StreamWriter writer;
                AesFileCipher cipher;

                // The outer node holds the already encrypted data together with Checksum, each
                // passed through EncodeBytes.
                node = new CompressedStream();
                section = new ReportSection(ServiceLocator.Strings.Get(12142));
                section.Add(ServiceLocator.Strings.Get(12190), EncodeBytes(data), "");
                section.Add(ServiceLocator.Strings.Get(12220), EncodeBytes(Checksum), "");
                node.Sections.Add(section);
                stream = new MemoryStream();
                writer = new StreamWriter(stream);
                node.Write2(writer);
                cipher = new AesFileCipher();
                // Flag false here, unlike the true used for the inner serializations.
                return cipher.EncryptStream(stream, false);
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void WriteBytesToFile(string path)
            {
                byte[] data;
                FileStream file;
                // This writes a single encrypted layer with no header section, unlike SaveToFile.
                data = SerializeToBytes();
                file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
                file.Write(data, 0, data.Length);
                file.Close();
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public string GetRelativePath(string basePath, string path)
            {
                string result;
                try
                {
                    // Both sides are full paths, uppercased, with the same suffix appended.
                    // IndexOf accepts a match anywhere in path, not only at the start.
                    if ((Path.GetFullPath(
                                path.Replace(ServiceLocator.Strings.Get(12258), "")
                                    .Replace(ServiceLocator.Strings.Get(12264), "")).ToUpper() +
                            ServiceLocator.Strings.Get(12270)).IndexOf(
                            (Path.GetFullPath(basePath) + ServiceLocator.Strings.Get(12270)).ToUpper()) >=
                        0)
                    {
                        // The cut uses the untouched path with the length of the full base path,
                        // so it lines up only when path is already given in full form. Example:
                        // with base "C:\Data" and path "C:\Data\x.bin", 7 characters are cut,
                        // leaving "\x.bin", and Trim returns "x.bin".
                        result = path.Substring(Path.GetFullPath(basePath).Length).Trim(new char[]
                        {
                            '\\'
                        });
                    }
                    else
                    {
                        result = path;
                    }
                }
                catch
                {
                    // Any exception, including a null argument or invalid path characters, returns
                    // path unchanged.
                    result = path;
                }

                return result;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public string ResolveRelativePath(string basePath, string path)
            {
                string result;
                try
                {
                    // A path starting with '<' is returned as is, before any path parsing.
                    if (path != null && path.Length > 0 && path[0] == '<')
                    {
                        result = path;
                    }
                    else if (Path.IsPathRooted(
                                 path.Replace(ServiceLocator.Strings.Get(12258), "")
                                     .Replace(ServiceLocator.Strings.Get(12264), "")))
                    {
                        result = path;
                    }
                    else
                    {
                        // The base path is prefixed without normalizing path, so segments such as
                        // "..\" stay in the result.
                        result = Path.GetFullPath(basePath) + '\\' + path;
                    }
                }
                catch
                {
                    // A null path reaches Replace in the rooted check, throws, and comes back
                    // here, so null is returned.
                    result = path;
                }

                return result;
            }
        }
    }
}
