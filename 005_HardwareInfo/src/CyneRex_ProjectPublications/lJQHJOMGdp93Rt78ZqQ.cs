using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace HardwareInfo
{
    internal sealed partial class AesFileCipher
    {
        private sealed partial class Operators
        {
            /// <summary>
            /// Extended Euclid over the modulus. It throws when value and modulus are not coprime,
            /// including when value is zero, because the loop then never runs and r[0] stays 0.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static BigNumber ModInverse(BigNumber value, BigNumber modulus)
            {
                // A modulus of a single word goes to the word-sized routine and never reaches the
                // loop below.
                if (modulus.DataLength == 1U)
                    return (BigNumber) ModInverseWord(value, modulus.Data[0]);

                // Running coefficients. They start at 0 and 1 so the first update gives the
                // coefficient of the first quotient.
                BigNumber[] p = new BigNumber[2] { (BigNumber) 0, (BigNumber) 1 };
                BigNumber[] q = new BigNumber[2];
                BigNumber[] r = new BigNumber[2] { (BigNumber) 0, (BigNumber) 0 };
                int step = 0;
                BigNumber a = modulus;
                BigNumber b = value;
                Evaluator evaluator = new Evaluator(modulus);

                while (b != 0U)
                {
                    // Coefficient updates lag the divisions by two steps. The quotient that leaves
                    // remainder 0 is therefore never applied.
                    if (step > 1)
                    {
                        BigNumber next = evaluator.Reduce(p[0], p[1] * q[0]);
                        p[0] = p[1];
                        p[1] = next;
                    }

                    BigNumber[] quotientAndRemainder = DivideWithRemainder(a, b);
                    q[0] = q[1];
                    q[1] = quotientAndRemainder[0];
                    r[0] = r[1];
                    r[1] = quotientAndRemainder[1];
                    a = b;
                    b = quotientAndRemainder[1];
                    step++;
                }

                // After the loop r[0] holds the last nonzero remainder, which is the gcd, so an
                // inverse exists only when it is 1.
                if (r[0] != 1U)
                    throw new ArithmeticException((string) ServiceLocator.Strings.GetString(2350));

                // One more update uses the last quotient still pending.
                return evaluator.Reduce(p[0], p[1] * q[0]);
            }
        }

        internal class NetworkInfo
        {
            [DllImport("iphlpapi.dll", CharSet = CharSet.Ansi)]
            public static extern int GetAdaptersInfo(IntPtr adapterInfo, ref long bufferSize);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string GetMacAddress()
            {
                string mac = string.Empty;
                try
                {
                    // Start with room for one adapter. If more adapters exist the call returns 111
                    // (ERROR_BUFFER_OVERFLOW) and writes the needed size back into bufferSize.
                    long bufferSize = Marshal.SizeOf(typeof(AdapterInfo));
                    IntPtr buffer = Marshal.AllocHGlobal(new IntPtr(bufferSize));
                    int adapterInfoResult = GetAdaptersInfo(buffer, ref bufferSize);
                    if (adapterInfoResult == 111)
                    {
                        // Grow to the size the first call reported and retry once.
                        buffer = Marshal.ReAllocHGlobal(buffer, new IntPtr(bufferSize));
                        adapterInfoResult = GetAdaptersInfo(buffer, ref bufferSize);
                    }
                    if (adapterInfoResult == 0)
                    {
                        AdapterInfo buffer1 = (AdapterInfo) Marshal.PtrToStructure(buffer, typeof(AdapterInfo));
                        // Only the first adapter in the list is read.
                        for (int index = 0; index < (long) buffer1.AddressLength; ++index)
                            mac = mac + buffer1.Address[index].ToString((string) ServiceLocator.Strings.GetString(996));
                    }
                    Marshal.FreeHGlobal(buffer);
                }
                catch
                {
                }
                if (mac == string.Empty)
                    mac = "";
                return mac;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static string[] GetMacAddresses()
            {
                List<string> nic = new List<string>();
                string currentMACAddress = string.Empty;
                try
                {
                    long bufferSize = Marshal.SizeOf(typeof(AdapterInfo));
                    IntPtr adapterInfo = Marshal.AllocHGlobal(new IntPtr(bufferSize));
                    int adapterInfo_Result = GetAdaptersInfo(adapterInfo, ref bufferSize);
                    if (adapterInfo_Result == 111)
                    {
                        adapterInfo = Marshal.ReAllocHGlobal(adapterInfo, new IntPtr(bufferSize));
                        adapterInfo_Result = GetAdaptersInfo(adapterInfo, ref bufferSize);
                    }
                    if (adapterInfo_Result == 0)
                    {
                        IntPtr structure = adapterInfo;
                        // The adapters form a linked list through Next, ending at a null pointer.
                        // Adapters with a zero-length address add an empty string.
                        while (structure != IntPtr.Zero)
                        {
                            AdapterInfo buffer = (AdapterInfo) Marshal.PtrToStructure(structure, typeof(AdapterInfo));
                            currentMACAddress = string.Empty;
                            for (int index = 0; index < (long) buffer.AddressLength; ++index)
                                currentMACAddress = currentMACAddress + buffer.Address[index].ToString((string) ServiceLocator.Strings.GetString(996));
                            nic.Add(currentMACAddress);
                            structure = buffer.Next;
                        }
                    }
                    Marshal.FreeHGlobal(adapterInfo);
                }
                catch
                {
                }
                // Any failure yields an empty array rather than an exception.
                return nic.ToArray();
            }
        }

        internal partial class DiskNativeMethods
        {
            [DllImport("kernel32.dll", EntryPoint = "CreateFile")]
            private static extern IntPtr CreateFile(
              string fileName,
              uint desiredAccess,
              int shareMode,
              IntPtr securityAttributes,
              int creationDisposition,
              int flagsAndAttributes,
              IntPtr templateFile);

            [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
            private static extern bool CloseHandle(IntPtr handle);

            /// <summary>
            /// SetLastError lets callers read the failure code with Marshal.GetLastWin32Error.
            /// </summary>
            [DllImport("kernel32.dll", EntryPoint = "DeviceIoControl", SetLastError = true)]
            internal static extern bool DeviceIoControl(
              IntPtr device,
              uint ioControlCode,
              IntPtr inBuffer,
              uint inBufferSize,
              [Out] IntPtr outBuffer,
              uint outBufferSize,
              ref uint bytesReturned,
              IntPtr overlapped);
        }
    }
}
