using System;
using System.Globalization;
using CyneRex.InterfacesLibrary.Enums.Browser;

namespace CyneRex.CommandCenter
{
	/// <summary>
	/// One running browser instance, reached on its port: the entry point to its tabs and to the BaseService commands.
	/// </summary>
	public class Instance : MarshalByRefObject, IDisposable
	{
		/// <summary>
		/// Address of the instance object in the browser-instance process.
		/// </summary>
		public const string DefaultAddress = "BotChrome.Instance";

		private readonly int _port;

		private bool _errorDetected;

		internal readonly CommandTransfer Transfer;

		internal readonly ZPConverter ZPConverter;

		public Instance(int port, ConnectionType connectionType)
		{
			_port = port;
			Address = DefaultAddress;
			Transfer = new CommandTransfer("127.0.0.1", port, Address, connectionType);
			ZPConverter = ZPConverter.Default;
			// the watchdog that stops waiting on an instance that no longer answers
			CommandTransfer.Start();
		}

		/// <param name="str">The instance's port, as the browser-instance process answers it.</param>
		/// <param name="address">Address of the instance object.</param>
		internal Instance(string str, string address)
		{
			Address = address;
			ZPConverter = ZPConverter.Default;
			if (!int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out _port) || _port <= 0)
			{
				_port = -1;
				_errorDetected = true;
				return;
			}
			Transfer = new CommandTransfer("127.0.0.1", _port, address, ConnectionType.Pipe);
		}

		/// <summary>
		/// An instance bound to no process.
		/// </summary>
		protected Instance(ZPConverter zpConverter)
		{
			_port = -1;
			Address = string.Empty;
			ZPConverter = zpConverter;
		}

		public bool IsVoid => _port == -1;

		public bool ErrorDetected => _errorDetected;

		public string Address { get; }

		internal void SetErrorDetected(bool value) => _errorDetected = value;

		/// <summary>
		/// The tab that has the focus.
		/// </summary>
		public Tab ActiveTab
		{
			get
			{
				_errorDetected = false;
				if (!IsVoid)
				{
					string mes = CommandTransfer.CreateMessage(Address, "Instance_ActiveTab", "", "");
					string response = Transfer.SendMessageWait(mes, out bool IsMessageOK);
					return ZPConverter.ConvertToTab(response, Address, Transfer, IsMessageOK, out _errorDetected);
				}
				_errorDetected = true;
				return Tab.GetNull();
			}
		}

		/// <summary>
		/// The engine of the instance behind <paramref name="transfer"/>.
		/// </summary>
		internal static BrowserType GetInstanceBrowserType(CommandTransfer transfer, ZPConverter zpConverter, bool isVoid, string address, out bool error)
		{
			if (isVoid)
			{
				error = true;
				return BrowserType.WithoutBrowser;
			}
			string mes = CommandTransfer.CreateMessage(address, "Instance_BrowserType", "", "");
			string response = transfer.SendMessageWait(mes, out bool IsMessageOK);
			string name = zpConverter.ConvertToString(response, transfer, IsMessageOK, out error);
			if (!error && Enum.TryParse(name, true, out BrowserType browserType))
				return browserType;
			error = true;
			return BrowserType.WithoutBrowser;
		}

		public void Dispose()
		{
			Transfer?.Dispose();
		}
	}

	/// <summary>
	/// The instance that the empty converter hands out: bound to nothing, every command answers empty.
	/// </summary>
	public class EmptyInstance : Instance
	{
		public EmptyInstance() : base(new ZPEmptyConverter())
		{
		}
	}
}
