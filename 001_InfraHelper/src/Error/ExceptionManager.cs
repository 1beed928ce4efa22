using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Infra.Helper.Log;
using Infra.Helper.Common;
using Oracle.DataAccess.Client;


namespace Infra.Helper.Error
{
	/// <summary>
	/// Exception Manager provides support for handling exceptions and 
	/// wrapping the System Level exceptions into a know exceptoin 
	/// class type. 
	/// </summary>
	/// <remarks>
	/// When the exception is handled by the HandleException function 
	/// the exception can be rethrown or not.  The exception is 
	/// logged and, when requested, wrapped into a specified type of 
	/// exception (eg: DAOException, BLException, UIException etc.) 
	/// depending on the method called.
	/// The methods should be called passing the caught system 
	/// exception and a boolean value to indicate whether to rethrow the
	/// exception or not.
	/// </remarks>
	/// <example>
	/// The example below shows how to use the exception handling mechanism.
	/// The user code should wrap the code that can throw an unknown exception 
	/// with the try...catch block and pass the exception caught along with the 
	/// flag "false"
	/// <code>
	///    try
	///    {
	///    }
	///    catch(Exception eApplication)
	///    {
	///       ExceptionManager.HandleBusinessLayerException
	///          (eApplication, false)
	///    }
	/// </code>
	/// <para> </para>
	/// To make an exception to bubble up and not handled in the same layer 
	/// the user code should wrap the code with the try...catch
	/// block and pass the exception caught along with the flag "true"
	/// <code>
	///    try
	///    {
	///    }
	///    catch(Exception eApplication)
	///    {
	///       ExceptionManager.HandleBusinessLayerException
	///          (eApplication, true)
	///    }
	/// </code> 
	/// </example> 
	/// <seealso cref="System.Exception"/> 
	/// <seealso cref="System.Runtime.Serialization.ISerializable"/>
	/// <seealso cref="Infra.Helper.Error.AppException"/>  
	/// <seealso cref="Infra.Helper.Error.BaseException"/>  
	/// <seealso cref="Infra.Helper.Error.DAOException"/>  
	/// <seealso cref="Infra.Helper.Error.BLException"/>  
	/// <seealso cref="Infra.Helper.Error.UIException"/>  
	/// <seealso cref="Infra.Helper.Error.ServiceException"/>  
	/// <seealso cref="System.Xml.Serialization.XmlElement"/>  
	public static class ExceptionManager
	{


        private static Log.Log GetLogObject(string strTitle, string strMsg,string strErrorStack)
        {
            Log.Log objLog= new Log.Log();
            objLog.Message = strMsg;
            objLog.Title = strTitle;
            objLog.AppContext =Common.Utility.ReadAPPContext(5);
            IDictionary<string, object> dicObject = new Dictionary<string, object>();
            dicObject.Add(new KeyValuePair<string, object>("ErrorStack", strErrorStack));
            objLog.ExtendedProperties = dicObject;
            return objLog;
           
        }


		/// <summary>
		/// HandleDataLayerException is used to handle data layer exceptions.
		/// </summary>
		/// <remarks>
		/// This method is used to handle the exception. Additionally, the exception can be re-thrown
		/// depending on the flag.
		/// </remarks>
		/// <param name="objException">
		/// Exception that needs to be handled , the calling method MUST catch only Exception
		/// </param>
		/// <param name="blnIsPropagate">Flag to re-throw or not</param>
		/// <exception cref="DAOException">
		/// DAOException is thrown only when the flag passed to the method <b>blnIsPropagate</b>
		/// is set to <b>true</b>.
		/// </exception>
		public static void HandleDataLayerException(Exception objException, bool blnIsPropagate)
		{

            if (null == objException)
                throw new BaseException("HandleDataLayerException argument can't be null");

            try
             {
                 LoggerManager.LogError(GetLogObject("DATA LAYER EXCEPTION", objException.Message, objException.StackTrace));
            // Wrap the known Application Exception into DAOException
            if (blnIsPropagate)
			{
				throw new DAOException(objException.Message);
                 }
             }
            catch (OracleException e)
            {
                throw new BaseException("Error in Logging provider", e);
            }
            
		}


		/// <summary>
		/// HandleBusinessLayerException is used to handle business layer exceptions.
		/// </summary>
		/// <remarks>
		/// This method is used to handle the exception. Additionally, the exception can be re-thrown
		/// depending on the flag.
		/// </remarks>
		/// <param name="objException">
		/// Exception that needs to be handled , the calling method MUST catch only Exception
		/// </param>
		/// <param name="blnIsPropagate">Flag to re-throw or not</param>
		/// <exception cref="BLException">
		/// BLException is thrown only when the flag passed to the method <b>blnIsPropagate</b>
		/// is set to <b>true</b>.
		/// </exception>
        public static void HandleBusinessLayerException(Exception objException, bool blnIsPropagate)
		{

            if (null == objException)
                throw new BaseException("HandleBusinessLayerException argument can't be null");

            try
            {
                LoggerManager.LogError(GetLogObject("BUSINESS LAYER EXCEPTION", objException.Message, objException.StackTrace));
                // Wrap the known Application Exception into BLException
                if (blnIsPropagate)
                {
                    throw new BLException(objException.Message);
                }
            }
            catch (OracleException e)
            {
                throw new BaseException("Error in Logging provider", e);
            } 
		}

		/// <summary>
		/// HandleCacheLayerException is used to handle cache layer exceptions.
		/// </summary>
		/// <remarks>
		/// This method is used to handle the exception. Additionally, the exception can be re-thrown
		/// depending on the flag.
		/// </remarks>
		/// <param name = "objException">
		/// Exception that needs to be handled , the calling method MUST catch only Exception
		/// </param>
		/// <param name = "blnIsPropagate">Flag to re-throw or not</param>
		/// <exception cref = "CacheException">
		/// CacheException is thrown only when the flag passed to the method <b>blnIsPropagate</b>
		/// is set to <b>true</b>.
		/// </exception>
        public static void HandleCacheLayerException(Exception objException, bool blnIsPropagate)
		{

            if (null == objException)
                throw new BaseException("HandleCacheLayerException argument can't be null");

            try
            {
                LoggerManager.LogError(GetLogObject("CACHE LAYER EXCEPTION", objException.Message, objException.StackTrace));
                // Wrap the known Application Exception into CacheException
                if (blnIsPropagate)
                {
                    throw new CacheException(objException.Message);
                }
            }
            catch (OracleException e)
            {
                throw new BaseException("Error in Logging provider", e);
            }
            
		}

		/// <summary>
		/// HandleUILayerException is used to handle UI layer exceptions.
		/// </summary>
		/// <remarks>
		/// This method is used to handle the exception. Additionally, the exception can be re-thrown
		/// depending on the flag.
		/// </remarks>
		/// <param name="objException">
		/// Exception that needs to be handled , the calling method MUST catch only Exception
		/// </param>
		/// <param name="blnIsPropagate">Flag to re-throw or not</param>
		/// <exception cref="UIException">
		///  UIException is thrown only when the flag passed to the method <b>blnIsPropagate</b>
		///  is set to <b>true</b>.
		/// </exception>
        public static void HandleUILayerException(Exception objException, bool blnIsPropagate)
		{
            if (null == objException)
                throw new BaseException("HandleUILayerException argument can't be null");

            try
            {
                LoggerManager.LogError(GetLogObject("UI LAYER EXCEPTION", objException.Message, objException.StackTrace));
                // Wrap the known Application Exception into UIException
                if (blnIsPropagate)
                {
                    throw new UIException(objException.Message);
                }
            }
            catch (OracleException e)
            {
                throw new BaseException("Error in Logging provider", e);
            }
			
		}

		/// <summary>
		/// HandleSVLayerException is used to handle service layer exceptions.
		/// </summary>
		/// <remarks>
		/// This method is used to handle the exception. Additionally, the exception can be re-thrown
		/// depending on the flag.
		/// </remarks>
		/// <param name="objException">
		/// Exception that needs to be handled , the calling method MUST catch only Exception
		/// </param>
		/// <param name="blnIsPropagate">Flag to re-throw or not</param>
		/// <exception cref="ServiceException">
		/// ServiceException is thrown only when the flag passed to the method <b>blnIsPropagate</b>
		/// is set to <b>true</b>.
		/// </exception>
        public static void HandleSVLayerException(Exception objException, bool blnIsPropagate)
		{
            if (null == objException)
                throw new BaseException("HandleSVLayerException argument can't be null");
            try
            {
                LoggerManager.LogError(GetLogObject("SERVICE LAYER EXCEPTION", objException.Message, objException.StackTrace));
                // Wrap the known Application Exception into ServiceException
                if (blnIsPropagate)
                {
                    throw new ServiceException(objException.Message);
                }
            }
            catch (OracleException e)
            {
                throw new BaseException("Error in Logging provider", e);
            }
		}


        public static string FormateDataStoreExceptionMsg(string strMsg)
        {
            if (string.IsNullOrEmpty(strMsg))
                throw new BaseException("FormateDataStoreExceptionMsg argument can't be null");

            var strMessage = strMsg;
            string strErrorCode = string.Empty;
            string strErrorText = string.Empty;

            // split 
            string[] arrOraErrors = Regex.Split(strMessage, "ORA-");
            if (arrOraErrors.Length > 0)
            {
                foreach (string str in arrOraErrors)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        //since only the error we are interested,stop after the first interation 
                        //as the after the first interation other elements will appears fromm the stacktrace

                        string[] arrErrorHolder = str.Trim().Split(new[] { ':' }, 2);
                        if (arrErrorHolder.Length > 1)
                        {
                            if (!string.IsNullOrEmpty(arrErrorHolder[1]))
                            {
                                strErrorCode = arrErrorHolder[0];
                                strErrorText = arrErrorHolder[arrErrorHolder.Length - 1]; // the rest of the string after the code
                                break;
                            }
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(strErrorCode) && !string.IsNullOrEmpty(strErrorText))
                strMessage = strErrorCode + "@" + strErrorText;

            // return the statement having error description and code.
            return strMessage;
        }

    }
}
