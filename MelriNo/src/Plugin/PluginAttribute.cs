using System;

namespace MelriNo.Plugin
{
    /// <summary>
    /// Must be used to explicitly mark a plugin class for plugin discovery.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class PluginAttribute : Attribute
    {
        #region members

        Type pluginType;
        string vendorName;
        string version;

        #endregion

        public PluginAttribute(Type pluginType, string vendorName, string version)
        {
            this.pluginType = pluginType;
            this.vendorName = vendorName;
            this.version = version;
        }

        #region properties
        /// <summary>
        /// Gets the type of the plugin interface.
        /// </summary>
        /// <value>Type of the plugin interface.</value>
        public Type PluginType
        {
            get { return pluginType; }
        }

        /// <summary>
        /// Gets the vendor name.
        /// </summary>
        /// <value>The vendor name.</value>
        public string VendorName
        {
            get { return vendorName; }
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public string Version
        {
            get { return version; }
        }

        #endregion
    }
}
