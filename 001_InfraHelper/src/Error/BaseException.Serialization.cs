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
	public partial class BaseException
	{
        /// <summary>
        /// GetSource
        /// </summary>
        /// <returns></returns>
        private string GetSource()
        {
            System.Reflection.MemberInfo objMemberInfo = MethodInfo.GetCurrentMethod();
            return string.Format("File:{0},TargetSite:{1},TargetSiteFull:{2}",StackTrace, TargetSite == null ? string.Empty : TargetSite.Name, objMemberInfo.ReflectedType.FullName);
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
