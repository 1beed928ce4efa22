using System;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Infra.Helper.Error;



namespace Infra.Helper.Business
{
    /// <summary>
    /// the manager class for validation. validation is done using entLib block
    /// </summary>
    public static class ValidationManager
    {

        /// <summary>
        /// customized validator
        /// </summary>
        /// <param name="objObject">object need to be validated</param>
        /// <param name="strRule">which validation rule need to be validated, will be the default validator</param>
        /// <returns>returns the validator</returns> 
        private static Validator GetValidator(Type objObject, string strRule)
        {
            // do the validation
            if (null == objObject)
                throw new BLException("GetValidator argument can't be null");

            // create the object for Config class
            ValiDationConfig objValiDationConfig = new ValiDationConfig(objObject);


            // create the file based configuration source using the file location specified. 
            // every application will have to have this file. APP USER CAN MODIFY THIS FILE
            // The validator is built from it at once, so the source is disposed after that.

            using (IConfigurationSource objConfigSource = new FileConfigurationSource(objValiDationConfig.GetFilePath))
            {

                if (string.IsNullOrEmpty(strRule))
                    strRule = objValiDationConfig.GetDefaultRule; //set the default rule

                // This is the validator object


                return ValidationFactory.CreateValidator(objObject,
                                                              strRule,
                                                              objConfigSource);
            }

        }


        /// <summary>
        /// validate a busines object
        /// </summary>
        /// <param name="objBO">object to be validated (either entity or collection)</param>
        /// <param name="strRule">validation rule</param>
        public static ValidationResultRows Validate(object objBO, string strRule = null)
        {
            // do the validation
            if (null == objBO)
                throw new BLException("Validate argument can't be null");

            try
            {
                Validator objValidator = GetValidator(objBO.GetType(), strRule);

                ValidationResultRows objValidationResultRows = new ValidationResultRows();

                objValidationResultRows.AddResult(objValidator.Validate(objBO));

                return objValidationResultRows;
            }
            catch (FileNotFoundException ex)
            {

                throw new BLException("Error in validator provider", ex);
            }
            catch (InvalidOperationException ex)
            {

                throw new BLException("Error in validator provider", ex);
            }

        }

    }
}
