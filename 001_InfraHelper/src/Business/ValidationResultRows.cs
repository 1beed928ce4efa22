/*
 * Collects validation messages as key/message rows, either one row at a time or by converting
 * Enterprise Library ValidationResults, and answers whether any were recorded. The rows live in
 * the collection itself, so adding, counting, IsValid and enumeration all see the same items.
 */
using System;
using Infra.Helper.Error;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Infra.Helper.Common;
using System.Collections.Generic;

namespace Infra.Helper.Business
{
    public class ValidationResultRows: EntityCollection<ValidationResultRow>
    {
        private EntityCollection<ValidationResultRow> rows;

        public ValidationResultRows()
        {
            // the rows are kept in the collection itself, so it shows them as any EntityCollection does
            rows = this;
        }

        public void AddResult(ValidationResultRow vrValidationResult)
        {
            // Null rows are rejected with BLException, so every stored entry is a real row.
            if (vrValidationResult == null) throw new BLException("AddResult argument can't be null");
            
            rows.Add(vrValidationResult);
        }

        public void AddResult(ValidationResults vrValidationResults)
        {
            if (vrValidationResults == null) throw new BLException("AddResult argument can't be null");
            // Each ValidationResult becomes a new row that carries only its Key and Message, and
            // an empty ValidationResults adds nothing.
            foreach (ValidationResult vr in vrValidationResults)
            {
                ValidationResultRow row = new ValidationResultRow();
                row.Key = vr.Key;
                row.Message = vr.Message;
                rows.Add(row);
            }
        }

        public ValidationResultRow FindResult(string key)
        {
            if (string.IsNullOrEmpty(key)) throw new BLException("FindResult argument can't be null");

            // This row is returned as is when nothing matches, so a missing key gives a row with
            // default Key and Message rather than null. On a match, the first matching row's
            // values are copied in, so changing the result leaves the stored row untouched.
            ValidationResultRow vr = new ValidationResultRow();

            foreach (ValidationResultRow row in this)
            {
                if(row.Key.Equals(key))
                {
                    vr.Key = row.Key;
                    vr.Message = row.Message;
                    break;
                }
            }
            return vr;
        }

        public bool IsValid
        {
            get
            {
                return rows.Count == 0;
            }
        }

        public int Count
        {
            get
            {
                return rows.Count;
            }
        }

        public new IEnumerator<ValidationResultRow> GetEnumerator() 
        {
            foreach (ValidationResultRow rw in rows)
                yield return rw;
        }
    }
}
