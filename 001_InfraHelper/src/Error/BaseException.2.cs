using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Reflection;
using Infra.Helper.Message;
using Infra.Helper.Common;



namespace Infra.Helper.Error
{
  
	/// <summary>
	/// Base exception class used for handling application exceptions
	/// </summary>
	/// <remarks>
	///  This base exception is used to support the framework exception
	///  handling mechanism. The class has been made serializable
	///  to support serializtion over the remote boundary.
	/// </remarks>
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
	[Serializable()]
	public class BaseException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the BaseException class.
		/// </summary>
		public BaseException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the BaseException class with the specified 
		/// Error Code and Message.
		/// </summary>
		/// <param name="errorcode">The Error Code of the Exception</param>
		/// <param name="message">The Message of the Exception</param>
		public BaseException(string errorcode, string message) : this(message)
		{

			// Set the debug statement to get more information about the exception raised
			base.Source = GetSource();
		}

		/// <summary>
		/// Initializes a new instance of the BaseException class with the specified 
		/// Message.
		/// </summary>
		/// <param name="message">The Message of the Exception</param>
		public BaseException(string message) : base(message)
		{}

		/// <summary>
		/// Initializes a new instance of the BaseException class with the specified 
		/// Message and an Inner Exception.
		/// </summary>
		/// <param name="message">The Message of the Exception</param>
		/// <param name="innerException">The Inner Exception</param>
		public BaseException(string message, System.Exception innerException) : base(message, innerException)
        {
            

        }

        /// <summary>
        /// GetSource
        /// </summary>
        /// <returns></returns>
        private string GetSource()
        {
            System.Reflection.MemberInfo objMemberInfo = MethodInfo.GetCurrentMethod();
            string strErrorSrc = string.Format("File:{0},TargetSite:{1},TargetSiteFull:{2}",StackTrace, TargetSite == null ? string.Empty : TargetSite.Name, objMemberInfo.ReflectedType.FullName);
            return strErrorSrc;
        }


		/// <summary>
		///  Initializes a new instance of the System.Exception class with serialized data.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected BaseException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// info != null is validated by the base class
		}

		/// <summary>
		/// Gets the object data as <see cref="SerializationInfo"/> and <see cref="StreamingContext"/>
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// info != null is validated by the base class, no need to validate
			base.GetObjectData(info, context);
		}
	}
}
