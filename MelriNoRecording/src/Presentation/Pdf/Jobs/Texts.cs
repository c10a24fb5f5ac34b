/*
 * Gives typed, static access to the strings of an embedded resource set, with one read-only
 * property per key. The ResourceManager is created on first use and cached. Each property then
 * calls GetString with its own literal key and the optional Culture override, so the text is
 * looked up on every access and follows the current UI culture unless Culture is set.
 */
namespace MelriNo.Recording.Presentation.Pdf.Jobs {
    /// <summary>
    ///   Represents a strongly typed resource class for looking up localized strings and resources, etc.
    /// </summary>
    // This class was created by the StronglyTypedResourceBuilder class
    // through a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    //
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Texts {
        
        /// <summary>
        /// Null until ResourceManager is first read; after that, one instance serves every lookup.
        /// Concurrent first reads may each build a manager, and whichever assignment lands last is
        /// kept.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default. A null culture makes GetString use the calling thread's
        /// CurrentUICulture, falling back through parent cultures to the neutral resources.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// All members are static, so this constructor has nothing to set up.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Texts() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Nothing is loaded from the assembly until a string is first requested.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the embedded resource's full name. If no neutral
                    // resources exist under that name, GetString throws
                    // MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelriNo.Recording.Presentation.Pdf.Jobs.Texts", typeof(Texts).Assembly);
                    resourceMan = temp;
                }
                // Every later call returns the cached instance.
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // Static, so a new value changes later lookups on every thread, not only the caller's.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// A key separate from PdfCurrentView below; the two are looked up independently.
        /// </summary>
        internal static string CurrentView {
            get {
                return ResourceManager.GetString("CurrentView", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is spelled "PdfAutor". Lookups are case-sensitive by default, so the resource
        /// entry must use this exact spelling.
        /// </summary>
        internal static string PdfAutor {
            get {
                return ResourceManager.GetString("PdfAutor", resourceCulture);
            }
        }
        
        internal static string PdfCaption {
            get {
                return ResourceManager.GetString("PdfCaption", resourceCulture);
            }
        }
        
        internal static string PdfComment {
            get {
                return ResourceManager.GetString("PdfComment", resourceCulture);
            }
        }
        
        internal static string PdfCommon {
            get {
                return ResourceManager.GetString("PdfCommon", resourceCulture);
            }
        }
        
        internal static string PdfCreator {
            get {
                return ResourceManager.GetString("PdfCreator", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each property passes its own literal key, so renaming a property does not rename the key
        /// it reads.
        /// </summary>
        internal static string PdfCurrentView {
            get {
                return ResourceManager.GetString("PdfCurrentView", resourceCulture);
            }
        }
        
        internal static string PdfDataset {
            get {
                return ResourceManager.GetString("PdfDataset", resourceCulture);
            }
        }
        
        /// <summary>
        /// A separate entry from PdfDataset; the plural key is not derived from the singular one.
        /// </summary>
        internal static string PdfDatasets {
            get {
                return ResourceManager.GetString("PdfDatasets", resourceCulture);
            }
        }
        
        internal static string PdfDataType {
            get {
                return ResourceManager.GetString("PdfDataType", resourceCulture);
            }
        }
        
        internal static string PdfDifference {
            get {
                return ResourceManager.GetString("PdfDifference", resourceCulture);
            }
        }
        
        internal static string PdfFavorites {
            get {
                return ResourceManager.GetString("PdfFavorites", resourceCulture);
            }
        }
        
        internal static string PdfInfo {
            get {
                return ResourceManager.GetString("PdfInfo", resourceCulture);
            }
        }
        
        internal static string PdfIsochronous {
            get {
                return ResourceManager.GetString("PdfIsochronous", resourceCulture);
            }
        }
        
        internal static string PdfMeasurementChannel {
            get {
                return ResourceManager.GetString("PdfMeasurementChannel", resourceCulture);
            }
        }
        
        internal static string PdfMeasuringRange {
            get {
                return ResourceManager.GetString("PdfMeasuringRange", resourceCulture);
            }
        }
        
        /// <summary>
        /// A missing key makes GetString return null rather than throw, so callers receive null
        /// text if the resources lack this entry.
        /// </summary>
        internal static string PdfNoComment {
            get {
                return ResourceManager.GetString("PdfNoComment", resourceCulture);
            }
        }
        
        internal static string PdfNoRemarks {
            get {
                return ResourceManager.GetString("PdfNoRemarks", resourceCulture);
            }
        }
        
        internal static string PdfNotation {
            get {
                return ResourceManager.GetString("PdfNotation", resourceCulture);
            }
        }
        
        internal static string PdfNoTimeInformations {
            get {
                return ResourceManager.GetString("PdfNoTimeInformations", resourceCulture);
            }
        }
        
        /// <summary>
        /// The first of six PdfOverview keys, each read through the same cached manager and culture
        /// override.
        /// </summary>
        internal static string PdfOverviewComment {
            get {
                return ResourceManager.GetString("PdfOverviewComment", resourceCulture);
            }
        }
        
        internal static string PdfOverviewFavorites {
            get {
                return ResourceManager.GetString("PdfOverviewFavorites", resourceCulture);
            }
        }
        
        internal static string PdfOverviewGraphic {
            get {
                return ResourceManager.GetString("PdfOverviewGraphic", resourceCulture);
            }
        }
        
        internal static string PdfOverviewRecordingInfo {
            get {
                return ResourceManager.GetString("PdfOverviewRecordingInfo", resourceCulture);
            }
        }
        
        internal static string PdfOverviewRemarks {
            get {
                return ResourceManager.GetString("PdfOverviewRemarks", resourceCulture);
            }
        }
        
        internal static string PdfOverviewTable {
            get {
                return ResourceManager.GetString("PdfOverviewTable", resourceCulture);
            }
        }
        
        internal static string PdfPage {
            get {
                return ResourceManager.GetString("PdfPage", resourceCulture);
            }
        }
        
        internal static string PdfRecordingInformations {
            get {
                return ResourceManager.GetString("PdfRecordingInformations", resourceCulture);
            }
        }
        
        /// <summary>
        /// Four PdfRecordingType keys follow, one each for the suffixes Double, Int32, Int64 and
        /// Single; choosing among them is left to callers.
        /// </summary>
        internal static string PdfRecordingTypeDouble {
            get {
                return ResourceManager.GetString("PdfRecordingTypeDouble", resourceCulture);
            }
        }
        
        internal static string PdfRecordingTypeInt32 {
            get {
                return ResourceManager.GetString("PdfRecordingTypeInt32", resourceCulture);
            }
        }
        
        internal static string PdfRecordingTypeInt64 {
            get {
                return ResourceManager.GetString("PdfRecordingTypeInt64", resourceCulture);
            }
        }
        
        internal static string PdfRecordingTypeSingle {
            get {
                return ResourceManager.GetString("PdfRecordingTypeSingle", resourceCulture);
            }
        }
        
        internal static string PdfRemarks {
            get {
                return ResourceManager.GetString("PdfRemarks", resourceCulture);
            }
        }
        
        internal static string PdfSampleRate {
            get {
                return ResourceManager.GetString("PdfSampleRate", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned exactly as stored; nothing in this class formats the text or fills
        /// placeholders.
        /// </summary>
        internal static string PdfSaveError {
            get {
                return ResourceManager.GetString("PdfSaveError", resourceCulture);
            }
        }
        
        internal static string PdfStartTime {
            get {
                return ResourceManager.GetString("PdfStartTime", resourceCulture);
            }
        }
        
        internal static string PdfStateKey {
            get {
                return ResourceManager.GetString("PdfStateKey", resourceCulture);
            }
        }
        
        internal static string PdfSummary {
            get {
                return ResourceManager.GetString("PdfSummary", resourceCulture);
            }
        }
        
        internal static string PdfTable {
            get {
                return ResourceManager.GetString("PdfTable", resourceCulture);
            }
        }
        
        internal static string PdfTime {
            get {
                return ResourceManager.GetString("PdfTime", resourceCulture);
            }
        }
        
        internal static string PdfTimeStamps {
            get {
                return ResourceManager.GetString("PdfTimeStamps", resourceCulture);
            }
        }
        
        /// <summary>
        /// PdfValue1 and PdfValue2 are independent entries, and each returns null if absent.
        /// </summary>
        internal static string PdfValue1 {
            get {
                return ResourceManager.GetString("PdfValue1", resourceCulture);
            }
        }
        
        internal static string PdfValue2 {
            get {
                return ResourceManager.GetString("PdfValue2", resourceCulture);
            }
        }
    }
}
