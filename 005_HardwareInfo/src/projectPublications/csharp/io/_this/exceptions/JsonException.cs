using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace ConfigFiles
{
    internal sealed partial class ReportWriter
    {
        [Serializable]
        internal sealed partial class CsvException : SystemException
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public int GetLineNumber()
            {
                if (reader != null)
                {
                    return GetReaderLine(reader);
                }
                return 0;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public int GetColumnNumber()
            {
                if (reader != null)
                {
                    return reader.GetLine();
                }
                return 0;
            }

            public override string Message
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get
                {
                    if (reader == null)
                    {
                        return base.Message;
                    }
                    return string.Format((IFormatProvider)CultureInfo.InvariantCulture,
                    (string)LookupString(2736), new object[]
                    {
                        base.Message,
                        GetColumnNumber(),
                        GetLineNumber()
                    }
                   );
                }
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public CsvException()
            {
                Initialization.StartupTrigger.Warmup();
                detail = (string)LookupString(2802);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public CsvException(string message, Exception innerException) : base(message, innerException)
            {
                ReportError();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public CsvException(string message) : base(message)
            {
                Initialization.StartupTrigger.Warmup();
                detail = message;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public override void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                base.GetObjectData(info, context);
                if (reader != null)
                {
                    AddIntValue(info, LookupString(2848), reader.GetLine());
                    info.AddValue((string)LookupString(2872), reader.GetColumn());
                }
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            static CsvException()
            {
                EmbeddedResources.ResourceLoader.EnsureRegistered();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int GetReaderLine(object csvReader) { return ((CsvReader)csvReader).GetColumn(); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool IsTrue() { return true; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool IsFalse() { return false; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object LookupString(int id) { return StringResources.Literals.JG2chbRqi(id); }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void ReportError() { Initialization.StartupTrigger.Warmup(); }

            private CsvReader reader;
            private string detail = "";
        }
    }
}
