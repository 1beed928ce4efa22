using System;
using System.Runtime.Serialization;

namespace Infra.Helper.Error
{
	/// <summary>
	/// Serializable exception class for UserInterface exceptions.
	/// The text for ErrorCode and Message should be set by the handler.  
	/// </summary>
	/// <seealso cref="System.Exception"/> 
	/// <seealso cref="System.Runtime.Serialization.ISerializable"/>
	/// <seealso cref="Infra.Helper.Error.AppException"/>  
	/// <seealso cref="Infra.Helper.Error.BaseException"/>  
	/// <seealso cref="Infra.Helper.Error.DAOException"/>  
	/// <seealso cref="Infra.Helper.Error.BLException"/>  
	/// <seealso cref="Infra.Helper.Error.UIException"/>  
	/// <seealso cref="Infra.Helper.Error.ServiceException"/>  
	/// <seealso cref="System.Xml.Serialization.XmlElement"/>
	[Serializable]
	public class UIException : BaseException
	{
		/// <summary>
		/// Initializes a new instance of the UIException class.
		/// </summary>
		public UIException() : base() { }

		/// <summary>
		/// Initializes a new instance of the UIException class with the specified 
		/// Error Code and Message.
		/// </summary>
		/// <param name="message">The Message of the Exception</param>
		public UIException(string errorcode, string message) : base(errorcode, message) { }

		/// <summary>
		/// Initializes a new instance of the UIException class with the specified 
		/// Message.
		/// </summary>
		/// <param name="message">The Message of the Exception</param>
		public UIException(string message) : base(message) { }

		/// <summary>
		/// Initializes a new instance of the UIException class with the specified 
		/// Message and an Inner Exception.
		/// </summary>
		/// <param name="message">The Message of the Exception</param>
		/// <param name="exception">The Inner Exception</param>
		public UIException(string message, Exception exception) : base(message, exception) { }



		/// <summary>
		///  Initializes a new instance of the System.Exception class with serialized data.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected UIException(SerializationInfo info, StreamingContext context) : base(info, context)
		{

		}
	}
}
