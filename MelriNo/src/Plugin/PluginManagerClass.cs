/*
 * Finds plugins by loading each *.dll in the search paths and wrapping every exported type that
 * PluginClass accepts, keeping an available list and an installed list. Refresh matches the
 * available list to what is found on disk. When auto setup is on, Refresh also installs new
 * plugins and uninstalls vanished ones, and manual Install and Uninstall are refused. Each install
 * or uninstall raises the matching event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace MelriNo.Plugin
{
    public class PluginManagerClass
    {
        #region members
        
        private bool autoSetupEnabled;
        private List<PluginClass> installedPlugins = new List<PluginClass>();
        private List<PluginClass> availablePlugins = new List<PluginClass>();
        /// <summary>
        /// PluginSearchPaths and SupportedPluginTypes return these lists directly, so callers fill
        /// them in place before calling Refresh.
        /// </summary>
        private List<string> pluginSearchPaths = new List<string>();
        private List<Type> supportedPluginTypes = new List<Type>();

        #endregion

        #region events

        public event SetupEventHandler PluginInstalled;
        public event SetupEventHandler PluginUninstalled;

        #endregion

        #region properties

        public bool IsAutoSetupEnabled
        {
            get { return autoSetupEnabled; }
            set { autoSetupEnabled = value; }
        }

        public IList<string> PluginSearchPaths
        {
            get { return pluginSearchPaths; }
        }

        public IList<Type> SupportedPluginTypes
        {
            get { return supportedPluginTypes; }
        }

        public int InstalledPluginCount
        {
            get { return installedPlugins.Count; }
        }

        public IList<PluginClass> InstalledPlugins
        {
            get
            {
                // AsReadOnly wraps the live list, so the view shows later installs and uninstalls
                // but cannot be changed.
                IList<PluginClass> list = installedPlugins.AsReadOnly();
                return list;
            }
        }

        public IList<PluginClass> AvailablePlugins
        {
            get
            {
                IList<PluginClass> list = availablePlugins.AsReadOnly();
                return list;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// For example, available {A, B} and found {B, C} makes A obsolete and C new, leaving
        /// available {B, C}. Matching uses PluginClass equality through List.Contains.
        /// </summary>
        public void Refresh()
        {
            List<PluginClass> plugins = new List<PluginClass>();

            foreach (var path in pluginSearchPaths)
            {
                Search(path, plugins);
            }

            var obsoletePlugins = new List<PluginClass>();

            foreach (var plugin in availablePlugins)
            {
                // Plugins already known are struck from the found list, so only newcomers remain
                // in it for the last loop.
                if (plugins.Contains(plugin))
                {
                    plugins.Remove(plugin);
                }
                else
                {
                    obsoletePlugins.Add(plugin);
                }
            }

            foreach (var plugin in obsoletePlugins)
            {
                // Without auto setup, an obsolete plugin leaves the available list but stays in
                // the installed list.
                if (autoSetupEnabled)
                {
                    plugin.Uninstall();
                    installedPlugins.Remove(plugin);
                    OnUninstalled(plugin);
                }

                availablePlugins.Remove(plugin);
            }

            foreach (var plugin in plugins)
            {
                availablePlugins.Add(plugin);

                if (autoSetupEnabled)
                {
                    plugin.Install();
                    installedPlugins.Add(plugin);
                    OnInstalled(plugin);
                }
            }
        }

        private bool IsSupported(PluginClass plugin)
        {
            bool supported = true;

            // An empty supported-type list accepts every plugin type.
            if (supportedPluginTypes.Count > 0)
            {
                supported = supportedPluginTypes.Contains(plugin.PluginType);
            }

            return supported;
        }

        private void Search(string path, IList<PluginClass> list)
        {
            // A missing or unreadable directory is skipped silently, as is any file that fails to
            // load or to list its exported types.
            try
            {
                DirectoryInfo directory = new DirectoryInfo(path);
                FileInfo[] files = directory.GetFiles("*.dll");

                foreach (var file in files)
                {
                    try
                    {
                        Assembly pluginAssembly = Assembly.LoadFrom(file.FullName);
                        Type[] assemblyTypes = pluginAssembly.GetExportedTypes();

                        foreach (var type in assemblyTypes)
                        {
                            try
                            {
                                // A type for which the PluginClass constructor throws
                                // ArgumentException is skipped. Any other exception jumps to the
                                // per-file catch and abandons the rest of that file's types.
                                PluginClass plugin = new PluginClass(file.FullName, type);
                                bool pluginSupported = IsSupported(plugin);
                                // The duplicate check drops the same plugin when it is found
                                // through a second path or file.
                                bool pluginNotExists = !list.Contains(plugin);

                                if (pluginSupported && pluginNotExists)
                                {
                                    list.Add(plugin);
                                }
                            }
                            catch (ArgumentException)
                            {
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Matches only the simple type name, without namespace, against the available plugins. The
        /// first match wins, and null means there is none.
        /// </summary>
        public PluginClass GetPlugin(string instanceTypeName)
        {
            PluginClass result = null;

            foreach (var plugin in availablePlugins)
            {
                if (plugin.InstanceType.Name == instanceTypeName)
                {
                    result = plugin;
                    break;
                }
            }

            return result;
        }

        public PluginClass GetPlugin(Type instanceType)
        {
            // Types with the same simple name in different namespaces are not told apart.
            PluginClass result = GetPlugin(instanceType.Name);
            return result;
        }

        public IPlugin Install(PluginClass plugin)
        {
            // Manual setup is refused while auto setup handles installation through Refresh.
            if (autoSetupEnabled)
            {
                throw new NotSupportedException();
            }

            // An already installed plugin is not installed twice, but its Instance is still
            // returned.
            if (!plugin.IsInstalled)
            {
                plugin.Install();
                installedPlugins.Add(plugin);
                OnInstalled(plugin);
            }

            IPlugin result = plugin.Instance;
            return result;
        }

        public void Uninstall(PluginClass plugin)
        {
            if (autoSetupEnabled)
            {
                throw new NotSupportedException();
            }

            if (plugin.IsInstalled)
            {
                plugin.Uninstall();
                installedPlugins.Remove(plugin);
                OnUninstalled(plugin);
            }
        }

        protected void OnInstalled(PluginClass plugin)
        {
            // Skips raising the event when no handler is attached.
            if (PluginInstalled != null)
            {
                PluginInstalled(this, new SetupEventArgs(plugin));
            }
        }

        protected void OnUninstalled(PluginClass plugin)
        {
            if (PluginUninstalled != null)
            {
                PluginUninstalled(this, new SetupEventArgs(plugin));
            }
        }

        #endregion
    }
}
