// Stand-in for Enterprise Library's DatabaseProviderFactory (Microsoft.Practices.EnterpriseLibrary.Data):
// builds the Database that the configuration maps to a named connection string's provider.
namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    using System;
    using System.Configuration;
    using System.Reflection;
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.Data.Configuration;

    public class DatabaseProviderFactory
    {
        private readonly IConfigurationSource configurationSource;

        public DatabaseProviderFactory(IConfigurationSource configurationSource)
        {
            if (configurationSource == null)
            {
                throw new ArgumentNullException("configurationSource");
            }

            this.configurationSource = configurationSource;
        }

        /// <summary>
        /// The Database for the connection string of that name ("connectionStrings" section). Its type is the one
        /// the "dataConfiguration" section maps the provider name to; if that type cannot be loaded and the
        /// provider is an Oracle one, the Oracle Database of this block is used.
        /// </summary>
        public Database Create(string name)
        {
            DatabaseSettings settings = this.configurationSource.GetSection(DatabaseSettings.SectionName) as DatabaseSettings;
            if (string.IsNullOrEmpty(name) && settings != null)
            {
                name = settings.DefaultDatabase;
            }

            ConnectionStringsSection connections = this.configurationSource.GetSection("connectionStrings") as ConnectionStringsSection;
            ConnectionStringSettings connection = connections == null ? null : connections.ConnectionStrings[name];
            if (connection == null)
            {
                throw new InvalidOperationException("No connection string named '" + name + "' is configured.");
            }

            string provider = connection.ProviderName ?? string.Empty;
            Type databaseType = null;
            if (settings != null)
            {
                foreach (DbProviderMapping mapping in settings.ProviderMappings)
                {
                    if (string.Equals(mapping.DbProviderName, provider, StringComparison.OrdinalIgnoreCase))
                    {
                        databaseType = FindType(mapping.DatabaseTypeName);
                        break;
                    }
                }
            }

            if (databaseType == null && (provider.Length == 0 || provider.IndexOf("Oracle", StringComparison.OrdinalIgnoreCase) >= 0))
            {
                databaseType = typeof(Oracle.OracleDatabase);
            }

            if (databaseType == null || !typeof(Database).IsAssignableFrom(databaseType))
            {
                throw new InvalidOperationException("No Database type is mapped to provider '" + provider + "'.");
            }

            return (Database)Activator.CreateInstance(databaseType, connection.ConnectionString);
        }

        private static Type FindType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }

            Type type = null;
            try
            {
                type = Type.GetType(typeName, false);
            }
            catch (Exception)
            {
                // e.g. a bad assembly file: look among the loaded assemblies instead
            }

            if (type != null)
            {
                return type;
            }

            string fullName = typeName.Split(',')[0].Trim();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(fullName, false);
                if (type != null)
                {
                    return type;
                }
            }

            return null;
        }
    }
}
