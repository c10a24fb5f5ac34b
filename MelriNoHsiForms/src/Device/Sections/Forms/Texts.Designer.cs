namespace MelriNo.Hsi.Device.Sections.Forms
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings of the MelriNo.Hsi.Device.Sections.Forms namespace.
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
                    resourceMan = new global::System.Resources.ResourceManager("MelriNo.Hsi.Device.Sections.Forms.Texts", typeof(Texts).Assembly);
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
        ///   Looks up a localized string similar to All sections.
        /// </summary>
        internal static string AllSectionsCaption
        {
            get { return ResourceManager.GetString("AllSectionsCaption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The dialog can not be opened.
        /// </summary>
        internal static string CanNotOpenDialog
        {
            get { return ResourceManager.GetString("CanNotOpenDialog", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Directory.
        /// </summary>
        internal static string CdDirectory
        {
            get { return ResourceManager.GetString("CdDirectory", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to File.
        /// </summary>
        internal static string CdFile
        {
            get { return ResourceManager.GetString("CdFile", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to File already exists.
        /// </summary>
        internal static string CdFileAlreadyExists
        {
            get { return ResourceManager.GetString("CdFileAlreadyExists", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Directory selection.
        /// </summary>
        internal static string CdFileDirectorySelection
        {
            get { return ResourceManager.GetString("CdFileDirectorySelection", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to File selection.
        /// </summary>
        internal static string CdFileSelectionError
        {
            get { return ResourceManager.GetString("CdFileSelectionError", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Files.
        /// </summary>
        internal static string CdFiles
        {
            get { return ResourceManager.GetString("CdFiles", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to HSI configuration.
        /// </summary>
        internal static string CdHsiConfig
        {
            get { return ResourceManager.GetString("CdHsiConfig", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Id.
        /// </summary>
        internal static string CdId
        {
            get { return ResourceManager.GetString("CdId", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to New configuration.
        /// </summary>
        internal static string CdNewConfiguration
        {
            get { return ResourceManager.GetString("CdNewConfiguration", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Old configuration.
        /// </summary>
        internal static string CdOldConfigurations
        {
            get { return ResourceManager.GetString("CdOldConfigurations", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Output directory selection.
        /// </summary>
        internal static string CdOutputDirectorySelection
        {
            get { return ResourceManager.GetString("CdOutputDirectorySelection", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please select the directory of the data files.
        /// </summary>
        internal static string CdPleasEnterDataDirectory
        {
            get { return ResourceManager.GetString("CdPleasEnterDataDirectory", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please select the output directory.
        /// </summary>
        internal static string CdPleasEnterOutputDirectory
        {
            get { return ResourceManager.GetString("CdPleasEnterOutputDirectory", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please select a valid directory..
        /// </summary>
        internal static string CdPleaseSelectValidDirectory
        {
            get { return ResourceManager.GetString("CdPleaseSelectValidDirectory", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please select a valid output directory..
        /// </summary>
        internal static string CdPleaseSelectValidOutputDirectory
        {
            get { return ResourceManager.GetString("CdPleaseSelectValidOutputDirectory", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configuration selection.
        /// </summary>
        internal static string CdSelectOfConfiguration
        {
            get { return ResourceManager.GetString("CdSelectOfConfiguration", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please select one or more files..
        /// </summary>
        internal static string CdSelectOneOrMoreFiles
        {
            get { return ResourceManager.GetString("CdSelectOneOrMoreFiles", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please select a valid configuration..
        /// </summary>
        internal static string CdSelectValidConfiguration
        {
            get { return ResourceManager.GetString("CdSelectValidConfiguration", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to XML files (*.xml)|*.xml|All files (*.*)|*.*.
        /// </summary>
        internal static string CdXmlFilter
        {
            get { return ResourceManager.GetString("CdXmlFilter", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configuration files.
        /// </summary>
        internal static string ConfigurationFileFilterName
        {
            get { return ResourceManager.GetString("ConfigurationFileFilterName", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Conversion completed.
        /// </summary>
        internal static string ConversionCompleted
        {
            get { return ResourceManager.GetString("ConversionCompleted", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Parameters.
        /// </summary>
        internal static string DeviceDialog
        {
            get { return ResourceManager.GetString("DeviceDialog", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0}-{1}.html.
        /// </summary>
        internal static string GdExtendenHtmlMask
        {
            get { return ResourceManager.GetString("GdExtendenHtmlMask", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to File not found.
        /// </summary>
        internal static string GdFileNotFound
        {
            get { return ResourceManager.GetString("GdFileNotFound", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The factory settings file was not found..
        /// </summary>
        internal static string GdFileNotFoundErrorMessage
        {
            get { return ResourceManager.GetString("GdFileNotFoundErrorMessage", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} (*.html)|*.html|All files (*.*)|*.*.
        /// </summary>
        internal static string GdHtmlFilterMask
        {
            get { return ResourceManager.GetString("GdHtmlFilterMask", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Load factory settings.
        /// </summary>
        internal static string GdLoadFactorySettings
        {
            get { return ResourceManager.GetString("GdLoadFactorySettings", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Parameter groups.
        /// </summary>
        internal static string GroupDialogCaption
        {
            get { return ResourceManager.GetString("GroupDialogCaption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Language.
        /// </summary>
        internal static string Language
        {
            get { return ResourceManager.GetString("Language", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to No,Yes.
        /// </summary>
        internal static string NoYes
        {
            get { return ResourceManager.GetString("NoYes", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The section could not be read from the device..
        /// </summary>
        internal static string OpenErrorMessage
        {
            get { return ResourceManager.GetString("OpenErrorMessage", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The file {0} already exists. Do you want to overwrite it?.
        /// </summary>
        internal static string OverwriteFileText
        {
            get { return ResourceManager.GetString("OverwriteFileText", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please enter the material number:.
        /// </summary>
        internal static string PfmPleaseEnterMaterialNumber
        {
            get { return ResourceManager.GetString("PfmPleaseEnterMaterialNumber", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do you want to set the test state?.
        /// </summary>
        internal static string SetTestState
        {
            get { return ResourceManager.GetString("SetTestState", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Test state.
        /// </summary>
        internal static string TestState
        {
            get { return ResourceManager.GetString("TestState", resourceCulture); }
        }
    }
}
