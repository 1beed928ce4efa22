// Stand-in for Enterprise Library Validation's configuration (Microsoft.Practices.EnterpriseLibrary.Validation.Configuration):
// reads the <validation> section of a validation file into rules.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Validation.Rules;

namespace Microsoft.Practices.EnterpriseLibrary.Validation.Configuration
{
    /// <summary>
    /// The rules of a &lt;validation&gt; element (XML namespaces are ignored). Accepted layouts:
    /// <code>
    /// &lt;validation&gt;
    ///   &lt;type name="Type" defaultRuleset="R"&gt;
    ///     &lt;ruleset name="R"&gt;                            (nested form: the ruleset holds its properties)
    ///       &lt;properties&gt;
    ///         &lt;property name="P"&gt;&lt;validator type="NotNullValidator" negated="false" messageTemplate="..."/&gt;&lt;/property&gt;
    ///       &lt;/properties&gt;
    ///     &lt;/ruleset&gt;
    ///     &lt;ruleset name="Default"/&gt;                     (flat form: empty rulesets, properties under type)
    ///     &lt;properties&gt;
    ///       &lt;property name="P"/&gt;
    ///       &lt;validator type="NotNullValidator" .../&gt;      (a validator after a property belongs to it)
    ///     &lt;/properties&gt;
    ///   &lt;/type&gt;
    /// &lt;/validation&gt;
    /// </code>
    /// </summary>
    public class ValidationSettings
    {
        public const string SectionName = "validation";

        public ValidationSettings()
        {
            Types = new List<ValidatedTypeReference>();
        }

        public List<ValidatedTypeReference> Types { get; private set; }

        /// <summary>Reads the "validation" section of the source; InvalidOperationException when absent or malformed.</summary>
        public static ValidationSettings Read(IConfigurationSource configurationSource)
        {
            if (configurationSource == null) throw new ArgumentNullException("configurationSource");
            XElement section = SectionXml(configurationSource);
            if (section == null)
                throw new InvalidOperationException("The configuration source has no <" + SectionName + "> section.");
            return Parse(section);
        }

        /// <summary>Reads rules from a &lt;validation&gt; element.</summary>
        public static ValidationSettings Parse(XElement validation)
        {
            if (validation == null) throw new ArgumentNullException("validation");
            ValidationSettings settings = new ValidationSettings();
            foreach (XElement typeEl in validation.Elements())
            {
                Require(typeEl, "type");
                ValidatedTypeReference type = new ValidatedTypeReference
                {
                    Name = Attr(typeEl, "name", true),
                    DefaultRuleset = Attr(typeEl, "defaultRuleset", false)
                };
                foreach (XElement child in typeEl.Elements())
                {
                    if (child.Name.LocalName == "ruleset")
                    {
                        ValidationRulesetData ruleset = new ValidationRulesetData { Name = Attr(child, "name", true) };
                        foreach (XElement props in child.Elements())
                        {
                            // Inside a ruleset only <properties> is accepted; Enterprise Library's
                            // rulesets can also hold <fields>, <methods> and type-level
                            // <validator> elements, which here raise InvalidOperationException
                            // instead of being read.
                            Require(props, "properties");
                            ReadProperties(props, ruleset.Properties);
                        }
                        type.Rulesets.Add(ruleset);
                    }
                    else
                    {
                        Require(child, "properties");
                        ReadProperties(child, type.Properties);
                    }
                }
                settings.Types.Add(type);
            }
            return settings;
        }

        private static void ReadProperties(XElement propertiesEl, List<ValidatedPropertyReference> into)
        {
            ValidatedPropertyReference current = null;
            foreach (XElement el in propertiesEl.Elements())
            {
                if (el.Name.LocalName == "property")
                {
                    current = new ValidatedPropertyReference { Name = Attr(el, "name", true) };
                    foreach (XElement v in el.Elements())
                    {
                        Require(v, "validator");
                        current.Validators.Add(ReadValidator(v));
                    }
                    into.Add(current);
                }
                else
                {
                    Require(el, "validator");
                    if (current == null)
                        throw new InvalidOperationException("A <validator> in <properties> must follow a <property>.");
                    current.Validators.Add(ReadValidator(el));
                }
            }
        }

        private static ValidatorData ReadValidator(XElement el)
        {
            string negated = Attr(el, "negated", false);
            bool isNegated = false;
            if (!string.IsNullOrEmpty(negated) && !bool.TryParse(negated.Trim(), out isNegated))
                throw new InvalidOperationException("negated=\"" + negated + "\" is not true or false.");
            // Only type, name, negated, messageTemplate and tag are read. Any other attribute on
            // the element, such as Enterprise Library's messageTemplateResourceName or a
            // validator's own settings, is dropped without error.
            return new ValidatorData
            {
                Type = Attr(el, "type", true),
                Name = Attr(el, "name", false),
                Negated = isNegated,
                MessageTemplate = Attr(el, "messageTemplate", false),
                Tag = Attr(el, "tag", false)
            };
        }

        private static XElement SectionXml(IConfigurationSource source)
        {
            XmlConfigurationSection xml = source.GetSection(SectionName) as XmlConfigurationSection;
            return xml == null ? null : xml.Element;
        }

        private static void Require(XElement el, string localName)
        {
            if (el.Name.LocalName != localName)
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "Unsupported element <{0}> in <{1}> of the validation configuration (expected <{2}>).",
                    el.Name.LocalName, el.Parent == null ? "" : el.Parent.Name.LocalName, localName));
        }

        private static string Attr(XElement el, string name, bool required)
        {
            XAttribute a = el.Attributes().FirstOrDefault(x => x.Name.LocalName == name);
            if (a == null || (required && string.IsNullOrEmpty(a.Value.Trim())))
            {
                if (required)
                    throw new InvalidOperationException("<" + el.Name.LocalName + "> needs a \"" + name + "\" attribute.");
                return null;
            }
            return a.Value;
        }
    }
}
