// Stand-in for Telerik MVC's site map support (Telerik.Web.Mvc: SiteMapManager, XmlSiteMap,
// SiteMapNode), as used by Infra.UI.SiteMapRegister. XmlSiteMap reads an ASP.NET Web.sitemap file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Hosting;
using System.Xml.Linq;

namespace Telerik.Web.Mvc
{
    /// <summary>Holds the application's named site maps.</summary>
    public static class SiteMapManager
    {
        private static readonly SiteMapDictionary siteMaps = new SiteMapDictionary();

        public static SiteMapDictionary SiteMaps
        {
            get { return siteMaps; }
        }
    }

    /// <summary>Site maps by name.</summary>
    public class SiteMapDictionary
    {
        private readonly Dictionary<string, SiteMapBase> maps = new Dictionary<string, SiteMapBase>(StringComparer.Ordinal);

        /// <summary>
        /// Creates a site map, lets <paramref name="configure"/> fill it (e.g. LoadFrom) and stores it
        /// under <paramref name="name"/>, replacing any map of that name.
        /// </summary>
        public void Register<TSiteMap>(string name, Action<TSiteMap> configure) where TSiteMap : SiteMapBase, new()
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A site map needs a name.", "name");
            }

            var siteMap = new TSiteMap();
            if (configure != null)
            {
                configure(siteMap);
            }

            lock (maps)
            {
                maps[name] = siteMap;
            }
        }

        /// <summary>The site map registered under the name, or null.</summary>
        public SiteMapBase this[string name]
        {
            get
            {
                lock (maps)
                {
                    SiteMapBase siteMap;
                    return maps.TryGetValue(name, out siteMap) ? siteMap : null;
                }
            }
        }
    }

    /// <summary>A tree of site map nodes.</summary>
    public abstract class SiteMapBase
    {
        public SiteMapNode RootNode { get; protected set; }
    }

    /// <summary>
    /// A site map read from an ASP.NET site map file: a &lt;siteMap&gt; root (with or without the
    /// http://schemas.microsoft.com/AspNet/SiteMap-File-1.0 namespace) holding exactly one top
    /// &lt;siteMapNode&gt;, whose nested &lt;siteMapNode&gt; elements are its children.
    /// </summary>
    public class XmlSiteMap : SiteMapBase
    {
        /// <summary>
        /// Reads the file. A path starting with "~/" (or "/", unless a file exists at that absolute
        /// path) is an application path, mapped through the hosting environment or, outside a web
        /// host, from the application's base folder. Any other path is a file path.
        /// </summary>
        public void LoadFrom(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("A site map file path is needed.", "path");
            }

            XDocument document = XDocument.Load(MapPath(path));
            XElement root = document.Root;
            if (root == null || root.Name.LocalName != "siteMap")
            {
                throw new InvalidOperationException("The site map file '" + path + "' has no <siteMap> root element.");
            }

            List<XElement> topNodes = NodeElements(root).ToList();
            if (topNodes.Count != 1)
            {
                throw new InvalidOperationException("The <siteMap> element of '" + path + "' must hold exactly one top <siteMapNode>, not " + topNodes.Count + ".");
            }

            RootNode = ReadNode(topNodes[0]);
        }

        private static string MapPath(string path)
        {
            bool appPath = path.StartsWith("~/", StringComparison.Ordinal)
                || (path.StartsWith("/", StringComparison.Ordinal) && !File.Exists(path));
            if (appPath)
            {
                if (HostingEnvironment.IsHosted)
                {
                    return HostingEnvironment.MapPath(path);
                }

                string relative = path.TrimStart('~').TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, relative);
            }

            return Path.GetFullPath(path);
        }

        private static IEnumerable<XElement> NodeElements(XElement parent)
        {
            return parent.Elements().Where(e => e.Name.LocalName == "siteMapNode");
        }

        private static SiteMapNode ReadNode(XElement element)
        {
            var node = new SiteMapNode();
            foreach (XAttribute attribute in element.Attributes())
            {
                if (!attribute.IsNamespaceDeclaration)
                {
                    node.Attributes[attribute.Name.LocalName] = attribute.Value;
                }
            }

            foreach (XElement child in NodeElements(element))
            {
                node.ChildNodes.Add(ReadNode(child));
            }

            return node;
        }
    }

    /// <summary>
    /// One node of a site map. Every attribute of the &lt;siteMapNode&gt; element is kept in
    /// Attributes and readable through the indexer; Title reads the title attribute.
    /// </summary>
    public class SiteMapNode
    {
        private readonly Dictionary<string, string> attributes = new Dictionary<string, string>(StringComparer.Ordinal);
        private readonly List<SiteMapNode> childNodes = new List<SiteMapNode>();

        /// <summary>The node's attributes, by name, as written in the file.</summary>
        public IDictionary<string, string> Attributes
        {
            get { return attributes; }
        }

        /// <summary>The value of the named attribute, or null when the node has none.</summary>
        public string this[string key]
        {
            get
            {
                string value;
                return attributes.TryGetValue(key, out value) ? value : null;
            }
        }

        public string Title
        {
            get { return this["title"]; }
        }

        public IList<SiteMapNode> ChildNodes
        {
            get { return childNodes; }
        }
    }
}
