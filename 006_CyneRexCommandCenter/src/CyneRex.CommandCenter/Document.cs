using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using CyneRex.InterfacesLibrary.Enums.Parser;
using ZenvalorPoster;

namespace CyneRex.CommandCenter
{
	/// <PermissionSet>
	///   <IPermission class="System.Security.Permissions.FileIOPermission, mscorlib, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Read="$(AppDir)" PathDiscovery="$(AppDir)" />
	///   <IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="UnmanagedCode" />
	/// </PermissionSet>
	/// <summary>Provides access to the DOM document of the current web page in the specified tab.</summary>
	/// <since>5.15.20.0</since>
	/// <version>9.21.0.1392</version>
	/// <seealso cref="T:CyneRex.CommandCenter.Tab" />
	/// <seealso cref="T:CyneRex.CommandCenter.HtmlElement" />
	/// <seealso cref="T:CyneRex.CommandCenter.DocumentCollection" />
	public class Document : MarshalByRefObject
	{
		internal readonly int ZpID;

		internal bool _errorDetected;

		internal readonly string Adress;

		internal readonly CommandTransfer Transfer;

		internal readonly ZPConverter ZPConverter;

		internal Document(int zpID, string address, CommandTransfer transfer, ZPConverter zpConverter)
		{
			ZpID = zpID;
			Adress = address;
			Transfer = transfer;
			ZPConverter = zpConverter;
		}

		internal Document(string zpID, string address, CommandTransfer transfer, ZPConverter zpConverter)
		{
			try
			{
				if (zpID == string.Empty)
				{
					ZpID = -1;
				}
				else
				{
					ZpID = Convert.ToInt32(zpID);
				}
			}
			catch
			{
				ZpID = -1;
			}

			Adress = address;
			Transfer = transfer;
			ZPConverter = zpConverter;
		}

		/// <include file='docs_en/Document.xml' path='Document/IsVoid/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/IsVoid/common/*'/>
		/// <since>7.10.0.18</since>
		/// <version>9.21.0.1392</version>
		public bool IsVoid =>  ZpID == -1;


    /// <include file='docs_en/Document.xml' path='Document/ErrorDetected/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/ErrorDetected/common/*'/>
		/// <since>7.10.0.18</since>
		/// <version>9.21.0.1392</version>
		public bool ErrorDetected
		{
      get { return _errorDetected; }
    }

    /// <include file='docs_en/Document.xml' path='Document/MarkerID/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/MarkerID/common/*'/>
		/// <since>7.10.0.18</since>
		/// <version>9.21.0.1392</version>
		public int ZP_ID =>  ZpID;

		/// <include file='docs_en/Document.xml' path='Document/Tab/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/Tab/common/*'/>
		/// <value>
		///     <include file='docs_en/Document.xml' path='Document/Tab/value/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/Tab/value/*'/></value>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public Tab ParentTab
		{
			get
			{
				_errorDetected = false;
				if (!IsVoid)
				{
					var str = CommandTransfer.CreateMessage(Adress, "Doc_ParentTab", "zp_id", ZpID.ToString());
					var message = Transfer.SendMessageWait(str, out var isEmpty);
					return ZPConverter.ConvertToTab(message, Adress, Transfer, isEmpty, out _errorDetected);
				}

				_errorDetected = true;
				return Tab.GetNull();
			}
		}

		/// <include file='docs_en/Document.xml' path='Document/Document/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/Document/common/*'/>
		/// <value>
		///     <include file='docs_en/Document.xml' path='Document/Document/value/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/Document/value/*'/></value>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public Document ParentDocument
		{
			get
			{
				_errorDetected = false;
				if (!IsVoid)
				{
					var str = CommandTransfer.CreateMessage(Adress, "Doc_ParentDocument", "zp_id", ZpID.ToString());
					var message = Transfer.SendMessageWait(str, out var isEmpty);
					return ZPConverter.ConvertToDocument(message, Adress, Transfer, isEmpty, out _errorDetected);
				}

				_errorDetected = true;
				return GetNull();
			}
		}

		/// <include file='docs_en/Document.xml' path='Document/Body/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/Body/common/*'/>
		/// <value>
		///     <include file='docs_en/Document.xml' path='Document/Body/value/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/Body/value/*'/></value>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public HtmlElement Body
		{
			get
			{
				_errorDetected = false;
				if (!IsVoid)
				{
					var str = CommandTransfer.CreateMessage(Adress, "Doc_Body", "zp_id", ZpID.ToString());
					var message = Transfer.SendMessageWait(str, out var isEmpty);
					return ZPConverter.ConvertToHe(message, Adress, Transfer, isEmpty, out _errorDetected);
				}

				_errorDetected = true;
				return HtmlElement.GetNull();
			}
		}

		/// <include file='docs_en/Document.xml' path='Document/Head/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/Head/common/*'/>
		/// <value>
		///     <include file='docs_en/Document.xml' path='Document/Head/value/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/Head/value/*'/></value>
		/// <since>7.2.43.13</since>
		/// <version>9.21.0.1392</version>
		public HtmlElement Head
		{
			get
			{
				_errorDetected = false;
				if (!IsVoid)
				{ 
				  var str = CommandTransfer.CreateMessage(Adress, "Doc_Head", "zp_id", ZpID.ToString());
					var message = Transfer.SendMessageWait(str, out var isEmpty);
					return ZPConverter.ConvertToHe(message, Adress, Transfer, isEmpty, out _errorDetected);
				}

				_errorDetected = true;
				return HtmlElement.GetNull();
			}
		}

		/// <include file='docs_en/Document.xml' path='Document/MainForm/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/MainForm/common/*'/>
		/// <value>
		///     <include file='docs_en/Document.xml' path='Document/MainForm/value/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/MainForm/value/*'/></value>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public HtmlElement MainForm
		{
			get
			{
				_errorDetected = false;
				if (!IsVoid)
				{
					var str = CommandTransfer.CreateMessage(Adress, "Doc_MainForm", "zp_id", ZpID.ToString());
					var message = Transfer.SendMessageWait(str, out var isEmpty);
					return ZPConverter.ConvertToHe(message, Adress, Transfer, isEmpty, out _errorDetected);
				}

				_errorDetected = true;
				return HtmlElement.GetNull();
			}
		}

		/// <include file='docs_en/Document.xml' path='Document/Forms/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/Forms/common/*'/>
		/// <value>
		///     <include file='docs_en/Document.xml' path='Document/Forms/value/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/Forms/value/*'/></value>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public HtmlElementCollection Forms
		{
			get
			{
				_errorDetected = false;
				if (!IsVoid)
				{
					var str = CommandTransfer.CreateMessage(Adress, "Doc_Forms", "zp_id", ZpID.ToString());
					var message = Transfer.SendMessageWait(str, out var isEmpty);
					return ZPConverter.ConvertToHECollection(message, Adress, Transfer, isEmpty, out _errorDetected);
				}

				_errorDetected = true;
				return HtmlElementCollection.GetNull();
			}
		}

		/// <include file='docs_en/Document.xml' path='Document/FirstChild/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/FirstChild/common/*'/>
		/// <value>
		///     <include file='docs_en/Document.xml' path='Document/FirstChild/value/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FirstChild/value/*'/></value>
		/// <since>7.2.43.13</since>
		/// <version>9.21.0.1392</version>
		public HtmlElement FirstChild
		{
			get
			{
				_errorDetected = false;
				if (!IsVoid)
				{
					var str = CommandTransfer.CreateMessage(Adress, "Doc_FirstChild", "zp_id", ZpID.ToString());
					var message = Transfer.SendMessageWait(str, out var isEmpty);
					return ZPConverter.ConvertToHe(message, Adress, Transfer, isEmpty, out _errorDetected);
				}

				_errorDetected = true;
				return HtmlElement.GetNull();
			}
		}

		/// <include file='docs_en/Document.xml' path='Document/URL/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/URL/common/*'/>
		/// <value>
		///     <include file='docs_en/Document.xml' path='Document/URL/value/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/URL/value/*'/></value>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public string URL
		{
			get
			{
				_errorDetected = false;
				if (!IsVoid)
				{
					var str = CommandTransfer.CreateMessage(Adress, "Doc_URL", "zp_id", ZpID.ToString());
					var message = Transfer.SendMessageWait(str, out var isEmpty);
					return ZPConverter.ConvertToString(message, Transfer, isEmpty, out _errorDetected);
				}

				_errorDetected = true;
				return string.Empty;
			}
		}

		/// <include file='docs_en/Document.xml' path='Document/Domain/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/Domain/common/*'/>
		/// <value>
		///     <include file='docs_en/Document.xml' path='Document/Domain/value/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/Domain/value/*'/></value>
		/// <since>7.10.0.18</since>
		/// <version>9.21.0.1392</version>
		public string Domain
		{
			get
			{
				_errorDetected = false;
				if (!IsVoid)
				{
					var str = CommandTransfer.CreateMessage(Adress, "Doc_Domain", "zp_id", ZpID.ToString());
					var message = Transfer.SendMessageWait(str, out var isEmpty);
					return ZPConverter.ConvertToString(message, Transfer, isEmpty, out _errorDetected);
				}

				_errorDetected = true;
				return string.Empty;
			}
		}

		/// <include file='docs_en/Document.xml' path='Document/MainDomain/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/MainDomain/common/*'/>
		/// <value>
		///     <include file='docs_en/Document.xml' path='Document/MainDomain/value/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/MainDomain/value/*'/></value>
		/// <since>7.10.0.21</since>
		/// <version>9.21.0.1392</version>
		public string MainDomain
		{
			get
			{
				_errorDetected = false;
				if (!IsVoid)
				{
					var str = CommandTransfer.CreateMessage(Adress, "Doc_MainDomain", "zp_id", ZpID.ToString());
					var message = Transfer.SendMessageWait(str, out var isEmpty);
					return ZPConverter.ConvertToString(message, Transfer, isEmpty, out _errorDetected);
				}

				_errorDetected = true;
				return string.Empty;
			}
		}

		/// <include file='docs_en/Document.xml' path='Document/Height/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/Height/common/*'/>
		/// <value>
		///     <include file='docs_en/Document.xml' path='Document/Height/value/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/Height/value/*'/></value>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public int Height
		{
			get
			{
				_errorDetected = false;
				if (!IsVoid)
				{
					var str = CommandTransfer.CreateMessage(Adress, "Doc_Height", "zp_id", ZpID.ToString());
					var message = Transfer.SendMessageWait(str, out var isEmpty);
					return ZPConverter.ConvertToInt(message, Transfer, isEmpty, out _errorDetected);
				}

				_errorDetected = true;
				return -1;
			}
		}

		/// <include file='docs_en/Document.xml' path='Document/Width/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/Width/common/*'/>
		/// <value>
		///     <include file='docs_en/Document.xml' path='Document/Width/value/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/Width/value/*'/></value>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public int Width
		{
			get
			{
				_errorDetected = false;
				if (!IsVoid)
				{
					var str = CommandTransfer.CreateMessage(Adress, "Doc_Width", "zp_id", ZpID.ToString());
					var message = Transfer.SendMessageWait(str, out var isEmpty);
					return ZPConverter.ConvertToInt(message, Transfer, isEmpty, out _errorDetected);
				}

				_errorDetected = true;
				return -1;
			}
		}

		/// <exclude/>
		public bool IsNull
		{
			get
			{
				_errorDetected = false;
				if (!IsVoid)
				{
					var str = CommandTransfer.CreateMessage(Adress, "Doc_IsNull", "zp_id", ZpID.ToString());
					var message = Transfer.SendMessageWait(str, out var isEmpty);
					return ZPConverter.ConvertToBoolean(message, Transfer, isEmpty, out _errorDetected);
				}

				_errorDetected = true;
				return true;
			}
		}

		/// <include file='docs_en/Document.xml' path='Document/ReadyState/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/ReadyState/common/*'/>
		/// <value>
		///     <include file='docs_en/Document.xml' path='Document/ReadyState/value/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/ReadyState/value/*'/></value>
		/// <since>7.2.43.13</since>
		/// <version>9.21.0.1392</version>
		public string ReadyState
		{
			get
			{
				_errorDetected = false;
				if (!IsVoid)
				{
					var str = CommandTransfer.CreateMessage(Adress, "Doc_ReadyState", "zp_id", ZpID.ToString());
					var message = Transfer.SendMessageWait(str, out var isEmpty);
					return ZPConverter.ConvertToString(message, Transfer, isEmpty, out _errorDetected);
				}

				_errorDetected = true;
				return string.Empty;
			}
		}

		/// <include file='docs_en/Document.xml' path='Document/Referrer/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/Referrer/common/*'/>
		/// <value>
		///     <include file='docs_en/Document.xml' path='Document/Referrer/value/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/Referrer/value/*'/></value>
		/// <since>7.2.43.13</since>
		/// <version>9.21.0.1392</version>
		public string Referrer
		{
			get
			{
				_errorDetected = false;
				if (!IsVoid)
				{
					var str = CommandTransfer.CreateMessage(Adress, "Doc_Referrer", "zp_id", ZpID.ToString());
					var message = Transfer.SendMessageWait(str, out var isEmpty);
					return ZPConverter.ConvertToString(message, Transfer, isEmpty, out _errorDetected);
				}

				_errorDetected = true;
				return string.Empty;
			}
		}

		/// <include file='docs_en/Document.xml' path='Document/DisplacementInTabWindow/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/DisplacementInTabWindow/common/*'/>
		/// <value>
		///     <include file='docs_en/Document.xml' path='Document/DisplacementInTabWindow/value/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/DisplacementInTabWindow/value/*'/></value>
		/// <seealso cref="T:System.Drawing.Point" />
		/// <since>9.22.0.1574</since>
		/// <version>9.22.0.1574</version>
		public Point DisplacementInTabWindow
		{
			get
			{
				_errorDetected = false;
				if (!IsVoid)
				{
					var str = CommandTransfer.CreateMessage(Adress, "Doc_DisplacementInTabWindow", "zp_id", ZpID.ToString());
					var message = Transfer.SendMessageWait(str, out var isEmpty);
					return ZPConverter.ConvertToPoint(message, Transfer, isEmpty, out _errorDetected);
				}

				_errorDetected = true;
				return Point.Empty;
			}
		}

		/// <include file='docs_en/Document.xml' path='Document/GetElementFromPoint/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/GetElementFromPoint/common/*'/>
		/// <param name="x">
		///     <include file='docs_en/Document.xml' path='Document/GetElementFromPoint/param[@name="x"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/GetElementFromPoint/param[@name="x"]/*'/></param>
		/// <param name="y">
		///     <include file='docs_en/Document.xml' path='Document/GetElementFromPoint/param[@name="y"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/GetElementFromPoint/param[@name="y"]/*'/></param>
		/// <returns>
		///     <include file='docs_en/Document.xml' path='Document/GetElementFromPoint/returns/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/GetElementFromPoint/returns/*'/></returns>
		/// <since>7.2.43.13</since>
		/// <version>9.21.0.1392</version>

		public HtmlElement GetElementFromPoint(int x, int y)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_GetElementFromPoint",
					new[] {"zp_id", ZpID.ToString(), "x", x.ToString(), "y", y.ToString()});
				var message = Transfer.SendMessageWait(str, out var isEmpty);
				return ZPConverter.ConvertToHe(message, Adress, Transfer, isEmpty, out _errorDetected);
			}

			_errorDetected = true;
			return HtmlElement.GetNull();
		}

		/// <include file='docs_en/Document.xml' path='Document/FindElementByAttribute/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/FindElementByAttribute/common/*'/>
		/// <param name="tags">
		///     <include file='docs_en/Document.xml' path='Document/FindElementByAttribute/param[@name="tags"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementByAttribute/param[@name="tags"]/*'/></param>
		/// <param name="attrName">
		///     <include file='docs_en/Document.xml' path='Document/FindElementByAttribute/param[@name="attrName"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementByAttribute/param[@name="attrName"]/*'/></param>
		/// <param name="attrValue">
		///     <include file='docs_en/Document.xml' path='Document/FindElementByAttribute/param[@name="attrValue"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementByAttribute/param[@name="attrValue"]/*'/></param>
		/// <param name="searchKind">
		///     <include file='docs_en/Document.xml' path='Document/FindElementByAttribute/param[@name="searchKind"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementByAttribute/param[@name="searchKind"]/*'/></param>
		/// <param name="number">
		///     <include file='docs_en/Document.xml' path='Document/FindElementByAttribute/param[@name="number"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementByAttribute/param[@name="number"]/*'/></param>
		/// <returns>
		///     <include file='docs_en/Document.xml' path='Document/FindElementByAttribute/returns/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementByAttribute/returns/*'/></returns>
		/// <since>7.2.43.13</since>
		/// <version>9.21.0.1392</version>

		public HtmlElement FindElementByAttribute(string tags, string attrName, string attrValue, string searchKind, int number)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_FindElementByAttribute",
					new[] {"zp_id", ZpID.ToString(), "tags", tags, "attrName", attrName, "attrValue", attrValue, "searchKind", searchKind,"number", number.ToString()});
				var message = Transfer.SendMessageWait(str, out var isEmpty);
				return ZPConverter.ConvertToHe(message, Adress, Transfer, isEmpty, out _errorDetected);
			}

			_errorDetected = true;
			return HtmlElement.GetNull();
		}

		/// <include file='docs_en/Document.xml' path='Document/FindElementsByAttribute/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/FindElementsByAttribute/common/*'/>
		/// <param name="tags">
		///     <include file='docs_en/Document.xml' path='Document/FindElementsByAttribute/param[@name="tags"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementsByAttribute/param[@name="tags"]/*'/></param>
		/// <param name="attrName">
		///     <include file='docs_en/Document.xml' path='Document/FindElementsByAttribute/param[@name="attrName"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementsByAttribute/param[@name="attrName"]/*'/></param>
		/// <param name="attrValue">
		///     <include file='docs_en/Document.xml' path='Document/FindElementsByAttribute/param[@name="attrValue"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementsByAttribute/param[@name="attrValue"]/*'/></param>
		/// <param name="searchKind">
		///     <include file='docs_en/Document.xml' path='Document/FindElementsByAttribute/param[@name="searchKind"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementsByAttribute/param[@name="searchKind"]/*'/></param>
		/// <returns>
		///     <include file='docs_en/Document.xml' path='Document/FindElementsByAttribute/returns/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementsByAttribute/returns/*'/></returns>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>

		public HtmlElementCollection FindElementsByAttribute(string tags, string attrName, string attrValue, string searchKind)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_FindElementsByAttribute",
					new[] {"zp_id", ZpID.ToString(), "tags", tags, "attrName", attrName, "attrValue", attrValue, "searchKind", searchKind});
				var message = Transfer.SendMessageWait(str, out var isEmpty);
				return ZPConverter.ConvertToHECollection(message, Adress, Transfer, isEmpty, out _errorDetected);
			}

			_errorDetected = true;
			return HtmlElementCollection.GetNull();
		}

		/// <include file='docs_en/Document.xml' path='Document/FindElementById/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/FindElementById/common/*'/>
		/// <param name="id">
		///     <include file='docs_en/Document.xml' path='Document/FindElementById/param[@name="id"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementById/param[@name="id"]/*'/></param>
		/// <returns>
		///     <include file='docs_en/Document.xml' path='Document/FindElementById/returns/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementById/returns/*'/></returns>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public HtmlElement FindElementById(string id)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_FindElementById",
					new[] {"zp_id", ZpID.ToString(CultureInfo.InvariantCulture), "id", id});
				var message = Transfer.SendMessageWait(str, out var isEmpty);
				return ZPConverter.ConvertToHe(message, Adress, Transfer, isEmpty, out _errorDetected);
			}

			_errorDetected = true;
			return HtmlElement.GetNull();
		}

		/// <include file='docs_en/Document.xml' path='Document/FindElementsById/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/FindElementsById/common/*'/>
		/// <param name="id">
		///     <include file='docs_en/Document.xml' path='Document/FindElementsById/param[@name="id"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementsById/param[@name="id"]/*'/></param>
		/// <returns>
		///     <include file='docs_en/Document.xml' path='Document/FindElementsById/returns/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementsById/returns/*'/></returns>
		/// <since>9.21.2.1415</since>
		/// <version>9.21.2.1415</version>

		public HtmlElementCollection FindElementsById(string id)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_FindElementsById",
					new[] {"zp_id", ZpID.ToString(), "id", id});
				var message = Transfer.SendMessageWait(str, out var isEmpty);
				return ZPConverter.ConvertToHECollection(message, Adress, Transfer, isEmpty, out _errorDetected);
			}

			_errorDetected = true;
			return HtmlElementCollection.GetNull();
		}

		/// <include file='docs_en/Document.xml' path='Document/FindElementByName/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/FindElementByName/common/*'/>
		/// <param name="name">
		///     <include file='docs_en/Document.xml' path='Document/FindElementByName/param[@name="name"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementByName/param[@name="name"]/*'/></param>
		/// <returns>
		///     <include file='docs_en/Document.xml' path='Document/FindElementByName/returns/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementByName/returns/*'/></returns>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public HtmlElement FindElementByName(string name)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_FindElementByName",
					new[] {"zp_id", ZpID.ToString(), "name", name});
				var message = Transfer.SendMessageWait(str, out var isEmpty);
				return ZPConverter.ConvertToHe(message, Adress, Transfer, isEmpty, out _errorDetected);
			}

			_errorDetected = true;
			return HtmlElement.GetNull();
		}

		/// <include file='docs_en/Document.xml' path='Document/FindElementsByName/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/FindElementsByName/common/*'/>
		/// <param name="name">
		///     <include file='docs_en/Document.xml' path='Document/FindElementsByName/param[@name="name"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementsByName/param[@name="name"]/*'/></param>
		/// <returns>
		///     <include file='docs_en/Document.xml' path='Document/FindElementsByName/returns/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementsByName/returns/*'/></returns>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>

		public HtmlElementCollection FindElementsByName(string name)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_FindElementsByName",
					new[] {"zp_id", ZpID.ToString(), "name", name});
				var message = Transfer.SendMessageWait(str, out var isEmpty);
				return ZPConverter.ConvertToHECollection(message, Adress, Transfer, isEmpty, out _errorDetected);
			}

			_errorDetected = true;
			return HtmlElementCollection.GetNull();
		}

		/// <include file='docs_en/Document.xml' path='Document/FindElementByTag/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/FindElementByTag/common/*'/>
		/// <param name="tag">
		///     <include file='docs_en/Document.xml' path='Document/FindElementByTag/param[@name="tag"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementByTag/param[@name="tag"]/*'/></param>
		/// <param name="number">
		///     <include file='docs_en/Document.xml' path='Document/FindElementByTag/param[@name="number"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementByTag/param[@name="number"]/*'/></param>
		/// <returns>
		///     <include file='docs_en/Document.xml' path='Document/FindElementByTag/returns/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementByTag/returns/*'/></returns>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public HtmlElement FindElementByTag(string tag, int number)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_FindElementByTag",
					new[] {"zp_id", ZpID.ToString(), "tag", tag, "number", number.ToString()});
				var message = Transfer.SendMessageWait(str, out var isEmpty);
				return ZPConverter.ConvertToHe(message, Adress, Transfer, isEmpty, out _errorDetected);
			}

			_errorDetected = true;
			return HtmlElement.GetNull();
		}

		/// <include file='docs_en/Document.xml' path='Document/FindElementsByTags/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/FindElementsByTags/common/*'/>
		/// <param name="tags">
		///     <include file='docs_en/Document.xml' path='Document/FindElementsByTags/param[@name="tags"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementsByTags/param[@name="tags"]/*'/></param>
		/// <returns>
		///     <include file='docs_en/Document.xml' path='Document/FindElementsByTags/returns/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementsByTags/returns/*'/></returns>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public HtmlElementCollection FindElementsByTags(string tags)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_FindElementsByTags",
					new[] {"zp_id", ZpID.ToString(), "tags", tags});
				var message = Transfer.SendMessageWait(str, out var isEmpty);
				return ZPConverter.ConvertToHECollection(message, Adress, Transfer, isEmpty, out _errorDetected);
			}

			_errorDetected = true;
			return HtmlElementCollection.GetNull();
		}

		/// <include file='docs_en/Document.xml' path='Document/FindElementByXPath/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/FindElementByXPath/common/*'/>
		/// <param name="xpath">
		///     <include file='docs_en/Document.xml' path='Document/FindElementByXPath/param[@name="xpath"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementByXPath/param[@name="xpath"]/*'/></param>
		/// <param name="number">
		///     <include file='docs_en/Document.xml' path='Document/FindElementByXPath/param[@name="number"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementByXPath/param[@name="number"]/*'/></param>
		/// <returns>
		///     <include file='docs_en/Document.xml' path='Document/FindElementByXPath/returns/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementByXPath/returns/*'/></returns>
		/// <since>7.10.0.18</since>
		/// <version>9.21.0.1392</version>
		public HtmlElement FindElementByXPath(string xpath, int number)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_FindElementByXPath",
					new[] {"zp_id", ZpID.ToString(), "xpath", xpath, "number", number.ToString()});
				var message = Transfer.SendMessageWait(str, out var isEmpty);
				return ZPConverter.ConvertToHe(message, Adress, Transfer, isEmpty, out _errorDetected);
			}

			_errorDetected = true;
			return HtmlElement.GetNull();
		}

		/// <include file='docs_en/Document.xml' path='Document/FindElementsByXPath/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/FindElementsByXPath/common/*'/>
		/// <param name="xpath">
		///     <include file='docs_en/Document.xml' path='Document/FindElementsByXPath/param[@name="xpath"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementsByXPath/param[@name="xpath"]/*'/></param>
		/// <returns>
		///     <include file='docs_en/Document.xml' path='Document/FindElementsByXPath/returns/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/FindElementsByXPath/returns/*'/></returns>
		/// <since>7.10.0.18</since>
		/// <version>9.21.0.1392</version>
		public HtmlElementCollection FindElementsByXPath(string xpath)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_FindElementsByXPath",
					new[] {"zp_id", ZpID.ToString(), "xpath", xpath});
				var message = Transfer.SendMessageWait(str, out var isEmpty);
				return ZPConverter.ConvertToHECollection(message, Adress, Transfer, isEmpty, out _errorDetected);
			}

			_errorDetected = true;
			return HtmlElementCollection.GetNull();
		}

		/// <summary>
		/// <para lang="en">
		/// Returns first HTML element which matches selector. Uses optimal solution for static search.
		/// </para>
		/// <para lang="ru">
		/// Returns first HTML element which matches selector. Uses optimal solution for static search.
		/// </para>
		/// </summary>
		/// <param name="selector">
		/// <para lang="en">selector</para>
		/// <para lang="ru">selector</para>
		/// </param>
		/// <param name="number">
		/// <para lang="en">element number to return</para>
		/// <para lang="ru">element number to return</para>
		/// </param>
		/// <returns>
		///     <para lang="en">Returns first HTML element which matches selector.</para>
		///     <para lang="ru">Returns first HTML element which matches selector.</para>
		/// </returns>
		/// <since>20.5.15.0</since>
		/// <version>20.5.15.0</version>
		/// <exception cref="!:System.ArgumentException">Selector ruled out.</exception>
		public HtmlElement QuerySelector(string selector, int number = 0)
		{
			this._errorDetected = false;
			if (!this.IsVoid)
			{
				var str = CommandTransfer.CreateMessage(this.Adress, "Doc_QuerySelector",
					new[] { "zp_id", this.ZpID.ToString(), "selector", selector, "number", number.ToString() });
				var message = this.Transfer.SendMessageWait(str, out var isEmpty);
				return this.ZPConverter.ConvertToHe(message, this.Adress, this.Transfer, isEmpty, out this._errorDetected);
			}

			this._errorDetected = true;
			return HtmlElement.GetNull();
		}

		/// <summary>
		/// <para lang="en">
		/// Returns elements which matches selector. Uses optimal solution for static search.
		/// </para>
		/// <para lang="ru">
		/// Returns elements which matches selector. Uses optimal solution for static search.
		/// </para>
		/// </summary>
		/// <param name="selector">
		/// <para lang="en">selector</para>
		/// <para lang="ru">selector</para>
		/// </param>
		/// <returns>
		///     <para lang="en">Returns elements which matches selector.</para>
		///     <para lang="ru">Returns elements which matches selector.</para>
		/// </returns>
		/// <since>20.5.15.0</since>
		/// <version>20.5.15.0</version>
		/// <exception cref="!:System.ArgumentException">Selector ruled out.</exception>
		public HtmlElementCollection QuerySelectorAll(string selector)
		{
			this._errorDetected = false;
			if (!this.IsVoid)
			{
				var str = CommandTransfer.CreateMessage(this.Adress, "Doc_QuerySelectorAll",
					new[] { "zp_id", this.ZpID.ToString(), "selector", selector });
				var message = this.Transfer.SendMessageWait(str, out var isEmpty);
				return this.ZPConverter.ConvertToHECollection(message, this.Adress, this.Transfer, isEmpty, out this._errorDetected);
			}

			this._errorDetected = true;
			return HtmlElementCollection.GetNull();
		}


		private HtmlElementCollection GetChildren(bool recursive)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_GetChildren",
					new[] {"zp_id", ZpID.ToString(), "recursive", recursive.ToString()});
				var message = Transfer.SendMessageWait(str, out var isEmpty);
				return ZPConverter.ConvertToHECollection(message, Adress, Transfer, isEmpty, out _errorDetected);
			}

			_errorDetected = true;
			return HtmlElementCollection.GetNull();
		}

		/// <include file='docs_en/Document.xml' path='Document/GetFrames/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/GetFrames/common/*'/>
		/// <returns>
		///     <include file='docs_en/Document.xml' path='Document/GetFrames/returns/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/GetFrames/returns/*'/></returns>
		/// <param name="recursive">
		///     <include file='docs_en/Document.xml' path='Document/GetFrames/param[@name="recursive"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/GetFrames/param[@name="recursive"]/*'/></param>
		/// <since>7.2.43.13</since>
		/// <version>9.21.0.1392</version>

		public DocumentCollection GetFrames(bool recursive)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_GetFrames",
					new[] {"zp_id", ZpID.ToString(), "recursive", recursive.ToString()});
				var message = Transfer.SendMessageWait(str, out var isEmpty);
				return ZPConverter.ConvertToDocumentCollection(message, Adress, Transfer, isEmpty, out _errorDetected);
			}

			_errorDetected = true;
			return DocumentCollection.GetNull();
		}

		/// <include file='docs_en/Document.xml' path='Document/GetPageText/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/GetPageText/common/*'/>
		/// <returns>
		///     <include file='docs_en/Document.xml' path='Document/GetPageText/returns/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/GetPageText/returns/*'/></returns>
		/// <param name="recursive">
		///     <include file='docs_en/Document.xml' path='Document/GetPageText/param[@name="recursive"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/GetPageText/param[@name="recursive"]/*'/></param>
		/// <since>7.10.0.21</since>
		/// <version>9.21.0.1392</version>

		public string GetPageText(bool recursive)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_GetPageText",
					new[] {"zp_id", ZpID.ToString(), "recursive", recursive.ToString()});
				var message = Transfer.SendMessageWait(str, out var isEmpty);
				return ZPConverter.ConvertToString(message, Transfer, isEmpty, out _errorDetected);
			}

			_errorDetected = true;
			return string.Empty;
		}

		/// <include file='docs_en/Document.xml' path='Document/GetDomText/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/GetDomText/common/*'/>
		/// <returns>
		///     <include file='docs_en/Document.xml' path='Document/GetDomText/returns/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/GetDomText/returns/*'/></returns>
		/// <param name="recursive">
		///     <include file='docs_en/Document.xml' path='Document/GetDomText/param[@name="recursive"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/GetDomText/param[@name="recursive"]/*'/></param>
		/// <since>6.0.7.30</since>
		/// <version>9.21.0.1392</version>

		public string GetDomText(bool recursive)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_GetDomText",
					new[] {"zp_id", ZpID.ToString(), "recursive", recursive.ToString()});
				var message = Transfer.SendMessageWait(str, out var isEmpty);
				return ZPConverter.ConvertToString(message, Transfer, isEmpty, out _errorDetected);
			}

			_errorDetected = true;
			return string.Empty;
		}

		/// <include file='docs_en/Document.xml' path='Document/EvaluateScript/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/EvaluateScript/common/*'/>
		/// <param name="script">
		///     <include file='docs_en/Document.xml' path='Document/EvaluateScript/param[@name="script"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/EvaluateScript/param[@name="script"]/*'/></param>
		/// <param name="throwException">
		///     <include file='docs_en/Document.xml' path='Document/EvaluateScript/param[@name="throwException"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/EvaluateScript/param[@name="throwException"]/*'/></param>
		/// <param name="altWay">
		///     <include file='docs_en/Document.xml' path='Document/EvaluateScript/param[@name="altWay"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/EvaluateScript/param[@name="altWay"]/*'/></param>
		/// <returns>
		///     <include file='docs_en/Document.xml' path='Document/EvaluateScript/returns/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/EvaluateScript/returns/*'/></returns>
		/// <since>7.2.43.13</since>
		/// <version>9.21.0.1392</version>
		public string EvaluateScript(string script, bool throwException = false, bool altWay = false)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_EvaluateScript",
					new[]
					{
						"zp_id", ZpID.ToString(CultureInfo.InvariantCulture), "script", script, "altWay",
						altWay.ToString(CultureInfo.InvariantCulture)
					});
				var message = Transfer.SendMessageWait(str, out var isEmpty, out var exceptions);
				var result = ZPConverter.ConvertToString(message, Transfer, isEmpty, out _errorDetected);
				if (_errorDetected && !string.IsNullOrEmpty(exceptions) && throwException)
				{
					throw new Exception(exceptions);
				}

				return result;
			}

			_errorDetected = true;
			return string.Empty;
		}


		private HtmlElement CreateElement(string outerHtml)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_CreateElement",
					new[] {"zp_id", ZpID.ToString(), "outerHtml", outerHtml});
				var message = Transfer.SendMessageWait(str, out var isEmpty);
				return ZPConverter.ConvertToHe(message, Adress, Transfer, isEmpty, out _errorDetected);
			}

			_errorDetected = true;
			return HtmlElement.GetNull();
		}


		/// <include file='docs_en/Document.xml' path='Document/RemoveElement/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/RemoveElement/common/*'/>
		/// <param name="element">
		///     <include file='docs_en/Document.xml' path='Document/RemoveElement/param[@name="element"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/RemoveElement/param[@name="element"]/*'/></param>
		/// <since>7.2.43.13</since>
		/// <version>9.21.0.1392</version>

		public void RemoveElement(HtmlElement element)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_RemoveElement",
					new[] {"zp_id", ZpID.ToString(), "element", element.ZP_ID.ToString()});
				var message = Transfer.SendMessageWait(str, out var isEmpty);
				ZPConverter.ConvertToString(message, Transfer, isEmpty, out _errorDetected);
				return;
			}

			_errorDetected = true;
		}

		/// <include file='docs_en/Document.xml' path='Document/ReplaceElement/common/*'/>
		/// <include file='docs_ru/Document.xml' path='Document/ReplaceElement/common/*'/>
		/// <param name="newElement">
		///     <include file='docs_en/Document.xml' path='Document/ReplaceElement/param[@name="newElement"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/ReplaceElement/param[@name="newElement"]/*'/></param>
		/// <param name="oldElement">
		///     <include file='docs_en/Document.xml' path='Document/ReplaceElement/param[@name="oldElement"]/*'/>
		///     <include file='docs_ru/Document.xml' path='Document/ReplaceElement/param[@name="oldElement"]/*'/></param>
		/// <since>7.2.43.13</since>
		/// <version>9.21.0.1392</version>

		public void ReplaceElement(HtmlElement newElement, HtmlElement oldElement)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var str = CommandTransfer.CreateMessage(Adress, "Doc_ReplaceElement",
					new[]
					{
						"zp_id", ZpID.ToString(), "newElement", newElement.ZP_ID.ToString(), "oldElement",
						oldElement.ZP_ID.ToString()
					});
				var message = Transfer.SendMessageWait(str, out var isEmpty);
				ZPConverter.ConvertToString(message, Transfer, isEmpty, out _errorDetected);
				return;
			}

			_errorDetected = true;
		}

    internal IEnumerable<string> ParseByXpath(SourceType sourceType, string xpath, string attribute, bool onlyVisible = true)
    {
      if (sourceType == SourceType.Mshtml)
      {
        return ZenvalorPoster.Parser.ParseByXpath(ParentTab, sourceType, xpath, attribute, onlyVisible, false);
      }
      
      _errorDetected = false;
      if (!IsVoid)
      {
        var str = CommandTransfer.CreateMessage(Adress, "Doc_GetElementsByXpath",
          new[] { "zp_id", ZpID.ToString(), "xpath", xpath, "attribute", attribute, "onlyVisible", onlyVisible.ToString(), "baseElementId", "-1" });
        var message = Transfer.SendMessageWait(str, out var isEmpty);

        try
        {
          return Global.CyneRex.Json.JsonConvert.DeserializeObject<Tuple<string, List<string>, int>>(message).Item2;
        }
        catch
        {
          _errorDetected = true;
          return null;
        }
      }

      _errorDetected = true;
      return null;
    }

    internal IEnumerable<string> ParseByCssSelector(SourceType sourceType, string cssSelector, string attribute, bool onlyVisible)
    {
      if (sourceType == SourceType.Mshtml)
      {
        return ZenvalorPoster.Parser.ParseByCssSelector(ParentTab, sourceType, cssSelector, attribute, onlyVisible, false);
      }

      _errorDetected = false;
      if (!IsVoid)
      {
        var str = CommandTransfer.CreateMessage(Adress, "Doc_GetElementsByCssSelector",
          new[] { "zp_id", ZpID.ToString(), "selector", cssSelector, "attribute", attribute, "onlyVisible", onlyVisible.ToString(), "baseElementId", "-1" });
        var message = Transfer.SendMessageWait(str, out var isEmpty);

        try
        {
          return Global.CyneRex.Json.JsonConvert.DeserializeObject<Tuple<string, List<string>, int>>(message).Item2;
        }
        catch
        {
          _errorDetected = true;
          return null;
        }
      }

      _errorDetected = true;
      return null;
    }

    internal static Document GetNull()
		{
			return new Document(-1,"", null, null);
		}
	}
}
