namespace HardwareInfo {
	using System;
	using System.IO;
	using System.Runtime.CompilerServices;
	using System.Security.Cryptography;
	using System.Xml;

	internal sealed partial class AesFileCipher {
	
	
		internal partial class ColorConverter {
		
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsDisabled() {
				return false;
			}
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ForwardFlagsA(bool first, bool second, bool third, bool fourth) {
				return AesFileCipher.BuildOptionText(first, second, third, fourth);
			}
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ForwardFlagsB(bool first, bool second, bool third, bool fourth) {
				return AesFileCipher.BuildSegmentedText(first, second, third, fourth);
			}
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ForwardFlagsC(bool first, bool second, bool third, bool fourth) {
				return AesFileCipher.BuildHexDigest(first, second, third, fourth);
			}
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ForwardFlagsD(bool first, bool second, bool third, bool fourth) {
				return AesFileCipher.ComposeIdentifier(first, second, third, fourth);
			}
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ForwardFlagsE(bool first, bool second, bool third, bool fourth) {
				return AesFileCipher.ComposeFallbackIdentifier(first, second, third, fourth);
			}
		
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void RunPendingTask() {
				Bootstrap.Bootstrapper.Run();
			}
		
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConcatThree(object first, object second, object third) {
				return ((string)first + (string)second + (string)third);
			}
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static byte ParseByte(object text) {
				return System.Convert.ToByte((string)text);
			}
		
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static System.Drawing.Color MakeColor(int red, int green, int blue) {
				return System.Drawing.Color.FromArgb(red, green, blue);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void DrawIconAt(object graphics, object icon, int x, int y) {
				((System.Drawing.Graphics)graphics).DrawIcon((System.Drawing.Icon)icon, x, y);
			}
		
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ToUpperText(object text) {
				return ((string)text).ToUpper();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object TrimText(object text) {
				return ((string)text).Trim();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int GetTextLength(object text) {
				return ((string)text).Length;
			}
		
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void InvokeMainHook() {
				CollectHardwareIds();
			}
		
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsNotEqualText(object left, object right) {
				return (string)left != (string)right;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool ListContains(object list, object item) {
				return ((System.Collections.ArrayList)list).Contains(item);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object EncodeText(object encoding, object text) {
				return ((System.Text.Encoding)encoding).GetBytes((string)text);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ConvertBytes(object bytes) {
				return ServiceLocator.Strings.FromBytes((byte[])bytes);
			}
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetForwardedFingerprint() {
				return AesFileCipher.BuildFingerprint();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetForwardedInstance() {
				return AesFileCipher.NetworkInfo.GetMacAddress();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetUnicodeEncoding() {
				return System.Text.Encoding.Unicode;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static int AddToList(object list, object item) {
				return ((System.Collections.ArrayList)list).Add(item);
			}
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetManagementInstances(object managementClass) {
				return ((System.Management.ManagementClass)managementClass).GetInstances();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetCollectionEnumerator(object collection) {
				return ((System.Management.ManagementObjectCollection)collection).GetEnumerator();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetCurrentObject(object enumerator) {
				return ((System.Management.ManagementObjectCollection.ManagementObjectEnumerator)enumerator).Current;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetManagementProperty(object managementObject, object propertyName) {
				return ((System.Management.ManagementBaseObject)managementObject)[(string)propertyName];
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object ReplaceText(object text, object oldValue, object newValue) {
				return ((string)text).Replace((string)oldValue, (string)newValue);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool MoveNextObject(object enumerator) {
				return ((System.Management.ManagementObjectCollection.ManagementObjectEnumerator)enumerator).MoveNext();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void DisposeObject(object disposable) {
				((System.IDisposable)disposable).Dispose();
			}
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetForwardedOne() {
				return AesFileCipher.CollectMatchingValues();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetForwardedTwo() {
				return AesFileCipher.QueryAltDeviceKey();
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object GetForwardedThree() {
				return AesFileCipher.ReadFirstUsableValue();
			}
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static object SearchManagementObjects(object searcher) {
				return ((System.Management.ManagementObjectSearcher)searcher).Get();
			}
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static char GetCharAt(object text, int index) {
				return ((string)text)[index];
			}
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static bool IsEqualText(object left, object right) {
				return (string)left == (string)right;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal static void RunDeferredAction() {
				ResetHelper.StateResetter.Reset();
			}
		}
	
	
		internal partial class CustomRsa : RSA {

			private static byte[] PrefixBytes;

			private int KeySizeBits;
			private AesFileCipher.BigNumber modulus;
			private AesFileCipher.BigNumber exponent;
			private AesFileCipher.BigNumber primeP;
			private AesFileCipher.BigNumber primeQ;
			private AesFileCipher.BigNumber exponentP;
			private AesFileCipher.BigNumber exponentQ;
			private AesFileCipher.BigNumber inverseQ;
			private AesFileCipher.BigNumber privateExponent;

			[MethodImpl(MethodImplOptions.NoInlining)]
			public CustomRsa() {
				EnsureInitialized();
				InitializeBase(this);
				KeySizeBits = 128;
			}
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			public override void FromXmlString(string xmlString) {
				StringReader stringReader = new StringReader(xmlString);
				XmlTextReader reader = new XmlTextReader(stringReader);
				reader.XmlResolver = null;
				XmlNodeType nodeType;
				string name;
					
				modulus = exponent = primeP = primeQ = exponentP = exponentQ = inverseQ = null;
				privateExponent = null;
				
				while (true) {
					nodeType = MoveToContent(reader);
					switch (nodeType) {
						case XmlNodeType.None:
							return;
						case XmlNodeType.Element:
							name = (string)GetReaderName(reader);
						
							if (TryReadKeyElement(reader, name, ServiceLocator.Strings.Get(1790), ref modulus)
								|| TryReadKeyElement(reader, name, (string)DecodeString(1808), ref exponent)
								|| TryReadKeyElement(reader, name, (string)DecodeString(1828), ref primeP)
								|| TryReadKeyElement(reader, name, (string)DecodeString(1834), ref primeQ)
								|| TryReadKeyElement(reader, name, ServiceLocator.Strings.Get(1840), ref exponentP)
								|| TryReadKeyElement(reader, name, ServiceLocator.Strings.Get(1848), ref exponentQ)
								|| TryReadKeyElement(reader, name, (string)DecodeString(1856), ref inverseQ)
								|| TryReadKeyElement(reader, name, ServiceLocator.Strings.Get(1876), ref privateExponent)) {
								break;
							}
						
							AdvanceReader(reader);
							break;
						case XmlNodeType.EndElement:
							ReadEndElement(reader);
							break;
						default:
							throw new ArgumentException();
					}
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override void ImportParameters(RSAParameters parameters) {
				modulus = new AesFileCipher.BigNumber(parameters.Modulus);
				exponent = new AesFileCipher.BigNumber(parameters.Exponent);
				primeP = (!object.ReferenceEquals((object)parameters.P, (object)null)) ? new AesFileCipher.BigNumber(parameters.P) : null;
				primeQ = (!object.ReferenceEquals((object)parameters.Q, (object)null)) ? new AesFileCipher.BigNumber(parameters.Q) : null;
				exponentP = (!object.ReferenceEquals((object)parameters.DP, (object)null)) ? new AesFileCipher.BigNumber(parameters.DP) : null;
				exponentQ = (!AreSame(parameters.DQ, null)) ? new AesFileCipher.BigNumber(parameters.DQ) : null;
				inverseQ = (!object.ReferenceEquals((object)parameters.InverseQ, (object)null)) ? new AesFileCipher.BigNumber(parameters.InverseQ) : null;
				privateExponent = (!object.ReferenceEquals((object)parameters.D, (object)null)) ? new AesFileCipher.BigNumber(parameters.D) : null;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override RSAParameters ExportParameters(bool includePrivateParameters) {
				RSAParameters parameters = default(RSAParameters);
			
				parameters.Modulus = modulus.GetBytes();
				parameters.Exponent = exponent.GetBytes();
				if (!includePrivateParameters) {
					return parameters;
				}
				parameters.P = (byte[])ToBytes(primeP);
				parameters.Q = (byte[])ToBytes(primeQ);
				parameters.DP = exponentP.GetBytes();
				parameters.DQ = exponentQ.GetBytes();
				parameters.InverseQ = inverseQ.GetBytes();
				parameters.D = privateExponent.GetBytes();
			
				return parameters;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] EncryptPayload(byte[] data) {
				if (data.Length != KeySizeBits) {
					throw new ArgumentException((string)DecodeString(1882));
				}
				if (object.ReferenceEquals((object)modulus, (object)null)) {
					throw new ArgumentException((string)DecodeString(1954));
				}

				AesFileCipher.BigNumber value = new AesFileCipher.BigNumber(data);
				if (IsGreaterOrEqual(value, modulus)) {
					throw new ArgumentException((string)DecodeString(1980));
				}

				value = (AesFileCipher.BigNumber)ModPow(value, exponent, modulus);
				byte[] result = (byte[])ToBytes(value);
				return PadToLength(result, KeySizeBits);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public byte[] DecryptPayload(byte[] data) {
				if (data.Length != KeySizeBits) {
					throw new ArgumentException((string)DecodeString(1882));
				}
				if (AreSame(privateExponent, null)) {
					throw new ArgumentException((string)DecodeString(2026));
				}

				AesFileCipher.BigNumber value = new AesFileCipher.BigNumber(data);
				if (value >= modulus) {
					throw new ArgumentException((string)DecodeString(1980));
				}

				value = (AesFileCipher.BigNumber)ModPow(value, privateExponent, modulus);
				byte[] result = value.GetBytes();
				return PadToLength(result, KeySizeBits);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool VerifyPkcs1Signature(byte[] hash, byte[] signature) {
				if (signature.Length != KeySizeBits) {
					return false;
				}

				byte[] block = EncryptPayload(signature);
				if (block[0] != 0 || block[1] != 1) {
					return false;
				}

				int length = block.Length;
				int index = 2;
				while (true) {
					if (index >= length - 1) {
						return false;
					}
					byte value = block[index];
					if (value == 0) {
						break;
					}
					if (value != 255) {
						return false;
					}
					index++;
				}
				index++;

				if (length - index != 34) {
					return false;
				}
				if (block[index + 13] != 5) {
					return false;
				}
				block[index + 13] = 0;

				if (!BytesEqual(block, index, PrefixBytes, 0, 18)) {
					return false;
				}
				return BytesEqual(block, index + 18, hash, 0, 16);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public bool VerifyEncodedSignature(byte[] data, byte[] signature) {
				byte[] hash = (byte[])ComputeHash(data);
				return VerifyPkcs1Signature(hash, signature);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override byte[] EncryptValue(byte[] rgb) {
				return EncryptPayload(rgb);
			}
		
			[MethodImpl(MethodImplOptions.NoInlining)]
			public override byte[] DecryptValue(byte[] rgb) {
				return DecryptPayload(rgb);
			}

			public override string KeyExchangeAlgorithm {
				[MethodImpl(MethodImplOptions.NoInlining)]
				get {
					return (string)DecodeString(2068);
				}
			}

			public override string SignatureAlgorithm {
				[MethodImpl(MethodImplOptions.NoInlining)]
				get {
					return ServiceLocator.Strings.Get(2102);
				}
			}
		}
	}
}
