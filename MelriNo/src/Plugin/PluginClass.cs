namespace MelriNo.Plugin
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// <para>This class represents the data of an plugin. It's derived from an <see cref="System.Reflection.Assembly"/> and an dervied type.</para>
    /// </summary>
    public class PluginClass
    {
        private string assemblyPath;
        private System.Type instanceType;
        private System.Type pluginType;
        private string vendorName;
        private string version;
        private string description;
        private string displayName;
        private string typeDenotation;
        private IPlugin instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginClass"/> class.
        /// </summary>
        /// <param name="filePath">The filepath to the assembly.</param>
        /// <param name="type">The derived <see cref="Type"/> from the given <see cref="Assembly"/></param>
        /// <exception cref="ArgumentNullException">If the <see cref="Type"/> is null</exception>
        /// <exception cref="ArgumentException">If <see cref="Type"/> isn't derived from <see cref="IPlugin"/></exception>
        public PluginClass(string filePath, System.Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // Inherited attributes are ignored, and exactly one PluginAttribute is required. Both
            // zero and several are rejected.
            object[] pluginAtts = type.GetCustomAttributes(typeof(PluginAttribute), false);
            if (pluginAtts.Length != 1)
            {
                throw new System.ArgumentException(Texts.MissingPluginAttribute, "type");
            }
            PluginAttribute pluginAttribute = (PluginAttribute)pluginAtts[0];

            // The PluginInterfaceAttribute is read from the declared plugin interface, not from
            // the concrete type. It must appear exactly once there, or the same missing-attribute
            // error is raised.
            object[] pluginInterfaceAtts = pluginAttribute.PluginType.GetCustomAttributes(typeof(PluginInterfaceAttribute), false);
            if (pluginInterfaceAtts.Length != 1)
            {
                throw new System.ArgumentException(Texts.MissingPluginAttribute, "type");
            }
            PluginInterfaceAttribute typeDenotationAtt = (PluginInterfaceAttribute)pluginInterfaceAtts[0];

            List<Type> interfaces = new List<Type>(type.GetInterfaces());
            // GetInterfaces also returns inherited interfaces, so the type may implement the
            // declared plugin interface through a base class or another interface.
            if (!interfaces.Contains(pluginAttribute.PluginType))
            {
                throw new ArgumentException(Texts.PluginTypeMismatch, "type");
            }

            // The lookup goes by the simple interface name only. The declared plugin interface
            // must itself extend IPlugin, not just the concrete type.
            if (pluginAttribute.PluginType.GetInterface(typeof(IPlugin).Name) == null)
            {
                throw new ArgumentException(Texts.BasePluginNotImplemented, "type");
            }

            try
            {
                // This probe object exists only to read Description and DisplayName, and is then
                // dropped; it is not stored as the live instance, so IsInstalled stays false after
                // construction. If the type is not an IPlugin, "as" yields null and the property
                // read throws. That error, like any failure in the type's own constructor, is
                // rethrown as ArgumentException with the cause kept as the inner exception.
                IPlugin instance = System.Activator.CreateInstance(type) as IPlugin;
                this.description = instance.Description;
                this.displayName = instance.DisplayName;
                // The fields are assigned only after the probe succeeded, so an exception never
                // leaves a half-filled object behind.
                this.vendorName = pluginAttribute.VendorName;
                this.version = pluginAttribute.Version;
                this.pluginType = pluginAttribute.PluginType;
                this.instanceType = type;
                this.typeDenotation = typeDenotationAtt.Denotation;
                this.assemblyPath = filePath;
            }
            catch (Exception e)
            {
                throw new ArgumentException(Texts.CannotInstantiate, "type", e);
            }
        }

        /// <summary>
        /// Gets the path to the assembly
        /// </summary>
        public string AssemblyPath
        {
            get
            {
                return this.assemblyPath;
            }
        }

        /// <summary>
        /// Gets type derived from the given <see cref="Assembly"/>
        /// </summary>
        public Type InstanceType
        {
            get { return this.instanceType; }
        }

        /// <summary>
        /// Gets the <see cref="Type"/> of the Plugin
        /// </summary>
        public Type PluginType
        {
            get { return this.pluginType; }
        }

        /// <summary>
        /// Gets the type denotation of this plugin.
        /// </summary>
        public string TypeDenotation
        {
            get { return this.typeDenotation; }
        }

        /// <summary>
        /// Gets the display name of the plugin.
        /// </summary>
        public string DisplayName
        {
            get { return this.displayName; }
        }

        /// <summary>
        /// Gets the name of the vendor.
        /// </summary>
        public string VendorName
        {
            get { return this.vendorName; }
        }

        /// <summary>
        /// Gets the version of the plugin.
        /// </summary>
        public string Version
        {
            get { return this.version; }
        }

        /// <summary>
        /// Gets a description for this plugin.
        /// </summary>
        public string Description
        {
            get { return this.description; }
        }

        /// <summary>
        /// Gets the initiallized plugin.
        /// </summary>
        public IPlugin Instance
        {
            get { return this.instance; }
        }

        /// <summary>
        /// Gets a value indicating whether this plugin is installed or not.
        /// </summary>
        public bool IsInstalled
        {
            get { return this.instance != null; }
        }

        /// <summary>
        /// Instantiates the inner object.
        /// </summary>
        internal void Install()
        {
            // Calling this again while installed keeps the existing object. Each install after an
            // Uninstall creates a new instance through the parameterless constructor.
            if (this.instance == null)
            {
                object instanceObject = Activator.CreateInstance(instanceType);
                this.instance = instanceObject as IPlugin;
            }
        }

        /// <summary>
        /// Disposes the inner object.
        /// </summary>
        internal void Uninstall()
        {
            // Only the reference is released. IsInstalled becomes false, and the next Install
            // builds a fresh object.
            this.instance = null;
        }

        /// <summary>
        /// Checks the objects to be equal.
        /// </summary>
        /// <param name="obj">Another object.</param>
        /// <returns>True if the object is a <see cref="PluginClass"/> and equals this object regarding the state of <see cref="Type"/>
        /// <para>Otherwise false</para></returns>
        public override bool Equals(object obj)
        {
            bool isEqual = false;
            // A null or foreign object falls through and yields false.
            if (obj is PluginClass)
            {
                isEqual = this.Equals(obj as PluginClass);
            }

            return isEqual;
        }

        /// <summary>
        /// Checks the objects to be equal.
        /// </summary>
        /// <param name="plugin">Another plugin.</param>
        /// <returns>True if another plugin is equals this object regarding the state of <see cref="Type"/></returns>
        public bool Equals(PluginClass plugin)
        {
            // Identity is the concrete type alone. Path, version and install state are ignored, so
            // two descriptors for the same type compare equal.
            return (object)plugin != null && this.instanceType.Equals(plugin.instanceType);
        }

        /// <summary>
        /// Gets the hashvalue of this object.
        /// </summary>
        /// <returns>Hash value of the tpye</returns>
        public override int GetHashCode()
        {
            // Hashes the same field Equals compares, which keeps hashing consistent with equality
            // in sets and dictionaries.
            return this.instanceType.GetHashCode();
        }

        /// <summary>
        /// Gets the object as string.
        /// </summary>
        /// <returns>Textual representation of this object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Gives the output VendorName=...,Version=...,IsInstalled=True; the display name and
            // description are left out.
            sb.AppendFormat("VendorName={0},", this.VendorName);
            sb.AppendFormat("Version={0},", this.Version);
            sb.AppendFormat("IsInstalled={0}", this.IsInstalled);
            return sb.ToString();
        }
    }
}
