/*
 * Three exception types that carry no message or data, so callers can tell the failures apart only
 * by type.
 */
using System;

namespace CyneRex.CommandCenter.Exceptions.Mail
{
	public class ConnectionException : Exception
	{
		public ConnectionException() : base() { }
	}

	public class InvalidEmailCredentialException : Exception
	{
		public InvalidEmailCredentialException() : base() { }
	}

	public class EmailNotFoundException : Exception
	{
		public EmailNotFoundException() : base() { }
	}
}
