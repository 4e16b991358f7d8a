using System;
using System.Drawing;

namespace HardwareInfo
{
    internal sealed partial class AesFileCipher
    {
        internal partial class ColorConverter
        {
            private ColorConverter()
            {
                RunPendingTask();
            }

            internal static string BuildTokenA(bool flagA, bool flagB, bool flagC, bool flagD)
            {
                string token = (string)BuildSeed(flagA, flagB, flagC, flagD);
                byte[] decoded = (byte[])DecodeBytes(token);
                ResetCodec();
                byte[] encoded = (byte[])EncodeToBytes(token);

                token = "";
                for (int i = 0; i < encoded.Length; i++)
                    token = (string)ConcatStrings(token, encoded[i].ToString(ServiceLocator.Strings.Get(996)));
                for (int i = 0; i < decoded.Length; i++)
                    token = (string)ConcatStrings(token, decoded[i].ToString((string)ResolveString(996)));

                token = (string)SubstringOf(token, 0, 20);

                string[] parts = new string[9];
                parts[0] = (string)SubstringOf(token, 0, 4);
                parts[1] = (string)ResolveString(990);
                parts[2] = (string)SubstringOf(token, 4, 4);
                parts[3] = (string)ResolveString(990);
                parts[4] = (string)SubstringOf(token, 8, 4);
                parts[5] = (string)ResolveString(990);
                parts[6] = (string)SubstringOf(token, 12, 4);
                parts[7] = (string)ResolveString(990);
                parts[8] = (string)SubstringOf(token, 16, 4);
                return (string)JoinStrings(parts);
            }

            internal static string BuildTokenB(bool flagA, bool flagB, bool flagC, bool flagD)
            {
                string token = (string)ForwardFlagsA(flagA, flagB, flagC, flagD);
                byte[] decoded = (byte[])DecodeBytes(token);
                ResetCodec();
                byte[] encoded = ByteConverter.EncodeAscii(token);

                token = "";
                for (int i = 0; i < encoded.Length; i++)
                    token = (string)ConcatStrings(token, encoded[i].ToString(ServiceLocator.Strings.Get(996)));
                for (int i = 0; i < decoded.Length; i++)
                    token = (string)ConcatStrings(token, decoded[i].ToString((string)ResolveString(996)));

                token = token.Substring(0, 20);

                string[] parts = new string[9];
                parts[0] = (string)SubstringOf(token, 0, 4);
                parts[1] = (string)ResolveString(990);
                parts[2] = (string)SubstringOf(token, 4, 4);
                parts[3] = (string)ResolveString(990);
                parts[4] = token.Substring(8, 4);
                parts[5] = (string)ResolveString(990);
                parts[6] = (string)SubstringOf(token, 12, 4);
                parts[7] = (string)ResolveString(990);
                parts[8] = (string)SubstringOf(token, 16, 4);
                return (string)JoinStrings(parts);
            }

            internal static string BuildTokenC(bool flagA, bool flagB, bool flagC, bool flagD)
            {
                string token = (string)ForwardFlagsB(flagA, flagB, flagC, flagD);
                byte[] decoded = (byte[])DecodeBytes(token);
                ResetCodec();
                byte[] encoded = (byte[])EncodeToBytes(token);

                token = "";
                for (int i = 0; i < encoded.Length; i++)
                    token += encoded[i].ToString((string)ResolveString(996));
                for (int i = 0; i < decoded.Length; i++)
                    token = (string)ConcatStrings(token, decoded[i].ToString((string)ResolveString(996)));

                token = (string)SubstringOf(token, 0, 20);

                string[] parts = new string[9];
                parts[0] = (string)SubstringOf(token, 0, 4);
                parts[1] = (string)ResolveString(990);
                parts[2] = (string)SubstringOf(token, 4, 4);
                parts[3] = (string)ResolveString(990);
                parts[4] = (string)SubstringOf(token, 8, 4);
                parts[5] = (string)ResolveString(990);
                parts[6] = token.Substring(12, 4);
                parts[7] = (string)ResolveString(990);
                parts[8] = (string)SubstringOf(token, 16, 4);
                return string.Concat(parts);
            }

            internal static string GetPrimaryToken(bool flagA, bool flagB, bool flagC, bool flagD)
            {
                return (string)ForwardFlagsC(flagA, flagB, flagC, flagD);
            }

            internal static string GetSecondaryToken(bool flagA, bool flagB, bool flagC, bool flagD)
            {
                return (string)ForwardFlagsD(flagA, flagB, flagC, flagD);
            }

            internal static string GetTertiaryToken(bool flagA, bool flagB, bool flagC, bool flagD)
            {
                return (string)ForwardFlagsE(flagA, flagB, flagC, flagD);
            }

            public static string ColorToHex(Color color)
            {
                byte red = color.R;
                return (string)ConcatThree(
                    red.ToString((string)ResolveString(1632)),
                    color.G.ToString((string)ResolveString(1632)),
                    color.B.ToString((string)ResolveString(1632)));
            }

            public static Color HexToColor(string text)
            {
                return MakeColor(
                    ParseByte(text.Substring(0, 3)),
                    Convert.ToByte((string)SubstringOf(text, 3, 3)),
                    ParseByte(SubstringOf(text, 6, 3)));
            }

            public static void DrawIcon2(Icon icon, Graphics graphics)
            {
                DrawIconAt(graphics, icon, 0, 0);
            }

            internal static bool IsValidKey(string key, bool checkPrefix, bool checkPending, bool checkSuffix, bool checkCompleted)
            {
                if (key == null)
                    return false;

                string normalized = (string)TrimText(((string)ToUpperText(key)).Replace(ServiceLocator.Strings.Get(990), ""));
                if (GetTextLength(normalized) < 16)
                    return false;

                InvokeMainHook();

                if (checkPrefix && IsNotEqualText(SubstringOf(normalized, 0, 4), LocalePrefix))
                    return false;

                if (checkPending && !ListContains(PendingItems, normalized.Substring(4, 4)))
                    return false;

                if (checkSuffix && normalized.Substring(8, 4) != LocaleSuffix)
                    return false;

                if (checkCompleted && !ListContains(CompletedItems, SubstringOf(normalized, 12, 4)))
                    return false;

                return true;
            }
        }
    }
}
