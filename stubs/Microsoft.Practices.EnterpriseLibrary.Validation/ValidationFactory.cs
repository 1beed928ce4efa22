// Stand-in for Enterprise Library Validation's ValidationFactory (Microsoft.Practices.EnterpriseLibrary.Validation):
// builds the validator of a type and ruleset from a validation file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Validation.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Validation.Rules;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;

namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    public static class ValidationFactory
    {
        /// <summary>
        /// Reads the source's "validation" section now and returns a validator running, on each property,
        /// the validators that the &lt;type&gt; elements naming <paramref name="targetType"/> (full, short or
        /// assembly-qualified name) give for the ruleset: those of &lt;ruleset name=ruleset&gt;, those of
        /// &lt;ruleset name="Default"&gt;, and those declared under &lt;type&gt; outside any ruleset.
        /// An empty ruleset name means the type's defaultRuleset. Ruleset names ignore case.
        /// Unknown validator types or properties raise InvalidOperationException.
        /// </summary>
        public static Validator CreateValidator(Type targetType, string rulesetName, IConfigurationSource configurationSource)
        {
            if (targetType == null) throw new ArgumentNullException("targetType");
            ValidationSettings settings = ValidationSettings.Read(configurationSource);

            List<KeyValuePair<PropertyInfo, Validator>> checks = new List<KeyValuePair<PropertyInfo, Validator>>();
            foreach (ValidatedTypeReference type in settings.Types.Where(t => NamesType(t.Name, targetType)))
            {
                string ruleset = string.IsNullOrEmpty(rulesetName) ? type.DefaultRuleset : rulesetName;
                List<ValidatedPropertyReference> props = new List<ValidatedPropertyReference>(type.Properties);
                foreach (ValidationRulesetData rs in type.Rulesets)
                {
                    bool named = !string.IsNullOrEmpty(ruleset) && string.Equals(rs.Name, ruleset, StringComparison.OrdinalIgnoreCase);
                    bool isDefault = string.Equals(rs.Name, "Default", StringComparison.OrdinalIgnoreCase);
                    if (named || isDefault) props.AddRange(rs.Properties);
                }
                foreach (ValidatedPropertyReference p in props)
                {
                    // Only public readable instance properties are looked up; Enterprise Library
                    // can also validate configured fields and methods, which this stub cannot
                    // reach.
                    PropertyInfo pi = targetType.GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance);
                    if (pi == null || !pi.CanRead || pi.GetIndexParameters().Length != 0)
                        throw new InvalidOperationException("Type " + targetType.FullName + " has no readable public property " + p.Name + ".");
                    foreach (ValidatorData v in p.Validators)
                        checks.Add(new KeyValuePair<PropertyInfo, Validator>(pi, Build(v)));
                }
            }
            return new PropertiesValidator(targetType, checks);
        }

        private static Validator Build(ValidatorData data)
        {
            string typeName = data.Type.Split(',')[0].Trim();
            int dot = typeName.LastIndexOf('.');
            if (dot >= 0) typeName = typeName.Substring(dot + 1);
            // Only NotNullValidator is built, whatever namespace or assembly the type name
            // carries. Enterprise Library also builds its other validators, such as
            // StringLengthValidator or RangeValidator, from configuration; here any of them throws
            // InvalidOperationException.
            if (typeName == "NotNullValidator")
            {
                NotNullValidator v = new NotNullValidator(data.Negated, data.MessageTemplate);
                v.Tag = data.Tag;
                return v;
            }
            throw new InvalidOperationException("Validator type \"" + data.Type + "\" is not supported (only NotNullValidator).");
        }

        private static bool NamesType(string name, Type type)
        {
            if (string.IsNullOrEmpty(name)) return false;
            string n = name.Trim();
            string beforeComma = n.Split(',')[0].Trim();
            return n == type.AssemblyQualifiedName || beforeComma == type.FullName || beforeComma == type.Name
                || (type.FullName != null && beforeComma == type.FullName.Replace('+', '.'));
        }

        /// <summary>Runs each configured validator on the value of its property.</summary>
        private sealed class PropertiesValidator : Validator
        {
            private readonly Type targetType;
            private readonly List<KeyValuePair<PropertyInfo, Validator>> checks;

            public PropertiesValidator(Type targetType, List<KeyValuePair<PropertyInfo, Validator>> checks)
                : base(null, null)
            {
                this.targetType = targetType;
                this.checks = checks;
            }

            public override void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults)
            {
                if (objectToValidate == null)
                {
                    LogValidationResult(validationResults, GetMessage(null, key), currentTarget, key);
                    return;
                }
                if (!targetType.IsInstanceOfType(objectToValidate))
                {
                    LogValidationResult(validationResults,
                        "The object to validate is a " + objectToValidate.GetType().FullName + ", not a " + targetType.FullName + ".",
                        currentTarget, key);
                    return;
                }
                foreach (KeyValuePair<PropertyInfo, Validator> check in checks)
                {
                    object value = check.Key.GetValue(objectToValidate, null);
                    check.Value.DoValidate(value, objectToValidate, check.Key.Name, validationResults);
                }
            }

            protected override string DefaultMessageTemplate
            {
                get { return "The object to validate is null."; }
            }
        }
    }
}
