namespace MelriNo.Hsi.Forms
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings of the MelriNo.Hsi.Forms namespace.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Texts
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Texts()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("MelriNo.Hsi.Forms.Texts", typeof(Texts).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        internal static string Delete
        {
            get { return ResourceManager.GetString("Delete", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        internal static string Start
        {
            get { return ResourceManager.GetString("Start", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Stop.
        /// </summary>
        internal static string Stop
        {
            get { return ResourceManager.GetString("Stop", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Swapped.
        /// </summary>
        internal static string Swapped
        {
            get { return ResourceManager.GetString("Swapped", resourceCulture); }
        }
    }
}
