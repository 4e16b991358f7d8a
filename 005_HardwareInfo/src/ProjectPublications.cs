using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.XPath;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using Microsoft.Win32;
using System.Management;
using System.Security.Cryptography;

namespace HardwareInfo
{
    internal sealed partial class AesFileCipher
    {
     internal partial class ColorConverter
        {
            /// <summary>
            /// Runs at most once per process: IsFlushed is set before any work, so a later call
            /// returns at once even if this run threw or collected nothing.
            /// </summary>
            public static void CollectHardwareIds()
            {
                if (IsFlushed)
                {
                    return;
                }

                // Set before the lookups, so a failure on the next lines is never retried.
                IsFlushed = true;
                // These two blocks sit outside any try. If the byte array has fewer than 12
                // entries, the exception reaches the caller and LocalePrefix/LocaleSuffix keep the
                // values they had.
                byte[] instanceBytes = (byte[])ConvertBytes(EncodeText(Encoding.Unicode, AesFileCipher.ReadInstancePropertyValue()));
                // Each token uses only bytes 3 and 11, not the whole value. So two inputs that
                // match in those two bytes give the same token.
                LocalePrefix = instanceBytes[3].ToString((string)ResolveString(996));
                LocalePrefix = (string)ConcatStrings(LocalePrefix, instanceBytes[11].ToString(ResourceStrings.ConstantStrings.GetString(996)));
                LocalePrefix = (string)ToUpperText(LocalePrefix);

                byte[] suffixBytes = (byte[])ConvertBytes(EncodeText(Encoding.Unicode, GetForwardedValue()));
                LocaleSuffix = suffixBytes[3].ToString(ResourceStrings.ConstantStrings.GetString(996));
                LocaleSuffix = (string)ConcatStrings(LocaleSuffix, suffixBytes[11].ToString((string)ResolveString(996)));
                LocaleSuffix = (string)ToUpperText(LocaleSuffix);

                try
                {
                    // The empty catch below drops any failure here, and PendingItems is just left
                    // without this entry.
                    string instanceId = (string)GetForwardedInstance();
                    if (instanceId != null)
                    {
                        // Only 12-character values not equal to string 1710 are kept. The same two
                        // checks apply to each WMI value below.
                        if (GetTextLength(instanceId) == 12 && instanceId != (string)ResolveString(1710))
                        {
                            byte[] idBytes = (byte[])ConvertBytes(EncodeText(GetUnicodeEncoding(), instanceId));
                            string idHash = idBytes[3].ToString((string)ResolveString(996));
                            idHash = (string)ConcatStrings(idHash, idBytes[11].ToString((string)ResolveString(996)));
                            idHash = (string)ToUpperText(idHash);
                            // PendingItems holds distinct tokens. A value whose token is already
                            // there adds nothing.
                            if (!ListContains(PendingItems, idHash))
                            {
                                AddToList(PendingItems, idHash);
                            }
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    ManagementClass managementClass = new ManagementClass((string)ResolveString(1492));
                    ManagementObjectCollection instances = (ManagementObjectCollection)GetManagementInstances(managementClass);
                    ManagementObjectCollection.ManagementObjectEnumerator instanceEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(instances);
                    try
                    {
                        while (MoveNextObject(instanceEnumerator))
                        {
                            ManagementObject instance = (ManagementObject)GetCurrentObject(instanceEnumerator);
                            // The per-instance catch lets one bad object be skipped without ending
                            // the loop. The outer catch keeps whatever was gathered up to a
                            // failure in the query itself.
                            try
                            {
                                if (instance[ResourceStrings.ConstantStrings.GetString(1584)] != null)
                                {
                                    // Upper-casing comes before the replace, so the removal of
                                    // string 1608 only sees upper-case text.
                                    string value = (string)ReplaceText(ToUpperText(GetManagementProperty(instance, ResolveString(1584)).ToString()), ResolveString(1608), "");
                                    // Values whose length is not 12 after the removal are skipped,
                                    // not padded.
                                    if (GetTextLength(value) != 12)
                                    {
                                        continue;
                                    }

                                    if (!IsNotEqualText(value, ResourceStrings.ConstantStrings.GetString(1710)))
                                    {
                                        continue;
                                    }

                                    byte[] valueBytes = (byte[])ConvertBytes(EncodeText(GetUnicodeEncoding(), value));
                                    string hash = valueBytes[3].ToString((string)ResolveString(996));
                                    hash = (string)ConcatStrings(hash, valueBytes[11].ToString((string)ResolveString(996)));
                                    hash = (string)ToUpperText(hash);
                                    if (!ListContains(PendingItems, hash))
                                    {
                                        PendingItems.Add(hash);
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    finally
                    {
                        // Released even when the loop exits early, so the WMI result objects are
                        // not held.
                        if (instanceEnumerator != null)
                        {
                            DisposeObject(instanceEnumerator);
                        }
                    }
                }
                catch
                {
                }

                // The three fixed tokens and both WMI searches share this try. If an earlier step
                // throws, the later ones never run, and CompletedItems keeps only what was added
                // before.
                try
                {
                    byte[] firstBytes = (byte[])ConvertBytes(EncodeText(GetUnicodeEncoding(), GetForwardedOne()));
                    string firstHash = firstBytes[3].ToString(ResourceStrings.ConstantStrings.GetString(996));
                    firstHash += firstBytes[11].ToString(ResourceStrings.ConstantStrings.GetString(996));
                    firstHash = firstHash.ToUpper();
                    if (!ListContains(CompletedItems, firstHash))
                    {
                        AddToList(CompletedItems, firstHash);
                    }

                    // The second and third tokens go through TransformBytes, not ConvertBytes. The
                    // same input can therefore give a different token here than in the first step.
                    byte[] secondBytes = ResourceStrings.ConstantStrings.TransformBytes((byte[])EncodeText(GetUnicodeEncoding(), GetForwardedTwo()));
                    string secondHash = secondBytes[3].ToString(ResourceStrings.ConstantStrings.GetString(996));
                    secondHash = (string)ConcatStrings(secondHash, secondBytes[11].ToString((string)ResolveString(996)));
                    secondHash = (string)ToUpperText(secondHash);
                    if (!ListContains(CompletedItems, secondHash))
                    {
                        AddToList(CompletedItems, secondHash);
                    }

                    byte[] thirdBytes = ResourceStrings.ConstantStrings.TransformBytes(((Encoding)GetUnicodeEncoding()).GetBytes((string)GetForwardedThree()));
                    string thirdHash = thirdBytes[3].ToString(ResourceStrings.ConstantStrings.GetString(996));
                    thirdHash += thirdBytes[11].ToString((string)ResolveString(996));
                    thirdHash = (string)ToUpperText(thirdHash);
                    if (!ListContains(CompletedItems, thirdHash))
                    {
                        CompletedItems.Add(thirdHash);
                    }

                    try
                    {
                        // An item is only taken when properties 1254, 1140 and 1308 are all
                        // present. Property 1140 must differ from both 1170 and 1180, and 1096,
                        // when present, must not equal 1274.
                        ManagementObjectSearcher searcher = new ManagementObjectSearcher((string)ResolveString(1192));
                        ManagementObjectCollection.ManagementObjectEnumerator firstEnumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(SearchManagementObjects(searcher));
                        try
                        {
                            while (MoveNextObject(firstEnumerator))
                            {
                                ManagementObject item = (ManagementObject)GetCurrentObject(firstEnumerator);
                                if (GetManagementProperty(item, ResolveString(1254)) == null)
                                {
                                    continue;
                                }

                                if (GetManagementProperty(item, ResolveString(1140)) == null)
                                {
                                    continue;
                                }

                                if (!(GetManagementProperty(item, ResolveString(1140)).ToString() != (string)ResolveString(1170)))
                                {
                                    continue;
                                }

                                if (!IsNotEqualText(GetManagementProperty(item, ResolveString(1140)).ToString(), ResolveString(1180)))
                                {
                                    continue;
                                }

                                bool accepted = true;
                                if (GetManagementProperty(item, ResolveString(1096)) != null && item[(string)ResolveString(1096)].ToString() == (string)ResolveString(1274))
                                {
                                    accepted = false;
                                }

                                if (!accepted || GetManagementProperty(item, ResolveString(1308)) == null)
                                {
                                    continue;
                                }

                                object property = GetManagementProperty(item, ResourceStrings.ConstantStrings.GetString(1308));
                                if (property == null)
                                {
                                    continue;
                                }

                                // A value that is blank after trimming, or that starts with
                                // character code 31, is skipped.
                                if ((string)TrimText(property.ToString()) == string.Empty)
                                {
                                    continue;
                                }

                                if (GetCharAt(property.ToString(), 0) == Convert.ToChar(31))
                                {
                                    continue;
                                }

                                string text = property.ToString().Trim();
                                // After trimming, the text still has to be non-empty before it is
                                // tokenised.
                                if (GetTextLength(text) <= 0)
                                {
                                    continue;
                                }

                                byte[] textBytes = (byte[])ConvertBytes(EncodeText(Encoding.Unicode, text));
                                text = textBytes[3].ToString((string)ResolveString(996));
                                text = (string)ConcatStrings(text, textBytes[11].ToString((string)ResolveString(996)));
                                text = (string)ToUpperText(text);
                                if (ListContains(CompletedItems, text))
                                {
                                    continue;
                                }

                                AddToList(CompletedItems, text);
                            }
                        }
                        finally
                        {
                            if (firstEnumerator != null)
                            {
                                DisposeObject(firstEnumerator);
                            }
                        }

                        // Runs only if the first search finished without throwing, because both
                        // share the inner try.
                        searcher = new ManagementObjectSearcher((string)ResolveString(1336));
                        ManagementObjectCollection results = (ManagementObjectCollection)SearchManagementObjects(searcher);
                        ManagementObjectCollection.ManagementObjectEnumerator secondEnumerator = results.GetEnumerator();
                        try
                        {
                            while (MoveNextObject(secondEnumerator))
                            {
                                ManagementObject entry = (ManagementObject)GetCurrentObject(secondEnumerator);
                                if (GetManagementProperty(entry, ResourceStrings.ConstantStrings.GetString(1308)) == null)
                                {
                                    continue;
                                }

                                object entryValue = GetManagementProperty(entry, ResourceStrings.ConstantStrings.GetString(1308));
                                if (entryValue == null)
                                {
                                    continue;
                                }

                                if (IsEqualText(entryValue.ToString(), string.Empty))
                                {
                                    continue;
                                }

                                if (GetCharAt(entryValue.ToString(), 0) == Convert.ToChar(31))
                                {
                                    continue;
                                }

                                // Unlike the first search, string 320 is removed after trimming. A
                                // value made only of that string is dropped by the length check.
                                string entryText = entryValue.ToString().Trim().Replace((string)ResolveString(320), "");
                                if (GetTextLength(entryText) <= 0)
                                {
                                    continue;
                                }

                                byte[] entryBytes = (byte[])ConvertBytes(EncodeText(GetUnicodeEncoding(), entryText));
                                entryText = entryBytes[3].ToString((string)ResolveString(996));
                                entryText = (string)ConcatStrings(entryText, entryBytes[11].ToString((string)ResolveString(996)));
                                entryText = (string)ToUpperText(entryText);
                                if (ListContains(CompletedItems, entryText))
                                {
                                    continue;
                                }

                                AddToList(CompletedItems, entryText);
                            }
                        }
                        finally
                        {
                            if (secondEnumerator != null)
                            {
                                DisposeObject(secondEnumerator);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Returns the cached value once one is set. A failure stores string 1738, and if that
            /// string is not empty it is returned from then on with no retry.
            /// </summary>
            public static string BuildFingerprint()
            {
                if (GetTextLength(CachedId) > 0)
                {
                    return CachedId;
                }

                try
                {
                    // The hash is taken from the raw seed before the variable is reused to build
                    // the output.
                    string seed = (string)BuildSeed(true, true, true, false);
                    byte[] hashBytes = (byte[])DecodeBytes(seed);
                    // Resets the codec before encoding, so the bytes do not depend on state left
                    // by earlier use.
                    ResetCodec();
                    byte[] seedBytes = (byte[])EncodeToBytes(seed);
                    seed = "";
                    // The encoded seed comes first and the hash after it. Only the first 20
                    // characters are kept, so hash bytes show up only when the encoded part is
                    // shorter than 20.
                    for (int index = 0; index < seedBytes.Length; index++)
                    {
                        seed = (string)ConcatStrings(seed, seedBytes[index].ToString((string)ResolveString(996)));
                    }

                    for (int index = 0; index < hashBytes.Length; index++)
                    {
                        seed = (string)ConcatStrings(seed, hashBytes[index].ToString((string)ResolveString(996)));
                    }

                    // Throws if fewer than 20 characters were built. The catch then stores the
                    // fallback.
                    seed = seed.Substring(0, 20);
                    // Five groups of four joined by string 990. For example,
                    // "ABCDEFGHIJKLMNOPQRST" becomes ABCD, EFGH, IJKL, MNOP and QRST with that
                    // separator between each pair.
                    string[] parts = new string[9];
                    parts[0] = (string)SubstringOf(seed, 0, 4);
                    parts[1] = (string)ResolveString(990);
                    parts[2] = (string)SubstringOf(seed, 4, 4);
                    parts[3] = (string)ResolveString(990);
                    parts[4] = (string)SubstringOf(seed, 8, 4);
                    parts[5] = (string)ResolveString(990);
                    parts[6] = (string)SubstringOf(seed, 12, 4);
                    parts[7] = ResourceStrings.ConstantStrings.GetString(990);
                    parts[8] = (string)SubstringOf(seed, 16, 4);
                    seed = (string)JoinStrings(parts);
                    CachedId = seed;
                }
                catch
                {
                    CachedId = (string)ResolveString(1738);
                }

                return CachedId;
            }


            /// <summary>
            /// The two calls run before any field below is assigned, so they see only default
            /// values (null, false) for these fields.
            /// </summary>
            static ColorConverter()
            {
                RunDeferredAction();
                RunPendingTask();
                CachedId = "";
                IsInitialized = true;
                IsLoaded = true;
                IsCompleted = true;
                IsDebugMode = false;
                LocalePrefix = "";
                LocaleSuffix = "";
                PendingItems = new ArrayList();
                CompletedItems = new ArrayList();
                // Cleared last, so CollectHardwareIds can run once after type initialization.
                IsFlushed = false;
            }



            internal static object ResolveString(int e)
            {
                return ResourceStrings.ConstantStrings.GetString(e);
            }



            internal static object BuildSeed(bool e, bool o, bool @as, bool by)
            {
                return AesFileCipher.BuildFlaggedText(e, o, @as, by);
            }



            internal static object DecodeBytes(object e)
            {
                return AesFileCipher.ComputeSha256Bytes((string)e);
            }



            internal static void ResetCodec()
            {
                AesFileCipher.ByteConverter.UseDefaultPolynomial();
            }



            internal static object EncodeToBytes(object e)
            {
                return AesFileCipher.ByteConverter.EncodeAscii((string)e);
            }



            internal static object ConcatStrings(object e, object o)
            {
                return string.Concat((string)e, (string)o);
            }



            /// <summary>
            /// Throws ArgumentOutOfRangeException if the start plus the length goes past the end of
            /// the string.
            /// </summary>
            internal static object SubstringOf(object e, int o, int @as)
            {
                return ((string)e).Substring(o, @as);
            }



            internal static object JoinStrings(object e)
            {
                return string.Concat((string[])e);
            }

            internal static bool AlwaysTrue()
            {
                return true;
            }
        }
    }
}
