using System;
using System.Drawing;
using System.Globalization;

namespace CyneRex.CommandCenter
{
    /// <summary>
    /// A handle to an element that lives on the remote side. It holds only the element's ZpID and
    /// the Address its commands go to. Every member sends a command built from those two values and
    /// waits for the reply. It derives from MarshalByRefObject, so callers in another AppDomain
    /// reach this instance through a proxy, not a copy.
    /// </summary>
    public class HtmlElement : MarshalByRefObject
    {
        /// <summary>
        /// -1 marks a void element that has no remote counterpart. IsVoid and every member rely on
        /// exactly this value.
        /// </summary>
        internal readonly int ZpID;

        /// <summary>
        /// A single flag per instance, overwritten by every member call. Read it right after the
        /// call it belongs to, before any other member of the same instance runs, including from
        /// another thread.
        /// </summary>
        internal bool _errorDetected;

        internal string Address;

        internal CommandTransfer Transfer;

        internal ZPConverter ZPConverter;

        internal HtmlElement(int zpID, string address, CommandTransfer transfer, ZPConverter zpConverter)
        {
            // No validation happens here. Passing -1 yields a void element, and ErrorDetected
            // stays false until a member is called.
            ZpID = zpID;
            Address = address;
            Transfer = transfer;
            ZPConverter = zpConverter;
        }
        internal HtmlElement(string zpID, string address, CommandTransfer transfer, ZPConverter zpConverter)
        {
            // Builds an element from an identifier in text form. An empty or unparsable identifier
            // gives a void element (ZpID -1) with ErrorDetected already true. Address, transfer
            // and converter are assigned whether or not parsing succeeded.
            try
            {
                if (zpID == string.Empty)
                {
                    ZpID = -1;
                    _errorDetected = true;
                }
                else
                {
                    // A numeric string such as "17" gives 17. A non-numeric string such as "abc",
                    // or one outside the Int32 range such as "99999999999", throws and lands in
                    // the catch. Convert.ToInt32 returns 0 for a null string, so null gives ZpID
                    // 0, which is not void and sets no error.
                    ZpID = Convert.ToInt32(zpID);
                }
            }
            catch
            {
                _errorDetected = true;
                ZpID = -1;
            }
            Address = address;
            Transfer = transfer;
            ZPConverter = zpConverter;
        }

        /// <summary>
        /// true - если при выполнении последней команды в методе или свойстве возникла ошибка, и false в противном случае.
        /// </summary>
        public bool ErrorDetected
        {
            // This reflects only the most recent member call on this instance. A freshly built
            // instance reports false, unless the string constructor failed to parse the
            // identifier.
            get { return _errorDetected; }
        }
        /// <summary>
        /// true - если экземпляр не связан с элементом(свойство ZP_ID равно -1)и false в противном случае
        /// </summary>
        public bool IsVoid
        {
            // This is true exactly when ZpID is -1. It holds for instances from GetNull and for
            // those whose string identifier was empty or failed to parse.
            get { return ZpID == -1; }
        }
        /// <summary>
        /// Уникальный идентификатор элемента.
        /// </summary>
        public int ZP_ID
        {
            get { return ZpID; }
        }
        /// <summary>
        /// Экземпляр вкладки, в которой находится данный элемент.
        /// </summary>
        public Tab ParentTab
        {
            get
            {
                // The flag is cleared first so that it ends up describing this call alone. Because
                // a getter sends a remote command and changes this flag, merely evaluating the
                // property, for example in a debugger watch, has side effects.
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_ParentTab", 
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    // addressExist and the reply are both handed to the converter, which sets the
                    // error flag for this call.
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    // The result is bound to this element's Address and Transfer, so the returned
                    // tab sends its commands to the same place. The out argument overwrites the
                    // flag cleared above.
                    return ZPConverter.ConvertToTab(resultId, Address, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return Tab.GetNull();
            }
        }
        /// <summary>
        /// Экземпляр документа, в котором находится данный элемент.
        /// </summary>
        public Document ParentDocument
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_ParentDocument", 
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToDocument(resultId, Address, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return Document.GetNull();
            }
        }
        /// <summary>
        /// Экземпляр родительского элемента.
        /// </summary>
        public HtmlElement ParentElement
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_ParentElement", 
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToHe(resultId, Address, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                // A void element yields a void HtmlElement rather than a null reference, so
                // chained navigation keeps working and each step flags an error.
                return GetNull();
            }
        }
        /// <summary>
        /// Родительская форма. Только для элементов INPUT.
        /// </summary>
        public HtmlElement ParentForm
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_ParentForm", 
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToHe(resultId, Address, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return GetNull();
            }
        }
        /// <summary>
        /// Экземпляр элемента BODY.
        /// </summary>
        public HtmlElement ParentBody
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_ParentBody", 
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToHe(resultId, Address, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return GetNull();
            }
        }
        /// <summary>
        /// Экземпляр документа, содержащегося в данном элементе. Только для фреймов и IFRAME.
        /// </summary>
        public Document ContentDocument
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    // The command sent is "HE_ContentWindow", not a ContentDocument name, and the
                    // reply is converted to a Document.
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_ContentWindow", 
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToDocument(resultId, Address, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return Document.GetNull();
            }
        }
        /// <summary>
        /// Первый экземпляр дочернего элемента.
        /// </summary>
        public HtmlElement FirstChild
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_FirstChild",
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToHe(resultId, Address, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return GetNull();
            }
        }
        /// <summary>
        /// Последний экземпляр дочернего элемента.
        /// </summary>
        public HtmlElement LastChild
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_LastChild", 
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToHe(resultId, Address, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return GetNull();
            }
        }
        /// <summary>
        /// Следующий элемент того же родителя.
        /// </summary>
        public HtmlElement NextSibling
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_NextSibling",
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage,
                        out var addressExist);
                    return ZPConverter.ConvertToHe(resultId, Address, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return GetNull();
            }
        }
        /// <summary>
        /// Предыдущий экземпляр элемента того же родителя.
        /// </summary>
        public HtmlElement PreviousSibling
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_PreviousSibling",
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToHe(resultId, Address, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return GetNull();
            }
        }
        /// <summary>
        /// HTML код, описывающий данный элемент и окружающий его код.
        /// </summary>
        public string OuterHtml
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_OuterHtml"
                       , "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                // An empty string is also a legitimate value of this property, so only
                // ErrorDetected tells failure apart from empty content.
                return string.Empty;
            }
        }
        /// <summary>
        /// HTML код, описывающий данный элемент, не содержащий открывающего и закрывающего тегов.
        /// </summary>
        public string InnerHtml
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_InnerHtml",
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return string.Empty;
            }
        }
        /// <summary>
        /// Текстовое содержимое элемента.
        /// </summary>
        public string InnerText
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_InnerText",
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return string.Empty;
            }
        }
        /// <summary>
        /// Имя тега без квадратных скобок.
        /// </summary>
        public string TagName
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_TagName",
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return string.Empty;
            }
        }
        /// <summary>
        /// Полное имя элемента, несколько строк вне квадратных скобок.
        /// </summary>
        public string FullTagName
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_FullTagName",
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return string.Empty;
            }
        }
        /// <summary>
        /// Свойство Name элемента.
        /// </summary>
        public string Name
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_Name",
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return string.Empty;
            }
        }
        /// <summary>
        /// Свойство Id элемента.
        /// </summary>
        public string Id
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_Id",
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return string.Empty;
            }
        }
        /// <summary>
        /// Свойство Height экземпляра.
        /// </summary>
        public int Height
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_Height",
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToInt(resultId, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                // -1 is returned for a void element. The converter's result on failure is its own,
                // so check ErrorDetected rather than comparing with -1.
                return -1;
            }
        }
        /// <summary>
        /// Свойство Width экземпляра.
        /// </summary>
        public int Width
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_Width",
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToInt(resultId, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return -1;
            }
        }
        /// <summary>
        /// Свойство BoundingClientHeight экземпляра.
        /// </summary>
        public int BoundingClientHeight
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_BoundingClientHeight",
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToInt(resultId, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return -1;
            }
        }
        /// <summary>
        /// Свойство BoundingClientWidth экземпляра.
        /// </summary>
        public int BoundingClientWidth
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_BoundingClientWidth",
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToInt(resultId, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return -1;
            }
        }
        /// <summary>
        /// true - если элемент пуст и false в противном случае.
        /// </summary>
        public new bool IsNull
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_IsNull",
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToBoolean(resultId, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                // A void element answers true locally, without contacting the remote side, and
                // flags an error. Otherwise the remote reply decides the result.
                return true;
            }
        }
        /// <summary>
        /// Смещение в окне вкладки.
        /// </summary>
        public Point DisplacementInTabWindow
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_DisplacementInTabWindow",
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToPoint(resultId, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                // Point.Empty is (0, 0), which is indistinguishable from a real offset at the
                // origin. Only ErrorDetected tells the two apart.
                return Point.Empty;
            }
        }
        /// <summary>
        /// Смещение документа относительно визуального фрейма или тела.
        /// </summary>
        public Point DisplacementInDocument
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, "HE_DisplacementInDocument",
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToPoint(resultId, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return Point.Empty;
            }
        }
        /// <summary>
        /// Смещение в окне браузера.
        /// </summary>
        public Point DisplacementInBrowser
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    var createMessage = CommandTransfer.CreateMessage(Address, 
                        "HE_DisplacementInBrowser", "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                    return ZPConverter.ConvertToPoint(resultId, Transfer, addressExist, out _errorDetected);
                }
                _errorDetected = true;
                return Point.Empty;
            }
        }

        // Methods.
        /// <summary>
        /// Метод делает текущий визуальный элемент видимым для пользователя.
        /// </summary>
        public void ScrollIntoView()
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_ScrollIntoView",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                // The converted string is discarded. The conversion is made only so that the reply
                // sets the error flag.
                ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            else _errorDetected = true;
        }
        /// <summary>
        /// Метод эмулирует процесс перетаскивания текущего элемента с указанным смещением и отпускает на заданном элементе с указанными координатами.
        /// </summary>
        public void DragDrop(HtmlElement element, int dragX = -1, int dradY = -1, int dropX = -1, int dropY = -1)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                // Only this element is checked for being void. A void argument element is sent as
                // "-1", and a null one throws before any message is sent. The dradY parameter
                // travels under the key "dragY". Coordinates left at -1 are sent as "-1".
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_DragDrop",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "element", element.ZP_ID.ToString(CultureInfo.InvariantCulture),
                    "dragX", dragX.ToString(CultureInfo.InvariantCulture),
                    "dragY", dradY.ToString(CultureInfo.InvariantCulture),
                    "dropX", dropX.ToString(CultureInfo.InvariantCulture),
                    "dropY", dropY.ToString(CultureInfo.InvariantCulture));
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            else _errorDetected = true;
        }
        /// <summary>
        /// Метод ***ПЛАГИН*** конвертирует контент в битмап с последующим быстрым сохранением его 
        /// в файл с переданным md5-хэшем. После сохранения возвращает путь к файлу.
        /// </summary>
        /// <param name="isImage">Режим IE (false-FB, true-GC).</param>
        /// <param name="hash">md5-хэш страницы объекта.</param>
        public string DrawToBitmap(bool isImage, string hash = null)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                // bool.ToString yields "True" or "False" with a capital letter, and the receiver
                // gets that text. hash is passed as given, including null when omitted.
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_DrawToBitmap",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "isImage", isImage.ToString(CultureInfo.InvariantCulture),
                    "hash", hash);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            return string.Empty;
        }
        /// <summary>
        /// Метод ***ПЛАГИН*** конвертирует контент в битмап и возвращает его.
        /// </summary>
        /// <param name="isImage">Режим IE (false-FB, true-GC).</param>
        /// <param name="hash">md5-хэш страницы объекта.</param>
        public Bitmap DrawAsBitmap(bool isImage, string hash = null)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                // This sends the same command and arguments as DrawToBitmap. Only the conversion
                // of the reply differs: a Bitmap here, a file path string there.
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_DrawToBitmap",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "isImage", isImage.ToString(CultureInfo.InvariantCulture),
                    "hash", hash);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToBitmap(resultId, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            // null is returned for a void element. Callers must check the result or ErrorDetected
            // before using the bitmap.
            return null;
        }
        /// <summary>
        /// Метод ***ПЛАГИН*** конвертирует часть контента в битмап с последующим быстрым сохранением его 
        /// в файл с переданным md5-хэшем. После сохранения возвращает путь к файлу.
        /// </summary>
        /// <param name="left">Левый отступ от левого края контента. </param>
        /// <param name="top">Верхний отступ от верхнего края контента.</param>
        /// <param name="width">Ширина рисуемой области.</param>
        /// <param name="height">Высота рисуемой области.</param>
        /// <param name="isImage">Режим IE (false-FB, true-GC).</param>
        /// <param name="hash">md5-хэш страницы объекта.</param>
        public string DrawPartToBitmap(int left, int top, int width, int height,
            bool isImage, string hash = null)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_DrawPartToBitmap",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "left", left.ToString(CultureInfo.InvariantCulture),
                    "top", top.ToString(CultureInfo.InvariantCulture),
                    "width", width.ToString(CultureInfo.InvariantCulture),
                    "height", height.ToString(CultureInfo.InvariantCulture),
                    "isImage", isImage.ToString(CultureInfo.InvariantCulture),
                    "hash", hash);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            return string.Empty;
        }
        /// <summary>
        /// Метод ***ПЛАГИН*** конвертирует часть контента в битмап и возвращает его.
        /// </summary>
        /// <param name="left">Левый отступ от левого края контента. </param>
        /// <param name="top">Верхний отступ от верхнего края контента.</param>
        /// <param name="width">Ширина рисуемой области.</param>
        /// <param name="height">Высота рисуемой области.</param>
        /// <param name="isImage">Режим IE (false-FB, true-GC).</param>
        /// <param name="hash">md5-хэш страницы объекта.</param>
        public Bitmap DrawPartAsBitmap(int left, int top, int width, int height,
            bool isImage, string hash = null)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                // This sends the same command and arguments as DrawPartToBitmap. Only the
                // conversion of the reply differs: a Bitmap here, a file path string there.
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_DrawPartToBitmap",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "left", left.ToString(CultureInfo.InvariantCulture),
                    "top", top.ToString(CultureInfo.InvariantCulture),
                    "width", width.ToString(CultureInfo.InvariantCulture),
                    "height", height.ToString(CultureInfo.InvariantCulture),
                    "isImage", isImage.ToString(CultureInfo.InvariantCulture),
                    "hash", hash);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToBitmap(resultId, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            return null;
        }
        /// <summary>
        /// Метод ищет потомка по атрибуту.
        /// </summary>
        /// <param name="tags">
        /// Тег(теги) для поиска. Можно несколько, между ними ";". Например "a;input". "*" для поиска по всем тегам.
        /// </param>
        /// <param name="attrName">
        /// Имя атрибута. Для атрибута innerText и tagName подставлять значение атрибутов
        /// innerText и tagName.
        /// </param>
        /// <param name="attrValue">
        /// Значение атрибута, если установлен, то вернёт только тот тег, который имеет равное значение атрибута.
        /// </param>
        /// <param name="searchKind">
        /// Тип поиска по атрибуту.<br/>
        /// 1) Exactly - поиск по списку тегов и точному совпадению атрибута (если значение атрибута не
        /// null, то и точному значению).<br/>
        /// 2) Search - поиск подстроки в значении атрибута. Если атрибут не указан, то возвращает
        /// все элементы, что есть у тегов. Тег должен быть один.<br/>
        /// 3) ExactlyStart - поиск по спискам тегов, атрибутов и тегов, что начинаются переданной
        /// строкой.<br/>
        /// 4) Search - поиск в списках тегов, атрибутов и их значений подстроки.<br/>
        /// 5) ExactlySearch - поиск в списках тегов и атрибутов их точных значений (атрибута на
        /// null), а значений атрибута - подстроки.<br/>
        /// </param>
        /// <param name="number">Порядковый номер установленного условия, от 0.</param>
        public HtmlElement FindChildByAttribute(string tags, string attrName, string attrValue, string searchKind,
            int number)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                // This uses the array form of CreateMessage. Names and values alternate, so every
                // name must be directly followed by its value. Any of the string arguments may be
                // null and is placed in the array as is.
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_FindChildByAttribute",
                    new[]
                    {
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                        "tags", tags,
                        "attrName", attrName,
                        "attrValue", attrValue,
                        "searchKind", searchKind,
                        "number", number.ToString(CultureInfo.InvariantCulture)
                    }, null);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToHe(resultId, Address, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            return GetNull();
        }
        /// <summary>
        /// Метод ищет коллекцию потомков по атрибуту.
        /// </summary>
        /// <param name="tags">
        /// Тег(теги) для поиска. Можно несколько, между ними ";". Например "a;input". "*" для поиска по всем тегам.
        /// </param>
        /// <param name="attrName">
        /// Имя атрибута. Для атрибута innerText и tagName подставлять значение атрибутов
        /// innerText и tagName.
        /// </param>
        /// <param name="attrValue">
        /// Значение атрибута, если установлен, то вернёт только тот тег, который имеет равное значение атрибута.
        /// </param>
        /// <param name="searchKind">
        /// Тип поиска по атрибуту.<br/>
        /// 1) Exactly - поиск по списку тегов и точному совпадению атрибута (если значение атрибута не
        /// null, то и точному значению).<br/>
        /// 2) Search - поиск подстроки в значении атрибута. Если атрибут не указан, то возвращает
        /// все элементы, что есть у тегов. Тег должен быть один.<br/>
        /// 3) ExactlyStart - поиск по спискам тегов, атрибутов и тегов, что начинаются переданной
        /// строкой.<br/>
        /// 4) Search - поиск в списках тегов, атрибутов и их значений подстроки.<br/>
        /// 5) ExactlySearch - поиск в списках тегов и атрибутов их точных значений (атрибута на
        /// null), а значений атрибута - подстроки.<br/>
        /// </param>
        /// <returns>Коллекция элементов, содержащихся в текущем элементе для поиска.</returns>
        public HtmlElementCollection FindChildrenByAttribute(string tags, string attrName, string attrValue,
            string searchKind)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_FindChildrenByAttribute",
                    new[]
                    {
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                        "tags", tags,
                        "attrName", attrName,
                        "attrValue", attrValue,
                        "searchKind", searchKind
                    }, null);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                // The returned collection shares this element's Address and Transfer.
                return ZPConverter.ConvertToHECollection(resultId, Address, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            // A void element yields the collection's null instance rather than a null reference.
            return HtmlElementCollection.GetNull();
        }
        /// <summary>
        /// Метод ищет потомка по полю Id.
        /// </summary>
        public HtmlElement FindChildById(string id)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address, 
                    "HE_FindChildById", 
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "id", id);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToHe(resultId, Address, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            return GetNull();
        }
        /// <summary>
        /// Метод ищет коллекцию потомков по полю Id.
        /// </summary>
        public HtmlElementCollection FindChildrenById(string id)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address,
                    "HE_FindChildrenById",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "id", id);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToHECollection(resultId, Address, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            return HtmlElementCollection.GetNull();
        }
        /// <summary>
        /// Метод ищет потомка по полю Name.
        /// </summary>
        public HtmlElement FindChildByName(string name)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address,
                    "HE_FindChildByName", 
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "name", name);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToHe(resultId, Address, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            return GetNull();
        }
        /// <summary>
        /// Метод ищет коллекцию потомков по полю Name.
        /// </summary>
        public HtmlElementCollection FindChildrenByName(string name)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address,
                    "HE_FindChildrenByName", 
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "name", name);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToHECollection(resultId, Address, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            return HtmlElementCollection.GetNull();
        }
        /// <summary>
        /// Метод ищет потомка по тегу.
        /// </summary>
        /// <param name="tag">Имя тега для поиска.</param>
        /// <param name="number">Порядковый номер. Считается с 0.</param>
        public HtmlElement FindChildByTag(string tag, int number)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address,
                    "HE_FindChildByTag", 
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "tag", tag,
                    "number", number.ToString(CultureInfo.InvariantCulture));
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToHe(resultId, Address, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            return GetNull();
        }
        /// <summary>
        /// Метод ищет коллекцию потомков по тегу.
        /// </summary>
        /// <param name="tags">Имена тегов для поиска разделённые запятыми.</param>
        public HtmlElementCollection FindChildrenByTags(string tags)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address,
                    "HE_FindChildrenByTags",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "tags", tags);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToHECollection(resultId, Address, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            return HtmlElementCollection.GetNull();
        }
        /// <summary>
        /// Метод ищет потомка по XPath.<br/>
        /// Браузер не гарантирует, что элементы будут перечислены в одном порядке.<br/>
        /// Особенности XPath для CC: не всегда работает функция normalize-space;
        /// не всегда правильно ищет, если после тега указан его порядковый номер, например "tr[1]"
        /// - приходится указывать так ("//tr"). 
        /// </summary>
        /// <param name="xpath">Путь к искомому элементу.</param>
        /// <param name="number">Порядковый номер. Считается с 0.</param>
        public HtmlElement FindChildByXPath(string xpath, int number)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address,
                    "HE_FindChildByXPath",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "xpath", xpath,
                    "number", number.ToString(CultureInfo.InvariantCulture));
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToHe(resultId, Address, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            return GetNull();
        }
        /// <summary>
        /// Метод ищет коллекцию потомков по XPath.<br/>
        /// Браузер не гарантирует, что элементы будут перечислены в одном порядке.<br/>
        /// Особенности XPath для CC: не всегда работает функция normalize-space;
        /// не всегда правильно ищет, если после тега указан его порядковый номер, например "tr[1]"
        /// - приходится указывать так ("//tr"). 
        /// </summary>
        /// <param name="xpath">Путь к искомому элементу.</param>
        public HtmlElementCollection FindChildrenByXPath(string xpath)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address,
                    "HE_FindChildrenByXPath",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "xpath", xpath);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToHECollection(resultId, Address, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            return HtmlElementCollection.GetNull();
        }
        /// <summary>
        /// Метод возвращает коллекцию дочерних и/или внучатых элементов.
        /// </summary>
        /// <param name="recursive">true - вернуть все внучатые элементы, false - только дочерние.</param>
        public HtmlElementCollection GetChildren(bool recursive)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address,
                    "HE_GetChildren",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "recursive", recursive.ToString(CultureInfo.InvariantCulture));
                // recursive is sent as "True" or "False".
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToHECollection(resultId, Address, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            return HtmlElementCollection.GetNull();
        }
        /// <summary>
        /// Метод удаляет указанный дочерний элемент.
        /// </summary>
        /// <param name="child">дочерний элемент.</param>
        public void RemoveChild(HtmlElement child)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                // The child's identifier is read without a void check. A void child is sent as
                // "-1", and a null child throws before sending.
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_RemoveChild",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "child", child.ZP_ID.ToString(CultureInfo.InvariantCulture));
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            else _errorDetected = true;
        }
        /// <summary>
        /// Метод размещает первый указанный элемент перед текущим.
        /// </summary>
        public void InsertElementBefore(HtmlElement insertingElement)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                // The inserted element is not checked. A void one is sent as "-1", and null throws
                // before sending.
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_InsertElementBefore", 
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "insertingElement", insertingElement.ZP_ID.ToString(CultureInfo.InvariantCulture));
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            else _errorDetected = true;
        }
        /// <summary>
        /// Метод размещает первый указанный элемент после текущего.
        /// </summary>
        public void InsertElementAfter(HtmlElement insertingElement)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_InsertElementAfter",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "insertingElement", insertingElement.ZP_ID.ToString(CultureInfo.InvariantCulture));
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            else _errorDetected = true;
        }
        /// <summary>
        /// Метод устанавливает указанному атрибуту текущего элемента указанное значение.
        /// </summary>
        public void SetAttribute(string attrName, string attrValue)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                // Calls from this class always send isService as "false".
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_SetAttribute",
                    new[]
                    {
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                        "attrName", attrName,
                        "attrValue", attrValue,
                        "isService", "false"
                    }, null);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            else _errorDetected = true;
        }
        /// <summary>
        /// Метод возвращает значение указанного атрибута текущего элемента.
        /// </summary>
        public string GetAttribute(string attrName)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_GetAttribute",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "attrName", attrName);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            return string.Empty;
        }
        /// <summary>
        /// Метод проверяет наличие указанного атрибута у текущего элемента.
        /// </summary>
        /// <param name="attrName">Имя атрибута</param>
        public bool HasAttribute(string attrName)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_HasAttribute",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "attrName", attrName);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToBoolean(resultId, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            return false;
        }
        /// <summary>
        /// Метод возвращает значение указанного стиля для данного элемента.
        /// </summary>
        public string GetStylePropertyValue(string property)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_GetStylePropertyValue",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "property", property);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            return string.Empty;
        }
        /// <summary>
        /// Метод удаляет указанный атрибут в текущем элементе.
        /// </summary>
        public void RemoveAttribute(string attrName)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_RemoveAttribute",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "attrName", attrName);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            else _errorDetected = true;
        }
        /// <summary>
        /// Метод возбуждает у данного элемента указанное событие.
        /// </summary>
        public void RiseEvent(string eventName, string emulation)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                // The command name sent is "HE_RizeEvent", spelled differently from the method.
                // The receiving side matches this exact string.
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_RizeEvent",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "eventName", eventName,
                    "emulation", emulation);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                // Every call on a non-void element blocks the calling thread for at least 500 ms
                // after the reply arrives, whatever the reply is, and only then reads the result.
                System.Threading.Thread.Sleep(500);
                ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            else _errorDetected = true;
        }
        /// <summary>
        /// Метод размещает первый указанный элемент на месте второго указанного элемента в родительском элементе.
        /// </summary>
        public void ReplaceChild(HtmlElement newChild, HtmlElement oldChild)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                // Both identifiers are read before anything is sent, so a null argument throws and
                // no command goes out. Void arguments are sent as "-1".
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_ReplaceChild",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "newChild", newChild.ZP_ID.ToString(CultureInfo.InvariantCulture),
                    "oldChild", oldChild.ZP_ID.ToString(CultureInfo.InvariantCulture));
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            else _errorDetected = true;
        }
        /// <summary>
        /// Метод возвращает значение текущего элемента.<br/>
        /// Для RADIO и чекбоксов работает ТОЛЬКО когда они отмечены, если очистить их - возвращает данные о предыдущем их состоянии.<br/>
        /// Для радиокнопок возвращает значение value, для чекбоксов - "true"/"false".<br/>
        /// После использования события click, если в параметрах указано замедление мыши, то команда, использующая это событие, 
        /// затрачивает в пять раз больше времени(к времени, указанному в максимум или минимуме в настройках Движка)!
        /// </summary>
        /// <param name="useSelectedItems">[для SELECT] - возвращает текст только выбранных пунктов, без переноса строк </param>
        public string GetValue(bool useSelectedItems = false)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                // The flag is sent as "True" or "False".
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_GetValue",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                    "useSelectedItems", useSelectedItems.ToString(CultureInfo.InvariantCulture));
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            return string.Empty;
        }
        /// <summary>
        /// Метод устанавливает текущему элементу указанное значение.<br/>
        /// Для RADIO и чекбоксов работает ТОЛЬКО когда они отмечены, если очистить их - возвращает данные о предыдущем их состоянии.<br/>
        /// Для радиокнопок возвращает значение value, для чекбоксов - "true"/"false".<br/>
        /// После использования события click, если в параметрах указано замедление мыши, то команда, использующая это событие, 
        /// затрачивает в пять раз больше времени(к времени, указанному в максимум или минимуме в настройках Движка)!
        /// </summary>
        /// <param name="value">Новое значение.</param>
        /// <param name="emulation">Вариант эмулирования. Для ПЛАГИНА может быть: mouse, key.</param>
        /// <param name="useSelectedItems">[для Select] устанавливает выбор элементов в "true" или "false".</param>
        /// <param name="append">[для Select] добавляет новый текст, а не заменяет.</param>
        public void SetValue(string value, string emulation, bool useSelectedItems = false, bool append = false)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                // Names and values alternate in this array. Keep each pair together when adding a
                // key. Boolean flags go as "True" or "False", and isService is always "false" from
                // here.
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_SetValue",
                    new[]
                    {
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                        "value", value,
                        "emulation", emulation,
                        "useSelectedItems", useSelectedItems.ToString(CultureInfo.InvariantCulture),
                        "append", append.ToString(CultureInfo.InvariantCulture),
                        "isService", "false"
                    }, null);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            else _errorDetected = true;
        }
        /// <summary>
        /// Метод возвращает текст выбранных элементов списка, разделённых переносом строки.
        /// Только для TABLE-элементов типа select.
        /// </summary>
        public string GetSelectedItems()
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_GetSelectedItems",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                return ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            _errorDetected = true;
            return string.Empty;
        }
        /// <summary>
        /// Метод устанавливает список выбранных элементов в соответствии со списком, разделённым новыми строками.
        /// Только для TABLE-элементов типа select.
        /// </summary>
        /// <param name="value">Новое значение.</param>
        public void SetSelectedItems(string value)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_SetSelectedItems",
                    new[]
                    {
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                        "value", value
                    }, null);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            else _errorDetected = true;
        }
        /// <summary>
        /// Метод устанавливает фокус на данном элементе.
        /// </summary>
        public void Focus()
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_Focus",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                // The reply is converted only to set the error flag. A void element flags an error
                // without sending anything.
                ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            else _errorDetected = true;
        }
        /// <summary>
        /// ФЛБ. Метод симулирует нажатие левой кнопки мыши на данном элементе.
        /// После использования события click, если в параметрах указано замедление мыши, то команда, использующая это событие, 
        /// затрачивает в пять раз больше времени(к времени, указанному в максимум или минимуме в настройках Движка)!
        /// </summary>
        public void Click()
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_Click",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            else _errorDetected = true;
        }
        /// <summary>
        /// Метод _только_ для одного элемента - счётчика - прогружает указанную в нём ссылку.
        /// </summary>
        public void Reload()
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_Reload",
                    "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            else _errorDetected = true;
        }
        /// <summary>
        /// Метод ***плагин***. Симулирует перетаскивание файла в указанное поле или на указанные координаты.<br/>
        /// Для использования **необходим админ-доступ** у ФБ (Запуск ФБ с публичными правами).
        /// </summary>
        /// <param name="filepath">Полный путь к файлу.</param>
        /// <param name="x">Координата x (указывается либо только x,
        /// либо только y - по другой оси будет номинально 0; либо и x и y). x может быть бесконечность и меньше 0. Но в этом случае 
        /// логека иная, и необходимо указать y бесконечность или меньше нуля в соответствующем порядку месте.</param>
        /// <param name="y">Координата y.</param>
        public void DropFile(string filepath, int x = -1, int y = -1)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                // The file path travels under the key "value", not "filepath". x and y default to
                // -1 and are sent as "-1".
                var createMessage = CommandTransfer.CreateMessage(Address, "HE_DropFile",
                    new[]
                    {
                        "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                        "value", filepath,
                        "x", x.ToString(CultureInfo.InvariantCulture),
                        "y", y.ToString(CultureInfo.InvariantCulture)
                    }, null);
                var resultId = Transfer.SendMessageWait(createMessage, out var addressExist);
                ZPConverter.ConvertToString(resultId, Transfer, addressExist, out _errorDetected);
            }
            else _errorDetected = true;
        }
        /// <summary>
        /// Метод возвращает "пустой" экземпляр. Его свойство ZP_ID равно "-1", а свойство IsVoid равно "true".
        /// </summary>
        internal new static HtmlElement GetNull()
        {
            // Every member checks IsVoid before it touches Transfer or ZPConverter, so the empty
            // address and the null transfer and converter are never used while that check stays
            // first in each member. This instance reports ErrorDetected as false until one of its
            // members is called.
            return new HtmlElement(-1, "", null, null);
        }
    }
}
