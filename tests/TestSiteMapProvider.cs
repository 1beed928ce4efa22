/*
 * Builds an in-memory site map from an XML file in the application's base directory. On its first
 * call, BuildSiteMap loads the file under a lock and turns the first child of the document root
 * into the root node. Each nested element becomes a child node whose XML attributes are its
 * attributes, with its title taken from "title". Later calls return the cached root.
 */
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml.Linq;

namespace Infra.Tests
{
    /// <summary>
    /// The site map a site keeps in Web.sitemap, read without a hosted site.
    /// </summary>
    public class TestSiteMapProvider : StaticSiteMapProvider
    {
        private SiteMapNode root;
        private readonly string file;

        public TestSiteMapProvider(string file)
        {
            // The given name is resolved against the application's base directory, not the working
            // directory.
            this.file = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, file);
        }

        public override SiteMapNode BuildSiteMap()
        {
            lock (this)
            {
                // The map is built once, and the lock keeps concurrent first calls from adding
                // nodes twice.
                if (root == null)
                {
                    Add(XDocument.Load(file).Root.Elements().First(), null);
                }
                return root;
            }
        }

        protected override SiteMapNode GetRootNodeCore()
        {
            return BuildSiteMap();
        }

        private void Add(XElement element, SiteMapNode parent)
        {
            var attributes = new NameValueCollection();
            foreach (var attribute in element.Attributes())
            {
                attributes[attribute.Name.LocalName] = attribute.Value;
            }
            // Each node gets a new GUID as its key, so keys never collide, and no URL is set.
            var node = new SiteMapNode(this, System.Guid.NewGuid().ToString(), null, attributes["title"], null, null, attributes, null, null);
            // Add starts at the top element, so the first node created becomes the root.
            root = root ?? node;
            AddNode(node, parent);
            foreach (var child in element.Elements())
            {
                Add(child, node);
            }
        }
    }
}
