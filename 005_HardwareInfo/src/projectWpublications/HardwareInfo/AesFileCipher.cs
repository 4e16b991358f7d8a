using System;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Management;

namespace HardwareInfo
{
    internal sealed partial class AesFileCipher
    {
		/// <summary>
		/// Builds the identifier from four sections in a fixed order, then a two-byte tail. Each
		/// section appends two bytes as text, formatted with ResolveValue(996) and followed by the
		/// ResolveValue(990) separator. An excluded source still adds a section, so every flag
		/// combination gives the same number of sections.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string ComposeIdentifier(bool includeIdentifier, bool includeBoard, bool includeSalt, bool includeRegistry)
		{
			string text = "";
			SetMachineKeyStore(true);

			if (includeIdentifier)
			{
				byte[] identifierBytes = ServiceLocator.Strings.TransformBytes(((Encoding)GetUnicodeEncoding()).GetBytes((string)GetIdentifier()));
				text += identifierBytes[3].ToString((string)ResolveValue(996));
				text = (string)ConcatThree(text, identifierBytes[11].ToString(ServiceLocator.Strings.GetString(996)), ResolveValue(990));
			}
			else
			{
				// With no identifier, the text starts from ResolveValue(1004) instead of being
				// empty. The later fallback sections derive their bytes from this text.
				text = (string)ResolveValue(1004);
			}

			if (includeBoard)
			{
				byte[] boardBytes = (byte[])ProtectBytes(GetEncodedBytes(GetUnicodeEncoding(), GetBoardSerial()));
				text = (string)ConcatStrings(text, boardBytes[3].ToString(ServiceLocator.Strings.GetString(996)));
				text = (string)ConcatThree(text, boardBytes[11].ToString((string)ResolveValue(996)), ResolveValue(990));
			}
			else
			{
				// This fallback reads bytes 15 and 7, so the transformed text must be at least 16
				// bytes long. A shorter result throws IndexOutOfRangeException, which this method
				// does not catch.
				byte[] textBytes = ServiceLocator.Strings.TransformBytes((byte[])GetEncodedBytes(GetUnicodeEncoding(), text));
				text = (string)ConcatStrings(text, textBytes[15].ToString((string)ResolveValue(996)));
				text = (string)ConcatThree(text, textBytes[7].ToString(ServiceLocator.Strings.GetString(996)), ServiceLocator.Strings.GetString(990));
			}

			// The else branches hash the text built so far, so reordering or removing any earlier
			// section changes every later section.
			if (includeSalt)
			{
				byte[] saltBytes = (byte[])ProtectBytes(GetEncodedBytes(GetUnicodeEncoding(), GetSalt()));
				text = (string)ConcatStrings(text, saltBytes[3].ToString((string)ResolveValue(996)));
				text = string.Concat(text, saltBytes[11].ToString(ServiceLocator.Strings.GetString(996)), (string)ResolveValue(990));
			}
			else
			{
				byte[] textBytes = (byte[])ProtectBytes(Encoding.Unicode.GetBytes(text));
				text = (string)ConcatStrings(text, textBytes[2].ToString((string)ResolveValue(996)));
				text = (string)ConcatThree(text, textBytes[14].ToString((string)ResolveValue(996)), ServiceLocator.Strings.GetString(990));
			}

			if (includeRegistry)
			{
				byte[] registryBytes = ServiceLocator.Strings.TransformBytes((byte[])GetEncodedBytes(Encoding.Unicode, GetRegistryValue()));
				text = (string)ConcatStrings(text, registryBytes[3].ToString((string)ResolveValue(996)));
				text = (string)ConcatThree(text, registryBytes[11].ToString(ServiceLocator.Strings.GetString(996)), ResolveValue(990));
			}
			else
			{
				byte[] textBytes = ServiceLocator.Strings.TransformBytes(((Encoding)GetUnicodeEncoding()).GetBytes(text));
				text = (string)ConcatStrings(text, textBytes[1].ToString((string)ResolveValue(996)));
				text = string.Concat(text, textBytes[9].ToString(ServiceLocator.Strings.GetString(996)), (string)ResolveValue(990));
			}

			// The tail adds two more bytes with no separator after them.
			byte[] finalBytes = (byte[])ProtectBytes(GetEncodedBytes(GetUnicodeEncoding(), text));
			text = (string)ConcatStrings(text, finalBytes[1].ToString((string)ResolveValue(996)));
			text = (string)ConcatStrings(text, finalBytes[9].ToString((string)ResolveValue(996)));
			return text;
		}

		/// <summary>
		/// Follows the same layout as ComposeIdentifier but swaps which sections use TransformBytes
		/// and which use ProtectBytes. The two methods therefore give different strings for the
		/// same inputs.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string ComposeFallbackIdentifier(bool includeIdentifier, bool includePassword, bool includeSalt, bool includeFirstValue)
		{
			string text = "";
			SetMachineKeyStore(true);

			if (includeIdentifier)
			{
				byte[] identifierBytes = ServiceLocator.Strings.TransformBytes((byte[])GetEncodedBytes(Encoding.Unicode, GetIdentifier()));
				text = (string)ConcatStrings(text, identifierBytes[3].ToString(ServiceLocator.Strings.GetString(996)));
				text = string.Concat(text, identifierBytes[11].ToString((string)ResolveValue(996)), (string)ResolveValue(990));
			}
			else
			{
				text = (string)ResolveValue(1004);
			}

			if (includePassword)
			{
				byte[] passwordBytes = (byte[])ProtectBytes(Encoding.Unicode.GetBytes((string)GetPassword()));
				text = (string)ConcatStrings(text, passwordBytes[3].ToString((string)ResolveValue(996)));
				text = (string)ConcatThree(text, passwordBytes[11].ToString((string)ResolveValue(996)), ServiceLocator.Strings.GetString(990));
			}
			else
			{
				byte[] textBytes = (byte[])ProtectBytes(((Encoding)GetUnicodeEncoding()).GetBytes(text));
				text = (string)ConcatStrings(text, textBytes[15].ToString((string)ResolveValue(996)));
				text = (string)ConcatThree(text, textBytes[7].ToString((string)ResolveValue(996)), ServiceLocator.Strings.GetString(990));
			}

			if (includeSalt)
			{
				byte[] saltBytes = ServiceLocator.Strings.TransformBytes((byte[])GetEncodedBytes(GetUnicodeEncoding(), GetSalt()));
				text = (string)ConcatStrings(text, saltBytes[3].ToString(ServiceLocator.Strings.GetString(996)));
				text = (string)ConcatThree(text, saltBytes[11].ToString(ServiceLocator.Strings.GetString(996)), ServiceLocator.Strings.GetString(990));
			}
			else
			{
				byte[] textBytes = (byte[])ProtectBytes(GetEncodedBytes(GetUnicodeEncoding(), text));
				text = (string)ConcatStrings(text, textBytes[2].ToString(ServiceLocator.Strings.GetString(996)));
				text = string.Concat(text, textBytes[14].ToString((string)ResolveValue(996)), (string)ResolveValue(990));
			}

			if (includeFirstValue)
			{
				// The included branches read bytes 3 and 11, so each source needs at least 12
				// encoded bytes after transformation.
				byte[] valueBytes = ServiceLocator.Strings.TransformBytes((byte[])GetEncodedBytes(GetUnicodeEncoding(), ReadFirstUsableValue()));
				text += valueBytes[3].ToString(ServiceLocator.Strings.GetString(996));
				text = (string)ConcatThree(text, valueBytes[11].ToString((string)ResolveValue(996)), ResolveValue(990));
			}
			else
			{
				byte[] textBytes = (byte[])ProtectBytes(((Encoding)GetUnicodeEncoding()).GetBytes(text));
				text = (string)ConcatStrings(text, textBytes[1].ToString((string)ResolveValue(996)));
				text = (string)ConcatThree(text, textBytes[9].ToString((string)ResolveValue(996)), ServiceLocator.Strings.GetString(990));
			}

			byte[] finalBytes = ServiceLocator.Strings.TransformBytes((byte[])GetEncodedBytes(Encoding.Unicode, text));
			text = (string)ConcatStrings(text, finalBytes[1].ToString((string)ResolveValue(996)));
			text = (string)ConcatStrings(text, finalBytes[9].ToString((string)ResolveValue(996)));
			return text;
		}

		/// <summary>
		/// The result is cached after the first call. SecretReady is set before the query runs, so
		/// a failed or empty lookup is cached as "" and never retried. A re-entrant call during the
		/// query returns Secret before it has been assigned.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string QueryDeviceKey()
		{
			if (SecretReady)
			{
				return Secret;
			}
			SecretReady = true;

			try
			{
				string key = string.Empty;
				ManagementClass managementClass = new ManagementClass((string)ResolveValue(1018));
				ManagementObjectCollection instances = (ManagementObjectCollection)GetInstances2(managementClass);
				ManagementObjectCollection.ManagementObjectEnumerator enumerator = instances.GetEnumerator();
				try
				{
					// Takes the first instance whose key survives the filters below. An exception
					// on one instance is swallowed and the loop moves on to the next one.
					while (MoveNextObject(enumerator))
					{
						ManagementObject item = (ManagementObject)enumerator.Current;
						try
						{
							if (!StringEquals(key, string.Empty))
							{
								continue;
							}
							PropertyDataCollection properties = (PropertyDataCollection)GetProperties(item);
							if (GetPropertyData(properties, ResolveValue(1052)) == null
								|| GetPropertyValue(GetPropertyData(properties, ServiceLocator.Strings.GetString(1052))) == null)
							{
								continue;
							}
							key = GetPropertyValue(GetPropertyData(properties, ResolveValue(1052))).ToString();
							// An instance is rejected by clearing its key, so the loop keeps
							// searching.
							if (key.Length > 0 && key.IndexOf((string)ResolveValue(1078)) >= 0)
							{
								key = "";
							}
							if (GetPropertyData(item.Properties, ResolveValue(1096)) != null
								&& GetPropertyValue(properties[ServiceLocator.Strings.GetString(1096)]) != null
								&& IndexOfString(GetPropertyValue(properties[(string)ResolveValue(1096)]).ToString().ToUpper(), ResolveValue(1118)) >= 0)
							{
								key = "";
							}
							if (properties[(string)ResolveValue(1140)] != null
								&& GetPropertyValue(GetPropertyData(properties, ResolveValue(1140))) != null)
							{
								if (StringEquals(GetPropertyValue(GetPropertyData(properties, ServiceLocator.Strings.GetString(1140))).ToString(), ResolveValue(1170)))
								{
									key = "";
								}
								if (StringEquals(GetPropertyValue(GetPropertyData(properties, ResolveValue(1140))).ToString(), ServiceLocator.Strings.GetString(1180)))
								{
									key = "";
								}
							}
							if (GetStringLength(key) != 0)
							{
								break;
							}
							key = string.Empty;
						}
						catch
						{
						}
					}
				}
				finally
				{
					// The enumerator is disposed even when the loop leaves early through break.
					if (enumerator != null)
					{
						DisposeObject(enumerator);
					}
				}
				if (StringEquals(key, string.Empty))
				{
					key = "";
				}
				Secret = key;
				if (GetStringLength(Secret) > 0)
				{
					// Keeps only the text after the last backslash, so "A\B\C" becomes "C". A key
					// with no backslash is kept whole.
					string[] parts = (string[])SplitString(Secret, new char[] { '\\' });
					Secret = parts[parts.Length - 1];
				}
			}
			catch
			{
				// Any failure outside the per-instance handler leaves an empty key.
				Secret = "";
			}
			return Secret;
		}

		/// <summary>
		/// Mirrors QueryDeviceKey but caches into Salt/SaltReady. It skips the ResolveValue(1096)
		/// check, so it can accept an instance that QueryDeviceKey rejects.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string QueryAltDeviceKey()
		{
			if (SaltReady)
			{
				return Salt;
			}
			SaltReady = true;

			try
			{
				string key = string.Empty;
				ManagementClass managementClass = new ManagementClass(ServiceLocator.Strings.GetString(1018));
				ManagementObjectCollection instances = managementClass.GetInstances();
				ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(instances);
				try
				{
					while (MoveNextObject(enumerator))
					{
						ManagementObject item = (ManagementObject)GetCurrentObject(enumerator);
						try
						{
							if (!StringEquals(key, string.Empty))
							{
								continue;
							}
							PropertyDataCollection properties = (PropertyDataCollection)GetProperties(item);
							if (GetPropertyData(properties, ResolveValue(1052)) == null
								|| GetPropertyValue(GetPropertyData(properties, ResolveValue(1052))) == null)
							{
								continue;
							}
							key = GetPropertyValue(GetPropertyData(item.Properties, ResolveValue(1052))).ToString();
							if (GetStringLength(key) > 0 && IndexOfString(key, ResolveValue(1078)) >= 0)
							{
								key = "";
							}
							if (GetPropertyData(item.Properties, ResolveValue(1140)) != null
								&& properties[ServiceLocator.Strings.GetString(1140)].Value != null)
							{
								if (StringEquals(GetPropertyValue(GetPropertyData(properties, ResolveValue(1140))).ToString(), ResolveValue(1170)))
								{
									key = "";
								}
								if (StringEquals(GetPropertyValue(GetPropertyData(item.Properties, ResolveValue(1140))).ToString(), ResolveValue(1180)))
								{
									key = "";
								}
							}
							if (GetStringLength(key) != 0)
							{
								break;
							}
							key = string.Empty;
						}
						catch
						{
						}
					}
				}
				finally
				{
					if (enumerator != null)
					{
						DisposeObject(enumerator);
					}
				}
				if (StringEquals(key, string.Empty))
				{
					key = "";
				}
				Salt = key;
				if (GetStringLength(Salt) > 0)
				{
					string[] parts = (string[])SplitString(Salt, new char[] { '\\' });
					Salt = parts[parts.Length - 1];
				}
			}
			catch
			{
				Salt = "";
			}
			return Salt;
		}
	}
}
