using System;
using System.Collections.Generic;
using System.Text;
using System.Resources;
using System.Collections;
using System.Globalization;
using System.ComponentModel;

namespace MelriNo.Globalization
{
    /// <summary>
    /// Class for the ComponentResource Information of one Component
    /// </summary>
    public class ComponentResourceClass
    {
        #region Private Member

        /// <summary>
        /// Member of the resource manager
        /// </summary>
        private ResourceManager resourceManager;

        #endregion Private Member

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="resourceName">Resource Class</param>
        public ComponentResourceClass(string resourceName)
        {
            // The resource manager looks up resources in the assembly that called this
            // constructor, so the resources must live in that caller's assembly, not in this
            // library.
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetCallingAssembly();
            resourceManager = new ResourceManager(resourceName, asm);
        }

        #endregion Construktion

        #region properties
        
        /// <summary>
        /// name of the resource manager
        /// </summary>
        public string ResourceName
        {
            // Equals the base name passed to the constructor; ComponentResources uses it as the
            // dictionary key, so two instances with the same name replace each other there.
            get
            {
                return resourceManager.BaseName;
            }
        }

        #endregion 

        #region services

        /// <summary>
        /// Localizes the given component by replace the value of all string
        /// properties with the content of the compares resource file for the
        /// given culture info.
        /// <para>The first entry with the start
        /// of the prefix in the string wird replaces (prefix is using the component name)</para>
        /// </summary>
        /// <param name="component"></param>
        public void Localize(object component)
        {
            // Without an id the key prefix is only the component name plus a dot.
            Localize(null, component, null);
        }
        
        /// <summary>
        /// Localizes the given component by replace the value of all string
        /// properties with the content of the compares resource file for the
        /// given culture info.
        /// <para>The first entry with the start
        /// of the prefix in the string wird replaces (prefix is using the id and 
        /// component name)</para>
        /// </summary>
        /// <param name="component"></param>
        /// <param name="id">Id</param>
        public void Localize(string id, object component)
        {
            Localize(id, component, null);
        }

        /// <summary>
        /// Localizes the given component by replace the value of all string
        /// properties with the content of the compares resource file for the
        /// given culture info.
        /// <para>The first entry with the start
        /// of the prefix in the string wird replaces (prefix is using the id and 
        /// component name)</para>
        /// </summary>
        /// <param name="component"></param>
        /// <param name="id">Id</param>
        /// <param name="culture">Culture</param>
        public void Localize(string id, object component, CultureInfo culture)
        {
            if (component == null)
            {
                throw new ArgumentNullException("component");
            }

            if (culture == null)
            {
                culture = CultureInfo.CurrentUICulture;
            }


            // Loads the set for the culture, creating it if needed and falling back to parent
            // cultures; with no neutral resource at all this throws.
            ResourceSet rc = resourceManager.GetResourceSet(culture, true, true);

            // Each call gets a fresh enumerator, because InternalLocalize walks it to the end.
            InternalLocalize(id, component, rc.GetEnumerator());
        }
        
        /// <summary>
        /// Localizes the given list of component by replace the value of all string
        /// properties with the content of the compares resource file for the
        /// given culture info.
        /// <para>The first entry with the start
        /// of the prefix in the string wird replaces (prefix is using the component name)</para>
        /// </summary>
        /// <param name="component"></param>
        public void Localize(IList components)
        {
            Localize(null, components, null);
        }
        
        /// <summary>
        /// Localizes the given component by replace the value of all string
        /// properties with the content of the compares resource file for the
        /// given culture info.
        /// <para>The first entry with the start
        /// of the prefix in the string wird replaces (prefix is using the id and 
        /// component name)</para>
        /// </summary>
        /// <param name="component"></param>
        /// <param name="id">Id</param>
        public void Localize(string id, IList components)
        {
            Localize(id, components, null);
        }

        /// <summary>
        /// Localizes the given component by replace the value of all string
        /// properties with the content of the compares resource file for the
        /// given culture info.
        /// <para>The first entry with the start
        /// of the prefix in the string wird replaces (prefix is using the id and 
        /// component name)</para>
        /// </summary>
        /// <param name="component"></param>
        /// <param name="id">Id</param>
        /// <param name="culture">Culture</param>
        public void Localize(string id, IList components, CultureInfo culture)
        {
            if (components == null)
            {
                throw new ArgumentNullException("components");
            }

            if (culture == null)
            {
                culture = CultureInfo.CurrentUICulture;
            }

            ResourceSet rc = resourceManager.GetResourceSet(culture, true, true);

            foreach (object component in components)
            {
                // A new enumerator per component is required: one shared enumerator would already
                // be at its end after the first component.
                IDictionaryEnumerator enumerator = rc.GetEnumerator();

                InternalLocalize(id, component, enumerator);
            }
        }
        
        /// <summary>
        /// Iner implementation of localize method. The first entry with the start
        /// of the prefix in the string wird replaces (prefix is using the component name)
        /// </summary>
        /// <param name="component">Component</param>
        /// <param name="e">Enumerator</param>
        private static void InternalLocalize(string id, object component, IDictionaryEnumerator e)
        {
            // Get the properties for this typ
            PropertyDescriptorCollection props =
                TypeDescriptor.GetProperties(component);

            // Get name of the component
            PropertyDescriptor namePd = props["Name"];

            // With no Name property and no id the prefix is empty, so every resource key is tried
            // as a property name of the component.
            string name = null;

            // if there is no name property,
            // the name stays empty
            if (namePd != null)
            {
                // Get Name
                name = namePd.GetValue(component) as String;
            }

            // Localize prefix
            string prefix = GetKeyPrefix(id, name);

            // Resource keys come in the set's own order; when two keys resolve to the same
            // property, the last one written stays.
            while (e.MoveNext())
            {
                // Resource keys are strings, so this cast holds for every entry of a ResourceSet.
                string key = (string)e.Key;

                // StartsWith here compares by the current culture, not ordinally.
                if (key.StartsWith(prefix))
                {
                    // The rest after the prefix is the property name, for example
                    // "Main.OkButton.Text" with prefix "Main.OkButton." gives "Text".
                    key = key.Substring(prefix.Length);

                    // The property lookup is by exact name; keys naming unknown properties are
                    // skipped silently.
                    PropertyDescriptor pd = props[key];

                    // The resource value is set as it is, so the property's type must accept the
                    // stored value (usually a string) or SetValue throws.
                    if (pd != null && !pd.IsReadOnly)
                    {
                        pd.SetValue(component, e.Value);
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets the prefix of the key. Concat the given id and name
        /// </summary>
        /// <param name="id">Id (can be null)</param>
        /// <param name="name">Name (can be null)</param>
        /// <returns>Prefix of the key</returns>
        private static string GetKeyPrefix(string id, string name)
        {
            StringBuilder s = new StringBuilder();

            // Null and empty parts are left out, so id "Main" with name "Ok" gives "Main.Ok." and
            // only name "Ok" gives "Ok.".
            if (!String.IsNullOrEmpty(id))
            {
                s.Append(id);
                s.Append('.');
            }

            if (!String.IsNullOrEmpty(name))
            {
                s.Append(name);
                s.Append('.');
            }

            return s.ToString();
        }

        #endregion
    }

    /// <summary>
    /// Hold all known component resources and localizes if needed
    /// </summary>
    public static class ComponentResources
    {
        /// <summary>
        /// Provides a specified resource for using in the localize method
        /// </summary>
        /// <param name="resource"></param>
        public static void Provide(ComponentResourceClass resource)
        {
            // Simple replace
            resources[resource.ResourceName] = resource;
        }

        /// <summary>
        /// Removes the specified resource 
        /// </summary>
        /// <param name="resource"></param>
        public static void Remove(ComponentResourceClass resource)
        {
            // Simple remove
            resources.Remove(resource.ResourceName);
        }

        /// <summary>
        /// Localize the given Components
        /// </summary>
        /// <param name="obj"></param>
        public static void Localize(ILocalizable obj)
        {
            // Check for the resource
            if (resources.ContainsKey(obj.ResourceName))
            {
                // Get the resource
                ComponentResourceClass r = resources[obj.ResourceName];

                // Get all Components
                IList components = obj.GetComponents();

                // Localize the components
                r.Localize(obj.Id, components, CultureInfo.CurrentUICulture);
            }
        }

        /// <summary>
        /// List of all known resources
        /// </summary>
        private static Dictionary<string, ComponentResourceClass> resources =
            new Dictionary<string, ComponentResourceClass>();
    }
} 
