using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;



namespace Infra.UI.Filters
{
    /// <summary>
    /// Utility methods for simplification of common ValidationContext operations
    /// </summary>
    public static class ValidationContextUtility
    {
        #region property retrieval



        /// <summary>
        /// Get PropertyInfo for object
        /// </summary>
        /// <param name="context">Validation Context</param>
        /// <param name="propertyname">Name of the property</param>
        /// <returns>Property infomation for the object</returns>
        public static PropertyInfo GetPropertyInfo(this ValidationContext context, string propertyname)
        {
            if ((context != null) && (context.ObjectType != null))
                return context.ObjectType.GetProperty(propertyname);
            else
                return null;
        }

        /// <summary>
        /// Retrieve the property value from the current object
        /// </summary>
        /// <param name="context">Validation Context</param>
        /// <param name="propertyname">Property To Retrieve</param>
        /// <returns>The current value of the property</returns>
        public static object GetPropertyValue(this ValidationContext context, string propertyname)
        {
            if ((context != null) && (context.ObjectInstance != null))
            {
                PropertyInfo pi = context.GetPropertyInfo(propertyname);
                if (pi != null)
                    return pi.GetValue(context.ObjectInstance, null);
            }

            return null;
        }

        /// <summary>
        /// Set the property value to the current object to the value passed in.
        /// </summary>
        /// <param name="context">Validation Context</param>
        /// <param name="propertyname">Property To Set</param>
        /// <param name="propertyvalue">Value of Object To Set</param>
        /// <param name="index">Optional Index parameters for set operation</param>
        public static void SetPropertyValue(this ValidationContext context, string propertyname, object propertyvalue, object[] index = null)
        {
            if ((context != null) && (context.ObjectInstance != null))
            {
                PropertyInfo pi = context.GetPropertyInfo(propertyname);
                if (pi != null)
                {
                    try
                    {
                        pi.SetValue(context.ObjectInstance, propertyvalue, index);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Validation Context SetProperty Value for property " + propertyname + " with value " + propertyvalue + " threw an exception", ex);
                    }
                }
                else
                    throw new Exception("Validation Context SetProperty Value for property " + propertyname + " with value " + propertyvalue + " - property could not be found.");
            }
        }

        /// <summary>
        /// Retrieve the specified property on the current validation context. Use this in situations where you need to retrieve the current object containing the type & value.
        /// </summary>
        /// <typeparam name="T">Type of attribute to retrieve</typeparam>
        /// <param name="context">validation context</param>
        /// <param name="propertyname">property to search attributes for</param>
        /// <returns>enumerator to iterate through the properties</returns>
        public static IEnumerable<T> GetCustomAttribute<T>(this ValidationContext context, string propertyname)
        {
            PropertyInfo pi = context.GetPropertyInfo(propertyname);
            if (pi != null)
            {
                object[] attributes = pi.GetCustomAttributes(typeof(T), true);
                if (attributes != null)
                {
                    List<T> results = new List<T>();
                    foreach (object obj in attributes)
                    {
                        if (obj is T)
                        {
                            results.Add((T)obj);
                        }
                    }
                    return results;
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieve the specified property on the current validation context.
        /// </summary>
        /// <param name="context">validation context</param>
        /// <param name="propertyname">property name</param>
        /// <param name="attributename">attribute name if empty retrieves all attributes</param>
        /// <returns>array of attributes</returns>
        public static object[] GetCustomAttribute(this ValidationContext context, string propertyname, string attributename)
        {
            PropertyInfo pi = context.GetPropertyInfo(propertyname);
            if (pi != null)
            {
                object[] attributes = pi.GetCustomAttributes(true);
                if (System.String.IsNullOrEmpty(attributename))
                    return attributes;
                else
                {
                    List<object> results = new List<object>();
                    foreach (object obj in attributes)
                    {
                        if ((obj != null) && attributename.Equals(obj.GetType().Name))
                        {
                            results.Add(obj);
                        }
                    }
                    return results.ToArray();
                }

            }

            return null;

        }


        /// <summary>
        /// Determine from the validation context the group referenced by this attribute	
        /// </summary>
        /// <param name="context">validation context</param>
        /// <param name="groupname">group name</param>
        /// <param name="filtertype">filter the error attributes by this type</param>
        /// <returns>array of ErrorAttributePropertyValue objects</returns>
        public static ErrorAttributePropertyValue[] GetErrorAttributesAndValuesForGroup(this ValidationContext context, string groupname, Type filtertype = null)
        {
            List<ErrorAttributePropertyValue> results = new List<ErrorAttributePropertyValue>();

            if (!String.IsNullOrWhiteSpace(groupname))
            {
                Type objtype = context.ObjectType;
                object obj = context.ObjectInstance;

                PropertyInfo[] pis = objtype.GetProperties();
                if (pis != null)
                {
                    foreach (PropertyInfo pi in pis)
                    {
                        ErrorAttribute[] attributes = pi.GetCustomAttributes(typeof(ErrorAttribute), true) as ErrorAttribute[];
                        if (attributes != null)
                        {
                            foreach (ErrorAttribute attr in attributes)
                            {
                                if (groupname.Equals(attr.GroupName))
                                {
                                    // now make sure the filter is for the specified type
                                    if ((filtertype == null) || filtertype.IsInstanceOfType(attr))
                                    {
                                        // retrieve the actual value for this property.
                                        object value = pi.GetValue(obj, null);
                                        results.Add(new ErrorAttributePropertyValue() { ErrorAttribute = attr, PropertyInfo = pi, PropertyValue = value, Value = obj });
                                    }

                                }

                            }

                        }

                    }
                }
            }

            return results.ToArray();
        }

        /// <summary>
        /// Set the property value on any object to the value passed in.
        /// </summary>
        /// <param name="obj">object to update</param>
        /// <param name="propertyname">Property To Set</param>
        /// <param name="propertyvalue">Value of Object To Set</param>
        /// <param name="index">Optional Index parameters for set operation</param>
        public static void SetPropertyValue(this object obj, string propertyname, object propertyvalue, object[] index = null)
        {
            PropertyInfo pi = obj.GetType().GetProperty(propertyname);
            if (pi != null)
            {
                try
                {
                    pi.SetValue(obj, propertyvalue, index);
                }
                catch (Exception ex)
                {
                    throw new Exception("SetPropertyValue for property " + propertyname + " with value " + propertyvalue + " threw an exception", ex);
                }
            }
            else
                throw new Exception("SetPropertyValue for property " + propertyname + " with value " + propertyvalue + " - property could not be found.");
        }

        /// <summary>
        /// Retrieve the property value from any object
        /// </summary>
        /// <param name="obj">object to read</param>
        /// <param name="propertyname">Property To Retrieve</param>
        /// <param name="index">Optional Index parameters for get operation</param>
        /// <returns>The current value of the property</returns>
        public static object GetPropertyValue(this object obj, string propertyname, object[] index = null)
        {
            PropertyInfo pi = obj.GetType().GetProperty(propertyname);
            object value;
            if (pi != null)
            {
                try
                {
                    value = pi.GetValue(obj, index);
                }
                catch (Exception ex)
                {
                    throw new Exception("GetProperty Value for property " + propertyname + " threw an exception", ex);
                }
            }
            else
                throw new Exception("GetProperty Value for property " + propertyname + " - property could not be found.");

            return value;
        }


        #endregion

    }
}
