// Stand-in for Enterprise Library's DbProviderMapping (Microsoft.Practices.EnterpriseLibrary.Data.Configuration):
// names the Database type (assembly-qualified) to build for an ADO.NET provider name.
namespace Microsoft.Practices.EnterpriseLibrary.Data.Configuration
{
    public class DbProviderMapping
    {
        public DbProviderMapping(string dbProviderName, string databaseTypeName)
        {
            this.DbProviderName = dbProviderName;
            this.DatabaseTypeName = databaseTypeName;
        }

        public string DbProviderName { get; private set; }

        public string DatabaseTypeName { get; private set; }
    }
}
