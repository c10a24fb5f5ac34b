/*
 * Event data naming the plugin that was installed or uninstalled.
 */
using System;

namespace MelriNo.Plugin
{
    public class SetupEventArgs : EventArgs
    {
        #region members

        private PluginClass plugin;

        #endregion
        
        public SetupEventArgs(PluginClass plugin)
        {
            // Null is rejected, so handlers can read Plugin without a null check.
            if (plugin == null)
            {
                throw new ArgumentNullException("plugin");
            }
            
            this.plugin = plugin;
        }

        #region properties
        
        public PluginClass Plugin
        {
            get { return plugin; }
        }
        
        #endregion
    }    
}
