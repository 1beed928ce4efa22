// Stand-in for Enterprise Library Validation (Microsoft.Practices.EnterpriseLibrary.Validation): the rules read
// from the validation file — type / ruleset / properties / property / validator.
using System.Collections.Generic;

namespace Microsoft.Practices.EnterpriseLibrary.Validation.Rules
{
    /// <summary>A &lt;type name="..." defaultRuleset="..."&gt; element.</summary>
    public class ValidatedTypeReference
    {
        public ValidatedTypeReference()
        {
            Rulesets = new List<ValidationRulesetData>();
            Properties = new List<ValidatedPropertyReference>();
        }

        public string Name { get; set; }

        public string DefaultRuleset { get; set; }

        public List<ValidationRulesetData> Rulesets { get; private set; }

        /// <summary>Properties declared directly under &lt;type&gt; (not inside a ruleset): they apply to every ruleset.</summary>
        public List<ValidatedPropertyReference> Properties { get; private set; }
    }

    /// <summary>A &lt;ruleset name="..."&gt; element and the properties it holds.</summary>
    public class ValidationRulesetData
    {
        public ValidationRulesetData()
        {
            Properties = new List<ValidatedPropertyReference>();
        }

        public string Name { get; set; }

        public List<ValidatedPropertyReference> Properties { get; private set; }
    }

    /// <summary>A &lt;property name="..."&gt; element and its validators.</summary>
    public class ValidatedPropertyReference
    {
        public ValidatedPropertyReference()
        {
            Validators = new List<ValidatorData>();
        }

        public string Name { get; set; }

        public List<ValidatorData> Validators { get; private set; }
    }

    /// <summary>A &lt;validator type="..." name="..." negated="..." messageTemplate="..." tag="..."/&gt; element.</summary>
    public class ValidatorData
    {
        public string Type { get; set; }

        public string Name { get; set; }

        public bool Negated { get; set; }

        public string MessageTemplate { get; set; }

        public string Tag { get; set; }
    }
}
