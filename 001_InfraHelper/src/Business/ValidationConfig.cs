using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Validation.Rules;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Configuration;
using System.IO;
using Infra.Helper.Common;
using Infra.Helper.Error;

namespace Infra.Helper.Business
{
    /// <summary>
    /// Validation configuration block is used to validate the entity based on the rxml configuration.
    /// The validation configuration block refreshes the application once the rule file is modified at run time
    /// as the appliation holds the configuration in a seperate rule file instead of using App\Web.Config
    /// </summary>
    /// <example>
    /// VALIDATOR_CONFIG.XML File
    /// <?xml version="1.0" encoding="utf-8"?>
    /// <validation xmlns="http://www.codeplex.com/entlib/version5.0/validation">
    ///    <type name="YourEntityClassName">
    ///      <ruleset name="ruleset1"/> -- ruleset to be applied for the entity
    ///      <ruleset name="ruleset2"/>
    ///      <ruleset name ="Default"/>  -- default ruleset need to validate the entity irrespective of the ruleset
    ///      <properties>
    ///         <property name="PropertyName"/>
    ///         <validator type="NotNullValidator" name="NotNullValidator" negated="false" messageTemplate ="FieldName::MessageCode"/>
    ///      </properties>
    ///   </type> 
    /// </validation>
    ///
    /// Code to invoke the validation
    /// 
    /// private void btnSaveData_Click(object sender, EventArgs e)
    ///        {
    ///            EntityPerson objEntity = new EntityPerson();
    ///            ValiDationConfig objValidationHelper = new ValiDationConfig(objEntity.GetType());
    ///            Validator objValidator = objValidationHelper.GetValidator(); 
    ///            ValidationResults results = objValidator.Validate(objEntity);
    ///            if (results != null && results.Count > 0)
    ///            {
    ///               return results;
    ///            }
    ///            return results;
    ///        }
    /// </example>
    public class ValiDationConfig
    {
        private String strFilePath = String.Empty;

        private String strValidationRule = String.Empty;

        public ValiDationConfig(Type objType)
        {
            if (objType == null)
                throw new BLException("ValiDationConfig argument can't be null");

            Tuple<String, String> tupleConfig = ConfigManager.GetValiDationConfig(objType.Name);

            strFilePath = tupleConfig.Item1;

            strValidationRule = tupleConfig.Item2;
        }

        /// <summary>
        /// Function to get the path of the configuration file 
        /// </summary>
        public String GetFilePath
        {
            get
            {
                return System.AppDomain.CurrentDomain.BaseDirectory + strFilePath;
            }
        }

        /// <summary>
        /// Function to get Default ruleset to validate if not specified during run time
        /// </summary>
        public String GetDefaultRule
        {
            get
            {
                return strValidationRule;
            }
        }
    }
}
