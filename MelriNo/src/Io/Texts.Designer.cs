namespace MelriNo.Io
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings of the Io namespace.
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
                    resourceMan = new global::System.Resources.ResourceManager("MelriNo.Io.Texts", typeof(Texts).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string BinaryDataDataCount
        {
            get { return ResourceManager.GetString("BinaryDataDataCount", resourceCulture); }
        }

        internal static string BinaryDataErrorNoData
        {
            get { return ResourceManager.GetString("BinaryDataErrorNoData", resourceCulture); }
        }

        internal static string BinaryDataErrorTooMuchData
        {
            get { return ResourceManager.GetString("BinaryDataErrorTooMuchData", resourceCulture); }
        }

        internal static string BinaryDataFileNotFound
        {
            get { return ResourceManager.GetString("BinaryDataFileNotFound", resourceCulture); }
        }

        internal static string BinaryDataStartaddress
        {
            get { return ResourceManager.GetString("BinaryDataStartaddress", resourceCulture); }
        }

        internal static string ErrorCreateDirectoryIo
        {
            get { return ResourceManager.GetString("ErrorCreateDirectoryIo", resourceCulture); }
        }

        internal static string ErrorCreateDirectoryNotSupported
        {
            get { return ResourceManager.GetString("ErrorCreateDirectoryNotSupported", resourceCulture); }
        }

        internal static string ErrorCreateDirectoryUnexpected
        {
            get { return ResourceManager.GetString("ErrorCreateDirectoryUnexpected", resourceCulture); }
        }

        internal static string ErrorDeleteDirectoryUnexpected
        {
            get { return ResourceManager.GetString("ErrorDeleteDirectoryUnexpected", resourceCulture); }
        }

        internal static string ErrorDeleteIo
        {
            get { return ResourceManager.GetString("ErrorDeleteIo", resourceCulture); }
        }

        internal static string ErrorGetCurrentDirectoryNotSupported
        {
            get { return ResourceManager.GetString("ErrorGetCurrentDirectoryNotSupported", resourceCulture); }
        }

        internal static string ErrorGetCurrentDirectoryUnauthorized
        {
            get { return ResourceManager.GetString("ErrorGetCurrentDirectoryUnauthorized", resourceCulture); }
        }

        internal static string ErrorGetCurrentDirectoryUnexpected
        {
            get { return ResourceManager.GetString("ErrorGetCurrentDirectoryUnexpected", resourceCulture); }
        }

        internal static string ErrorGetDirectoriesIo
        {
            get { return ResourceManager.GetString("ErrorGetDirectoriesIo", resourceCulture); }
        }

        internal static string ErrorGetDirectoriesUnexpected
        {
            get { return ResourceManager.GetString("ErrorGetDirectoriesUnexpected", resourceCulture); }
        }

        internal static string ErrorIllegalCharsInPath
        {
            get { return ResourceManager.GetString("ErrorIllegalCharsInPath", resourceCulture); }
        }

        internal static string ErrorPathNotFound
        {
            get { return ResourceManager.GetString("ErrorPathNotFound", resourceCulture); }
        }

        internal static string ErrorPathTooLong
        {
            get { return ResourceManager.GetString("ErrorPathTooLong", resourceCulture); }
        }

        internal static string ErrorSecurity
        {
            get { return ResourceManager.GetString("ErrorSecurity", resourceCulture); }
        }

        internal static string ErrorSetCurrentDirectoryUnexpected
        {
            get { return ResourceManager.GetString("ErrorSetCurrentDirectoryUnexpected", resourceCulture); }
        }

        internal static string ErrorUnauthorizedAccess
        {
            get { return ResourceManager.GetString("ErrorUnauthorizedAccess", resourceCulture); }
        }

        internal static string IniReaderErrorClosedBracket
        {
            get { return ResourceManager.GetString("IniReaderErrorClosedBracket", resourceCulture); }
        }

        internal static string IniReaderErrorDuplicatedEntryName
        {
            get { return ResourceManager.GetString("IniReaderErrorDuplicatedEntryName", resourceCulture); }
        }

        internal static string IniReaderErrorDuplicatedSectionName
        {
            get { return ResourceManager.GetString("IniReaderErrorDuplicatedSectionName", resourceCulture); }
        }

        internal static string IniReaderErrorMissingEntryName
        {
            get { return ResourceManager.GetString("IniReaderErrorMissingEntryName", resourceCulture); }
        }

        internal static string IniReaderErrorMissingEqualSign
        {
            get { return ResourceManager.GetString("IniReaderErrorMissingEqualSign", resourceCulture); }
        }

        internal static string IniReaderErrorNoEntrysInFile
        {
            get { return ResourceManager.GetString("IniReaderErrorNoEntrysInFile", resourceCulture); }
        }

        internal static string IniReaderErrorNoSectionName
        {
            get { return ResourceManager.GetString("IniReaderErrorNoSectionName", resourceCulture); }
        }

        internal static string IniReaderErrorNoValidIniFormat
        {
            get { return ResourceManager.GetString("IniReaderErrorNoValidIniFormat", resourceCulture); }
        }

        internal static string LoadFromFileError
        {
            get { return ResourceManager.GetString("LoadFromFileError", resourceCulture); }
        }

        internal static string SaveToFileError
        {
            get { return ResourceManager.GetString("SaveToFileError", resourceCulture); }
        }

        internal static string SaveToFileInvalidChars
        {
            get { return ResourceManager.GetString("SaveToFileInvalidChars", resourceCulture); }
        }

        internal static string SaveToFileNameNotClearly
        {
            get { return ResourceManager.GetString("SaveToFileNameNotClearly", resourceCulture); }
        }

        internal static string XmlLoadFromStreamError
        {
            get { return ResourceManager.GetString("XmlLoadFromStreamError", resourceCulture); }
        }

        internal static string XmlTextSaveToStreamArgumentNullException
        {
            get { return ResourceManager.GetString("XmlTextSaveToStreamArgumentNullException", resourceCulture); }
        }

        internal static string XmlTextSaveToStreamInvalidOperationException
        {
            get { return ResourceManager.GetString("XmlTextSaveToStreamInvalidOperationException", resourceCulture); }
        }

        internal static string XmlTextSaveToStreamNonSpecificError
        {
            get { return ResourceManager.GetString("XmlTextSaveToStreamNonSpecificError", resourceCulture); }
        }
    }
}
