namespace MelriNo.Recording.Forms
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Icons
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Icons()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("MelriNo.Recording.Forms.Icons", typeof(Icons).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap Settings_32
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Settings_32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Info_32
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Info_32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Table_32
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Table_32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Scale_32
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Scale_32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Comment_32
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Comment_32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Picture_32
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Picture_32", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Favorites_32
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Favorites_32", resourceCulture); }
        }
    }
}
