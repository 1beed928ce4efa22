// Stand-in for Enterprise Library Validation (Microsoft.Practices.EnterpriseLibrary.Validation): the failures of one Validate call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    /// <summary>
    /// The stub keeps only IsValid, Count, AddResult and enumeration; Enterprise Library's class
    /// also offers AddAllResults and FindAll.
    /// </summary>
    public class ValidationResults : IEnumerable<ValidationResult>
    {
        private readonly List<ValidationResult> results = new List<ValidationResult>();

        public bool IsValid
        {
            get { return results.Count == 0; }
        }

        public int Count
        {
            get { return results.Count; }
        }

        public void AddResult(ValidationResult validationResult)
        {
            if (validationResult == null) throw new ArgumentNullException("validationResult");
            results.Add(validationResult);
        }

        public IEnumerator<ValidationResult> GetEnumerator()
        {
            return results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
