using System;
using System.Runtime.Serialization;

namespace Infra.Helper.Error
{
	/// <summary>
	/// Serializable exception class for Business Layer exceptions.
	/// The text for ErrorCode and Message should be set by the handler.  
	/// </summary>
	/// <seealso cref="System.Exception"/> 
	/// <seealso cref="
	/// System.Runtime.Serialization.ISerializable"/>
	/// <seealso cref="Infra.Helper.Error.AppException"/>  
	/// <seealso cref="Infra.Helper.Error.BaseException"/>  
	/// <seealso cref="Infra.Helper.Error.DAOException"/>  
	/// <seealso cref="Infra.Helper.Error.BLException"/>  
	/// <seealso cref="Infra.Helper.Error.UIException"/>  
	/// <seealso cref="Infra.Helper.Error.ServiceException"/>  
	/// <seealso cref="System.Xml.Serialization.XmlElement"/>  
	[Serializable]
	public class BLException : BaseException
	{
		/// <summary>
		/// Initializes a new instance of the BLException class.
		/// </summary>
		public BLException() : base(){}

		/// <summary>
		/// Initializes a new instance of the BLException class with the specified 
		/// Error Code and Message.
		/// </summary>
		/// <param name="message">The Message of the Exception</param>
		public BLException(string errorcode, string message) : base(errorcode,message){}

		/// <summary>
		/// Initializes a new instance of the BLException class with the specified 
		/// Message.
		/// </summary>
		/// <param name="message">The Message of the Exception</param>
		public BLException(string message) : base(message){}

		/// <summary>
		/// Initializes a new instance of the BLException class with the specified 
		/// Message and an Inner Exception.
		/// </summary>
		/// <param name="message">The Message of the Exception</param>
		/// <param name="exception">The Inner Exception</param>
		public BLException(string message,Exception exception) : base(message,exception){}



		/// <summary>
		///  Initializes a new instance of the System.Exception class with serialized data.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected BLException(SerializationInfo info, StreamingContext context) : base (info, context)
		{

		}
	}
}
