namespace HardwareInfo {
    using System;
    using System.IO;

    internal sealed partial class AesFileCipher {

        internal sealed partial class EditSession {

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Populate(AesFileCipher.CompressedStream e) {
                AesFileCipher.ReportSection o = (AesFileCipher.ReportSection)GetSection(GetSections(e), DecodeString(12018));
                try {
                    // IsActive is only assigned for a non-empty value, so a missing or empty entry
                    // keeps its current value. Only a failed read or parse forces it to false.
                    if (ReadValue(o, DecodeString(10016)) != null && o.GetValue((string)DecodeString(10016)).Length > 0) {
                        IsActive = ParseFlag(o.GetValue((string)DecodeString(10016)));
                    }
                }
                catch {
                    IsActive = false;
                }
                // Each field below falls back to its own default when the entry is missing or
                // fails to parse. The defaults differ from field to field.
                try {
                    if (o.GetValue((string)DecodeString(10058)) != null) {
                        // The value is read as yyyyMMdd: characters 0-3 are the year, 4-5 the
                        // month and 6-7 the day. A shorter string or an invalid date is swallowed
                        // below, which leaves CreatedAt unchanged.
                        string year = ((string)ReadValue(o, ServiceLocator.Strings.Decode(10058))).Substring(0, 4);
                        string month = ((string)ReadValue(o, ServiceLocator.Strings.Decode(10058))).Substring(4, 2);
                        string day = ((string)ReadValue(o, ServiceLocator.Strings.Decode(10058))).Substring(6, 2);
                        CreatedAt = new DateTime(ParseNumber(year), ParseNumber(month), Convert.ToInt32(day));
                    }
                }
                catch {
                }
                // This read is outside any try block, so a failure here propagates and stops the
                // remaining fields from being populated.
                ApplySessionValue(ActiveSession, ReadValue(o, ServiceLocator.Strings.Decode(8842)));
                try {
                    if (ReadValue(o, DecodeString(11070)) != null) {
                        // bool.Parse accepts only "true" or "false" (case-insensitive, with
                        // surrounding whitespace). Any other text throws and falls back to false.
                        IsSealed = bool.Parse(o.GetValue(ServiceLocator.Strings.Decode(11070)));
                    }
                    else {
                        IsSealed = false;
                    }
                }
                catch {
                    IsSealed = false;
                }
                try {
                    if (ReadValue(o, DecodeString(9860)) != null) {
                        IsEnabled = bool.Parse((string)ReadValue(o, DecodeString(9860)));
                    }
                    else {
                        IsEnabled = false;
                    }
                }
                catch {
                    IsEnabled = false;
                }
                try {
                    if (o.GetValue((string)DecodeString(9898)) != null) {
                        K81sysmeMf = ParseFlag(ReadValue(o, DecodeString(9898)));
                    }
                    else {
                        K81sysmeMf = true;
                    }
                }
                catch {
                    K81sysmeMf = true;
                }
                try {
                    if (ReadValue(o, DecodeString(9936)) != null) {
                        IsAllowed = ParseFlag(o.GetValue((string)DecodeString(9936)));
                    }
                    else {
                        IsAllowed = true;
                    }
                }
                catch {
                    IsAllowed = true;
                }
                try {
                    if (ReadValue(o, ServiceLocator.Strings.Decode(9978)) != null) {
                        IsReadOnly2 = ParseFlag(ReadValue(o, DecodeString(9978)));
                    }
                    else {
                        IsReadOnly2 = true;
                    }
                }
                catch {
                    IsReadOnly2 = true;
                }
                try {
                    if (ReadValue(o, DecodeString(11120)) != null) {
                        IsSubscription = ParseFlag(ReadValue(o, DecodeString(11120)));
                    }
                    else {
                        IsSubscription = false;
                    }
                }
                catch {
                    IsSubscription = false;
                }
                try {
                    if (ReadValue(o, DecodeString(11174)) != null) {
                        // Enum.Parse accepts a member name or a numeric string. A number with no
                        // matching member still parses without error.
                        Kind = (LicenseTerms.TermUnit)Enum.Parse(typeof(LicenseTerms.TermUnit), o.GetValue(ServiceLocator.Strings.Decode(11174)));
                    }
                    else {
                        Kind = LicenseTerms.TermUnit.Trial_Days;
                    }
                }
                catch {
                    Kind = LicenseTerms.TermUnit.Trial_Days;
                }
                try {
                    if (ReadValue(o, ServiceLocator.Strings.Decode(11224)) != null) {
                        Revision = ParseNumber(ReadValue(o, DecodeString(11224)));
                    }
                    else {
                        Revision = 1;
                    }
                }
                catch {
                    Revision = 1;
                }
                try {
                    if (ReadValue(o, DecodeString(10856)) != null) {
                        IsLocked = ParseFlag(ReadValue(o, DecodeString(10856)));
                    }
                    else {
                        IsLocked = false;
                    }
                }
                catch {
                    IsLocked = false;
                }
                try {
                    if (ReadValue(o, DecodeString(10918)) != null) {
                        IsEnabled2 = ParseFlag(o.GetValue(ServiceLocator.Strings.Decode(10918)));
                    }
                    else {
                        IsEnabled2 = true;
                    }
                }
                catch {
                    IsEnabled2 = true;
                }
                // IsEnabled2 defaults to true, so a built payload is used unless the section
                // explicitly turns it off. Only then is the stored bytes value decoded.
                if (IsEnabled2) {
                    Payload = new AesFileCipher.BridgeCalls().BuildPayload();
                }
                else {
                    Payload = (byte[])DecodeBytes(ReadValue(o, DecodeString(12054)));
                }
                try {
                    if (ReadValue(o, DecodeString(10990)) != null) {
                        IsDefault = ParseFlag(ReadValue(o, DecodeString(10990)));
                    }
                    else {
                        IsDefault = false;
                    }
                }
                catch {
                    IsDefault = false;
                }
                try {
                    if (ReadValue(o, DecodeString(10546)) != null) {
                        PageLimit = Convert.ToInt32((string)ReadValue(o, DecodeString(10546)));
                    }
                    else {
                        PageLimit = 1;
                    }
                }
                catch {
                    PageLimit = 1;
                }
                try {
                    if (ReadValue(o, DecodeString(10594)) != null) {
                        GracePeriod = ParseNumber(ReadValue(o, ServiceLocator.Strings.Decode(10594)));
                    }
                    else {
                        GracePeriod = 5;
                    }
                }
                catch {
                    GracePeriod = 5;
                }
                try {
                    // The empty-string fallback applies only when the read throws.
                    CustomerName = (string)ReadValue(o, DecodeString(11974));
                }
                catch {
                    CustomerName = "";
                }
                try {
                    // Bundle is reset first, so a missing or malformed value leaves it null rather
                    // than holding an earlier one.
                    Bundle = null;
                    if (o.GetValue((string)DecodeString(12102)) != null) {
                        string encoded = (string)ReadValue(o, DecodeString(12102));
                        // Each byte is encoded as a three-character group, so 9 characters give 3
                        // bytes; with 10 or 11 characters the leftover characters are ignored.
                        byte[] data = new byte[encoded.Length / 3];
                        for (int i = 0; i < data.Length; i++) {
                            string chunk = encoded.Substring(i * 3, 3);
                            data[i] = ParseByte(chunk);
                        }
                        MemoryStream buffer = new MemoryStream();
                        buffer.Write(data, 0, data.Length);
                        // The stream is rewound so that CompressedStream reads from the first byte
                        // written.
                        buffer.Position = 0L;
                        Bundle = new AesFileCipher.CompressedStream((Stream)buffer);
                    }
                }
                catch {
                }
                try {
                    // The attribute map is emptied before parsing. If reading or splitting the
                    // value throws, it stays empty. A failure inside the loop keeps the pairs
                    // stored so far.
                    Attributes.Clear();
                    string raw = o.GetValue((string)DecodeString(9056));
                    string[] parts = raw.Split(new char[] { '|' });
                    // Pipe-separated parts are read as key/value pairs, so "a|1|b|2" gives two
                    // entries; an odd trailing part has no value and is dropped.
                    for (int i = 0; i < parts.Length / 2; i++) {
                        // Each key and value goes through the same two replacements, in this
                        // order.
                        StoreAttribute(Attributes,
                            parts[i * 2].Replace((string)DecodeString(9012), (string)DecodeString(9006)).Replace((string)DecodeString(9028), (string)DecodeString(2460)),
                            parts[i * 2 + 1].Replace((string)DecodeString(9012), ServiceLocator.Strings.Decode(9006)).Replace(ServiceLocator.Strings.Decode(9028), (string)DecodeString(2460)));
                    }
                }
                catch {
                }
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void Decompress(byte[] e) {
                MemoryStream source = new MemoryStream();
                source.Write(e, 0, e.Length);
                AesFileCipher cipher = new AesFileCipher();
                byte[] plain = cipher.DecryptStreamWithKeys(source, true);
                MemoryStream target = new MemoryStream(plain.Length);
                target.Position = 0L;
                target.Write(plain, 0, plain.Length);
                // The stream is rewound after writing so that the bundle reads the decrypted bytes
                // from the start.
                target.Position = 0L;
                AesFileCipher.CompressedStream bundle = new AesFileCipher.CompressedStream((Stream)target);
                CloseStream(target);
                ApplySettings(bundle);
            }
        }
    }
}
