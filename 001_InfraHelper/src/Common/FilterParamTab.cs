using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Infra.Helper.Common
{
    public class FilterParamTab : IOracleCustomType
    {
        #region Member Variables
        private OraFilterParamMapper[] m_FILTERPARAM;
        #endregion

        #region Constructors

        public FilterParamTab()
        {
        }

        #endregion

        #region Public Properties
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [OracleArrayMapping()]
        public virtual OraFilterParamMapper[] Value
        {
            get
            {
                return m_FILTERPARAM;
            }
            set
            {
                m_FILTERPARAM = value;
            }
        }
        #endregion

        #region IOracleCustomType members
        /// <summary>
        /// This is an implementation of IOracleCustomType.FromCustomObject().
        /// This method sets the values of instance variables to the 
        /// attributes of a embedded CUSTOM object.
        /// </summary>
        public virtual void FromCustomObject(OracleConnection con, IntPtr pUdt)
        {
            OracleUdt.SetValue(con, pUdt, 0, m_FILTERPARAM);
        }

        /// <summary>
        /// This is an implementation of IOracleCustomType.ToCustomObject().
        /// This method sets the values of attributes of an embedded CUSTOM object 
        /// to instance variables.
        /// </summary>
        public virtual void ToCustomObject(OracleConnection con, IntPtr pUdt)
        {
            m_FILTERPARAM = (OraFilterParamMapper[])OracleUdt.GetValue(con, pUdt, 0);
        }
        #endregion

    }


    [OracleCustomTypeMappingAttribute("FILTERPARAMTAB")]
    public class FILTERPARAMTABFactory : IOracleCustomTypeFactory, IOracleArrayTypeFactory
    {
        public virtual IOracleCustomType CreateObject()
        {
            return new FilterParamTab();
        }

        public virtual Array CreateArray(int length)
        {
            return new OraFilterParamMapper[length];
        }

        public virtual Array CreateStatusArray(int length)
        {
            return null;
        }

    }

}
