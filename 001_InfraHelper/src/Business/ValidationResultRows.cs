using System;
using Infra.Helper.Error;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Infra.Helper.Common;
using System.Collections.Generic;

namespace Infra.Helper.Business
{
    public class ValidationResultRows: EntityCollection<ValidationResultRow>
    {
        private EntityCollection<ValidationResultRow> ValidationResults;

        public ValidationResultRows()
        {
            // the rows are kept in the collection itself, so it shows them as any EntityCollection does
            ValidationResults = this;
        }

        public void AddResult(ValidationResultRow vrValidationResult)
        {
            if (vrValidationResult == null) throw new BLException("AddResult argument can't be null");
            
            ValidationResults.Add(vrValidationResult);
        }

        public void AddResult(ValidationResults vrValidationResults)
        {
            if (vrValidationResults == null) throw new BLException("AddResult argument can't be null");
            foreach (ValidationResult vr in vrValidationResults)
            {
                ValidationResultRow vrvrow = new ValidationResultRow();
                vrvrow.Key = vr.Key;
                vrvrow.Message = vr.Message;
                ValidationResults.Add(vrvrow);
            }
        }

        public ValidationResultRow FindResult(string key)
        {
            if (string.IsNullOrEmpty(key)) throw new BLException("FindResult argument can't be null");

            ValidationResultRow vr = new ValidationResultRow();

            foreach (ValidationResultRow vrr in this)
            {
                if(vrr.Key.Equals(key))
                {
                    vr.Key = vrr.Key;
                    vr.Message = vrr.Message;
                    break;
                }
            }
            return vr;
        }

        public bool IsValid
        {
            get
            {
                return ValidationResults.Count == 0;
            }
        }

        public int Count
        {
            get
            {
                return ValidationResults.Count;
            }
        }

        public new IEnumerator<ValidationResultRow> GetEnumerator() 
        {
            foreach (ValidationResultRow rw in ValidationResults)
                yield return rw;
        }
    }
}
