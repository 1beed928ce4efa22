/*
 * Carries one FilterParam across ODP.NET as the Oracle object type FILTERPARAM. The FilterParam
 * constructor copies the operator and data type as their integer enum values, plus the key and
 * value text. FromCustomObject writes these four by attribute name into the Oracle object, and
 * ToCustomObject reads them back. The parameterless constructor is the one OraFILTERPARAMFactory
 * uses before ToCustomObject fills the fields.
 */
using System;
using System.Data;
using System.Xml;
using System.Xml.Schema;
using Oracle.DataAccess.Types;
using Oracle.DataAccess.Client;
using System.Xml.Serialization;

namespace Infra.Helper.Common
{
    public class OraFilterParamMapper : IOracleCustomType
    {
        #region Member Variables
        
        /// <summary>
        /// Operator enum held as its integer value, the form the Oracle attribute FILTEROPERATOR
        /// stores.
        /// </summary>
        private int m_FILTEROPERATOROpt;
        
        private int m_FILTERDataTypeOpt;
        
        private string m_FILTERVALUE;

        private string m_FILTERKEY;
       
        private FilterParam objFilterParam;
    
        #endregion

        #region Constructors

        /// <summary>
        /// filterParam must not be null, since its properties are read at once. Enums become their
        /// underlying int, so an operator whose value is 2 is stored and sent as 2.
        /// </summary>
        public OraFilterParamMapper(FilterParam filterParam)
        {
            this.objFilterParam = filterParam;
            this.FilterOperatorOpt = (int)filterParam.FilterOperator;
            this.FilterDataTypeOpt = (int)filterParam.FilterDataType;
            this.FilterValue = filterParam.FilterValue;
            this.FilterKey = filterParam.FilterKey;
        }

        public OraFilterParamMapper()
        {
        }

        #endregion

        /// <summary>
        /// This static property allows the user to instantiate this CUSTOM type
        /// to a NULL value.
        /// </summary>
        public static FilterParam Null
        {
            get
            {
                return new FilterParam();
            }
        }

        /// <summary>
        /// Names the Oracle attribute this property stands for. FromCustomObject and ToCustomObject
        /// use the same name, so a rename must change both.
        /// </summary>
        [OracleObjectMappingAttribute("FILTEROPERATOR")]
        public int FilterOperatorOpt
        {
            get
            {
                return m_FILTEROPERATOROpt;
            }
            set
            {
                m_FILTEROPERATOROpt = value;
            }
        }

        [OracleObjectMappingAttribute("FILTERDATATYPE")]
        public int FilterDataTypeOpt
        {
            get
            {
                return m_FILTERDataTypeOpt;
            }
            set
            {
                m_FILTERDataTypeOpt = value;
            }
        }

        [OracleObjectMappingAttribute("FILTERVALUE")]
        public string FilterValue
        {
            get
            {
                return m_FILTERVALUE;
            }
            set
            {
                m_FILTERVALUE = value;
            }
        }
        
        [OracleObjectMappingAttribute("FILTERKEY")]
        public string FilterKey
        {
            get
            {
                return m_FILTERKEY;
            }
            set
            {
                m_FILTERKEY = value;
            }
        }

        /// <summary>
        /// This is an implementation of IOracleCustomType.FromCustomObject().
        /// This method sets the values of instance variables to the
        /// attributes of a embedded CUSTOM object.
        /// </summary>
        public virtual void FromCustomObject(OracleConnection con, IntPtr pUdt)
        {
            // Writes by attribute name rather than position, so these four calls can be in any
            // order.
            OracleUdt.SetValue(con, pUdt, "FILTEROPERATOR", FilterOperatorOpt);
            OracleUdt.SetValue(con, pUdt, "FILTERVALUE", FilterValue);
            OracleUdt.SetValue(con, pUdt, "FILTERKEY", FilterKey);
            OracleUdt.SetValue(con, pUdt, "FILTERDATATYPE", FilterDataTypeOpt);
        }

        /// <summary>
        /// This is an implementation of IOracleCustomType.ToCustomObject().
        /// This method sets the values of attributes of an embedded CUSTOM object
        /// to instance variables.
        /// </summary>
        public virtual void ToCustomObject(OracleConnection con, IntPtr pUdt)
        {
            // The (int) cast unboxes only a boxed int and the (string) cast accepts only a string.
            // Any other returned type throws InvalidCastException and leaves the later fields
            // unchanged.
            FilterOperatorOpt = (int)OracleUdt.GetValue(con, pUdt, "FILTEROPERATOR");
            FilterDataTypeOpt = (int)OracleUdt.GetValue(con, pUdt, "FILTERDATATYPE");
            FilterValue = (string)OracleUdt.GetValue(con, pUdt, "FILTERVALUE");
            FilterKey = (string)OracleUdt.GetValue(con, pUdt, "FILTERKEY");
        }


        public virtual void ReadXml(XmlReader reader)
        {
        }

        public virtual void WriteXml(XmlWriter writer)
        {
        }

        public override string ToString()
        {
            return "";
        }

    }
}
