// Stand-in for Enterprise Library Common's file configuration source (Microsoft.Practices.EnterpriseLibrary.Common.Configuration):
// hands out the sections of an XML file (a <configuration> file, or a file whose root element is the section itself).
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    /// <summary>A source of configuration sections, looked up by name; disposed when no longer read.</summary>
    public interface IConfigurationSource : IDisposable
    {
        /// <summary>The named section, or null when the source has none.</summary>
        ConfigurationSection GetSection(string sectionName);
    }

    /// <summary>
    /// Configuration read from an XML file. The file is checked for on construction (FileNotFoundException)
    /// and read again on every GetSection, so edits to it are seen by the next read.
    /// </summary>
    public class FileConfigurationSource : IConfigurationSource
    {
        public FileConfigurationSource(string configurationFilepath)
        {
            if (string.IsNullOrEmpty(configurationFilepath)) throw new ArgumentNullException("configurationFilepath");
            string full = Path.GetFullPath(configurationFilepath);
            if (!File.Exists(full))
                throw new FileNotFoundException("The configuration file " + full + " could not be found.", full);
            ConfigurationFilePath = full;
        }

        public string ConfigurationFilePath { get; private set; }

        /// <summary>
        /// An <see cref="XmlConfigurationSection"/> holding the element named <paramref name="sectionName"/>:
        /// the file's root element when it has that name, else the root's child of that name
        /// (XML namespaces ignored); null when there is none.
        /// </summary>
        public ConfigurationSection GetSection(string sectionName)
        {
            if (string.IsNullOrEmpty(sectionName)) throw new ArgumentNullException("sectionName");
            XElement root = XDocument.Load(ConfigurationFilePath).Root;
            if (root == null) return null;
            XElement section = root.Name.LocalName == sectionName
                ? root
                : root.Elements().FirstOrDefault(e => e.Name.LocalName == sectionName);
            return section == null ? null : new XmlConfigurationSection(section);
        }

        /// <summary>Nothing to release: the file is not held open or watched between reads.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>A configuration section kept as its raw XML element.</summary>
    public class XmlConfigurationSection : ConfigurationSection
    {
        public XmlConfigurationSection(XElement element)
        {
            if (element == null) throw new ArgumentNullException("element");
            Element = element;
        }

        public XElement Element { get; private set; }
    }
}
