/*
 * Holds process-wide licensing state in static fields and exposes it through get/set pairs, four
 * event subscription pairs and thin forwarding methods. The static constructor runs the host
 * warmup and loads defaults, and RunStartup later puts most fields back to those defaults. Key
 * checks, hardware id queries and applying license bytes go to HardwareKeyValidator, and key
 * composition goes to ConfigFiles.ReportWriter. LoadLicenseFile reads a whole file and passes its
 * bytes through StoreData to StoreLicenseData. Only the four delegate fields are updated with
 * compare-and-swap; the plain fields are read and written without any locking.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;

namespace XDRO3ktHNba5HKOuK3u
{
	internal partial class LicenseManager
	{
		/// <summary>
		/// These statics are shared by every caller in the process. Their starting values come from
		/// the static constructor, and RunStartup can reset them.
		/// </summary>
		private static bool licensed;
		private static bool trialExpired;
		private static bool developerBuild;
		private static bool networkChecked;
		private static bool activationPending;
		private static bool registrationRequired;
		private static int daysRemaining;
		private static int usageCount;
		private static string licenseKey;
		private static string hardwareId;
		private static int licenseVersion;
		private static int retryCount;
		private static int trialMode;
		private static LicenseConstants.LicenseKind licenseLevel;
		private static DateTime expiryDate;
		private static SortedList licenseEntries;
		private static byte[] licenseData;
		private static ChangeHandler statusChanged;
		private static ErrorHandler errorRaised;
		private static LicenseHandler licenseChanged;
		private static ValidationHandler validationFailed;

		/// <summary>
		/// Resets the flags, counters, level, entries and data to the same defaults the static
		/// constructor uses. Unlike the constructor, it reassigns neither licenseKey nor
		/// expiryDate, so both keep whatever value they had before.
		/// </summary>
		internal static void RunStartup()
		{
			licensed = false;
			trialExpired = false;
			developerBuild = false;
			networkChecked = false;
			activationPending = false;
			registrationRequired = false;
			daysRemaining = 0;
			usageCount = 0;
			// Reads string table entry 5762 directly rather than through ReadResource. The static
			// constructor uses the same entry for both licenseKey and hardwareId.
			hardwareId = ResourceStrings.StringTable.Get(5762);
			licenseVersion = 1;
			retryCount = 0;
			trialMode = 1;
			licenseLevel = LicenseConstants.LicenseKind.Trial_Days;
			GetCurrentTime();
			licenseEntries = new SortedList();
			licenseData = new byte[0];
		}

		/// <summary>
		/// Adds a handler without a lock. It snapshots the field, combines the handler into the
		/// snapshot, then stores the result only if the field still holds that snapshot. If another
		/// thread changed the field in between, CompareExchange returns the newer value, the loop
		/// retries from it, and that thread's update is kept.
		/// </summary>
		public static void AddStatusChanged(ChangeHandler handler)
		{
			ChangeHandler current = statusChanged;
			ChangeHandler previous;
			do
			{
				previous = current;
				ChangeHandler updated = (ChangeHandler)Delegate.Combine(previous, handler);
				current = Interlocked.CompareExchange<ChangeHandler>(ref statusChanged, updated, previous);
			}
			while ((object)current != (object)previous);
		}

		/// <summary>
		/// Uses the same retry loop for removal. Delegate.Remove yields null once the last handler
		/// is gone, so the field can become null again.
		/// </summary>
		public static void RemoveStatusChanged(ChangeHandler handler)
		{
			ChangeHandler current = statusChanged;
			ChangeHandler previous;
			do
			{
				previous = current;
				ChangeHandler updated = (ChangeHandler)Delegate.Remove(previous, handler);
				current = Interlocked.CompareExchange<ChangeHandler>(ref statusChanged, updated, previous);
			}
			while ((object)current != (object)previous);
		}

		public static string ReadHardwareId()
		{
			return (string)GetHardwareIdObject();
		}

		/// <summary>
		/// Same compare-and-swap pattern as AddStatusChanged, but the combine goes through the
		/// object-typed CombineDelegates helper and its result is cast back.
		/// </summary>
		public static void AddErrorRaised(ErrorHandler handler)
		{
			ErrorHandler current = errorRaised;
			ErrorHandler previous;
			do
			{
				previous = current;
				ErrorHandler updated = (ErrorHandler)CombineDelegates(previous, handler);
				current = Interlocked.CompareExchange<ErrorHandler>(ref errorRaised, updated, previous);
			}
			while ((object)current != (object)previous);
		}

		public static void RemoveErrorRaised(ErrorHandler handler)
		{
			ErrorHandler current = errorRaised;
			ErrorHandler previous;
			do
			{
				previous = current;
				ErrorHandler updated = (ErrorHandler)RemoveDelegate(previous, handler);
				current = Interlocked.CompareExchange<ErrorHandler>(ref errorRaised, updated, previous);
			}
			while ((object)current != (object)previous);
		}

		public static bool CompareKeys(string first, string second)
		{
			return HardwareKeyValidator.KeysMatch(first, second);
		}

		public static void AddLicenseChanged(LicenseHandler handler)
		{
			LicenseHandler current = licenseChanged;
			LicenseHandler previous;
			do
			{
				previous = current;
				LicenseHandler updated = (LicenseHandler)CombineDelegates(previous, handler);
				current = Interlocked.CompareExchange<LicenseHandler>(ref licenseChanged, updated, previous);
			}
			while ((object)current != (object)previous);
		}

		public static void RemoveLicenseChanged(LicenseHandler handler)
		{
			LicenseHandler current = licenseChanged;
			LicenseHandler previous;
			do
			{
				previous = current;
				LicenseHandler updated = (LicenseHandler)RemoveDelegate(previous, handler);
				current = Interlocked.CompareExchange<LicenseHandler>(ref licenseChanged, updated, previous);
			}
			while ((object)current != (object)previous);
		}

		/// <summary>
		/// Null or empty input is replaced by a one-element array holding a zero byte, so the
		/// validator never receives null or an empty array. Each call applies the data through a
		/// new HardwareKeyValidator instance.
		/// </summary>
		public static void StoreLicenseData(byte[] data)
		{
			byte[] bytes = data;
			if (data == null || data.Length == 0)
			{
				bytes = new byte[1];
			}
			new HardwareKeyValidator().ApplyLicenseData(bytes);
		}

		public static void AddValidationFailed(ValidationHandler handler)
		{
			ValidationHandler current = validationFailed;
			ValidationHandler previous;
			do
			{
				previous = current;
				ValidationHandler updated = (ValidationHandler)CombineDelegates(previous, handler);
				current = Interlocked.CompareExchange<ValidationHandler>(ref validationFailed, updated, previous);
			}
			while ((object)current != (object)previous);
		}

		public static void RemoveValidationFailed(ValidationHandler handler)
		{
			ValidationHandler current = validationFailed;
			ValidationHandler previous;
			do
			{
				previous = current;
				ValidationHandler updated = (ValidationHandler)RemoveDelegate(previous, handler);
				current = Interlocked.CompareExchange<ValidationHandler>(ref validationFailed, updated, previous);
			}
			while ((object)current != (object)previous);
		}

		public static bool ValidateKey(string key)
		{
			return ValidateKeyObject(key);
		}

		/// <summary>
		/// Opens the file read-only, and FileMode.Open throws if it does not exist. The file's
		/// bytes are read into one buffer, the stream is closed, and the buffer is passed on
		/// through StoreData to StoreLicenseData.
		/// </summary>
		public static void LoadLicenseFile(string path)
		{
			FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
			// The buffer is sized from the stream's long Length, so a file of N bytes gives an
			// N-byte buffer.
			byte[] buffer = new byte[GetStreamLength(stream)];
			stream.Read(buffer, 0, buffer.Length);
			CloseStream(stream);
			StoreData(buffer);
		}

		public static bool GetLicensed()
		{
			return licensed;
		}

		public static void SetLicensed(bool value)
		{
			licensed = value;
		}

		public static string GetLicenseKey()
		{
			return licenseKey;
		}

		public static void SetLicenseKey(string value)
		{
			licenseKey = value;
		}

		/// <summary>
		/// Hardware id is the only state exposed as a property; every other field uses Get/Set
		/// method pairs.
		/// </summary>
		public static string License_HardwareID
		{
			get
			{
				return hardwareId;
			}
			set
			{
				hardwareId = value;
			}
		}

		public static bool GetTrialExpired()
		{
			return trialExpired;
		}

		public static void SetTrialExpired(bool value)
		{
			trialExpired = value;
		}

		public static bool GetDeveloperBuild()
		{
			return developerBuild;
		}

		public static void SetDeveloperBuild(bool value)
		{
			developerBuild = value;
		}

		public static bool GetNetworkChecked()
		{
			return networkChecked;
		}

		public static void SetNetworkChecked(bool value)
		{
			networkChecked = value;
		}

		public static bool GetActivationPending()
		{
			return activationPending;
		}

		public static void SetActivationPending(bool value)
		{
			activationPending = value;
		}

		public static bool GetRegistrationRequired()
		{
			return registrationRequired;
		}

		public static void SetRegistrationRequired(bool value)
		{
			registrationRequired = value;
		}

		public static int GetDaysRemaining()
		{
			return daysRemaining;
		}

		public static void SetDaysRemaining(int value)
		{
			daysRemaining = value;
		}

		public static int GetUsageCount()
		{
			return usageCount;
		}

		public static void SetUsageCount(int value)
		{
			usageCount = value;
		}

		public static int GetTrialMode()
		{
			return trialMode;
		}

		public static void SetTrialMode(int value)
		{
			trialMode = value;
		}

		public static int GetLicenseVersion()
		{
			return licenseVersion;
		}

		public static void SetLicenseVersion(int value)
		{
			licenseVersion = value;
		}

		public static int GetRetryCount()
		{
			return retryCount;
		}

		public static void SetRetryCount(int value)
		{
			retryCount = value;
		}

		public static LicenseConstants.LicenseKind GetLicenseLevel()
		{
			return licenseLevel;
		}

		public static void SetLicenseLevel(LicenseConstants.LicenseKind value)
		{
			licenseLevel = value;
		}

		public static byte[] GetLicenseData()
		{
			return licenseData;
		}

		public static void SetLicenseData(byte[] value)
		{
			licenseData = value;
		}

		public static DateTime GetExpiryDate()
		{
			return expiryDate;
		}

		public static void SetExpiryDate(DateTime value)
		{
			expiryDate = value;
		}

		public static SortedList GetLicenseEntries()
		{
			return licenseEntries;
		}

		public static void SetLicenseEntries(SortedList value)
		{
			licenseEntries = value;
		}

		/// <summary>
		/// The flags are reordered before forwarding: ComposeKeyObject gets (second, fourth, first,
		/// third). For example, ComposeKey(true, false, false, false) arrives as (false, false,
		/// true, false).
		/// </summary>
		public static string ComposeKey(bool first, bool second, bool third, bool fourth)
		{
			return (string)ComposeKeyObject(second, fourth, first, third);
		}

		/// <summary>
		/// Private, so instances can only be created inside this class. The host warmup runs before
		/// the new instance is passed to InitializeInstance.
		/// </summary>
		private LicenseManager()
		{
			InitializeHost();
			InitializeInstance(this);
		}

		/// <summary>
		/// Runs once before first use of the class. It registers embedded resources first, then
		/// warms up the host, and only after that reads string entry 5762 for both licenseKey and
		/// hardwareId. The expiry date starts at the current local time.
		/// </summary>
		static LicenseManager()
		{
			EmbeddedResources.ResourceLoader.EnsureRegistered();
			InitializeHost();
			licensed = false;
			trialExpired = false;
			developerBuild = false;
			networkChecked = false;
			activationPending = false;
			registrationRequired = false;
			daysRemaining = 0;
			usageCount = 0;
			licenseKey = (string)ReadResource(5762);
			hardwareId = (string)ReadResource(5762);
			licenseVersion = 1;
			retryCount = 0;
			trialMode = 1;
			licenseLevel = LicenseConstants.LicenseKind.Trial_Days;
			expiryDate = GetCurrentTime();
			licenseEntries = new SortedList();
			licenseData = new byte[0];
		}

		/// <summary>
		/// Returns local time, not UTC, so expiryDate compares against the machine's local clock.
		/// </summary>
		internal static DateTime GetCurrentTime()
		{
			return DateTime.Now;
		}

		internal static object GetHardwareIdObject()
		{
			return HardwareKeyValidator.QueryHardwareId();
		}

		/// <summary>
		/// Object-typed wrapper around Delegate.Combine. If either argument is null, the other is
		/// returned as it is, which lets the first subscription start from a null field.
		/// </summary>
		internal static object CombineDelegates(object first, object second)
		{
			return Delegate.Combine((Delegate)first, (Delegate)second);
		}

		/// <summary>
		/// Object-typed wrapper around Delegate.Remove. It removes the last matching occurrence of
		/// the handler list, and returns null when nothing remains.
		/// </summary>
		internal static object RemoveDelegate(object source, object value)
		{
			return Delegate.Remove((Delegate)source, (Delegate)value);
		}

		internal static bool ValidateKeyObject(object key)
		{
			return HardwareKeyValidator.IsKeyValid((string)key);
		}

		/// <summary>
		/// Stream.Length needs a seekable stream; a FileStream opened on a regular file supports
		/// seeking.
		/// </summary>
		internal static long GetStreamLength(object stream)
		{
			return ((Stream)stream).Length;
		}

		internal static void CloseStream(object stream)
		{
			((Stream)stream).Close();
		}

		/// <summary>
		/// Casts back to byte[], so the null or empty substitution in StoreLicenseData still
		/// applies.
		/// </summary>
		internal static void StoreData(object data)
		{
			StoreLicenseData((byte[])data);
		}

		/// <summary>
		/// Passes the four flags through unchanged; any reordering has already happened in
		/// ComposeKey.
		/// </summary>
		internal static object ComposeKeyObject(bool first, bool second, bool third, bool fourth)
		{
			return ConfigFiles.ReportWriter.ComputeAlternateToken(first, second, third, fourth);
		}

		internal static void InitializeHost()
		{
			Initialization.StartupTrigger.Warmup();
		}

		/// <summary>
		/// Returns the string table entry as an object, so callers such as the static constructor
		/// cast it to string.
		/// </summary>
		internal static object ReadResource(int id)
		{
			return ResourceStrings.StringTable.Get(id);
		}
	}
}
