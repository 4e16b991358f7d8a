/*
 * Holds process-wide licensing state in static fields and exposes it through plain getters and
 * setters, along with four event lists that subscribers join and leave through lock-free
 * compare-and-swap loops. The static constructor sets the defaults once, when the type is first
 * used, and Initialize can later put most of them back. Key checks, key reading and buffer
 * processing are passed through small object-typed helpers to AppLicenseProvider, and resource
 * text comes from ResourceLookup. LoadLicenseFile reads a whole file into memory and sends its
 * bytes through WriteBytes and ProcessBuffer to AppLicenseProvider.Process.
 */
using System;
using System.Collections;
using System.IO;

namespace Licensing
{
    internal partial class LicenseManager2
    {
        /// <summary>
        /// Status flags. Each is false after the static constructor or Initialize runs, and each is
        /// changed here through its own Set method.
        /// </summary>
        private static bool activated;

        private static bool trialExpired;

        private static bool hasLicense;

        private static bool online;

        private static bool licensed;

        private static bool tampered;

        /// <summary>
        /// Counters start at zero. Their setters accept any int, negative values included, without
        /// a range check.
        /// </summary>
        private static int failureCount;

        private static int retryCount;

        private static string keyText;

        private static string hardwareId;

        /// <summary>
        /// Seat counts default to one allowed seat and zero used seats.
        /// </summary>
        private static int maxSeats;

        private static int usedSeats;

        private static int gracePeriod;

        private static LicenseType licenseType;

        private static DateTime expiryDate;

        /// <summary>
        /// Keeps its entries ordered by key. GetFeatureTable hands out this same instance, so
        /// callers who change it change the shared state.
        /// </summary>
        private static SortedList featureTable;

        private static byte[] licenseData;

        /// <summary>
        /// Each event field is null until a handler is added, and becomes null again once its last
        /// handler is removed.
        /// </summary>
        private static StateChangedHandler stateChanged;

        private static ErrorHandler error;

        private static ValidatedHandler validated;

        private static ExpiredHandler expired;

        internal static void Initialize()
        {
            // Resets the same fields the static constructor sets, except keyText and expiryDate,
            // which keep their current values.
            activated = false;
            trialExpired = false;
            hasLicense = false;
            online = false;
            licensed = false;
            tampered = false;
            featureTable = new SortedList();
            licenseData = new byte[0];
            failureCount = 0;
            retryCount = 0;
            // Uses the same resource id that the static constructor uses for both keyText and
            // hardwareId.
            hardwareId = ResourceLookup.GetString(5762);
            maxSeats = 1;
            usedSeats = 0;
            gracePeriod = 1;
            licenseType = LicenseType.Trial_Days;
            CurrentTime();
        }

        internal static DateTime CurrentTime()
        {
            // Returns local time, not UTC, so results follow the machine's time zone setting.
            return DateTime.Now;
        }

        internal static object CombineDelegates(object source, object value)
        {
            // Delegate.Combine returns value itself when source is null, which is how the first
            // handler gets stored. Arguments that are not delegates throw InvalidCastException at
            // the cast.
            return Delegate.Combine((Delegate)source, (Delegate)value);
        }

        internal static object RemoveDelegate(object source, object value)
        {
            // Delegate.Remove takes out the last matching occurrence of value. It returns null
            // when that leaves an empty list, and returns source unchanged when value is not in
            // it.
            return Delegate.Remove((Delegate)source, (Delegate)value);
        }

        internal static object ReadKeyStore()
        {
            return AppLicenseProvider.ReadKey();
        }

        internal static bool ValidateKeyText(object key)
        {
            // A key that is not a string throws InvalidCastException at the cast.
            return AppLicenseProvider.IsValidKey((string)key);
        }

        internal static long GetStreamLength(object stream)
        {
            return ((Stream)stream).Length;
        }

        internal static int ReadStream(object stream, object buffer, int offset, int count)
        {
            // Stream.Read returns how many bytes it actually read, which may be fewer than count.
            return ((Stream)stream).Read((byte[])buffer, offset, count);
        }

        internal static void WriteBytes(object data)
        {
            ProcessBuffer((byte[])data);
        }

        internal static object ComposeStatus(bool first, bool second, bool third, bool fourth)
        {
            return StatusComposer.Compose(first, second, third, fourth);
        }

        internal static object LookupResource(int id)
        {
            return ResourceLookup.GetString(id);
        }

        /// <summary>
        /// Builds a new combined delegate from a snapshot, then publishes it only if the field
        /// still holds that snapshot. Example: thread A reads X and builds X+h. Thread B swaps in Y
        /// first. A's CompareExchange then returns Y rather than X, so A retries from Y and h is
        /// not lost.
        /// </summary>
        public static void AddStateChanged(StateChangedHandler handler)
        {
            StateChangedHandler current;
            StateChangedHandler expected;
            StateChangedHandler updated;
            current = stateChanged;
            while (true)
            {
                expected = current;
                updated = (StateChangedHandler)CombineDelegates(expected, handler);
                current = System.Threading.Interlocked.CompareExchange(ref stateChanged, updated, expected);
                if (object.ReferenceEquals(current, expected))
                {
                    break;
                }
            }
        }

        public static void RemoveStateChanged(StateChangedHandler handler)
        {
            StateChangedHandler current;
            StateChangedHandler expected;
            StateChangedHandler updated;
            current = stateChanged;
            while (true)
            {
                expected = current;
                // Works the same way as the add loop but builds the list without handler. If
                // handler was never added, the swap writes back the same reference and the loop
                // ends.
                updated = (StateChangedHandler)RemoveDelegate(expected, handler);
                current = System.Threading.Interlocked.CompareExchange(ref stateChanged, updated, expected);
                if (object.ReferenceEquals(current, expected))
                {
                    break;
                }
            }
        }

        public static string ReadStoredKey()
        {
            return (string)ReadKeyStore();
        }

        public static void AddError(ErrorHandler handler)
        {
            ErrorHandler current;
            ErrorHandler expected;
            ErrorHandler updated;
            current = error;
            while (true)
            {
                expected = current;
                updated = (ErrorHandler)CombineDelegates(expected, handler);
                current = System.Threading.Interlocked.CompareExchange(ref error, updated, expected);
                // Casting both sides to object makes == compare references, which is the same
                // check as ReferenceEquals in the other loops.
                if ((object)current == (object)expected)
                {
                    break;
                }
            }
        }

        public static void RemoveError(ErrorHandler handler)
        {
            ErrorHandler current;
            ErrorHandler expected;
            ErrorHandler updated;
            current = error;
            while (true)
            {
                expected = current;
                updated = (ErrorHandler)RemoveDelegate(expected, handler);
                current = System.Threading.Interlocked.CompareExchange(ref error, updated, expected);
                if ((object)current == (object)expected)
                {
                    break;
                }
            }
        }

        public static bool KeysEqual(string first, string second)
        {
            return AppLicenseProvider.KeysEqual(first, second);
        }

        public static void AddValidated(ValidatedHandler handler)
        {
            ValidatedHandler current;
            ValidatedHandler expected;
            ValidatedHandler updated;
            current = validated;
            while (true)
            {
                expected = current;
                updated = (ValidatedHandler)CombineDelegates(expected, handler);
                current = System.Threading.Interlocked.CompareExchange(ref validated, updated, expected);
                if (object.ReferenceEquals(current, expected))
                {
                    break;
                }
            }
        }

        public static void RemoveValidated(ValidatedHandler handler)
        {
            ValidatedHandler current;
            ValidatedHandler expected;
            ValidatedHandler updated;
            current = validated;
            while (true)
            {
                expected = current;
                updated = (ValidatedHandler)RemoveDelegate(expected, handler);
                current = System.Threading.Interlocked.CompareExchange(ref validated, updated, expected);
                if (object.ReferenceEquals(current, expected))
                {
                    break;
                }
            }
        }

        public static void ProcessBuffer(byte[] buffer)
        {
            byte[] data = buffer;
            // Both null and empty input are replaced by a one-element array holding a zero byte.
            // Example: new byte[0] reaches Process as { 0 }.
            if (buffer == null || buffer.Length == 0)
            {
                data = new byte[1];
            }
            // A new AppLicenseProvider is created on every call. No provider instance is kept
            // between calls.
            new AppLicenseProvider().Process(data);
        }

        public static void AddExpired(ExpiredHandler handler)
        {
            ExpiredHandler current;
            ExpiredHandler expected;
            ExpiredHandler updated;
            current = expired;
            while (true)
            {
                expected = current;
                // Calls Delegate.Combine directly instead of CombineDelegates. The result is the
                // same.
                updated = (ExpiredHandler)Delegate.Combine(expected, handler);
                current = System.Threading.Interlocked.CompareExchange(ref expired, updated, expected);
                if ((object)current == (object)expected)
                {
                    break;
                }
            }
        }

        public static void RemoveExpired(ExpiredHandler handler)
        {
            ExpiredHandler current;
            ExpiredHandler expected;
            ExpiredHandler updated;
            current = expired;
            while (true)
            {
                expected = current;
                updated = (ExpiredHandler)RemoveDelegate(expected, handler);
                current = System.Threading.Interlocked.CompareExchange(ref expired, updated, expected);
                if ((object)current == (object)expected)
                {
                    break;
                }
            }
        }

        public static bool IsValidLicenseKey(string key)
        {
            return ValidateKeyText(key);
        }

        public static void LoadLicenseFile(string path)
        {
            // FileMode.Open throws when the file does not exist, and FileAccess.Read opens it
            // read-only.
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            // Sizes the buffer to the whole file so that the contents are read in one call.
            byte[] buffer = new byte[GetStreamLength(stream)];
            ReadStream(stream, buffer, 0, buffer.Length);
            // Closes the file before processing, so the handle is released before WriteBytes runs.
            stream.Close();
            WriteBytes(buffer);
        }

        public static bool IsActivated()
        {
            return activated;
        }

        public static void SetActivated(bool value)
        {
            activated = value;
        }

        public static string GetKeyText()
        {
            return keyText;
        }

        public static void SetKeyText(string value)
        {
            keyText = value;
        }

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

        public static bool IsTrialExpired()
        {
            return trialExpired;
        }

        public static void SetTrialExpired(bool value)
        {
            trialExpired = value;
        }

        public static bool HasLicense()
        {
            return hasLicense;
        }

        public static void SetHasLicense(bool value)
        {
            hasLicense = value;
        }

        public static bool IsOnline()
        {
            return online;
        }

        public static void SetOnline(bool value)
        {
            online = value;
        }

        public static bool IsLicensed()
        {
            return licensed;
        }

        public static void SetLicensed(bool value)
        {
            licensed = value;
        }

        public static bool IsTampered()
        {
            return tampered;
        }

        public static void SetTampered(bool value)
        {
            tampered = value;
        }

        public static int GetFailureCount()
        {
            return failureCount;
        }

        public static void SetFailureCount(int value)
        {
            failureCount = value;
        }

        public static int GetRetryCount()
        {
            return retryCount;
        }

        public static void SetRetryCount(int value)
        {
            retryCount = value;
        }

        public static int GetGracePeriod()
        {
            return gracePeriod;
        }

        public static void SetGracePeriod(int value)
        {
            gracePeriod = value;
        }

        public static int GetMaxSeats()
        {
            return maxSeats;
        }

        public static void SetMaxSeats(int value)
        {
            maxSeats = value;
        }

        public static int GetUsedSeats()
        {
            return usedSeats;
        }

        public static void SetUsedSeats(int value)
        {
            usedSeats = value;
        }

        public static LicenseType GetLicenseType()
        {
            return licenseType;
        }

        public static void SetLicenseType(LicenseType value)
        {
            licenseType = value;
        }

        public static byte[] GetLicenseData()
        {
            return licenseData;
        }

        public static void SetLicenseData(byte[] value)
        {
            // Stores the caller's array reference, not a copy, so later changes to that array show
            // up through GetLicenseData.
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

        public static SortedList GetFeatureTable()
        {
            return featureTable;
        }

        public static void SetFeatureTable(SortedList value)
        {
            featureTable = value;
        }

        public static string BuildStatusMessage(bool first, bool second, bool third, bool fourth)
        {
            // The arguments are reordered before they reach StatusComposer.Compose. Example:
            // calling (a, b, c, d) passes (b, d, a, c), so callers must use this method's order,
            // not Compose's.
            return (string)ComposeStatus(second, fourth, first, third);
        }

        private LicenseManager2()
        {
            // Instances can only be created inside the class. Each new one is passed to
            // RegisterInstance.
            RegisterInstance(this);
        }

        static LicenseManager2()
        {
            // Runs once, before the first use of the type, and sets the baseline state that
            // Initialize later mostly restores.
            activated = false;
            trialExpired = false;
            hasLicense = false;
            online = false;
            licensed = false;
            tampered = false;
            failureCount = 0;
            retryCount = 0;
            // keyText and hardwareId both start with the text of resource 5762. One is read
            // through ResourceLookup directly and the other through LookupResource.
            keyText = ResourceLookup.GetString(5762);
            hardwareId = (string)LookupResource(5762);
            maxSeats = 1;
            usedSeats = 0;
            gracePeriod = 1;
            licenseType = LicenseType.Trial_Days;
            // expiryDate is set to the local time at which the type was initialized, not to a
            // computed future date.
            expiryDate = CurrentTime();
            featureTable = new SortedList();
            licenseData = new byte[0];
        }
    }
}
