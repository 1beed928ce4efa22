// Stand-in for Enterprise Library's DatabaseSettings (Microsoft.Practices.EnterpriseLibrary.Data.Configuration):
// the "dataConfiguration" section: default database name and provider-to-Database mappings.
namespace Microsoft.Practices.EnterpriseLibrary.Data.Configuration
{
    using System.Collections.Generic;
    using System.Configuration;

    public class DatabaseSettings : ConfigurationSection
    {
        public const string SectionName = "dataConfiguration";

        private readonly List<DbProviderMapping> providerMappings = new List<DbProviderMapping>();

        public string DefaultDatabase { get; set; }

        public List<DbProviderMapping> ProviderMappings
        {
            get { return this.providerMappings; }
        }
    }
}
