/*
 * Holds the site title, root URL and web security object as settable properties.
 */
using System;

namespace Infra.UI
{
    public class ConfigurationSettings : IConfigurationSettings
    {
        public string SiteTitle { get; set; }
        public Uri RootUrl { get; set; }
        public IWebSecurity WebSecurity { get; set; }
    }
}
