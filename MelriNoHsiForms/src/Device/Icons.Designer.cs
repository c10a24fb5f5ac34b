namespace MelriNo.Hsi.Device
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up the images of the HSI device dialogs.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Icons
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Icons()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("MelriNo.Hsi.Device.Icons", typeof(Icons).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static global::System.Drawing.Bitmap Settings_32
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Settings_32", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap fertigung_32
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("fertigung_32", resourceCulture); }
        }
    }
}
