/*
 * Exception for data-access failures. Each constructor only passes its arguments on to
 * BaseException, and the protected constructor rebuilds the exception from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Infra.Helper.Error
{
	/// <summary>
	/// Serializable exception class for Data Access Layer exceptions.
	/// </summary>
	[Serializable]
	public class DAOException : BaseException
	{
		public DAOException() : base(){}

		public DAOException(string errorcode, string message) : base(errorcode,message){}

		public DAOException(string message) : base(message){}

		public DAOException(string message,Exception exception) : base(message,exception){}

		protected DAOException(SerializationInfo info, StreamingContext context) : base (info, context){}
	}
}
