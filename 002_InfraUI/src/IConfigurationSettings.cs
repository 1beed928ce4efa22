namespace Infra.UI
{
    using System;

    /// <summary>
    /// Configuration settings
    /// </summary>
    public interface IConfigurationSettings
    {
        /// <summary>
        /// Gets the site title.
        /// </summary>
        /// <value>The site title.</value>
        string SiteTitle { get; }

        /// <summary>
        /// Gets the root URL.
        /// </summary>
        /// <value>The root URL.</value>
        Uri RootUrl { get; }

        /// <summary>
        /// Gets the web security.
        /// </summary>
        /// <value>The web security.</value>
        IWebSecurity WebSecurity { get; }
    }
}
