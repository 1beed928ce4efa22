// Stand-in for Enterprise Library's DictionaryConfigurationSource
// (Microsoft.Practices.EnterpriseLibrary.Common.Configuration): configuration sections kept in memory by name.
namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;

    public class DictionaryConfigurationSource : IConfigurationSource
    {
        private readonly Dictionary<string, ConfigurationSection> sections =
            new Dictionary<string, ConfigurationSection>(StringComparer.OrdinalIgnoreCase);

        public void Add(string name, ConfigurationSection section)
        {
            this.sections[name] = section;
        }

        /// <summary>The section added under the name, or null.</summary>
        public ConfigurationSection GetSection(string sectionName)
        {
            ConfigurationSection section;
            return this.sections.TryGetValue(sectionName, out section) ? section : null;
        }

        public void Dispose()
        {
        }
    }
}
