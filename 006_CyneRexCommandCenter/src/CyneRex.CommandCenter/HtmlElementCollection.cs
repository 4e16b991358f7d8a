/*
 * Holds only integer element ids plus the address, transfer and converter needed to rebuild an
 * element, so each HtmlElement handed out is built fresh on access. Every public operation first
 * clears the error flag and sets it again on failure, so ErrorDetected reflects only the most
 * recent call. The two attribute queries send the ids to the address as one named command, wait
 * for the reply and let the converter decide the result and the flag. The instance is its own
 * enumerator, so every enumeration of one collection shares a single cursor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace CyneRex.CommandCenter
{
    public class HtmlElementCollection : MarshalByRefObject, IEnumerable<HtmlElement>, IEnumerator<HtmlElement>
    {
        /// <summary>
        /// Cleared at the start of each public operation and set when that operation could not run
        /// or fell out of range.
        /// </summary>
        private bool _errorDetected;

        internal readonly List<int> ZpIds = new List<int>();
        internal string Address;
        internal CommandTransfer Transfer;
        internal ZPConverter ZPConverter;
        /// <summary>
        /// Enumeration cursor; -1 means positioned before the first id.
        /// </summary>
        internal int CurZpId = -1;

        /// <summary>
        /// Text ids given to the string constructor are colon-separated, whereas IdsToString joins
        /// with semicolons.
        /// </summary>
        private readonly char[] _seprator = new char[] { ':' };

        internal HtmlElementCollection(int[] zpIds, string address, CommandTransfer transfer, ZPConverter zpConverter)
        {
            ZpIds.AddRange(zpIds);
            Address = address;
            Transfer = transfer;
            ZPConverter = zpConverter;
        }

        /// <summary>
        /// For example "3:7:12" yields ids 3, 7 and 12. An empty string sets the flag, then splits
        /// into one empty piece whose conversion throws. The catch likewise handles null or
        /// non-numeric input, leaving an empty list with the flag set.
        /// </summary>
        internal HtmlElementCollection(string zpIds, string address, CommandTransfer transfer, ZPConverter zpConverter)
        {
            try
            {
                if (zpIds == string.Empty)
                {
                    _errorDetected = true;
                    ZpIds = new List<int>();

                }
                foreach (var id in zpIds.Split(_seprator))
                {
                    ZpIds.Add(Convert.ToInt32(id));
                }
            }
            catch
            {
                _errorDetected = true;
                ZpIds = new List<int>();
            }
            Address = address;
            Transfer = transfer;
            ZPConverter = zpConverter;
        }

        /// <summary>
        /// A collection without a transfer, such as the one GetNull builds, rejects every operation
        /// and sets the flag.
        /// </summary>
        public bool IsVoid => Transfer == null;

        public bool ErrorDetected => _errorDetected;

        public int Count => ZpIds.Count;


        /// <summary>
        /// Builds a new array of new elements on every read; changes to the array do not touch the
        /// stored ids.
        /// </summary>
        public HtmlElement[] Elements
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                    return ZpIds.Select(id => new HtmlElement(id, Address, Transfer, ZPConverter)).ToArray();
                _errorDetected = true;
                return new HtmlElement[0];
            }
        }


        /// <summary>
        /// Out-of-range or void lookups return the null element instead of throwing.
        /// </summary>
        public HtmlElement GetByNumber(int number)
        {
            _errorDetected = false;
            if (!IsVoid && number >= 0 && ZpIds.Count > number)
                return new HtmlElement(ZpIds[number], Address, Transfer, ZPConverter);

            _errorDetected = true;
            return HtmlElement.GetNull();
        }

        public void Add(HtmlElement element)
        {
            _errorDetected = false;
            if (!IsVoid && element != null)
            {
                ZpIds.Add(element.ZP_ID);
                return;
            }
            _errorDetected = true;
        }

        public void AddRange(HtmlElementCollection elements)
        {
            _errorDetected = false;
            if (!IsVoid && elements != null)
            {
                // Count is captured before the loop, so adding a collection to itself terminates;
                // [1,2] becomes [1,2,1,2].
                for (int e = 0, count = elements.Count; e < count; e++)
                {
                    ZpIds.Add(elements.GetByNumber(e).ZP_ID);
                }
                return;
            }
            _errorDetected = true;
        }

        public void AddRange(HtmlElement[] elements)
        {
            _errorDetected = false;
            if (!IsVoid && elements != null)
            {
                foreach (var element in elements)
                {
                    ZpIds.Add(element.ZP_ID);
                }
                return;
            }
            _errorDetected = true;
        }

        /// <summary>
        /// Any index outside 0..Count-1 appends instead; with three ids, index 3 or -1 both add at
        /// the end.
        /// </summary>
        public void Insert(HtmlElement element, int index)
        {
            _errorDetected = false;
            if (!IsVoid && element != null)
            {
                if (index >= 0 && ZpIds.Count > index)
                    ZpIds.Insert(index, element.ZP_ID);
                else
                    ZpIds.Add(element.ZP_ID);
                return;
            }
            _errorDetected = true;
        }

        public void InsertRange(HtmlElementCollection elements, int index)
        {
            _errorDetected = false;
            if (!IsVoid && elements != null)
            {
                if (index >= 0 && ZpIds.Count > index)
                    ZpIds.InsertRange(index, elements.ZpIds);
                else
                    ZpIds.AddRange(elements.ZpIds);

                return;
            }
            _errorDetected = true;
        }

        public void InsertRange(HtmlElement[] elements, int index)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var ids = new List<int>();
                if (elements != null)
                {
                    ids.AddRange(elements.Select(element => element.ZP_ID));
                    if (index >= 0 && ZpIds.Count > index)
                        ZpIds.InsertRange(index, ids);
                    else
                        ZpIds.AddRange(ids);
                    return;
                }
            }
            _errorDetected = true;
        }

        public void Remove(int index)
        {
            _errorDetected = false;
            if (!IsVoid && index >= 0 && ZpIds.Count > index)
            {
                ZpIds.RemoveAt(index);
                return;
            }
            _errorDetected = true;
        }

        /// <summary>
        /// Returns the position of the first matching id; a miss returns -1 and sets the flag.
        /// </summary>
        public int IndexOf(HtmlElement element)
        {
            _errorDetected = false;
            if (!IsVoid)
                for (var e = 0; e < ZpIds.Count; e++)
                {
                    if (ZpIds[e] == element.ZP_ID) return e;
                }
            _errorDetected = true;
            return -1;
        }

        public string AttributesToString(string attrName)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                // The ids travel as a single semicolon-joined string under the "ids" key.
                var command = CommandTransfer.CreateMessage(Address,
                    "EC_AttributesToString", new[] { "ids", IdsToString(),
                    "attrName", attrName });
                var msg = Transfer.SendMessageWait(command, out var transferError);
                // The converter turns the reply and any transfer error into the string and sets
                // the flag through the out parameter.
                return ZPConverter.ConvertToString(msg, Transfer, transferError, out _errorDetected);
            }
            _errorDetected = true;
            return string.Empty;
        }

        public string AttributesToString(string attrName, string delemiter)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                var command = CommandTransfer.CreateMessage(Address,
                    "EC_AttributesToString_WhisDelemiter", new[] { "ids", IdsToString(),
                    "attrName", attrName, "delemiter", delemiter }, null);
                var msg = Transfer.SendMessageWait(command, out var transferError);
                return ZPConverter.ConvertToString(msg, Transfer, transferError, out _errorDetected);
            }
            _errorDetected = true;
            return string.Empty;
        }

        internal string IdsToString()
        {
            // For example ids [3,7] become "3;7".
            return string.Join(";", ZpIds.ToArray().Select(id => id.ToString()));
        }

        internal static HtmlElementCollection GetNull()
        {
            return new HtmlElementCollection(new int[0], "", null, null);
        }

        public IEnumerator<HtmlElement> GetEnumerator()
        {
            // Resetting the shared cursor here means starting a new foreach restarts any
            // enumeration already in progress on this instance.
            Reset();
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {

        }

        public bool MoveNext()
        {
            // At the last index the cursor resets and false is returned; with two ids the cursor
            // moves -1 to 0 to 1, and the third call ends and rewinds. An empty list stops at once
            // because Count - 1 equals -1.
            if (CurZpId == ZpIds.Count - 1)
            {
                Reset();
                return false;
            }
            CurZpId++;
            return true;
        }

        public void Reset()
        {
            CurZpId = -1;
        }

        /// <summary>
        /// Reading Current goes through GetByNumber, so it also rewrites ErrorDetected and yields
        /// the null element before the first MoveNext.
        /// </summary>
        public HtmlElement Current => GetByNumber(CurZpId);

        object IEnumerator.Current => Current;
    }
}
