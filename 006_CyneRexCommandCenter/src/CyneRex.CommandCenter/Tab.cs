/*
 * Represents one remote browser tab, identified by a numeric ID and an address string that every
 * message carries, and turns each property read or method call into a named command message
 * answered synchronously. Most members clear _errorDetected, return a default at once if the tab
 * is void (ID -1), and otherwise build the message with CommandTransfer.CreateMessage, block on
 * Transfer.SendMessageWait and pass the reply to a ZPConverter method that writes the failure flag
 * back into _errorDetected. Nested calls and the nested TouchSimulation share that one flag, so
 * ErrorDetected describes only the latest operation. Wait methods poll state properties within a
 * budget derived from NavigateTimeout.
 */
using Global.Browser;
using Global.CyneRex.Json;
using CyneRex.CommandCenter.Classes;
using CyneRex.CommandCenter.FullEmulation;
using CyneRex.CommandCenter.TouchEvents;
using CyneRex.InterfacesLibrary.Enums.Browser;
using CyneRex.InterfacesLibrary.Instance;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace CyneRex.CommandCenter
{
    /// <summary>
    /// Deriving from MarshalByRefObject means callers in another application domain reach this
    /// instance through a proxy instead of getting a copy. All calls on one Tab share the same
    /// mutable _errorDetected, _touch and _isChrome fields, so concurrent use from several threads
    /// can mix up the error flag.
    /// </summary>
    public class Tab : MarshalByRefObject
    {
        #region Fields
        /// <summary>
        /// Remote identifier of the tab, sent as "zp_id" in every message; -1 marks a void tab and
        /// makes IsVoid true.
        /// </summary>
        protected readonly int _zpID;
        /// <summary>
        /// Result flag of the most recent call, exposed through ErrorDetected. It is reset at the
        /// start of most members and then overwritten by the converter's out parameter, so nested
        /// calls such as IsBusy inside URL leave only the last value. TouchSimulation writes it
        /// directly as well.
        /// </summary>
        protected internal bool _errorDetected;
        /// <summary>
        /// Address string passed as the first argument of CreateMessage for nearly every command;
        /// it is fixed for the object's lifetime.
        /// </summary>
        protected internal readonly string Adress;
        /// <summary>
        /// Transport used to send a message and block for its reply; null on the instance built by
        /// GetNull.
        /// </summary>
        protected internal readonly CommandTransfer Transfer;
        /// <summary>
        /// Turns raw reply strings into typed values and reports failure through an out flag; null
        /// on the instance built by GetNull.
        /// </summary>
        protected internal readonly ZPConverter ZPConverter;
        /// <summary>
        /// Lazily created touch helper, cached after the first successful Touch read.
        /// </summary>
        private TouchSimulation _touch;

        /// <summary>
        /// Caches the browser-type check: null until IsChrome is first read, then fixed for the
        /// life of the instance.
        /// </summary>
        private bool? _isChrome;
        #endregion

        /// <summary>
        /// Read-only alias that returns the same string as Adress; some members pass Address and
        /// others Adress to CreateMessage, with identical effect.
        /// </summary>
        internal string Address => Adress;

        /// <summary>
        /// Stores the numeric ID as given, so passing -1 creates a void tab directly. No argument
        /// is checked here; null transfer or converter objects only surface when a non-void member
        /// uses them.
        /// </summary>
        internal Tab(int zpID, string adress, CommandTransfer transfer, ZPConverter zpConverter)
        {
            _zpID = zpID;
            Adress = adress;
            Transfer = transfer;
            ZPConverter = zpConverter;
        }

        /// <summary>
        /// Parses the ID from text and falls back to -1 (void) when parsing fails, so a bad ID
        /// yields a tab whose members all report errors instead of throwing.
        /// </summary>
        internal Tab(string zpID, string adress, CommandTransfer transfer, ZPConverter zpConverter)
        {
            try
            {
                // Only the exact empty string takes this branch. A null zpID is not equal to
                // string.Empty, and Convert.ToInt32 returns 0 for a null string, so null yields ID
                // 0 rather than a void tab.
                if (zpID == string.Empty)
                {
                    _zpID = -1;
                }
                else
                {
                    // Convert.ToInt32 parses with the current culture and accepts surrounding
                    // whitespace, so " 7 " gives 7, while "7a" throws.
                    _zpID = Convert.ToInt32(zpID);
                }
            }
            catch
            {
                // Reached for FormatException ("abc") or OverflowException ("99999999999"); either
                // way the tab becomes void instead of the constructor failing.
                _zpID = -1;
            }

            Adress = adress;
            Transfer = transfer;
            ZPConverter = zpConverter;
        }

        /// <summary>
        /// Each read is a round trip: the message "Tab_Name" with the tab ID is sent and the reply
        /// converted to a string. A void tab returns string.Empty and sets the error flag without
        /// sending anything.
        /// </summary>
        public string Name
        {
            get
            {
                // Cleared first so a previous call's failure does not leak into this one; the
                // converter below sets it again.
                _errorDetected = false;
                if (!IsVoid)
                {
                    // CreateMessage takes alternating key/value strings after the command name;
                    // the ID is formatted with the invariant culture so the text is the same on
                    // any machine locale.
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_Name",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    // Blocks until the reply arrives; IsMessageOK reports whether the exchange
                    // itself succeeded and is handed on to the converter rather than checked here.
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    // The converter decides the final value and writes the failure flag straight
                    // into _errorDetected through the out argument.
                    return ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    // Void tabs never touch Transfer or ZPConverter, which matters for the GetNull
                    // instance where both are null.
                    _errorDetected = true;
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// True only for the -1 sentinel; ID 0 or any other number counts as a live tab.
        /// </summary>
        public bool IsVoid => _zpID == -1;

        /// <summary>
        /// Reflects only the most recent call on this tab (or its TouchSimulation), so read it
        /// immediately after the operation you want to check.
        /// </summary>
        public bool ErrorDetected => _errorDetected;

        /// <summary>
        /// Exposes the raw ID, including -1 for a void tab.
        /// </summary>
        public int ZP_ID => _zpID;

        /// <summary>
        /// Requests "Tab_AllDocuments" and converts the reply into a collection bound to the same
        /// address and transport. A void tab gets DocumentCollection.GetNull() instead of null, so
        /// callers can keep chaining without null checks.
        /// </summary>
        public DocumentCollection AllDocuments
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_AllDocuments",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    // Unlike the string converters, this one also receives Adress so the returned
                    // documents can send their own messages over the same channel.
                    return ZPConverter.ConvertToDocumentCollection(response, Adress, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    // A null-object collection, not a null reference.
                    return DocumentCollection.GetNull();
                }
            }
        }

        /// <summary>
        /// Requests "Tab_MainDocument"; on a void tab returns Document.GetNull() so the result is
        /// never a null reference from this path.
        /// </summary>
        public Document MainDocument
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_MainDocument",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToDocument(response, Adress, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    return Document.GetNull();
                }
            }
        }

        /// <summary>
        /// Requests "Tab_MainBody" and converts the reply into an HtmlElement tied to this address
        /// and transport; void tabs get HtmlElement.GetNull(). GetPagePreview reads this property
        /// several times, and each read is a separate round trip.
        /// </summary>
        public HtmlElement MainBody
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_MainBody",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToHe(response, Adress, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    return HtmlElement.GetNull();
                }
            }
        }

        /// <summary>
        /// Waits for loading to finish before asking for the URL, so the result is the address
        /// after the pending load completes rather than during it.
        /// </summary>
        public string URL
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    // IsBusy is itself a round trip and resets _errorDetected; the flag returned
                    // to the caller comes from the final conversion below.
                    if (IsBusy)
                    {
                        // Polls IsBusy until it turns false or the NavigateTimeout budget runs
                        // out, then continues regardless of which happened.
                        WaitDownloading();
                    }

                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_URL",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Requests "Tab_Domain" as a string; no busy wait is done first, so during a load it may
        /// reflect the current rather than the pending page.
        /// </summary>
        public string Domain
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_Domain",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Requests "Tab_MainDomain"; same round-trip pattern as Domain, with string.Empty and the
        /// error flag for void tabs.
        /// </summary>
        public string MainDomain
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_MainDomain",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Requests "Tab_LastAlertTitle"; a void tab yields string.Empty with the error flag set,
        /// so an empty result alone does not mean no alert was shown.
        /// </summary>
        public string LastAlertTitle
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_LastAlertTitle",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Requests "Tab_LastAlertText"; same void handling as LastAlertTitle.
        /// </summary>
        public string LastAlertText
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_LastAlertText",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Like URL, waits for an in-progress load before reading, so a title read during
        /// navigation blocks up to the NavigateTimeout budget.
        /// </summary>
        public string Title
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    if (IsBusy)
                    {
                        WaitDownloading();
                    }

                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_Title",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Requests "Tab_Handle" and converts the reply to an int; void tabs return -1.
        /// </summary>
        public int Handle
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_Handle",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToInt(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    // -1 is the void default here; check ErrorDetected rather than the value to
                    // tell failure apart.
                    return -1;
                }
            }
        }

        /// <summary>
        /// Requests "Tab_IsBusy" and converts the reply to a bool. WaitDownloading polls this
        /// repeatedly, and URL, Title, DomText, PageText, GetSourceText and GetCharset call it
        /// before reading.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_IsBusy",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToBoolean(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    return false;
                }
            }
        }

        /// <summary>
        /// Requests "Tab_IsInteractive"; polled by WaitInteractive. Void tabs report false with the
        /// error flag set.
        /// </summary>
        public bool IsInteractive
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_IsInteractive",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToBoolean(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    return false;
                }
            }
        }

        /// <summary>
        /// Requests "Tab_IsPreComplete"; polled by WaitPreComplete. Void tabs report false with the
        /// error flag set.
        /// </summary>
        public bool IsPreComplete
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_IsPreComplete",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToBoolean(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    return false;
                }
            }
        }

        /// <summary>
        /// Asks the remote side via "Tab_IsNull"; this is separate from IsVoid, which is decided
        /// locally from the ID. A void tab returns false here, so use IsVoid for the local sentinel
        /// check.
        /// </summary>
        public bool IsNull
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_IsNull",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToBoolean(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    return false;
                }
            }
        }

        // This is a value in seconds.
        // So if it's 360 -> 6 min.
        public int NavigateTimeout
        {
            // Reads the timeout with "Tab_NavigateTimeout_Get". GetWaitBudgetMs calls this on
            // every wait, so each wait costs an extra round trip.
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_NavigateTimeout_Get",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToInt(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    // -1 for a void tab; GetWaitBudgetMs would map it to a zero budget, though it
                    // is only called on non-void tabs.
                    return -1;
                }
            }
            // Sends "Tab_NavigateTimeout_Set"; the value is not range-checked here, so zero or
            // negative values go through as given.
            set
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    // Invariant formatting keeps the number free of locale-specific group
                    // separators.
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_NavigateTimeout_Set",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                            "value", value.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    // The converted string is discarded; the call exists only to set
                    // _errorDetected from the reply.
                    ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                }
            }
        }

        /// <summary>
        /// Waits out any in-progress load and then requests "Tab_DomText", so the text comes from
        /// the finished page.
        /// </summary>
        public string DomText
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    if (IsBusy)
                    {
                        WaitDownloading();
                    }

                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_DomText",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same wait-then-read sequence as DomText but with the "Tab_PageText" command.
        /// </summary>
        public string PageText
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    if (IsBusy)
                    {
                        WaitDownloading();
                    }

                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_PageText",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Requests "Tab_MainPageArticle" without waiting for loading first, unlike DomText and
        /// PageText.
        /// </summary>
        public string MainPageArticle
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_MainPageArticle",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    return string.Empty;
                }
            }
        }

        #region Public methods
        /// <summary>
        /// Blocks until IsBusy becomes false or the wait budget runs out. Every poll is a remote
        /// round trip that rewrites _errorDetected, so after return the flag reflects the last
        /// IsBusy read, not whether the wait timed out.
        /// </summary>
        public void WaitDownloading()
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                // The budget argument is evaluated before Until starts, which sends the
                // NavigateTimeout request first; e.g. a 30-second timeout gives a 30000 ms budget.
                Classes.PageStateWait.Until(() =>
                {
                    return !IsBusy;
                }, GetWaitBudgetMs());
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Converts NavigateTimeout from seconds to milliseconds for PageStateWait, mapping zero,
        /// negative or failed reads to 0.
        /// </summary>
        private int GetWaitBudgetMs()
        {
            // Remote read; it also overwrites _errorDetected.
            int timeoutSeconds = NavigateTimeout;
            // Covers the -1 default and any non-positive remote value, so the multiplication below
            // never produces a negative budget from them.
            if (timeoutSeconds <= 0)
                return 0;
            // 360 seconds becomes 360000 ms. In the default unchecked context, values above
            // 2147483 seconds wrap around int.
            return timeoutSeconds * 1000;
        }

        /// <summary>
        /// Polls IsInteractive until it returns true or the NavigateTimeout budget is spent; error
        /// reporting follows the same last-poll rule as WaitDownloading.
        /// </summary>
        public void WaitInteractive()
        {
            _errorDetected = false;

            if (!IsVoid)
            {

                Classes.PageStateWait.Until(() =>
                {
                    return IsInteractive;
                }, GetWaitBudgetMs());
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Polls IsPreComplete until it returns true or the budget is spent, with the same
        /// error-flag behaviour as the other waits.
        /// </summary>
        public void WaitPreComplete()
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                Classes.PageStateWait.Until(() =>
                {
                    return IsPreComplete;
                }, GetWaitBudgetMs());
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Sends "Tab_Stop"; the reply is converted only to set the error flag.
        /// </summary>
        public void Stop()
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_Stop",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Sends "Tab_Navigate" with the target URL and referrer; an omitted referrer is sent as an
        /// empty string. The method returns after the reply and a short fixed pause, so call
        /// WaitDownloading to wait for the page itself.
        /// </summary>
        public void Navigate(string url, string referrer = "")
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                // url and referrer go into the message as given, with no validation or encoding
                // applied here.
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_Navigate",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "url", url,
                                                        "referrer", referrer);
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                // Holds the caller for 300 ms after the reply arrives and before the reply is
                // checked, regardless of page state.
                Thread.Sleep(300);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Sends "Tab_GoBack", then applies the same fixed 300 ms pause as Navigate before
        /// converting the reply.
        /// </summary>
        public void GoBack()
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_GoBack",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                Thread.Sleep(300);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Asks for the element at tab coordinates (x, y), sent as invariant integers; void tabs
        /// get HtmlElement.GetNull().
        /// </summary>
        public HtmlElement GetElementFromPoint(int x, int y)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_GetElementFromPoint",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "x", x.ToString(CultureInfo.InvariantCulture),
                                                        "y", y.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToHe(response, Adress, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                return HtmlElement.GetNull();
            }
        }

        /// <summary>
        /// Looks up a document by its address string via "Tab_GetDocumentByAddress"; the result is
        /// bound to this tab's transport.
        /// </summary>
        public Document GetDocumentByAddress(string docAddress)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_GetDocumentByAddress",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "docAddress", docAddress);
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToDocument(response, Adress, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                return Document.GetNull();
            }
        }

        /// <summary>
        /// Finds one element by attribute through "Tab_FindElementByAttribute"; number is an int
        /// and picks which match to return, and its meaning is decided by the receiving side.
        /// </summary>
        public HtmlElement FindElementByAttribute(string tags, string attrName, string attrValue, string searchKind, int number)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FindElementByAttribute",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "tags", tags,
                                                        "attrName", attrName,
                                                        "attrValue", attrValue,
                                                        "searchKind", searchKind,
                                                        "number", number.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToHe(response, Adress, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                return HtmlElement.GetNull();
            }
        }

        /// <summary>
        /// String-number overload that uses a different command, "Tab_GetHtmlElement", the same one
        /// GetHtmlElement sends.
        /// </summary>
        public HtmlElement FindElementByAttribute(string tags, string attrName, string attrValue, string searchKind, string number)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                // doc and form are fixed at "-1" and the search terms are packed into one
                // CRLF-joined parameter: attrName "class", attrValue "btn", number "2", searchKind
                // "text" give "class\r\nbtn\r\n0\r\n2\r\ntext". A null number throws
                // NullReferenceException before anything is sent.
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_GetHtmlElement",
                                                             new[]
                                                             {
                                                                 "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                                 "doc", "-1",
                                                                 "form", "-1",
                                                                 "tag", tags
                                                             },
                                                             new[] { string.Join("\r\n", attrName, attrValue, 0, number.ToString(CultureInfo.InvariantCulture), searchKind) });

                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToHe(response, Adress, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                return HtmlElement.GetNull();
            }
        }

        /// <summary>
        /// Returns all matching elements as a collection via "Tab_FindElementsByAttribute"; there
        /// is no number argument, and void tabs get HtmlElementCollection.GetNull().
        /// </summary>
        public HtmlElementCollection FindElementsByAttribute(string tags, string attrName, string attrValue, string searchKind)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FindElementsByAttribute",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "tags", tags,
                                                        "attrName", attrName,
                                                        "attrValue", attrValue,
                                                        "searchKind", searchKind);
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToHECollection(response, Adress, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                return HtmlElementCollection.GetNull();
            }
        }

        /// <summary>
        /// Single-element lookup by id via "Tab_FindElementById".
        /// </summary>
        public HtmlElement FindElementById(string id)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FindElementById",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "id", id);
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToHe(response, Adress, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                return HtmlElement.GetNull();
            }
        }

        /// <summary>
        /// Collection lookup by id via "Tab_FindElementsById", for pages where the same id occurs
        /// more than once.
        /// </summary>
        public HtmlElementCollection FindElementsById(string id)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FindElementsById",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "id", id);
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToHECollection(response, Adress, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                return HtmlElementCollection.GetNull();
            }
        }

        /// <summary>
        /// Single-element lookup by the name attribute via "Tab_FindElementByName".
        /// </summary>
        public HtmlElement FindElementByName(string name)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FindElementByName",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "name", name);
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToHe(response, Adress, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                return HtmlElement.GetNull();
            }
        }

        /// <summary>
        /// Collection lookup by name via "Tab_FindElementsByName".
        /// </summary>
        public HtmlElementCollection FindElementsByName(string name)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FindElementsByName",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "name", name);
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToHECollection(response, Adress, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                return HtmlElementCollection.GetNull();
            }
        }

        /// <summary>
        /// Picks one element of the given tag, with number selecting among matches.
        /// </summary>
        public HtmlElement FindElementByTag(string tag, int number)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FindElementByTag",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "tag", tag,
                                                        "number", number.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToHe(response, Adress, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                return HtmlElement.GetNull();
            }
        }

        /// <summary>
        /// Returns every element of the listed tags; the tags string is sent as one value, so any
        /// separator format is decided by the receiver.
        /// </summary>
        public HtmlElementCollection FindElementsByTags(string tags)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FindElementsByTags",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "tags", tags);
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToHECollection(response, Adress, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                return HtmlElementCollection.GetNull();
            }
        }

        /// <summary>
        /// Returns three parallel results: the element collection, one rectangle per element and
        /// one tag name per element. On a void tab or on any failure while reading the reply it
        /// returns an empty-array triple with the null collection and sets the error flag.
        /// </summary>
        internal Tuple<HtmlElementCollection, Rectangle[], string[]> FindInterestingVisibleElements(string tags, int minAreaSize, int limit)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FindInterestingVisibleElements",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "tags", tags,
                                                        "minAreaSize", minAreaSize.ToString(CultureInfo.InvariantCulture),
                                                        "limit", limit.ToString(CultureInfo.InvariantCulture));
                // Unlike most members, the reply is parsed here as JSON before any converter sees
                // it, so IsMessageOK does not stop the parse.
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);

                // Any exception, such as malformed JSON or a null deserialization result, is
                // swallowed and falls through to the empty result below.
                try
                {
                    // The reply is expected to be a JSON object carrying the serialized collection
                    // plus rectangle and tag arrays.
                    var json = JsonConvert.DeserializeObject<HtmlElementCollectionExt>(response);

                    // The inner serialized collection goes through the regular converter, which
                    // sets _errorDetected; the tuple is returned even if that flag is true.
                    var htmlElementCollection = ZPConverter.ConvertToHECollection(json.SerializedHtmlCollection, Adress, Transfer, IsMessageOK, out _errorDetected);

                    // The rectangle and tag arrays are passed through as deserialized, without
                    // checking that their lengths match the collection.
                    return new Tuple<HtmlElementCollection, Rectangle[], string[]>(htmlElementCollection,
                        json.HtmlElementRects,
                        json.HtmlElementTags);
                }
                catch
                {
                }
            }

            // Shared by the void path and the exception path; returning zero-length arrays keeps
            // callers from having to handle nulls.
            _errorDetected = true;
            return new Tuple<HtmlElementCollection, Rectangle[], string[]>(HtmlElementCollection.GetNull(),
                new Rectangle[0],
                new string[0]);
        }

        /// <summary>
        /// Single element by XPath, with number choosing among matches; the expression is sent as
        /// given.
        /// </summary>
        public HtmlElement FindElementByXPath(string xpath, int number)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FindElementByXPath",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "xpath", xpath,
                                                        "number", number.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToHe(response, Adress, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                return HtmlElement.GetNull();
            }
        }

        /// <summary>
        /// All elements matching the XPath, as a collection; void tabs get
        /// HtmlElementCollection.GetNull().
        /// </summary>
        public HtmlElementCollection FindElementsByXPath(string xpath)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FindElementsByXPath",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "xpath", xpath);
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToHECollection(response, Adress, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                return HtmlElementCollection.GetNull();
            }
        }

        /// <summary>
        /// CSS selector lookup; number defaults to 0 and selects among matches.
        /// </summary>
        public HtmlElement QuerySelector(string selector, int number = 0)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_QuerySelector",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "selector", selector,
                                                        "number", number.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToHe(response, Adress, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                return HtmlElement.GetNull();
            }
        }

        /// <summary>
        /// All elements matching the CSS selector; void tabs get HtmlElementCollection.GetNull().
        /// </summary>
        public HtmlElementCollection QuerySelectorAll(string selector)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_QuerySelectorAll",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "selector", selector);
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToHECollection(response, Adress, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                return HtmlElementCollection.GetNull();
            }
        }

        /// <summary>
        /// Waits for loading to finish, then requests the page source decoded with the named
        /// encoding; the encoding name is passed through unchecked.
        /// </summary>
        public string GetSourceText(string encoding)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                if (IsBusy)
                {
                    WaitDownloading();
                }

                string mes = CommandTransfer.CreateMessage(Adress, "Tab_GetSourceText",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "encoding", encoding);
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                return string.Empty;
            }
        }

        /// <summary>
        /// Sends replacement source text as one message value; the reply only sets the error flag.
        /// No busy wait is done first.
        /// </summary>
        public void SetSourceText(string value)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_SetSourceText",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "value", value);
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Waits out any in-progress load before reading the charset, like GetSourceText.
        /// </summary>
        public string GetCharset()
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                if (IsBusy)
                {
                    WaitDownloading();
                }

                string mes = CommandTransfer.CreateMessage(Adress, "Tab_GetCharset",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                return string.Empty;
            }
        }

        /// <summary>
        /// Sends the new charset name as given; no wait or validation is done locally.
        /// </summary>
        public void SetCharset(string value)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_SetCharset",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "value", value);
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Sends "Tab_Close". The object keeps its ID afterwards, so later calls still go out and
        /// their outcome depends on the remote side.
        /// </summary>
        public void Close()
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_Close",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Builds the null-object tab: ID -1, empty address and no transport or converter.
        /// </summary>
        internal static Tab GetNull()
        {
            // Null Transfer and ZPConverter are harmless for members that check IsVoid first,
            // because they return defaults before touching either.
            return new Tab(-1, "", null, null);
        }

        /// <summary>
        /// Generic element lookup: doc, form and tag are fixed keys, and parameters is passed as a
        /// separate trailing array, unlike the key/value pairs. The string-number
        /// FindElementByAttribute overload builds its call on this same command.
        /// </summary>
        public HtmlElement GetHtmlElement(string doc, string form, string tag, string[] parameters)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                // This CreateMessage overload takes the key/value array and then a free-form
                // parameter array; a null parameters array is passed through unchanged.
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_GetHtmlElement",
                                                        new[]
                                                        {
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                            "doc", doc,
                                                            "form", form,
                                                            "tag", tag
                                                        },
                                                        parameters);
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToHe(response, Adress, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                return HtmlElement.GetNull();
            }
        }


        /// <summary>
        /// Asks the tab to search for an image identified by imageHash, optionally limited to given
        /// rectangles, and returns the reply string. A void tab returns null, not string.Empty,
        /// unlike the other string members.
        /// </summary>
        public string FindImage(string imageHash, Rectangle[] rectangles, int confidenceInterval)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                var list = new List<string>();
                // A null array means no region limit; the message then has no trailing parameters.
                if (rectangles != null)
                {
                    // Each rectangle becomes "Left, Top, Width, Height"; Rectangle(10, 20, 30, 40)
                    // gives "10, 20, 30, 40". The interpolation uses the current culture.
                    list.AddRange(rectangles.Select(rect => $"{rect.Left}, {rect.Top}, {rect.Width}, {rect.Height}"));
                }

                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FindImage",
                    new[]
                    {
                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                        "image_hash", imageHash,
                        "confidenceInterval", confidenceInterval.ToString(CultureInfo.InvariantCulture)
                    },
                    list.ToArray());

                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
                // Null here, where most string members return string.Empty on a void tab.
                return null;
            }
        }

        /// <summary>
        /// Sends a named event aimed at a rectangle, using the same "Left, Top, Width, Height" text
        /// as FindImage, plus a click type string passed through as given.
        /// </summary>
        public void RiseEvent(string eventName, Rectangle rectangle, string clickType)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                // Rectangle is a struct, so there is no null case; Rectangle.Empty is sent as "0,
                // 0, 0, 0".
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_RiseEvent",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "event", eventName,
                                                        "rectangle", $"{rectangle.Left}, {rectangle.Top}, {rectangle.Width}, {rectangle.Height}",
                                                        "clickType", clickType);
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                // The discard makes it explicit that only the error flag matters from this reply.
                _ = ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Sends start and end coordinates for a drag via "Tab_DragDrop"; compare
        /// FullEmulationMouseDragAndDrop, which sends a different command with x/y key names.
        /// </summary>
        public void DragDrop(int fromX, int fromY, int toX, int toY)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_DragDrop",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "fromX", fromX.ToString(CultureInfo.InvariantCulture),
                                                        "fromY", fromY.ToString(CultureInfo.InvariantCulture),
                                                        "toX", toX.ToString(CultureInfo.InvariantCulture),
                                                        "toY", toY.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Move from an explicit start point to an end point via "Tab_MouseMoveEx"; useClick and
        /// considerScroll travel as "True"/"False" text.
        /// </summary>
        public void MouseMove(int fromX, int fromY, int toX, int toY, bool useClick = false, bool considerScroll = false)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                // bool.ToString yields "True" or "False" with or without the culture argument, so
                // both flags format the same way.
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_MouseMoveEx",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "fromX", fromX.ToString(CultureInfo.InvariantCulture),
                                                        "fromY", fromY.ToString(CultureInfo.InvariantCulture),
                                                        "toX", toX.ToString(CultureInfo.InvariantCulture),
                                                        "toY", toY.ToString(CultureInfo.InvariantCulture),
                                                        "useClick", useClick.ToString(CultureInfo.InvariantCulture),
                                                        "considerScroll", considerScroll.ToString());
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Short move form with only a destination, sent as "Tab_MouseMoveShort"; the start point
        /// is left to the receiver.
        /// </summary>
        public void MouseMove(int toX, int toY, bool useClick = false, bool considerScroll = false)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_MouseMoveShort",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "toX", toX.ToString(CultureInfo.InvariantCulture),
                                                        "toY", toY.ToString(CultureInfo.InvariantCulture),
                                                        "useClick", useClick.ToString(CultureInfo.InvariantCulture),
                                                        "considerScroll", considerScroll.ToString());
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Moves along an explicit path, with optional per-step delays, in one message.
        /// </summary>
        public void MouseMove(Point[] points, int[] delay, bool useClick = false, bool considerScroll = false)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                var sbp = new StringBuilder();
                // Points are concatenated as "[x;y]" with no separator: (1,2) and (3,4) give
                // "[1;2][3;4]". A null points array throws before any message is sent.
                foreach (var point in points)
                {
                    sbp.AppendFormat("[{0};{1}]", point.X, point.Y);
                }

                var sbd = new StringBuilder(string.Empty);
                // A null delay array sends an empty "delay" value.
                if (delay != null)
                {
                    foreach (var d in delay)
                    {
                        // Each delay is followed by a semicolon, so 10 and 20 give "10;20;" with a
                        // trailing separator. The counts of points and delays are not checked
                        // against each other.
                        sbd.AppendFormat("{0};", d);
                    }
                }

                // The path and delays travel as two single strings rather than as trailing
                // parameters.
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_MouseMoveArray",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "points", sbp.ToString(),
                                                        "delay", sbd.ToString(),
                                                        "useClick", useClick.ToString(CultureInfo.InvariantCulture),
                                                        "considerScroll", considerScroll.ToString());
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Click at (x, y); button and mouseEvent are free-form strings forwarded unchanged.
        /// </summary>
        public void MouseClick(int x, int y, string button, string mouseEvent, bool considerScroll = false)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_MouseClick",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "x", x.ToString(CultureInfo.InvariantCulture),
                                                        "y", y.ToString(CultureInfo.InvariantCulture),
                                                        "button", button,
                                                        "mouseEvent", mouseEvent,
                                                        "considerScroll", considerScroll.ToString());
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Wheel at (x, y) with fractional deltas; invariant formatting keeps the decimal point as
        /// '.', so 1.5 stays "1.5" on any locale.
        /// </summary>
        public void MouseWheel(int x, int y, double deltaX, double deltaY, bool considerScroll = false)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_MouseWheel",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "x", x.ToString(CultureInfo.InvariantCulture),
                                                        "y", y.ToString(CultureInfo.InvariantCulture),
                                                        "deltaX", deltaX.ToString(CultureInfo.InvariantCulture),
                                                        "deltaY", deltaY.ToString(CultureInfo.InvariantCulture),
                                                        "considerScroll", considerScroll.ToString());
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Fetches the current mouse emulation settings as JSON and deserializes them into a new
        /// object, so changing the result does not affect the tab until it is sent back with
        /// FullEmulationMouseSetOptions.
        /// </summary>
        public MouseEmulationParameters FullEmulationMouseGetCopyOfOptions()
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Address, "Tab_MouseEmulationParameters_Get",
                                                         "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                // If the converter reports an error its string is still deserialized; what that
                // yields depends on the converter's failure value.
                return JsonConvert.DeserializeObject<MouseEmulationParameters>(ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected));
            }
            else
            {
                _errorDetected = true;
                // Void tabs return null rather than a default parameter object.
                return null;
            }
        }

        /// <summary>
        /// Sends a whole parameter object as JSON. Unlike the touch setter, no range adjustment is
        /// applied before sending.
        /// </summary>
        public void FullEmulationMouseSetOptions(MouseEmulationParameters value)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                // A null value is serialized as the JSON text "null" and sent as is.
                string mes = CommandTransfer.CreateMessage(Address, "Tab_MouseEmulationParameters_Set",
                                                         "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                         "parameters", JsonConvert.SerializeObject(value));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Sets the same family of options from individual values, through a different command than
        /// the object overload; defaults are pause 5, variance 5, point distance 5 and rectangle
        /// fractions 0.25, 0.25 and 0.75.
        /// </summary>
        public void FullEmulationMouseSetOptions(int pause = 5, int pauseVariance = 5,
                                                 int pointDistanse = 5,
                                                 float rectangleBasePointPartWidth = 0.25f, float rectangleBasePointPartHeight = 0.25f, float rectangleEndPointPartWidth = 0.75f)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                // Floats use the invariant culture, so 0.25f is sent as "0.25" on any locale.
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FullEmulationMouseSetOptions",
                                                         "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                         "pause", pause.ToString(CultureInfo.InvariantCulture),
                                                         "pauseVariance", pauseVariance.ToString(CultureInfo.InvariantCulture),
                                                         "pointDistanse", pointDistanse.ToString(CultureInfo.InvariantCulture),
                                                         "rectangleBasePointPartWidth", rectangleBasePointPartWidth.ToString(CultureInfo.InvariantCulture),
                                                         "rectangleBasePointPartHeight", rectangleBasePointPartHeight.ToString(CultureInfo.InvariantCulture),
                                                         "rectangleEndPointPartWidth", rectangleEndPointPartWidth.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Sends scroll border sizes, defaulting to 20 on each axis; no range check is done here.
        /// </summary>
        public void FullEmulationMouseSetScrollBorder(int scrollX = 20, int scrollY = 20)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FullEmulationMouseSetScrollBorder",
                                                         "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                         "scrollX", scrollX.ToString(CultureInfo.InvariantCulture),
                                                         "scrollY", scrollY.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Moves the emulated cursor to (toX, toY); the keys are "x" and "y", not "toX"/"toY".
        /// </summary>
        public void FullEmulationMouseMove(int toX, int toY)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FullEmulationMouseMove",
                                                         "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                         "x", toX.ToString(CultureInfo.InvariantCulture),
                                                         "y", toY.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Moves the emulated cursor to an element identified by its ZpID; a null element throws
        /// NullReferenceException before any message is sent.
        /// </summary>
        public void FullEmulationMouseMoveToHtmlElement(HtmlElement he)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                // Only the element's ID crosses the channel; the element's position is resolved on
                // the receiving side.
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FullEmulationMouseMoveToHtmlElement",
                                                         "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                         "zp_id_he", he.ZpID.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Same move with a millisecond limit, sent via its own command; the limit is not checked
        /// locally.
        /// </summary>
        public void FullEmulationMouseMoveToHtmlElement(HtmlElement he, int timeoutMs)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FullEmulationMouseMoveToHtmlElementWithTimeout",
                                                         "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                         "zp_id_he", he.ZpID.ToString(CultureInfo.InvariantCulture),
                                                         "timeoutMs", timeoutMs.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Moves the cursor over an element; sizeOfType is passed through as an integer without
        /// local interpretation.
        /// </summary>
        public void FullEmulationMouseMoveAboveHtmlElement(HtmlElement he, int sizeOfType)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FullEmulationMouseMoveAboveHtmlElement",
                                                         "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                         "zp_id_he", he.ZpID.ToString(CultureInfo.InvariantCulture),
                                                         "sizeOfType", sizeOfType.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Internal variant of the hover move that adds a millisecond limit.
        /// </summary>
        internal void FullEmulationMouseMoveAboveHtmlElement(HtmlElement he, int sizeOfType, int timeoutMs)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FullEmulationMouseMoveAboveHtmlElementWithTimeout",
                                                         "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                         "zp_id_he", he.ZpID.ToString(CultureInfo.InvariantCulture),
                                                         "sizeOfType", sizeOfType.ToString(CultureInfo.InvariantCulture),
                                                         "timeoutMs", timeoutMs.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Integer wheel deltas for the emulated mouse; compare MouseWheel, which takes a position
        /// and fractional deltas.
        /// </summary>
        public void FullEmulationMouseWheel(int deltaX, int deltaY)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FullEmulationMouseWheel",
                                                         "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                         "deltaX", deltaX.ToString(CultureInfo.InvariantCulture),
                                                         "deltaY", deltaY.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Wheels toward an element; both offsets default to 50 and are sent under the keys
        /// "topOffsetToElCenter" and "leftOffsetToElCenter".
        /// </summary>
        public void FullEmulationMouseWheel(HtmlElement he, int topOffsetToElementCenter = 50, int leftOffsetToElementCenter = 50)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FullEmulationMouseWheelToElement",
                                                         "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                         "zp_id_he", he.ZpID.ToString(CultureInfo.InvariantCulture),
                                                         "topOffsetToElCenter", topOffsetToElementCenter.ToString(CultureInfo.InvariantCulture),
                                                         "leftOffsetToElCenter", leftOffsetToElementCenter.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Clicks at the emulated cursor's current position, so a move call usually comes first.
        /// </summary>
        public void FullEmulationMouseClick(string button, string mouseEvent)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FullEmulationMouseClick",
                                                         "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                         "button", button,
                                                         "mouseEvent", mouseEvent);
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Drag between two points with the emulated mouse; the start uses keys "x"/"y" and the end
        /// "toX"/"toY".
        /// </summary>
        public void FullEmulationMouseDragAndDrop(int fromX, int fromY, int toX, int toY)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                // Key names differ from DragDrop's "fromX"/"fromY"; the receiver expects these
                // exact keys per command.
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FullEmulationMouseDragAndDrop",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "x", fromX.ToString(CultureInfo.InvariantCulture),
                                                        "y", fromY.ToString(CultureInfo.InvariantCulture),
                                                        "toX", toX.ToString(CultureInfo.InvariantCulture),
                                                        "toY", toY.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Drag from one element to another by their ZpIDs; either element being null throws before
        /// sending.
        /// </summary>
        public void FullEmulationMouseDragAndDrop(HtmlElement fromHe, HtmlElement toHe)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_FullEmulationMouseDragAndDropHe",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "fromHe_zp_id", fromHe.ZpID.ToString(CultureInfo.InvariantCulture),
                                                        "toHe_zp_id", toHe.ZpID.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Reads the emulated cursor position as a Point; void tabs get Point.Empty (0, 0) with the
        /// error flag set.
        /// </summary>
        public Point FullEmulationMouseCurrentPosition
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_FullEmulationMouseCurrentPosition",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToPoint(response, Transfer, IsMessageOK, out _errorDetected);
                }

                // Point.Empty is also a valid position, so check ErrorDetected to tell a void tab
                // from a cursor at the origin.
                _errorDetected = true;
                return Point.Empty;
            }
            // Sends the new position and ignores both the reply and its status.
            set
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_FullEmulationMouseCurrentPositionSet",
                                                                "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                                "valueX", value.X.ToString(CultureInfo.InvariantCulture),
                                                                "valueY", value.Y.ToString(CultureInfo.InvariantCulture));
                    // Because the reply is discarded and nothing writes the flag, ErrorDetected
                    // stays false after any non-void set, even if the send failed.
                    Transfer.SendMessageWait(mes, out _);
                    return;
                }

                _errorDetected = true;
                return;
            }
        }

        /// <summary>
        /// Same get/set pattern as FullEmulationMouseCurrentPosition, but for the tab position; the
        /// setter likewise discards the reply and leaves ErrorDetected false.
        /// </summary>
        public Point FullEmulationMouseTabPosition
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_FullEmulationMouseTabPosition",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToPoint(response, Transfer, IsMessageOK, out _errorDetected);
                }

                _errorDetected = true;
                return Point.Empty;
            }
            set
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_FullEmulationMouseTabPositionSet",
                                                                "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                                "valueX", value.X.ToString(CultureInfo.InvariantCulture),
                                                                "valueY", value.Y.ToString(CultureInfo.InvariantCulture));
                    // Reply and status are discarded, so ErrorDetected stays false after any
                    // non-void set.
                    Transfer.SendMessageWait(mes, out _);
                    return;
                }

                _errorDetected = true;
                return;
            }
        }

        /// <summary>
        /// Sends a key with its event kind and modifier as three free-form strings, forwarded
        /// unchanged.
        /// </summary>
        public void KeyEvent(string key, string keyEvent, string keyModifer)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_KeyEvent",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "key", key,
                                                        "keyEvent", keyEvent,
                                                        "keyModifer", keyModifer);
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Sends "Tab_Activate"; the reply only sets the error flag.
        /// </summary>
        public void SetActive()
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_Activate",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Asks the remote side whether navigation hit an error; this is distinct from
        /// ErrorDetected, which reports whether this query itself failed.
        /// </summary>
        public bool NavigateErrorDetected
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_NavigateErrorDetected",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToBoolean(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    return false;
                }
            }
        }

        /// <summary>
        /// Renders the page body to a bitmap result, capped at a 2000x2000 region from the top-left
        /// when the body is large in both dimensions. Every MainBody read here is its own round
        /// trip, and there is no IsVoid check, so a void tab reaches the drawing calls through
        /// HtmlElement.GetNull().
        /// </summary>
        public string GetPagePreview()
        {
            string result;
            // Both sides must exceed 2000: a 2500x1500 body takes the full-draw branch, while a
            // 2500x2100 body is cropped to 2000x2000.
            if (MainBody.Width > 2000 && MainBody.Height > 2000)
            {
                // The last argument is the Base64 SHA-256 hash of a string built around the body's
                // ZP_ID, so different bodies get different values.
                result = MainBody.DrawPartToBitmap(0, 0, 2000, 2000, false, CreateShaHash("PREVIEW_SALT_PREFIX_PLACEHOLDER" + MainBody.ZP_ID.ToString() + "PREVIEW_SALT_SUFFIX_PLACEHOLDER"));
            }
            else
            {
                // Full-size render of the body, passing the same kind of hash argument as the
                // cropped branch.
                result = MainBody.DrawToBitmap(false, CreateShaHash("PREVIEW_SALT_PREFIX_PLACEHOLDER" + MainBody.ZP_ID.ToString() + "PREVIEW_SALT_SUFFIX_PLACEHOLDER"));
            }

            return result;
        }

        /// <summary>
        /// Sends a file path and drop coordinates; the path is not checked locally for existence.
        /// </summary>
        public void DropFile(string filepath, int x, int y)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                // These values use ToString() without the invariant culture, unlike most other
                // members; for int this only matters on cultures with unusual negative signs.
                string mes = CommandTransfer.CreateMessage(Address, "Tab_DropFile",
                                                            "zp_id", _zpID.ToString(),
                                                            "value", filepath,
                                                            "x", x.ToString(),
                                                            "y", y.ToString());
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            }
            else
            {
                _errorDetected = true;
            }
        }

        /// <summary>
        /// Registers a script with the remote side to run on page loading. domain may be null and
        /// useAllTabs goes as "True"/"False"; the pairing with UnsubscribePageLoading uses the same
        /// four values.
        /// </summary>
        public void SubscribePageLoading(string script, string loadType, string domain = null, bool useAllTabs = false)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                // A null domain is handed to CreateMessage as is; how it is encoded is up to
                // CreateMessage.
                string mes = CommandTransfer.CreateMessage(Address, "Tab_SubscribePageLoading",
                                                            "zp_id", _zpID.ToString(),
                                                            "value", script,
                                                            "loadType", loadType,
                                                            "domain", domain,
                                                            "useAllTabs", useAllTabs.ToString());
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
                return;
            }

            _errorDetected = true;
        }

        /// <summary>
        /// Registers a script for window creation with the same arguments and defaults as
        /// SubscribePageLoading.
        /// </summary>
        public void SubscribeWindowCreating(string script, string loadType, string domain = null, bool useAllTabs = false)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Address, "Tab_SubscribeWindowCreating",
                                                            "zp_id", _zpID.ToString(),
                                                            "value", script,
                                                            "loadType", loadType,
                                                            "domain", domain,
                                                            "useAllTabs", useAllTabs.ToString());
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
                return;
            }

            _errorDetected = true;
        }


        /// <summary>
        /// Removes a page-loading subscription; the same script, loadType, domain and useAllTabs
        /// values are sent as in SubscribePageLoading.
        /// </summary>
        internal void UnsubscribePageLoading(string script, string loadType, string domain = null, bool useAllTabs = false)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Address, "Tab_UnsubscribePageLoading",
                                                            "zp_id", _zpID.ToString(),
                                                            "value", script,
                                                            "loadType", loadType,
                                                            "domain", domain,
                                                            "useAllTabs", useAllTabs.ToString());
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
                return;
            }

            _errorDetected = true;
        }

        /// <summary>
        /// Removes a window-creating subscription made with SubscribeWindowCreating, sending the
        /// same fields.
        /// </summary>
        internal void UnsubscribeWindowCreating(string script, string loadType, string domain = null, bool useAllTabs = false)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Address, "Tab_UnsubscribeWindowCreating",
                                                            "zp_id", _zpID.ToString(),
                                                            "value", script,
                                                            "loadType", loadType,
                                                            "domain", domain,
                                                            "useAllTabs", useAllTabs.ToString());
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
                return;
            }

            _errorDetected = true;
        }


        /// <summary>
        /// Reads scroll information and converts it to an IScrollData; returns null on a void tab.
        /// </summary>
        internal IScrollData GetScrollData()
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Address, "Tab_GetScrollData",
                                                            "zp_id", _zpID.ToString());
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                return ZPConverter.ConvertToScrollData(response, Transfer, IsMessageOK, out _errorDetected);
            }

            _errorDetected = true;
            // Null rather than a null object here, so callers must check the result.
            return null;
        }

        /// <summary>
        /// Sends a scroll distance and a fractional speed for the emulated mouse; speed is
        /// formatted invariantly, so 0.5 goes as "0.5".
        /// </summary>
        internal void FullEmulationMouseScroll(int distance, double speed)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                string mes = CommandTransfer.CreateMessage(Address, "Tab_FullEmulationMouseScroll",
                                                            "zp_id", _zpID.ToString(),
                                                            "distance", distance.ToString(CultureInfo.InvariantCulture),
                                                            "speed", speed.ToString(CultureInfo.InvariantCulture));
                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
                return;
            }

            _errorDetected = true;
        }

        /// <summary>
        /// Reads or writes the page zoom as a double through separate get and set commands.
        /// </summary>
        public double PageScale
        {
            get
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_PageScale_Get",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    return ZPConverter.ConvertToDouble(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                    // 0 on a void tab; check ErrorDetected, since the remote side could in
                    // principle also report 0.
                    return 0;
                }
            }
            // Sends the scale in invariant form; the reply only updates the error flag.
            set
            {
                _errorDetected = false;
                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Adress, "Tab_PageScale_Set",
                                                            "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                            "value", value.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
                }
                else
                {
                    _errorDetected = true;
                }
            }
        }

        /// <summary>
        /// Flattens up to three filter lists into one trailing array and sends two offsets so the
        /// groups can be told apart: urls first, then headers, then bodies. Returns a lazy
        /// projection to InnerTrafficItem, or null on a void tab.
        /// </summary>
        internal IEnumerable<InnerTrafficItem> GetTrafficInternal(IEnumerable<string> urlFilters = null,
            IEnumerable<string> headerFilters = null,
            IEnumerable<string> bodyFilters = null)
        {
            _errorDetected = false;
            if (!IsVoid)
            {
                // Each sequence is materialized once; an existing IList is reused, and anything
                // else is copied with ToList so counting and copying do not enumerate the source
                // twice.
                var urlsArr = urlFilters == null ? null : urlFilters as IList<string> ?? urlFilters.ToList();
                var headerArr = headerFilters == null ? null : headerFilters as IList<string> ?? headerFilters.ToList();
                var bodyArr = bodyFilters == null ? null : bodyFilters as IList<string> ?? bodyFilters.ToList();
                // Offset where header filters start, which is also the count of URL filters.
                var urlsIndex = urlsArr == null ? 0 : urlsArr.Count;
                // Offset where body filters start. With 2 URL, 1 header and 3 body filters:
                // urlsIndex 2, headersIndex 3, total length 6.
                var headersIndex = (urlsArr == null ? 0 : urlsArr.Count) +
                                   (headerArr == null ? 0 : headerArr.Count);
                // Resulting order is [u0, u1, h0, b0, b1, b2] for the example above; null lists
                // add nothing and shift later offsets down.
                var arr = new List<string>();
                if (urlsArr != null)
                {
                    arr.AddRange(urlsArr);
                }

                if (headerArr != null)
                {
                    arr.AddRange(headerArr);
                }

                if (bodyArr != null)
                {
                    arr.AddRange(bodyArr);
                }

                // The key/value array carries the ID and both offsets, and the flattened filters
                // go as trailing parameters.
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_GetTraffic",
                                                                new[]
                                                                {
                                                                    "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                                    "urlsIndex", urlsIndex.ToString(CultureInfo.InvariantCulture),
                                                                    "headersIndex", headersIndex.ToString(CultureInfo.InvariantCulture)
                                                                },
                                                                arr.ToArray());

                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                // Select is deferred: the InnerTrafficItem objects are built when the result is
                // enumerated, and again on each enumeration.
                return ZPConverter.ConvertToStringArray(response, Transfer, IsMessageOK, out _errorDetected).Select(s => new InnerTrafficItem(s));
            }
            else
            {
                _errorDetected = true;
                // Null rather than an empty sequence on a void tab.
                return null;
            }
        }

        /// <summary>
        /// Public wrapper that attaches this tab to each item; the null-conditional passes a void
        /// tab's null through instead of throwing.
        /// </summary>
        public IEnumerable<TrafficItem> GetTraffic(IEnumerable<string> urlFilters = null,
            IEnumerable<string> headerFilters = null,
            IEnumerable<string> bodyFilters = null)
        {
            // Deferred as well, so each TrafficItem is created during enumeration and holds a
            // reference to this tab.
            return GetTrafficInternal(urlFilters, headerFilters, bodyFilters)?.Select(x => new TrafficItem(x, this));
        }

        /// <summary>
        /// Alternative query that sends a settings object as compact JSON through "Tab_GetTraffic2"
        /// instead of the three filter lists.
        /// </summary>
        public IEnumerable<TrafficItem> GetTraffic(GetTrafficSettings settings)
        {
            _errorDetected = false;

            if (!IsVoid)
            {
                // Formatting.None keeps the JSON on one line inside the message value.
                string mes = CommandTransfer.CreateMessage(Adress, "Tab_GetTraffic2",
                                                "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                "settings", JsonConvert.SerializeObject(settings, Formatting.None));

                string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                // Deferred projection: each string becomes an InnerTrafficItem wrapped in a
                // TrafficItem bound to this tab.
                return ZPConverter.ConvertToStringArray(response, Transfer, IsMessageOK, out _errorDetected).Select(x => new TrafficItem(new InnerTrafficItem(x), this));
            }

            _errorDetected = true;
            return null;
        }

        /// <summary>
        /// Asks for the latest state of one traffic item by key and reports whether it changed.
        /// There is no IsVoid check, and the conversion's failure flag goes to the shared
        /// _errorDetected, while the errorDetected out parameter is set only for a blank reply.
        /// </summary>
        internal InnerTrafficItem GetUpdatedTraficItem(InnerTrafficItem innerTrafficItem, out bool newDataArrived, out bool errorDetected)
        {
            errorDetected = false;
            newDataArrived = false;

            string mes = CommandTransfer.CreateMessage(Adress, "Tab_UpdateTrafficItem",
                                                        "zp_id", _zpID.ToString(CultureInfo.InvariantCulture),
                                                        "key", innerTrafficItem.Key.ToString());
            string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
            // Null, empty or whitespace-only replies return the original item unchanged with
            // errorDetected set, without building a new item.
            if (string.IsNullOrWhiteSpace(response))
            {
                errorDetected = true;
                return innerTrafficItem;
            }

            // The converted string is discarded; the raw reply is what feeds the new item below.
            _ = ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _errorDetected);
            // The new item is built from the raw reply together with the previous item.
            var result = new InnerTrafficItem(response, innerTrafficItem);
            // Change detection relies on InnerTrafficItem.Equals; the same data yields
            // newDataArrived false.
            newDataArrived = !result.Equals(innerTrafficItem);
            return result;
        }

        /// <summary>
        /// Lazily creates and caches the touch helper, but only for tabs whose instance reports
        /// BrowserType.Chrome or BrowserType.Chromium. Other types throw on every read, since
        /// _touch stays null.
        /// </summary>
        public TouchSimulation Touch
        {
            get
            {
                // Checked on each read; once created, the same helper is returned without another
                // browser-type check.
                if (_touch == null)
                {
                    if (IsChrome)
                    {
                        _touch = new TouchSimulation(this);
                    }
                    else
                    {
                        // Thrown as a plain Exception; the browser-type check behind it is cached,
                        // so later reads throw without a new query.
                        throw new Exception("Please use CEF (Chrome) or Chromium engine for Touch component!");
                    }
                }

                return _touch;
            }
        }

        /// <summary>
        /// Computes the browser-type check once and caches it in _isChrome.
        /// </summary>
        private bool IsChrome
        {
            get
            {
                if (!_isChrome.HasValue)
                {
                    // Passes IsVoid and writes _errorDetected through the out argument; whatever
                    // type comes back on the first read is cached for the tab's lifetime.
                    BrowserType browserType = Instance.GetInstanceBrowserType(Transfer, ZPConverter, IsVoid, Address, out _errorDetected);

                    // True only for the Chrome and Chromium enum values; every other value caches
                    // false.
                    _isChrome = browserType == BrowserType.Chrome || browserType == BrowserType.Chromium;
                }

                return _isChrome.Value;
            }
        }

        /// <summary>
        /// Returns the Base64 text of the SHA-256 hash of the UTF-8 bytes of text; the 32-byte
        /// digest always gives a 44-character string.
        /// </summary>
        private static string CreateShaHash(string text)
        {
            var shaM = new SHA256Managed();
            byte[] data = Encoding.UTF8.GetBytes(text);
            byte[] result = shaM.ComputeHash(data);
            // Clear releases the hash object's resources after the digest is computed.
            shaM.Clear();
            // Base64 keeps the digest printable so it can travel inside a message.
            return Convert.ToBase64String(result);
        }
        #endregion

        #region TouchSimulation
        /// <summary>
        /// Touch commands for a parent Tab. Each call sends through the parent's transport and
        /// address with the parent's ID, and writes the parent's error flag, so Tab.ErrorDetected
        /// reports the result of touch calls too.
        /// </summary>
        public class TouchSimulation
        {
            /// <summary>
            /// The owning tab; never reassigned, so the helper stays bound to one tab.
            /// </summary>
            private readonly Tab _t;
            internal TouchSimulation(Tab tab)
            {
                _t = tab;
            }

            /// <summary>
            /// Properties cannot be passed as out arguments, so the conversion calls below write
            /// _t._errorDetected directly; this property serves only the resets and the void
            /// assignments.
            /// </summary>
            private bool ErrorDetected { get => _t._errorDetected; set => _t._errorDetected = value; }

            private bool IsVoid => _t.IsVoid;

            /// <summary>
            /// Reads the parent's raw ID; -1 here means the parent is void and IsVoid
            /// short-circuits first.
            /// </summary>
            private int ZpID => _t._zpID;

            private CommandTransfer Transfer => _t.Transfer;

            private string Address => _t.Address;

            /// <summary>
            /// Sends a touch-start event serialized to JSON; a null touchData becomes the JSON text
            /// "null".
            /// </summary>
            public void TouchStart(TouchData touchData)
            {
                ErrorDetected = false;

                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Address, "Tab_TouchStart",
                                                                "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                                                                "touchData", JsonConvert.SerializeObject(touchData));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    // Writes the parent's flag through the field because an out argument needs a
                    // field, not a property.
                    _t.ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _t._errorDetected);
                }
                else
                {
                    ErrorDetected = true;
                }
            }

            /// <summary>
            /// Serializes and sends a touch-end event, following the same pattern as TouchStart.
            /// </summary>
            public void TouchEnd(TouchData touchData)
            {
                ErrorDetected = false;

                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Address, "Tab_TouchEnd",
                                                                "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                                                                "touchData", JsonConvert.SerializeObject(touchData));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    _t.ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _t._errorDetected);
                }
                else
                {
                    ErrorDetected = true;
                }
            }

            /// <summary>
            /// Serializes and sends a touch-move event; the start, move and end sequence is left to
            /// the caller.
            /// </summary>
            public void TouchMove(TouchData touchData)
            {
                ErrorDetected = false;

                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Address, "Tab_TouchMove",
                                                                "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                                                                "touchData", JsonConvert.SerializeObject(touchData));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    _t.ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _t._errorDetected);
                }
                else
                {
                    ErrorDetected = true;
                }
            }

            /// <summary>
            /// Serializes and sends a touch-cancel event.
            /// </summary>
            public void TouchCancel(TouchData touchData)
            {
                ErrorDetected = false;

                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Address, "Tab_TouchCancel",
                                                                "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                                                                "touchData", JsonConvert.SerializeObject(touchData));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    _t.ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _t._errorDetected);
                }
                else
                {
                    ErrorDetected = true;
                }
            }

            /// <summary>
            /// Long touch on an element is the element Touch with a pause of -1; the value is
            /// forwarded unchanged.
            /// </summary>
            public void LongTouch(HtmlElement he)
            {
                Touch(he, -1);
            }

            /// <summary>
            /// Long touch at a point, forwarding -1 as the pause.
            /// </summary>
            public void LongTouch(int x, int y)
            {
                Touch(x, y, -1);
            }

            /// <summary>
            /// Plain touch on an element, forwarding a pause of 0.
            /// </summary>
            public void Touch(HtmlElement he)
            {
                Touch(he, 0);
            }

            /// <summary>
            /// Touches an element identified by its ZpID with the given pause in milliseconds; a
            /// null element throws before sending.
            /// </summary>
            public void Touch(HtmlElement he, int pauseMs)
            {
                ErrorDetected = false;

                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Address, "Tab_Touch",
                                                                "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                                                                "zp_id_he", he.ZpID.ToString(CultureInfo.InvariantCulture),
                                                                "pause", pauseMs.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    _t.ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _t._errorDetected);
                }
                else
                {
                    ErrorDetected = true;
                }
            }

            /// <summary>
            /// Plain touch at a point, forwarding a pause of 0.
            /// </summary>
            public void Touch(int x, int y)
            {
                Touch(x, y, 0);
            }

            /// <summary>
            /// Touches tab coordinates with a pause, using the point command "Tab_TouchP" rather
            /// than the element one.
            /// </summary>
            public void Touch(int x, int y, int pauseMs)
            {
                ErrorDetected = false;

                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Address, "Tab_TouchP",
                                                                "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                                                                "x", x.ToString(CultureInfo.InvariantCulture),
                                                                "y", y.ToString(CultureInfo.InvariantCulture),
                                                                "pause", pauseMs.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    _t.ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _t._errorDetected);
                }
                else
                {
                    ErrorDetected = true;
                }
            }

            /// <summary>
            /// Swipes until an element is in view, identified by its ZpID.
            /// </summary>
            public void SwipeIntoView(HtmlElement he)
            {
                ErrorDetected = false;

                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Address, "Tab_SwipeToSeeHtmlElement",
                                                                "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                                                                "zp_id_he", he.ZpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    _t.ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _t._errorDetected);
                }
                else
                {
                    ErrorDetected = true;
                }
            }

            /// <summary>
            /// Internal variant of SwipeIntoView that adds a millisecond limit, sent through its
            /// own command.
            /// </summary>
            internal void SwipeIntoView(HtmlElement he, int timeoutMs)
            {
                ErrorDetected = false;

                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Address, "Tab_SwipeToSeeHtmlElementWithTimeout",
                                                                "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                                                                "zp_id_he", he.ZpID.ToString(CultureInfo.InvariantCulture),
                                                                "timeoutMs", timeoutMs.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    _t.ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _t._errorDetected);
                }
                else
                {
                    ErrorDetected = true;
                }
            }

            /// <summary>
            /// Swipes until a point given in absolute coordinates is in view.
            /// </summary>
            public void SwipeIntoViewUsingAbsoluteCoords(int x, int y)
            {
                ErrorDetected = false;

                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Address, "Tab_SwipeToSeeThePoint",
                                                                "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                                                                "x", x.ToString(CultureInfo.InvariantCulture),
                                                                "y", y.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    _t.ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _t._errorDetected);
                }
                else
                {
                    ErrorDetected = true;
                }
            }

            /// <summary>
            /// Swipe from one point to another ("PP": point to point); all four values are
            /// invariant integers.
            /// </summary>
            public void SwipeBetween(int fromX, int fromY, int toX, int toY)
            {
                ErrorDetected = false;

                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Address, "Tab_SwipeBetweenPP",
                                                                "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                                                                "fromX", fromX.ToString(CultureInfo.InvariantCulture),
                                                                "fromY", fromY.ToString(CultureInfo.InvariantCulture),
                                                                "toX", toX.ToString(CultureInfo.InvariantCulture),
                                                                "toY", toY.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    _t.ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _t._errorDetected);
                }
                else
                {
                    ErrorDetected = true;
                }
            }

            /// <summary>
            /// Swipe from a point to an element ("PH"); the target is sent as its ZpID.
            /// </summary>
            public void SwipeBetween(int fromX, int fromY, HtmlElement heTo)
            {
                ErrorDetected = false;

                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Address, "Tab_SwipeBetweenPH",
                                                                "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                                                                "fromX", fromX.ToString(CultureInfo.InvariantCulture),
                                                                "fromY", fromY.ToString(CultureInfo.InvariantCulture),
                                                                "zp_id_heTo", heTo.ZpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    _t.ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _t._errorDetected);
                }
                else
                {
                    ErrorDetected = true;
                }
            }

            /// <summary>
            /// Swipe from an element to a point ("HP"); a null heFrom throws before sending.
            /// </summary>
            public void SwipeBetween(HtmlElement heFrom, int toX, int toY)
            {
                ErrorDetected = false;

                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Address, "Tab_SwipeBetweenHP",
                                                                "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                                                                "zp_id_heFrom", heFrom.ZpID.ToString(CultureInfo.InvariantCulture),
                                                                "toX", toX.ToString(CultureInfo.InvariantCulture),
                                                                "toY", toY.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    _t.ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _t._errorDetected);
                }
                else
                {
                    ErrorDetected = true;
                }
            }
            /// <summary>
            /// Swipe in a direction given by the SwipeDirection enum.
            /// </summary>
            public void SwipeSimple(SwipeDirection swipeDirection)
            {
                ErrorDetected = false;

                if (!IsVoid)
                {
                    // The enum's ToString sends the member name, not its number, so renaming a
                    // member changes what is sent.
                    string mes = CommandTransfer.CreateMessage(Address, "Tab_SwipeSimple",
                                                                "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                                                                "direction", swipeDirection.ToString());
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    _t.ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _t._errorDetected);
                }
                else
                {
                    ErrorDetected = true;
                }
            }

            /// <summary>
            /// Fetches the current touch settings as JSON and deserializes a fresh copy; changes
            /// take effect only after SetTouchEmulationParameters.
            /// </summary>
            public TouchEmulationParameters GetCopyOfTouchEmulationParameters()
            {
                ErrorDetected = false;

                if (!IsVoid)
                {
                    string mes = CommandTransfer.CreateMessage(Address, "Tab_TouchEmulationParameters_Get",
                                                                "zp_id", ZpID.ToString(CultureInfo.InvariantCulture));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    // The converter's string is deserialized even if it reported an error; the
                    // result then depends on that failure value.
                    return JsonConvert.DeserializeObject<TouchEmulationParameters>(_t.ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _t._errorDetected));
                }
                else
                {
                    ErrorDetected = true;
                    return null;
                }
            }

            /// <summary>
            /// Sends touch settings as JSON after adjusting them in place; a null value throws at
            /// the adjustment call.
            /// </summary>
            public void SetTouchEmulationParameters(TouchEmulationParameters value)
            {
                ErrorDetected = false;

                if (!IsVoid)
                {
                    // Adjusts the caller's own object before serializing, so the caller sees the
                    // adjusted values after the call.
                    value.ApplyAcceptableRanges();
                    string mes = CommandTransfer.CreateMessage(Address, "Tab_TouchEmulationParameters_Set",
                                                                "zp_id", ZpID.ToString(CultureInfo.InvariantCulture),
                                                                "parameters", JsonConvert.SerializeObject(value));
                    string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
                    _t.ZPConverter.ConvertToString(response, Transfer, IsMessageOK, out _t._errorDetected);
                }
                else
                {
                    ErrorDetected = true;
                }
            }
        }
        #endregion
    }
}
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
