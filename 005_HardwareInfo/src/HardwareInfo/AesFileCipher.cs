using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace HardwareInfo
{
    internal sealed partial class AesFileCipher
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static byte[] ComputeSha256Bytes(string text)
        {
            byte[] data = ((Encoding)GetUnicodeEncoding()).GetBytes(text);

            HashAlgorithm hasher = null;
            try
            {
                hasher = new SHA256CryptoServiceProvider();
            }
            catch
            {
                hasher = SHA256.Create();
            }

            return hasher.ComputeHash(data);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static byte[] ComputeSha256Hash(string text)
        {
            byte[] data = ((Encoding)GetUnicodeEncoding()).GetBytes(text);
            ReverseArray(data);

            HashAlgorithm hasher = null;
            try
            {
                hasher = new SHA256CryptoServiceProvider();
            }
            catch
            {
                hasher = SHA256.Create();
            }

            return hasher.ComputeHash(data);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string ComputeSha256Base64(string text)
        {
            byte[] data = ((Encoding)GetUnicodeEncoding()).GetBytes(text);

            byte[] hash;
            HashAlgorithm hasher;
            hasher = null;
            try
            {
                hasher = new SHA256CryptoServiceProvider();
            }
            catch
            {
                hasher = SHA256.Create();
            }

            hash = hasher.ComputeHash(data);
            return Convert.ToBase64String(hash);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void WriteFileContent(string path)
        {
            CompressedStream source = (CompressedStream)ResolveVersion();

            byte[] content;
            FileStream stream;

            content = (byte[])ExtractResult(source);

            stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
            stream.Write(content, 0, content.Length);
            stream.Close();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string BuildFlaggedText(bool includeIdentifier, bool includeHost, bool includeUser, bool includeMachine)
        {
            string result = "";

            if (includeIdentifier)
            {
                result = (string)GetIdentifier();
            }

            if (includeHost)
            {
                if (result.Length > 0)
                {
                    result += ResolveValue(990);
                }
                result += GetHostName();
            }

            if (includeUser)
            {
                if (result.Length > 0)
                {
                    result += ResolveValue(990);
                }
                result += GetUserName();
            }

            if (includeMachine)
            {
                if (result.Length > 0)
                {
                    result += ServiceLocator.Strings.GetString(990);
                }
                result += GetMachineName();
            }

            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string BuildOptionText(bool includeTempPath, bool includeClassValue, bool includeUser, bool includeMachine)
        {
            string result = "";

            if (includeTempPath)
            {
                result = (string)GetTempPath();
            }

            if (includeClassValue)
            {
                if (result.Length > 0)
                {
                    result += ResolveValue(990);
                }
                result += ReadClassValueFallback();
            }

            if (includeUser)
            {
                if (result.Length > 0)
                {
                    result += ResolveValue(990);
                }
                result += GetUserName();
            }

            if (includeMachine)
            {
                if (result.Length > 0)
                {
                    result += ServiceLocator.Strings.GetString(990);
                }
                result += GetMachineName();
            }

            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string BuildSegmentedText(bool includeIdentifier, bool includePassword, bool includeSalt, bool includeTempPath)
        {
            string result = "";

            if (includeIdentifier)
            {
                result = (string)GetIdentifier();
            }

            if (includePassword)
            {
                if (result.Length > 0)
                {
                    result += ResolveValue(990);
                }
                result += GetPassword();
            }

            if (includeSalt)
            {
                if (result.Length > 0)
                {
                    result += ResolveValue(990);
                }
                result += GetSalt();
            }

            if (includeTempPath)
            {
                if (result.Length > 0)
                {
                    result += ResolveValue(990);
                }
                result += GetTempPath();
            }

            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string BuildPrefixedText(bool includeIdentifier, bool includeBoardSerial, bool includeSalt, bool includeInitVector)
        {
            string result;
            result = "";
            if (includeIdentifier)
            {
                result = (string)GetIdentifier();
            }

            if (includeBoardSerial)
            {
                if (result.Length > 0)
                {
                    result += ResolveValue(990);
                }
                result += GetBoardSerial();
            }

            if (includeSalt)
            {
                if (result.Length > 0)
                {
                    result += ResolveValue(990);
                }
                result += GetSalt();
            }

            if (includeInitVector)
            {
                if (result.Length > 0)
                {
                    result += ResolveValue(990);
                }
                result += GetInitVector();
            }

            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string BuildHexDigest(bool includeIdentifier, bool includePassword, bool includeSalt, bool includeCertificate)
        {
            string result = "";
            SetMachineKeyStore(true);

            if (includeIdentifier)
            {
                byte[] identifierBytes = ServiceLocator.Strings.TransformBytes(((Encoding)GetUnicodeEncoding()).GetBytes((string)GetIdentifier()));
                result += identifierBytes[3].ToString((string)ResolveValue(996));
                result = result + identifierBytes[11].ToString((string)ResolveValue(996)) + ServiceLocator.Strings.GetString(990);
            }
            else
            {
                result = (string)ResolveValue(1004);
            }

            if (includePassword)
            {
                byte[] passwordBytes = (byte[])ProtectBytes(((Encoding)GetUnicodeEncoding()).GetBytes((string)GetPassword()));
                result += passwordBytes[3].ToString((string)ResolveValue(996));
                result = result + passwordBytes[11].ToString((string)ResolveValue(996)) + ResolveValue(990);
            }
            else
            {
                byte[] textBytes = ServiceLocator.Strings.TransformBytes(Encoding.Unicode.GetBytes(result));
                result += textBytes[15].ToString((string)ResolveValue(996));
                result = result + textBytes[7].ToString((string)ResolveValue(996)) + ServiceLocator.Strings.GetString(990);
            }

            if (includeSalt)
            {
                byte[] saltBytes = ServiceLocator.Strings.TransformBytes(((Encoding)GetUnicodeEncoding()).GetBytes((string)GetSalt()));
                result += saltBytes[3].ToString((string)ResolveValue(996));
                result = result + saltBytes[11].ToString((string)ResolveValue(996)) + ResolveValue(990);
            }
            else
            {
                byte[] textBytes = (byte[])ProtectBytes(Encoding.Unicode.GetBytes(result));
                result += textBytes[2].ToString((string)ResolveValue(996));
                result = result + textBytes[14].ToString((string)ResolveValue(996)) + ServiceLocator.Strings.GetString(990);
            }

            if (includeCertificate)
            {
                byte[] certificateBytes = (byte[])ProtectBytes(((Encoding)GetUnicodeEncoding()).GetBytes((string)GetCertificate()));
                result += certificateBytes[3].ToString((string)ResolveValue(996));
                result = result + certificateBytes[11].ToString((string)ResolveValue(996)) + ResolveValue(990);
            }
            else
            {
                byte[] textBytes = (byte[])ProtectBytes(((Encoding)GetUnicodeEncoding()).GetBytes(result));
                result += textBytes[1].ToString((string)ResolveValue(996));
                result = result + textBytes[9].ToString((string)ResolveValue(996)) + ServiceLocator.Strings.GetString(990);
            }

            byte[] finalBytes = (byte[])ProtectBytes(((Encoding)GetUnicodeEncoding()).GetBytes(result));
            result += finalBytes[1].ToString((string)ResolveValue(996));
            result += finalBytes[9].ToString((string)ResolveValue(996));

            return result;
        }
    }
}
