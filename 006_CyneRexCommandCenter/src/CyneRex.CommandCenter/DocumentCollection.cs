using System;
using System.Collections.Generic;
using System.Linq;

namespace CyneRex.CommandCenter
{
	public class DocumentCollection : MarshalByRefObject
	{
		private bool _errorDetected;

		private readonly string _adress;

		private readonly CommandTransfer _transfer;

		private readonly ZPConverter _zpConverter;

		private readonly List<int> _zpIds = new List<int>();

		private readonly char[] _seprator = { ':' };

		internal DocumentCollection(int[] zpIds, string address, CommandTransfer transfer, ZPConverter zpConverter)
		{
			_zpIds.AddRange(zpIds);
			_adress = address;
			_transfer = transfer;
			_zpConverter = zpConverter;
		}

		internal DocumentCollection(string zpIds, string address, CommandTransfer transfer, ZPConverter zpConverter)
		{
			try
			{
				if (zpIds == string.Empty)
				{
					_errorDetected = true;
					_zpIds = new List<int>();
				}
				foreach (var id in zpIds.Split(_seprator))
					_zpIds.Add(Convert.ToInt32(id));
			}
			catch
			{
				_errorDetected = true;
				_zpIds = new List<int>();
			}

			_adress = address;
			_transfer = transfer;
			_zpConverter = zpConverter;
		}

		/// <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/IsVoid/common/*'/>
		/// <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/IsVoid/common/*'/>
		/// <since>7.10.0.18</since>
		/// <version>9.21.0.1392</version>
		public bool IsVoid
		{
			get { return _transfer == null; }
		}

		/// <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/ErrorDetected/common/*'/>
		/// <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/ErrorDetected/common/*'/>
		/// <since>7.10.0.18</since>
		/// <version>9.21.0.1392</version>
		public bool ErrorDetected
		{
			get { return _errorDetected; }
		}

		/// <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/Count/common/*'/>
		/// <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/Count/common/*'/>
		/// <value>
		///     <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/Count/value/*'/>
		///     <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/Count/value/*'/></value>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public int Count
		{
			get { return _zpIds.Count; }
		}

		/// <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/Documents/common/*'/>
		/// <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/Documents/common/*'/>
		/// <value>
		///     <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/Documents/value/*'/>
		///     <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/Documents/value/*'/></value>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public Document[] Documents
		{
			get
			{
				_errorDetected = false;
				if (!IsVoid)
				{
					var arrayDocuments = new List<Document>();
					foreach (var id in _zpIds)
						arrayDocuments.Add(new Document(id, _adress, _transfer, _zpConverter));
					return arrayDocuments.ToArray();
				}

				_errorDetected = true;
				return new Document[0];
			}
		}

		/// <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/GetByNumber/common/*'/>
		/// <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/GetByNumber/common/*'/>
		/// <param name="number">
		///     <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/GetByNumber/param[@name="number"]/*'/>
		///     <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/GetByNumber/param[@name="number"]/*'/></param>
		/// <returns>
		///     <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/GetByNumber/returns/*'/>
		///     <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/GetByNumber/returns/*'/></returns>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public Document GetByNumber(int number)
		{
			_errorDetected = false;
			if (!IsVoid && number >= 0 && _zpIds.Count > number)
			{
				return new Document(_zpIds[number], _adress, _transfer, _zpConverter);
			}

			_errorDetected = true;
			return Document.GetNull();
		}

		/// <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/Add/common/*'/>
		/// <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/Add/common/*'/>
		/// <param name="document">
		///     <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/Add/param[@name="document"]/*'/>
		///     <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/Add/param[@name="document"]/*'/></param>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public void Add(Document document)
		{
			_errorDetected = false;
			if (!IsVoid && document != null)
			{
				_zpIds.Add(document.ZP_ID);
				return;
			}

			_errorDetected = true;
			return;
		}

		/// <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/AddRange/common/*'/>
		/// <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/AddRange/common/*'/>
		/// <param name="documents">
		///     <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/AddRange/param[@name="documents"]/*'/>
		///     <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/AddRange/param[@name="documents"]/*'/></param>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public void AddRange(DocumentCollection documents)
		{
			_errorDetected = false;
			if (!IsVoid && documents != null)
			{
				for (int i = 0, count = documents.Count; i < count; i++)
				{
					_zpIds.Add(documents.GetByNumber(i).ZP_ID);
				}

				return;
			}

			_errorDetected = true;

			return;
		}

		/// <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/AddRange/common/*'/>
		/// <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/AddRange/common/*'/>
		/// <param name="documents">
		///     <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/AddRange/param[@name="documents"]/*'/>
		///     <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/AddRange/param[@name="documents"]/*'/></param>
		/// <since>7.10.0.18</since>
		/// <version>9.21.0.1392</version>
		public void AddRange(Document[] documents)
		{
			_errorDetected = false;
			if (!IsVoid && documents != null)
			{
				foreach (var document in documents)
					_zpIds.Add(document.ZP_ID);
				return;
			}

			_errorDetected = true;
		}

		/// <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/Insert/common/*'/>
		/// <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/Insert/common/*'/>
		/// <param name="document">
		///     <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/Insert/param[@name="document"]/*'/>
		///     <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/Insert/param[@name="document"]/*'/></param>
		/// <param name="index">
		///     <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/Insert/param[@name="index"]/*'/>
		///     <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/Insert/param[@name="index"]/*'/></param>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public void Insert(Document document, int index)
		{
			_errorDetected = false;
			if (!IsVoid && document != null)
			{
				if (index >= 0 && _zpIds.Count > index)
				{
					_zpIds.Insert(index, document.ZP_ID);
					return;
				}

				_zpIds.Add(document.ZP_ID);
				return;
			}

			_errorDetected = true;
		}

		/// <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/InsertRange/common/*'/>
		/// <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/InsertRange/common/*'/>
		/// <param name="documents">
		///     <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/InsertRange/param[@name="documents"]/*'/>
		///     <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/InsertRange/param[@name="documents"]/*'/></param>
		/// <param name="index">
		///     <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/InsertRange/param[@name="index"]/*'/>
		///     <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/InsertRange/param[@name="index"]/*'/></param>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public void InsertRange(DocumentCollection documents, int index)
		{
			_errorDetected = false;
			if (!IsVoid && documents != null)
			{
				if (index >= 0 && _zpIds.Count > index)
				{
					_zpIds.InsertRange(index, documents._zpIds);
					return;
				}

				_zpIds.AddRange(documents._zpIds);
				return;
			}

			_errorDetected = true;
			return;
		}

		/// <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/InsertRange/common/*'/>
		/// <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/InsertRange/common/*'/>
		/// <param name="documents">
		///     <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/InsertRange/param[@name="documents"]/*'/>
		///     <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/InsertRange/param[@name="documents"]/*'/></param>
		/// <param name="index">
		///     <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/InsertRange/param[@name="index"]/*'/>
		///     <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/InsertRange/param[@name="index"]/*'/></param>
		/// <since>7.10.0.18</since>
		/// <version>9.21.0.1392</version>
		public void InsertRange(Document[] documents, int index)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				var zpIds = new List<int>();
				if (documents != null)
				{
					zpIds.AddRange(documents.Select(document => document.ZP_ID));
					if (index >= 0 && _zpIds.Count > index)
					{
						_zpIds.InsertRange(index, zpIds);
						return;
					}

					_zpIds.AddRange(zpIds);
					return;
				}
			}

			_errorDetected = true;
		}

		/// <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/Remove/common/*'/>
		/// <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/Remove/common/*'/>
		/// <param name="index">
		///     <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/Remove/param[@name="index"]/*'/>
		///     <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/Remove/param[@name="index"]/*'/></param>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public void Remove(int index)
		{
			_errorDetected = false;
			if (!IsVoid && index >= 0 && _zpIds.Count > index)
			{
				_zpIds.RemoveAt(index);
				return;
			}

			_errorDetected = true;
			return;
		}

		/// <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/IndexOf/common/*'/>
		/// <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/IndexOf/common/*'/>
		/// <param name="document">
		///     <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/IndexOf/param[@name="document"]/*'/>
		///     <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/IndexOf/param[@name="document"]/*'/></param>
		/// <returns>
		///     <include file='docs_en/DocumentCollection.xml' path='DocumentCollection/IndexOf/returns/*'/>
		///     <include file='docs_ru/DocumentCollection.xml' path='DocumentCollection/IndexOf/returns/*'/></returns>
		/// <since>5.15.20.0</since>
		/// <version>9.21.0.1392</version>
		public int IndexOf(Document document)
		{
			_errorDetected = false;
			if (!IsVoid)
			{
				for (var i = 0; i < _zpIds.Count; i++)
					if (_zpIds[i] == document.ZP_ID)
						return i;
			}

			_errorDetected = true;
			return -1;
		}

		internal static DocumentCollection GetNull()
		{
			return new DocumentCollection(new int[0], string.Empty, null, null);
		}
	}
}
