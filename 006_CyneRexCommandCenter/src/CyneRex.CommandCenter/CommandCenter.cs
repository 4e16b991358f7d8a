/*
 * Turns string replies from a remote command channel into typed values and wrapper objects, and
 * sends those commands through a per-port message performer. Each conversion method takes the raw
 * reply and a transfer-error flag, and reports failure through its out flag together with a
 * fallback value; a derived converter returns defaults instead and never sets that flag.
 * MemoryObjectParams records each message id in a shared, locked task list while the blocking send
 * runs under a linked timeout and dispose token, and passes every outcome to Performed.
 * RequestTasksIds first probes the link with a test command, then reports a snapshot of pending
 * ids. The file also holds element, event and header string constants, a tracing source, and touch
 * emulation settings that ApplyAcceptableRanges clamps into fixed ranges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Global;
using Global.CyneRex.Json;
using CyneRex.ServiceLocator;
using CyneRex.CommunicationInterfaces;
using CyneRex.InterfacesLibrary.Instance;
using CyneRex.LogLibrary;
using CyneRex.CommandCenter.Transfer;
using CyneRex.CommandCenter.TouchEvents;

namespace CyneRex.CommandCenter
{
    /// <summary>
    /// Holds only compile-time string constants. Because they are const, their values are copied
    /// into calling assemblies when those assemblies compile, so changing a value here needs those
    /// assemblies rebuilt. TAG_FRAME packs two tag names into one string separated by ';'.
    /// </summary>
    public class ZPConst
    {

        /// <summary>
        /// Искать в тексте элемента
        /// </summary>
        public const string SEARCHKIND_TEXT = "text";

        /// <summary>
        /// Искать в атрибуте элемента
        /// </summary>
        public const string SEARCHKIND_NOTEXT = "notext";

        /// <summary>
        /// Искать регулярные выражения
        /// </summary>
        public const string SEARCHKIND_REGEXP = "regexp";

        /// <summary>
        /// Заголовок юзер агента
        /// </summary>
        public const string HTTPHEADER_USER_AGENT = "User-Agent";

        /// <summary>
        /// Заголовок аксепт
        /// </summary>
        public const string HTTPHEADER_ACCEPT = "Accept";

        /// <summary>
        /// Рефэрер
        /// </summary>
        public const string HTTPHEADER_REFERER = "Referer";

        /// <summary>
        /// Тег в коллекции элементов - texbox
        /// </summary>
        public const string TAG_INPUT = "input";

        /// <summary>
        /// Тег в коллекции элементов - radio
        /// </summary>
        public const string TAG_INPUT_RADIO = "input:radio";

        /// <summary>
        /// Тег в коллекции элементов - checkbox
        /// </summary>
        public const string TAG_INPUT_CHECKBOX = "input:checkbox";

        /// <summary>
        /// Тег в коллекции элементов - password
        /// </summary>
        public const string TAG_INPUT_PASSWORD = "input:password";

        /// <summary>
        /// Тег в коллекции элементов - reset
        /// </summary>
        public const string TAG_INPUT_RESET = "input:reset";

        /// <summary>
        /// Тег в коллекции элементов - submit
        /// </summary>
        public const string TAG_INPUT_SUBMIT = "input:submit";

        /// <summary>
        /// Тег в коллекции элементов - hidden
        /// </summary>
        public const string TAG_INPUT_HIDDEN = "input:hidden";

        /// <summary>
        /// Тег в коллекции элементов - image
        /// </summary>
        public const string TAG_INPUT_IMAGE = "input:image";

        /// <summary>
        /// Тег в коллекции элементов - file
        /// </summary>
        public const string TAG_INPUT_FILE = "input:file";

        /// <summary>
        /// Тег в коллекции элементов - button
        /// </summary>
        public const string TAG_INPUT_BUTTON = "input:button";

        /// <summary>
        /// Тег в коллекции элементов - text
        /// </summary>
        public const string TAG_INPUT_TEXT = "input:text";

        /// <summary>
        /// Тег в коллекции элементов - body в WYsIWYG редакторах 
        /// </summary>
        public const string TAG_WYSIWYG_BODY = "wysiwyg:body";

        /// <summary>
        /// Тег в коллекции элементов - div, эмулирующий вывод wysiwyg редактора
        /// </summary>
        public const string TAG_WYSIWYG_DIV = "wysiwyg:div";

        /// <summary>
        /// Тег в коллекции элементов - select
        /// </summary>
        public const string TAG_SELECT = "select";

        /// <summary>
        /// Тег в коллекции элементов - select c мультивыбором
        /// </summary>
        public const string TAG_MULTISELECT = "multiselect";

        /// <summary>
        /// Тег в коллекции элементов - textarea
        /// </summary>
        public const string TAG_TEXTAREA = "textarea";

        /// <summary>
        /// Тег в коллекции элементов - body
        /// </summary>
        public const string TAG_BODY = "body";

        /// <summary>
        /// Тег в коллекции элементов - form
        /// </summary>
        public const string TAG_FORM = "form";

        /// <summary>
        /// Тег в коллекции элементов - anchor
        /// </summary>
        public const string TAG_ANCHOR = "a";

        /// <summary>
        /// Тег в коллекции элементов - frame|iframe
        /// </summary>
        public const string TAG_FRAME = "frame;iframe";

        /// <summary>
        /// Тег в коллекции элементов - image
        /// </summary>
        public const string TAG_IMAGE = "img";

        /// <summary>
        /// Тег в коллекции элементов - button
        /// </summary>
        public const string TAG_BUTTON = "button";

        /// <summary>
        /// Тег в коллекции элементов - div
        /// </summary>
        public const string TAG_DIV = "div";

        /// <summary>
        /// Тег в коллекции элементов - label
        /// </summary>
        public const string TAG_LABEL = "label";

        /// <summary>
        /// Событие onblur
        /// </summary>
        public const string EVENT_ONBLUR = "onblur";

        /// <summary>
        /// Событие onchange
        /// </summary>
        public const string EVENT_ONCHANGE = "onchange";

        /// <summary>
        /// Событие onclick
        /// </summary>
        public const string EVENT_ONCLICK = "onclick";

        /// <summary>
        /// Событие oncontextmenu
        /// </summary>
        public const string EVENT_ONCONTEXTMENU = "oncontextmenu";

        /// <summary>
        /// Событие ondblclick
        /// </summary>
        public const string EVENT_ONDBLCLICK = "ondblclick";

        /// <summary>
        /// Событие onfocus
        /// </summary>
        public const string EVENT_ONFOCUS = "onfocus";

        /// <summary>
        /// Событие onkeydown
        /// </summary>
        public const string EVENT_ONKEYDOWN = "onkeydown";

        /// <summary>
        /// Событие onkeypress
        /// </summary>
        public const string EVENT_ONKEYPRESS = "onkeypress";

        /// <summary>
        /// Событие onkeyup
        /// </summary>
        public const string EVENT_ONKEYUP = "onkeyup";

        /// <summary>
        /// Событие onmousedown
        /// </summary>
        public const string EVENT_ONMOUSEDOWN = "onmousedown";

        /// <summary>
        /// Событие onmousemove
        /// </summary>
        public const string EVENT_ONMOUSEMOVE = "onmousemove";

        /// <summary>
        /// Событие onmouseout
        /// </summary>
        public const string EVENT_ONMOUSEOUT = "onmouseout";

        /// <summary>
        /// Событие onmouseover
        /// </summary>
        public const string EVENT_ONMOUSEOVER = "onmouseover";

        /// <summary>
        /// Событие onmouseup
        /// </summary>
        public const string EVENT_ONMOUSEUP = "onmouseup";

        /// <summary>
        /// Событие onselect
        /// </summary>
        public const string EVENT_ONSELECT = "onselect";

        /// <summary>
        /// Событие onsubmit
        /// </summary>
        public const string EVENT_ONSUBMIT = "onsubmit";

        /// <summary>
        /// Действие обработки диалогового окна - ОК
        /// </summary>
        public const string BUTTON_OK = "ok";

        /// <summary>
        /// Действие обработки диалогового окна - Cancel
        /// </summary>
        public const string BUTTON_CANCEL = "cancel";

        /// <summary>
        /// Действие обработки диалогового окна - ничего не делать
        /// </summary>
        public const string BUTTON_NONE = "ignore";

    }

/// <summary>
/// Every converter follows one contract: a true transferError always forces errorDetected to true,
/// and a failed conversion returns a fallback (-1, false, an empty array, an Empty struct or null)
/// instead of throwing. Callers must read errorDetected, because several fallbacks are also valid
/// results. Deriving from MarshalByRefObject lets an instance be used by reference across
/// application domain boundaries.
/// </summary>
public class ZPConverter : MarshalByRefObject
{
    /// <summary>
    /// The input string comes back unchanged whether or not an error is flagged, so on a transfer
    /// error the caller still gets the raw reply text; only errorDetected tells the two cases
    /// apart.
    /// </summary>
    internal virtual string ConvertToString(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        if (transferError)
        {
            errorDetected = true;
            return str;
        }
        errorDetected = false;
        return str;
    }

    /// <summary>
    /// Items are joined by the three-character separator "$$$", and empty pieces are kept. For
    /// example "a$$$$$$b" yields ["a", "", "b"]. A null or empty reply gives an empty array with no
    /// error, unlike the scalar converters, which treat an empty reply as an error.
    /// </summary>
    internal virtual string[] ConvertToStringArray(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        if (transferError)
        {
            errorDetected = true;
            return new string[0];
        }
        try
        {
            if (string.IsNullOrEmpty(str))
            {
                return new string[0];
            }
            return str.Split(new[] { "$$$" }, StringSplitOptions.None);
        }
        catch
        {
            errorDetected = true;
            return new string[0];
        }
    }

    /// <summary>
    /// Returns -1 as the error value, but -1 is also a legal parsed value, so callers must check
    /// errorDetected. An empty string is an error. Convert.ToInt32 uses the current culture and
    /// throws on text such as "1.5", which the catch turns into -1 with the flag set. A null string
    /// is not equal to string.Empty and Convert.ToInt32 turns it into 0 without an error.
    /// </summary>
    internal virtual int ConvertToInt(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        try
        {
            if (transferError)
            {
                errorDetected = true;
                return -1;
            }
            if (str == string.Empty)
            {
                errorDetected = true;
                return -1;
            }
            errorDetected = false;
            return Convert.ToInt32(str);
        }
        catch { errorDetected = true; return -1; }
    }

    internal virtual double ConvertToDouble(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        try
        {
            if (transferError)
            {
                errorDetected = true;
                return -1;
            }
            if (str == string.Empty)
            {
                errorDetected = true;
                return -1;
            }
            errorDetected = false;
            // The invariant-culture parse is tried first so that replies formatted with a dot
            // decimal separator read the same on every machine.
            if (double.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out var result))
            {
                return result;
            }
            return Convert.ToDouble(str);
        }
        catch { errorDetected = true; return -1; }
    }

    /// <summary>
    /// Uses the same "$$$" separator as ConvertToStringArray, but every piece must parse, or the
    /// whole result becomes an empty array with the error set. For example "1$$$2$$$3" gives [1, 2,
    /// 3], while "1$$$x" or "1$$$$$$2" (which holds an empty piece) gives an empty array and
    /// errorDetected true.
    /// </summary>
    internal virtual int[] ConvertToIntArray(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        if (transferError)
        { errorDetected = true; return new int[0]; }
        try
        {
            if (string.IsNullOrEmpty(str))
                return new int[0];
            return str.Split(new[] { "$$$" }, StringSplitOptions.None).Select(s => Convert.ToInt32(s)).ToArray();

        }
        catch { errorDetected = true; return new int[0]; }
    }

    /// <summary>
    /// Convert.ToBoolean accepts "True" or "false" in any letter case and ignores surrounding
    /// whitespace. Text such as "1" throws and is reported as false with the error set. Since false
    /// is both a real answer and the error value, the flag decides which one the caller got.
    /// </summary>
    internal virtual bool ConvertToBoolean(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        try
        {
            if (transferError)
            {
                errorDetected = true;
                return false;
            }
            if (str == string.Empty)
            {
                errorDetected = true;
                return false;
            }
            errorDetected = false;
            return Convert.ToBoolean(str);
        }
        catch { errorDetected = true; return false; }
    }

    /// <summary>
    /// Expects "x:y" with exactly two colon-separated integers. For example "10:20" gives Point(10,
    /// 20). "10:20:30" has three parts and gives Point.Empty with the error set, and a non-numeric
    /// part throws into the catch with the same result.
    /// </summary>
    internal virtual Point ConvertToPoint(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        try
        {
            if (transferError)
            {
                errorDetected = true;
                return Point.Empty;
            }
            char[] charSeparators = new char[] { ':' };
            if (str == string.Empty)
            {
                errorDetected = true;
                return Point.Empty;
            }
            string[] parts = str.Split(charSeparators);
            if (parts.Length == 2)
            {
                errorDetected = false;
                return new Point(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]));
            }
            errorDetected = true;
            return Point.Empty;
        }
        catch { errorDetected = true; return Point.Empty; }
    }

    /// <summary>
    /// Always returns the constructed wrapper, even on error. Failure is flagged when the wrapper's
    /// own ErrorDetected is set or when the transfer failed. The converter hands itself to the
    /// wrapper's constructor, so a derived converter is the one the wrapper receives.
    /// </summary>
    internal virtual HtmlElement ConvertToHe(string str, string address, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        var result = new HtmlElement(str, address, transfer, this);
        if (result.ErrorDetected || transferError)
        {
            errorDetected = true;
            return result;
        }
        errorDetected = false;
        return result;
    }

    /// <summary>
    /// Follows the same pattern as ConvertToHe: the Document wrapper is returned in every case, and
    /// the flag combines its ErrorDetected with transferError.
    /// </summary>
    internal virtual Document ConvertToDocument(string str, string address, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        var result = new Document(str, address, transfer, this);
        if (result.ErrorDetected || transferError)
        {
            errorDetected = true;
            return result;
        }
        errorDetected = false;
        return result;
    }

    internal virtual Tab ConvertToTab(string str, string address, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        var result = new Tab(str, address, transfer, this);
        if (result.ErrorDetected || transferError)
        {
            errorDetected = true; return result;
        }
        errorDetected = false;
        return result;
    }

    internal virtual HtmlElementCollection ConvertToHECollection(string str, string address, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        var result = new HtmlElementCollection(str, address, transfer, this);
        if (result.ErrorDetected || transferError)
        {
            errorDetected = true; return result;
        }
        errorDetected = false;
        return result;
    }

    internal virtual DocumentCollection ConvertToDocumentCollection(string str, string address, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        var result = new DocumentCollection(str, address, transfer, this);
        if (result.ErrorDetected || transferError)
        {
            errorDetected = true; return result;
        }
        errorDetected = false;
        return result;
    }

    /// <summary>
    /// Splits the reply on ';' and builds one Tab per piece, so "a;b" gives two tabs and a trailing
    /// ';' adds a tab with an empty id. An empty string is an error with an empty array. A null
    /// string throws in Split and the catch returns an empty array with the error set.
    /// </summary>
    internal virtual Tab[] ConvertToTabArray(string str, string address, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        var result = new List<Tab>();
        char[] charSeparators = new char[] { ';' };
        try
        {
            if (str == string.Empty)
            {
                errorDetected = true;
                return new Tab[0];
            }
            var parts = str.Split(charSeparators);
            result.AddRange(parts.Select(id => new Tab(id, address, transfer, this)));
        }
        catch
        {
            errorDetected = true;
            return new Tab[0];
        }
        return result.ToArray();
    }

    /// <summary>
    /// Unlike the other wrapper converters, this one builds the Instance from the string and
    /// address alone; neither the transfer nor the converter is passed on.
    /// </summary>
    internal virtual Instance ConvertToInstance(string str, string address, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        var result = new Instance(str, address);
        if (result.ErrorDetected || transferError)
        {
            errorDetected = true;
            return result;
        }
        errorDetected = false;
        return result;
    }

    /// <summary>
    /// All or nothing: the first piece whose Instance reports an error discards everything built so
    /// far and returns an empty array. Split always yields at least one piece, so transferError is
    /// checked on the first pass of the loop even for an empty string. A null string throws in
    /// Split and falls through to the empty array after the catch.
    /// </summary>
    internal virtual Instance[] ConvertToInstanceArray(string str, string address, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        try
        {
            var parts = str.Split(';');
            List<Instance> result = new List<Instance>();
            foreach (var item in parts)
            {
                var instance = new Instance(item, address);
                if (instance.ErrorDetected || transferError)
                {
                    errorDetected = true;
                    return new Instance[0];
                }
                result.Add(instance);
            }
            return result.ToArray();
        }
        catch
        {
            errorDetected = true;
        }

        return new Instance[0];
    }

    /// <summary>
    /// Decodes base64 image bytes. Image.FromStream needs its stream for as long as that image is
    /// used, so it is copied into a new Bitmap; the copy stays usable after the using block
    /// disposes the MemoryStream. Bad base64 or bad image data returns null with the error set.
    /// </summary>
    internal virtual Bitmap ConvertToBitmap(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        if (transferError)
        {
            errorDetected = true;
        }
        else
        {
            errorDetected = false;
            try
            {
                using (var mem = new MemoryStream(Convert.FromBase64String(str)))
                {
                    return new Bitmap(Image.FromStream(mem));
                }
            }
            catch
            {
                errorDetected = true;
            }
        }
        return null;
    }

    /// <summary>
    /// The parameter named result is the base64 input. A transfer error or undecodable text gives
    /// null with the error set. A null input makes FromBase64String throw, and the catch treats
    /// that the same way.
    /// </summary>
    internal virtual byte[] ConvertToByteArray(string result, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        if (transferError)
        {
            errorDetected = true;
            return null;
        }
        try
        {
            return Convert.FromBase64String(result);
        }
        catch
        {
            errorDetected = true;
            return null;
        }
    }

    /// <summary>
    /// Expects "x:y:width:height" with four colon-separated integers. For example "0:0:100:50"
    /// gives a 100 by 50 rectangle at the origin. Any other part count gives Rectangle.Empty with
    /// the error set.
    /// </summary>
    internal virtual Rectangle ConvertToRectangle(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        try
        {
            if (transferError)
            {
                errorDetected = true;
                return Rectangle.Empty;
            }
            char[] charSeparators = new char[] { ':' };
            if (str == string.Empty)
            {
                errorDetected = true;
                return Rectangle.Empty;
            }
            string[] parts = str.Split(charSeparators);
            if (parts.Length == 4)
            {
                errorDetected = false;
                return new Rectangle(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]), Convert.ToInt32(parts[2]), Convert.ToInt32(parts[3]));
            }
            errorDetected = true;
            return Rectangle.Empty;
        }
        catch { errorDetected = true; return Rectangle.Empty; }
    }

    /// <summary>
    /// The first four characters tag the type and the rest is the value. For example "BOOLtrue"
    /// gives true, "_INT42" gives 42 and "_STRabc" gives "abc". An unknown tag returns null with
    /// the error set. A reply shorter than four characters throws in Substring, and the catch does
    /// the same.
    /// </summary>
    internal virtual object ConvertToPreferenceObject(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        try
        {
            if (transferError || str == string.Empty)
            {
                errorDetected = true;
                return null;
            }
            errorDetected = false;
            var type = str.Substring(0, 4);
            var valueString = str.Substring(4);
            switch (type)
            {
                case ("BOOL"): return bool.Parse(valueString);
                case ("_INT"): return int.Parse(valueString);
                case ("_STR"): return valueString;
                default:
                    errorDetected = true;
                    return null;
            }
        }
        catch { errorDetected = true; return null; }
    }

    /// <summary>
    /// Shared instance for callers that need no instance of their own; the field is static
    /// readonly, so the reference never changes after type initialization.
    /// </summary>
    internal static readonly ZPConverter Default = new ZPConverter();


    /// <summary>
    /// Deserializes a JSON array of Extension and calls Init on each item with the given instance
    /// before returning, so callers get extensions already bound to it. JSON "null" deserializes to
    /// null and is reported as an error. An exception from parsing or from any Init call discards
    /// the whole array and returns null.
    /// </summary>
    internal virtual IExtension[] ConvertToExtensionArray(string str, CommandTransfer transfer, Instance instance, bool transferError, out bool errorDetected)
    {
        try
        {
            if (transferError || str == string.Empty)
            {
                errorDetected = true;
                return null;
            }
            errorDetected = false;
            Extension[] extensionArray = JsonConvert.DeserializeObject<Extension[]>(str);
            if (extensionArray != null)
            {
                foreach (var item in extensionArray)
                {
                    item.Init(instance);
                }
                return extensionArray;
            }
            errorDetected = true;
            return null;
        }
        catch
        {
            errorDetected = true;
            return null;
        }
    }

    /// <summary>
    /// Single-object form of ConvertToExtensionArray: the extension is bound to the instance
    /// through Init before it is returned, and a null or failed deserialization returns null with
    /// the error set.
    /// </summary>
    internal virtual IExtension ConvertToExtension(string str, CommandTransfer transfer, Instance instance, bool transferError, out bool errorDetected)
    {
        try
        {
            if (transferError || str == string.Empty)
            {
                errorDetected = true;
                return null;
            }
            errorDetected = false;
            Extension extension = JsonConvert.DeserializeObject<Extension>(str);
            if (extension != null)
            {
                extension.Init(instance);
                return extension;
            }
            errorDetected = true;
            return null;
        }
        catch
        {
            errorDetected = true;
            return null;
        }
    }

    /// <summary>
    /// Deserializes the reply as a ScrollData object. Empty input, a transfer error, JSON "null" or
    /// a parse exception all give null with errorDetected true.
    /// </summary>
    internal virtual IScrollData ConvertToScrollData(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        try
        {
            if (transferError || str == string.Empty)
            {
                errorDetected = true;
                return null;
            }
            errorDetected = false;
            ScrollData scrollData = JsonConvert.DeserializeObject<ScrollData>(str);
            if (scrollData != null)
            {
                return scrollData;
            }
            errorDetected = true;
            return null;
        }
        catch
        {
            errorDetected = true;
            return null;
        }
    }
}

/// <summary>
/// Overrides every conversion so that errorDetected is always false. The scalar and string-array
/// methods ignore their input and return zero, false, an empty string, an empty array or
/// Point.Empty. The wrapper, base64, rectangle, preference and JSON methods still parse the input
/// but return defaults or null where the base class would flag an error.
/// </summary>
internal class ZPEmptyConverter : ZPConverter
{
    /// <summary>
    /// Returns string.Empty whatever str holds, so a real reply passed through this converter is
    /// dropped.
    /// </summary>
    internal override string ConvertToString(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        return string.Empty;
    }

    internal override string[] ConvertToStringArray(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        return new string[0];
    }

    /// <summary>
    /// Returns 0 rather than the base class's -1, so a caller here cannot tell a parsed zero from
    /// no value at all.
    /// </summary>
    internal override int ConvertToInt(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        return 0;
    }

    internal override double ConvertToDouble(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        return 0;
    }

    internal override int[] ConvertToIntArray(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        return new int[0];
    }

    internal override bool ConvertToBoolean(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        return false;
    }

    internal override Point ConvertToPoint(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        return Point.Empty;
    }

    /// <summary>
    /// Builds the wrapper from the input without looking at transferError or the wrapper's
    /// ErrorDetected, and passes this converter on to the wrapper.
    /// </summary>
    internal override HtmlElement ConvertToHe(string str, string address, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        return new HtmlElement(str, address, transfer, this);
    }

    internal override Document ConvertToDocument(string str, string address, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        return new Document(str, address, transfer, this);
    }

    internal override Tab ConvertToTab(string str, string address, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        return new Tab(str, address, transfer, this);
    }

    internal override HtmlElementCollection ConvertToHECollection(string str, string address, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        return new HtmlElementCollection(str, address, transfer, this);
    }

    internal override DocumentCollection ConvertToDocumentCollection(string str, string address, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        return new DocumentCollection(str, address, transfer, this);
    }

    /// <summary>
    /// Same splitting as the base version: "a;b" still gives two tabs, while an empty or null reply
    /// quietly returns an empty array.
    /// </summary>
    internal override Tab[] ConvertToTabArray(string str, string address, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        var result = new List<Tab>();
        char[] charSeparators = new char[] { ';' };
        try
        {
            if (str == string.Empty)
            {
                return new Tab[0];
            }
            var parts = str.Split(charSeparators);
            result.AddRange(parts.Select(id => new Tab(id, address, transfer, this)));
        }
        catch
        {
            return new Tab[0];
        }
        return result.ToArray();
    }

    /// <summary>
    /// Returns a new EmptyInstance, which ignores the string and address it was called with.
    /// </summary>
    internal override Instance ConvertToInstance(string str, string address, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        return new EmptyInstance();
    }

    /// <summary>
    /// Makes one EmptyInstance per ';'-separated piece, so "a;b;c" gives three and an empty string
    /// gives one. The returned array is an EmptyInstance[] seen as Instance[] through array
    /// covariance, so storing a plain Instance into it throws ArrayTypeMismatchException.
    /// </summary>
    internal override Instance[] ConvertToInstanceArray(string str, string address, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        try
        {
            var parts = str.Split(';');
            var result = new List<EmptyInstance>();
            foreach (var item in parts)
            {
                result.Add(new EmptyInstance());
            }
            return result.ToArray();
        }
        catch { }
        return new EmptyInstance[0];
    }

    /// <summary>
    /// Decodes and copies the image just as the base version does, even when transferError is set.
    /// Any failure returns null without a flag.
    /// </summary>
    internal override Bitmap ConvertToBitmap(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        try
        {
            using (var mem = new MemoryStream(Convert.FromBase64String(str)))
            {
                return new Bitmap(Image.FromStream(mem));
            }
        }
        catch { }
        return null;
    }

    /// <summary>
    /// Returns null on a transfer error or undecodable base64, with errorDetected left false, so a
    /// null result is the only sign of failure here.
    /// </summary>
    internal override byte[] ConvertToByteArray(string result, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        if (transferError)
        {
            return null;
        }
        try
        {
            return Convert.FromBase64String(result);
        }
        catch { }
        return null;
    }

    /// <summary>
    /// Parses "x:y:width:height" like the base version. A transfer error, empty input, wrong part
    /// count or parse failure all end in Rectangle.Empty, which is the only sign of failure here.
    /// </summary>
    internal override Rectangle ConvertToRectangle(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        try
        {
            if (transferError)
            {
                return Rectangle.Empty;
            }
            char[] charSeparators = new char[] { ':' };
            if (str == string.Empty)
            {
                return Rectangle.Empty;
            }
            string[] parts = str.Split(charSeparators);
            if (parts.Length == 4)
            {
                errorDetected = false;
                return new Rectangle(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]), Convert.ToInt32(parts[2]), Convert.ToInt32(parts[3]));
            }
        }
        catch { }
        return Rectangle.Empty;
    }

    /// <summary>
    /// Same four-character type tags as the base version. An unknown tag falls out of the switch
    /// and, like a short string or a parse failure, yields null with no flag set.
    /// </summary>
    internal override object ConvertToPreferenceObject(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        try
        {
            if (transferError || str == string.Empty)
            {
                return null;
            }
            var type = str.Substring(0, 4);
            var valueString = str.Substring(4);
            switch (type)
            {
                case ("BOOL"): return bool.Parse(valueString);
                case ("_INT"): return int.Parse(valueString);
                case ("_STR"): return valueString;
            }
        }
        catch { }
        return null;
    }


    /// <summary>
    /// Deserializes and binds each extension with Init, like the base version. A transfer error,
    /// empty input, JSON "null" or any exception gives null, which the caller cannot tell from a
    /// failure through the flag.
    /// </summary>
    internal override IExtension[] ConvertToExtensionArray(string str, CommandTransfer transfer, Instance instance, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        try
        {
            if (transferError || str == string.Empty)
            {
                return null;
            }
            Extension[] extensionArray = JsonConvert.DeserializeObject<Extension[]>(str);
            if (extensionArray != null)
            {
                foreach (var item in extensionArray)
                {
                    item.Init(instance);
                }
                return extensionArray;
            }
        }
        catch { return null; }
        return null;
    }

    /// <summary>
    /// Same as the base single-extension conversion, except that a null result is never accompanied
    /// by errorDetected.
    /// </summary>
    internal override IExtension ConvertToExtension(string str, CommandTransfer transfer, Instance instance, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        try
        {
            if (transferError || str == string.Empty)
            {
                return null;
            }
            Extension extension = JsonConvert.DeserializeObject<Extension>(str);
            if (extension != null)
            {
                extension.Init(instance);
                return extension;
            }
        }
        catch { return null; }
        return null;
    }

    /// <summary>
    /// Returns the deserialized ScrollData, or null on a transfer error, empty input, JSON "null"
    /// or a parse exception, always with errorDetected false.
    /// </summary>
    internal override IScrollData ConvertToScrollData(string str, CommandTransfer transfer, bool transferError, out bool errorDetected)
    {
        errorDetected = false;
        try
        {
            if (transferError || str == string.Empty)
            {
                return null;
            }
            ScrollData scrollData = JsonConvert.DeserializeObject<ScrollData>(str);
            if (scrollData != null)
            {
                return scrollData;
            }
        }
        catch { return null; }
        return null;
    }
}

}

namespace CyneRex.CommandCenter.Transfer
{

    /// <summary>
    /// Holds one ActivitySource named "CyneRex.CommandCenter" with an empty version string.
    /// ActivityListener instances subscribe by that name, and StartActivity on a source with no
    /// listening subscriber returns null.
    /// </summary>
    internal static class CommandCenterTracing
    {
        public static readonly ActivitySource Source = new ActivitySource("CyneRex.CommandCenter", "");
    }
}

namespace CyneRex.CommandCenter.Transfer
{
    /// <summary>
    ///   Переданный параметр - уже интерфейс запущенного процесса на основе мемори объекта
    /// </summary>
    public partial class MemoryObjectParams : TransferParams, IDisposable
    {
        /// <summary>
        /// Created by _factory for Port in the constructor and set to null on Dispose, so a send
        /// after disposal has no performer to call.
        /// </summary>
        private CommunicationInterfaces.IMessagePerformer _messagePerformer;

        /// <summary>
        /// Kept after construction because Dispose must hand the port back through Release.
        /// </summary>
        private CommunicationInterfaces.IMessagePerformerFactory _factory;

        /// <summary>
        /// Used by RequestTasksIds to read the connection-test reply as a boolean.
        /// </summary>
        private ZPConverter _zpConverter = null;

        public CommunicationInterfaces.IMessagePerformer MessagePerformer => _messagePerformer;

        /// <summary>
        /// Информация о задачах обработки на конечном сервере.
        /// Зарегистрировавшись - нам придут события.
        /// </summary>
        protected SortedList<Guid, string> _tasks = new SortedList<Guid, string>();

        /// <summary>        
        /// Используем простую блокировку 
        /// - контроль над регистрируемыми, обрабатываемыми задачами 
        /// - остановка всех задач и отмена ждущих на выходе.        
        /// </summary>
        protected readonly object _tasksSync = new object();

        /// <summary>
        /// Timeout in seconds for one send. The constructor replaces the initial value with the
        /// configured setting, which is never below 10.
        /// </summary>
        protected int _operationTimeout = 10;

        /// <summary>
        /// Cancelled in Dispose. Each send links its own token to this one, so disposing cancels
        /// every send still in flight.
        /// </summary>
        private readonly System.Threading.CancellationTokenSource _cts = new CancellationTokenSource();

        /// <summary>
        /// Создает экземпляр типа <see cref="MemoryObjectParams"/>
        /// По сути является логическим (в плане взаимодействия)
        ///   представлением удаленного элемента 
        /// </summary>
        /// <param name="parent">Ссылка на родительский <see cref="CommandTransfer"/></param>
        /// <param name="url">Адрес службы, например "127.0.0.1"</param>
        /// <param name="port">Порт, например 12345</param>        
        /// <param name="address">
        /// Адрес внутреннего ресурса удаленного сервера, например BotChrome.Instance
        /// </param>                
        /// <remarks>
        /// Адрес в конструктор указываем обязательно, 
        /// для совместимости со старым механизмом передачи команд        
        /// </remarks>        
        public MemoryObjectParams(CommandTransfer parent, string url, int port, string address)
        {
            Parent = parent;
            Url = url;
            Port = port;
            Address = address;
            FullAddress = string.Format("{0}/{1}/{2}", url, port, address);

            // The factory comes from the service locator and creates one message performer for
            // this port; the same factory releases that port on Dispose.
            _factory = ServiceLocator.ZServiceLocator.Resolve<CommunicationInterfaces.IMessagePerformerFactory>();
            _messagePerformer = _factory.Create(port);

            // Reads the timeout with 10 as its default, and values below 10 are raised to 10. For
            // example a setting of 5 gives 10 seconds, while 30 stays 30.
            var operationTimeout = GlobalSettings.Settings.ReadSetting<int>("Instance", "Main", "OperationCallTimeout", 10, false);
            if (operationTimeout < 10)
                operationTimeout = 10;
            _operationTimeout = operationTimeout;

            _zpConverter = new ZPConverter();
        }

        /// <summary>
        /// Удаленный вызов (без конвертации)
        /// </summary>        
        public override void SendMessage(string message, Guid id)
        {
            // Clears the caller's synchronization context for the whole send and restores it in
            // the outer finally, so code run inside the blocking call sees no context.
            var currentCtx = System.Threading.SynchronizationContext.Current;
            if (currentCtx != null)
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            }

            CancellationTokenSource defaultTimeout = null;
            CancellationTokenSource cts = null;
            try
            {
                // контроль таймаута запроса
                defaultTimeout = new CancellationTokenSource(TimeSpan.FromSeconds(this._operationTimeout));
                // The linked token is cancelled when either the per-call timeout elapses or
                // Dispose cancels _cts. With the minimum timeout, a send is cancelled after 10
                // seconds.
                cts = CancellationTokenSource.CreateLinkedTokenSource(_cts.Token, defaultTimeout.Token);

                // The id is recorded under the lock so that RequestTasksIds can report it while
                // the send is running. A duplicate id keeps its first message, and the entry is
                // dropped as soon as any send with that id finishes.
                lock (this._tasksSync)
                {
                    try
                    {
                        if (_tasks.ContainsKey(id) == false)
                        {
                            _tasks.Add(id, message);
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.Debug(ex, "Error in MessagePerformer.IDuplexMessageService.SendMessage adds task");
                    }
                }

                try
                {
                    // Performed receives the reply on success. Any exception from the performer,
                    // including cancellation or timeout, is caught here instead, and Performed
                    // receives an empty string, so each id always gets a completion.
                    string result = _messagePerformer.SendMessage(message, Port, cts.Token);
                    Performed(result, Port, id);
                }
                catch (Exception ex)
                {
                    _log.Debug(ex, "Error in MessagePerformer.IDuplexMessageService.SendMessage");
                    Performed(string.Empty, Port, id);
                }
                finally
                {
                    lock (this._tasksSync)
                    {
                        try
                        {
                            // SortedList.Remove does not throw for a missing key, so removing an
                            // id already dropped by another send with the same id simply returns.
                            _tasks.Remove(id);
                        }
                        catch (Exception ex)
                        {
                            _log.Debug(ex, "Error in MessagePerformer.IDuplexMessageService.SendMessage removes task");
                        }
                    }
                }
            }
            catch (AggregateException agEx)
            {
                // Unwraps the aggregate and rethrows its first inner exception, logging
                // cancellations apart from other errors, so callers see the underlying error
                // rather than the wrapper.
                var ex = agEx.InnerException;
                if (ex is OperationCanceledException)
                {
                    _log.Debug(ex, "Error in MessagePerformer.SendMessage call was canceled");
                }
                else
                {
                    _log.Debug(ex, "Error in MessagePerformer.SendMessage call has error");
                }

                throw ex;
            }
            catch (OperationCanceledException tcEx)
            {
                _log.Debug(tcEx, "Error in MessagePerformer.SendMessage call was canceled");
                throw;
            }
            finally
            {
                // The linked source is disposed before the timeout source it depends on, and then
                // the caller's synchronization context is restored.
                cts?.Dispose();
                defaultTimeout?.Dispose();
                if (currentCtx != null)
                {
                    System.Threading.SynchronizationContext.SetSynchronizationContext(currentCtx);
                }
            }

        }

        /// <summary>
        /// Запрос списка задач, отправленые со стороны сервиса связи по событийному каналу
        /// </summary>        
        public override void RequestTasksIds()
        {
            // Before reporting ids, sends a BaseService_TestConnection command through the parent
            // transfer and blocks for the reply. Because a failed conversion also returns false, a
            // refused test, a transfer error and an unreadable reply all throw
            // CommunicationException.
            string message = CommandTransfer.CreateMessage(
                                    Address,
                                    "BaseService_TestConnection",
                                    string.Empty,
                                    string.Empty);
            var result = Parent.SendMessageWait(message, out var errFlag);
            if (!_zpConverter.ConvertToBoolean(result, Parent, errFlag, out var errDetect))
            {
                throw new System.ServiceModel.CommunicationException();
            }
            try
            {
                IList<Guid> tasksId;
                lock (this._tasksSync)
                {
                    // The ids are copied to a list under the lock, and ResponseTasksIds runs
                    // outside it, so sends can add and remove tasks while the response is being
                    // delivered. Exceptions from ResponseTasksIds are only logged.
                    tasksId = _tasks.Keys.ToList();
                }

                ResponseTasksIds(tasksId, Port);
            }
            catch (Exception ex)
            {
                _log.Debug(ex, "Error in MessagePerformer.IDuplexMessageService.RequestTasksIds");
            }
        }

        public override void Reinit(int timeOut, Exception ex)
        {
        }

        // Этот код добавлен, чтобы правильно реализовать шаблон высвобождаемого класса.
        protected virtual void Dispose(bool disposing)
        {
            // The _disposedValue guard makes repeated calls do nothing. _cts is cancelled first so
            // that running sends stop. The port is then released back to the factory that created
            // the performer.
            if (!_disposedValue)
            {
                _cts.Cancel();
                _disposedValue = true;
                _messagePerformer = null;
                Parent = null;
                _factory.Release(Port);
            }
        }
        // Этот код добавлен, чтобы правильно реализовать шаблон высвобождаемого класса.
        public void Dispose()
        {
            // Не изменяйте этот код. Разместите код очистки выше в методе Dispose(bool disposing).
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
namespace CyneRex.CommandCenter.TouchEvents
{

    /// <summary>
    /// Marked serializable, with public mutable fields; callers are expected to run
    /// ApplyAcceptableRanges before using the values, which clamps each field into the range listed
    /// there.
    /// </summary>
    [Serializable()]
    public class TouchEmulationParameters
    {

        /// <summary>
        /// MinCurvature and MaxCurvature end in [0, 1], with min no greater than max after
        /// ApplyAcceptableRanges.
        /// </summary>
        public float MinCurvature = 0.1f;

        public float MaxCurvature = 0.4f;

        public float MinCurvePeakShift = 0.25f;

        public float MaxCurvePeakShift = 0.75f;

        /// <summary>
        /// MinStep and MaxStep are clamped to [1, 60] and then ordered so min is no greater than
        /// max.
        /// </summary>
        public float MinStep = 5;

        public float MaxStep = 20;

        /// <summary>
        /// Acceleration is clamped to [1, 2].
        /// </summary>
        public float Acceleration = 1.1f;

        /// <summary>
        /// Clamped to [1, 200] milliseconds.
        /// </summary>
        public int PauseBetweenStepsMs = 16;

        /// <summary>
        /// Clamped to [200, 2000] milliseconds.
        /// </summary>
        public int PauseBetweenSwipesMs = 500;

        /// <summary>
        /// Both swipe fractions are clamped to [0.2, 0.8].
        /// </summary>
        public float SwipeFractionX = 0.5F;

        public float SwipeFractionY = 0.5F;

        /// <summary>
        /// Both swipe deviations are clamped to [0, 0.2].
        /// </summary>
        public float SwipeDeviationX = 0.1F;

        public float SwipeDeviationY = 0.1F;

        /// <summary>
        /// Clamped to [0, 1].
        /// </summary>
        public float RightThumbProbability = 0.97f;

        /// <summary>
        /// Both rectangle base point parts are clamped to [0, 1].
        /// </summary>
        public float RectangleBasePointPartH = 0.5f;

        public float RectangleBasePointPartW = 0.5f;

        /// <summary>
        /// Clamped to [16, 3000] milliseconds, independently of LongTouchLengthMs; the two are not
        /// swapped, so after clamping this value may still exceed the long touch length.
        /// </summary>
        public int TouchLengthMs = 250;

        /// <summary>
        /// Clamped to [160, 5000] milliseconds.
        /// </summary>
        public int LongTouchLengthMs = 1000;

        /// <summary>
        /// Clamped to [50, 2000] milliseconds.
        /// </summary>
        public int PauseAfterTouchMs = 100;

        /// <summary>
        /// Both swipe shift bounds are clamped to [0, 0.4] and then ordered so min is no greater
        /// than max.
        /// </summary>
        public float MinSwipeShiftTowardsThumb = 0.1f;
        public float MaxSwipeShiftTowardsThumb = 0.3f;

        /// <summary>
        /// Each min/max pair is clamped first and swapped second, so both ends are in range before
        /// they are ordered. For example MinStep 80 and MaxStep 0 become 60 and 1 after clamping,
        /// then 1 and 60 after the swap. Unpaired fields are only clamped. Calling the method again
        /// leaves the values unchanged.
        /// </summary>
        internal void ApplyAcceptableRanges()
        {
            // curvature, [0..1]
            Clamp(ref MinCurvature, 0, 1);
            Clamp(ref MaxCurvature, 0, 1);
            SwapIfNeeded(ref MinCurvature, ref MaxCurvature);

            // curve peak shift, [0..1]
            Clamp(ref MinCurvePeakShift, 0, 1);
            Clamp(ref MaxCurvePeakShift, 0, 1);
            SwapIfNeeded(ref MinCurvePeakShift, ref MaxCurvePeakShift);

            // steps
            Clamp(ref MinStep, 1, 60);
            Clamp(ref MaxStep, 1, 60);
            SwapIfNeeded(ref MinStep, ref MaxStep);

            // acceleration
            Clamp(ref Acceleration, 1, 2);

            // timings
            Clamp(ref PauseBetweenStepsMs, 1, 200);
            Clamp(ref PauseBetweenSwipesMs, 200, 2000);

            // swipe
            Clamp(ref SwipeFractionX, 0.2f, 0.8f);
            Clamp(ref SwipeFractionY, 0.2f, 0.8f);
            Clamp(ref SwipeDeviationX, 0, 0.2f);
            Clamp(ref SwipeDeviationY, 0, 0.2f);

            // other
            Clamp(ref RightThumbProbability, 0, 1);

            // rectangle base point position
            Clamp(ref RectangleBasePointPartH, 0, 1);
            Clamp(ref RectangleBasePointPartW, 0, 1);

            // click/longclick
            // avg(underlying ui animation +  zzp polling) < min
            // sum(underlying ui animation + zzp polling) <= max
            Clamp(ref TouchLengthMs, 16, 3000);
            Clamp(ref LongTouchLengthMs, 160, 5000);

            // after click_longclickMs
            Clamp(ref PauseAfterTouchMs, 50, 2000);

            // swipe settings
            Clamp(ref MinSwipeShiftTowardsThumb, 0, 0.4f);
            Clamp(ref MaxSwipeShiftTowardsThumb, 0, 0.4f);
            SwapIfNeeded(ref MinSwipeShiftTowardsThumb, ref MaxSwipeShiftTowardsThumb);
        }

        /// <summary>
        /// A value below min becomes min, one above max becomes max, and one already inside the
        /// range is left as it is.
        /// </summary>
        private void Clamp(ref int x, int min, int max)
        {
            if (x < min)
                x = min;
            else if (x > max)
                x = max;
        }

        /// <summary>
        /// Float version of Clamp. A NaN value fails both comparisons and is left as NaN.
        /// </summary>
        private void Clamp(ref float x, float min, float max)
        {
            if (x < min)
                x = min;
            else if (x > max)
                x = max;
        }

        /// <summary>
        /// Swaps only when max is strictly below min; equal values are left as they are.
        /// </summary>
        private void SwapIfNeeded(ref float min, ref float max)
        {
            if (max < min)
            {
                var t = min;
                min = max;
                max = t;
            }
        }
        private void SwapIfNeeded(ref int min, ref int max)
        {
            if (max < min)
            {
                var t = min;
                min = max;
                max = t;
            }
        }
    }
}
