using System;

namespace MelriNo.Plugin
{
    /// <summary>
    /// Marker class to denote an interface for the plugin framework.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false)]
    public sealed class PluginInterfaceAttribute : Attribute
    {
        #region members
        
        private string denotation;

        #endregion

        #region constructors

        /// <summary>
        /// Creates a new instance of the <see cref="PluginInterfaceAttribute"/> class.
        /// </summary>
        /// <param name="denotation">The denotation to mark this interface.</param>
        public PluginInterfaceAttribute(string denotation)
        {
            this.denotation = denotation;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the denotation.
        /// </summary>
        /// <value>The denotation.</value>
        public string Denotation
        {
            get { return denotation; }
        }

        #endregion
    }
}
